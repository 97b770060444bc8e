using UnityEngine;

public class Torch : StageObject {
    // Use this for initialization
    protected override void InitData () {
        objectType = StageObjectType.FIRE;
        movePower = Vector3.zero;

        SpriteDepth ();
    }

    void Start() {
    }

    // Update is called once per frame
    void Update () {
    }

    /// <summary>
    /// Acting on a torch has no effect, and its movePower stays zero.
    /// </summary>
    public override void DoAction() {}
}
