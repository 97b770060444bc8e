using UnityEngine;

public class TestMove : StageObject {
    // Use this for initialization
    protected override void InitData () {
        objectType = StageObjectType.MOVABLEBLOCK;
    }

    // Update is called once per frame
    void Update () {
    }

    /// <summary>
    /// The target is the cell just before the first hit. A hit at z 5 moving +z gives z 4. A hit
    /// under 1 unit away leaves the block in place; with no hit it moves one cell.
    /// </summary>
    public override void MoveBlock() {
        RaycastHit tHit;
        if (Physics.Raycast(base.transform.position, moveDir, out tHit)) {
            Debug.Log(tHit.transform.position);
        }
        movePower = base.transform.position + moveDir;
        if (tHit.transform != null) movePower = tHit.transform.position + (moveDir * -1.0f);
        moving = true;

        if (tHit.transform != null && Vector3.Distance(base.transform.position, tHit.transform.position) < 1.0f) {
            movePower = base.transform.position;
        }
    }

    /// <summary>
    /// Pushes only when the pusher faces 0, 90, 180 or 270 degrees (rounded) from the opposite side.
    /// Otherwise moveDir keeps its last value.
    /// </summary>
    public override void DetectDirection (Transform obj) {
        if (obj != null) {
            int tAngle = Mathf.RoundToInt(obj.transform.eulerAngles.y) % 360;
            float dx = obj.transform.position.x - stageObjectTransform.position.x;
            float dz = obj.transform.position.z - stageObjectTransform.position.z;
            if ((tAngle == 0) && (dz < 0)) {
                moveDir = new Vector3(0, 0, 1);
            } else if ((tAngle == 90) && (dx < 0)) {
                moveDir = new Vector3(1, 0, 0);
            } else if ((tAngle == 180) && (dz > 0)) {
                moveDir = new Vector3(0, 0, -1);
            } else if ((tAngle == 270) && (dx > 0)) {
                moveDir = new Vector3(-1, 0, 0);
            }
        }
        MoveBlock ();
    }
}
