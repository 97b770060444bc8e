using UnityEngine;

public class IceBlock : StageObject {

	protected override void InitData()
	{
		objectType = StageObjectType.ICEBLOCK;
	}

	void Start() {
	}

	void Update() {
		SpriteDepth();									// 블록과 캐릭터와의 Depth값을 조정
	}
	
	// 막히는 방향까지 얼음판에서 안멈추는 코드
	public override void MoveBlock ()
	{
		RaycastHit hit;
		
		// The ray has no length limit, so the block slides up to the nearest object not on layer
		// 11.
		if(Physics.Raycast(transform.position, moveDir, out hit, Mathf.Infinity, ~(int)this.myLayerMask))
		{			
			
			//부딪힌 오브젝트의 위치를 정수로 반올림해서 그 바로 앞까지 밀 수 있게
			movePower = new Vector3(Mathf.Round(hit.transform.position.x),
									0f,
									Mathf.Round(hit.transform.position.z))
						+ moveDir * ( -1);
			// The target is the cell just before the hit object, e.g. a hit at (5,0,2) moving +x
			// gives (4,0,2).
			moving = true;
		}
		
		// If the obstacle is within 1, the block does not slide.
		if(hit.transform != null && (Vector3.Distance(transform.position, hit.transform.position)) <= 1)
		{
			movePower = Vector3.zero;
			moving = false;
		}
	}
}
