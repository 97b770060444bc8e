using UnityEngine;

// 모든 스테이지 오브젝트들이 상속받음
public class StageObject : MonoBehaviour
{
	/// <summary>
	/// Bombs react only to DAMAGEDBLOCK and BOMB.
	/// </summary>
	public enum StageObjectType{ NONE, BLOCK, MOVABLEBLOCK, ICEBLOCK, DAMAGEDBLOCK, BOMB, FIRE, SWITCH, DOOR, Tile, TRAP, TreasureBox, MONSTERTRAP}
			
	protected Transform objectSprite;			// objectSprite의 Transform
	protected Transform stageObjectTransform;	// transform값만 받을 변수
	[HideInInspector]
	public bool moving;							// 스테이지 오브젝트가 움직이고 있는지 확인
	[HideInInspector]
	public bool bombReady;						// 스테이지오브젝트가 폭발하는 과정이면
	[HideInInspector]
	public StageObjectType objectType;			// 오브젝트 타입 설정
	public int speed = 1;						// 스테이지 오브젝트의 움직임 속도
	protected Vector3 moveDir = Vector3.zero;	// 움직이는 방향
	protected Vector3 movePower = Vector3.zero;	// 움직이는 길이(해당 레이어의 블록에 닿을때까지 점차적으로 다가감)
	/// <summary>
	/// The layer 11 bit. The raycasts use its complement, so layer 11 objects never block a push or
	/// slide.
	/// </summary>
	protected LayerMask myLayerMask = (1 <<11);	// 레이어마스크(diff심볼은 or와 같음, 11번 레이어인 ignoreStageObj를 제외한 모든 레이터)
	[HideInInspector]
	public bool controlEnable = true;			// 다른 오브젝트와 부딪혔는지 확인함

	protected virtual void InitData()
	{
		
	}

	/// <summary>
	/// InitData runs after objectSprite is found, so overrides can use it.
	/// </summary>
	void Awake()
	{
		// 스테이지 오브젝트의 하위 오브젝트인 objectSprite
		objectSprite = transform.Find("Sprite");	
		stageObjectTransform = gameObject.transform;
		// 초기 설정
		InitData();
	}
	
	void FixedUpdate()
	{
		SpriteDepth();										// 베이스 슬라임의 화면상 깊이
		
		if(moving)											// 무빙 중이면
		{
			if(movePower == Vector3.zero && bombReady)		// 불붙은 폭탄이 power를 잃으면 멈춤((0,0,0)도 갈 수 있는 타일)
			{
				moving = false;								// 무빙 상태가 아니고
				return;
			}
			
			// movePower is an absolute target position, not an offset. speed is in units per
			// second.
			transform.position = Vector3.MoveTowards(transform.position, movePower, Time.deltaTime*speed);	// 목표 타일 위치와 현재 위치, 속도를 받아 오브젝트를 움직임
			// power와 블록 중앙과의 거리가 0 이하가 되면 멈춤
			if(Vector3.Distance(Vector3.zero, transform.position) == Vector3.Distance(Vector3.zero, movePower))
			{
				// Arrival is tested by equal distance from the origin. The position then snaps to
				// the target exactly.
				transform.position = movePower;						// 블록의 중앙점으로 값을 옮김
				movePower = Vector3.zero;							// power값을 초기화
				moving = false;
			}
		}
	}
	
	// 오브젝트의 스프라이트와 현재 위치 간의 Depth값을 조정
	protected void SpriteDepth()
	{
		// Rows farther along +z draw earlier, e.g. z 3.0 gives 970 and z 2.5 gives 975. The int
		// cast truncates.
		if(objectSprite != null)
		{	
			// 베이스 슬라임의 Depth 값보다 작게
			objectSprite.renderer.sortingOrder = 1000 - (int)(objectSprite.parent.position.z * 10);
		}
	}
	
	public virtual void DoAction()
	{
		Debug.Log("오브젝트가 할일");
	}
	
	public virtual void MoveBlock ()
	{
		RaycastHit hit;
	
		if(Physics.Raycast(transform.position, moveDir, out hit, Mathf.Infinity, ~(int)this.myLayerMask))
		{
			// Moves one cell only when the nearest obstacle is more than 1 away. The target is the
			// rounded cell plus moveDir, e.g. (2,0,3) moving +x gives (3,0,3).
			if(Vector3.Distance(transform.position, hit.transform.position) > 1f)				// 움직이는 방향의 1뿌요 이상의 거리에 있으면
			{
				moving = true;
				movePower = new Vector3(Mathf.Round(transform.position.x),
									0f,
									Mathf.Round(transform.position.z))
									+ moveDir;
			}
			else
			{
				movePower = Vector3.zero;
			}
		}
		
		if(hit.transform != null && (Vector3.Distance(transform.position, hit.transform.position)) <= 1)
		{
			movePower = Vector3.zero;
		}
	}
	
	// 어디서 부딪히는지
	public virtual void DetectDirection(Transform obj)
	{
		// 오브젝트가 있을 때
		if(obj != null)
		{	// 해당 오브젝트의 각도, x, z 위치 확인
			// A push happens only when the pusher's y angle (rounded) is 0, 90, 180 or 270 and it
			// stands on the matching side. Otherwise moveDir keeps its previous value.
			int angle = Mathf.RoundToInt(obj.gameObject.transform.eulerAngles.y) % 360;
			float wallDirX = obj.gameObject.transform.position.x - stageObjectTransform.position.x;
			float wallDirZ = obj.gameObject.transform.position.z - stageObjectTransform.position.z;
		
			if( (angle == 0) && (wallDirZ < 0))
			{	// 앞이 열려있으면 레이캐스트 방향 앞으로
				moveDir = new Vector3(0f, 0f, 1f);
			}
			else if( (angle == 90) && (wallDirX < 0))
			{	// 오른쪽
				moveDir = new Vector3(1f, 0f, 0f);
			}
			else if((angle == 180) && (wallDirZ > 0))
			{	// 뒤
				moveDir = new Vector3(0f, 0f, -1f);
			}
			else if((angle == 270) && (wallDirX > 0))
			{	// 왼쪽
				moveDir = new Vector3(-1f, 0f, 0f);
			}
		}
		MoveBlock();
	}
	
	// 오브젝트를 움직이게 함
	public void StageObjectMove(Transform obj)
	{
		// Pushes are ignored while a move is pending or running.
		if(movePower != Vector3.zero || moving == true)		// 이미 움직이는 중이면
		{		//아무것도 하지 않음
			return;
		}
		DetectDirection(obj);								//	어디와 부딪혔는지
	}
}
