using UnityEngine;

/// <summary>
/// Singleton stage manager. Every constructor call overwrites instance, so get returns the last
/// StageMgr created.
/// </summary>
public class StageMgr : MonoBehaviour {
	private static StageMgr instance = null;
	public static StageMgr get{
		get{
			return instance;
		}
	}

	public int tileSizeX;							// 타일 X 크기
	public int tileSizeY;							// 타일 Y 크기
	public float LimitTime;							// 스테이지에 할당된 시간
	public GameObject spawnPoint;					// 스폰 포인트
	public GameObject endPoint;						// 골인 지점
	public int foundKity;

	[HideInInspector]
	public GameObject playerGO;						// 캐릭터 오브젝트
	public GameObject[,] stageObjectParents;	// 스테이지 오브젝트의 부모(위치값 저장)
	
	public StageMgr()
	{
		instance = this;
	}
	
	void Awake()
	{
		Application.LoadLevelAdditive("PlayHUD");			//체력 UI와 각종 버튼 로드
		foundKity = 0;										//현재 겨드랑이 아이 스탯
		playerGO = (GameObject)Instantiate(Resources.Load("Character/Character",typeof(GameObject)));		//캐릭터 로드
		playerGO.transform.position = spawnPoint.transform.position;										// 캐릭터를 스폰 지점에 생성함		
		// The grid must exist before Start, because MakePosition fills it. Its size is fixed here,
		// so later changes to tileSizeX/Y are ignored.
		stageObjectParents = new GameObject[tileSizeX, tileSizeY];											//X,Y 사이즈를 받아 타일 생성
	}
	
	void Start()
	{
		MakePosition();						// 타일 각각의 위치를 생성함
		RegistBlock();						// 각 오브젝트를 타일에 할당
		GameMgr.get.SetTryCount ();			// 스테이지 도전 횟수 부여 및 해당 스테이지에 한번이라도 나온 것을 인식
		GameMgr.get.AnalyticsForStage();	// 스테이지 안의 아이템 갯수를 파악함
	}
	
	// 타일 각각의 위치 포지션을 잡아주는 함수
	public void MakePosition()
	{
		for(int i=0; i<tileSizeX; i++)
		{
			for(int j=0; j<tileSizeY; j++)
			{
				//타일을 미리 위치시켜 놓고
				stageObjectParents[i,j] = new GameObject("(" + i + ", " + j + ")");
				// Tile (i, j) sits at world (i, 0, j), so a tile's indices equal its rounded world
				// x and z.
				stageObjectParents[i,j].transform.position = new Vector3(i, 0f, j); 
				stageObjectParents[i,j].transform.parent = this.transform;
			}
		}
	}
	
	// 각 오브젝트가 위치할 곳을 정해주는 함수 Start에서 실행
	public void RegistBlock()
	{
		//태그를 찾아서 블록의 위치를 잡음
		GameObject[] stageObjectsWithTag = GameObject.FindGameObjectsWithTag("StageObject");
		// 현재 타일 목록 갯수 파악
		for(int i = 0; i<stageObjectParents.GetLength(0); i++)
		{
			for(int j = 0; j<stageObjectParents.GetLength(1); j++)
			{
				// 각 태그를 가진 오브젝트의 갯수 파악
				foreach(GameObject stageObj in stageObjectsWithTag)
				{	
					// 오브젝트들의 y값은 유지한채 타일의 x,z와 맞춰줌
					stageObj.transform.position =
						new Vector3((int)(stageObj.transform.position.x + 0.5f),
						            (int)(stageObj.transform.position.y),
						            (int)(stageObj.transform.position.z + 0.5f));
					// Adding 0.5 and truncating rounds non-negative coordinates to the nearest
					// integer, e.g. 2.6 becomes 3 and 2.4 becomes 2. Once snapped, later passes
					// leave the object unchanged.
					if(stageObj.transform.position.x == stageObjectParents[i,j].transform.position.x)
					{
						if(stageObj.transform.position.z == stageObjectParents[i,j].transform.position.z)
						{
							// Objects whose snapped x, z lie outside the grid match no tile and
							// keep their parent.
							stageObj.transform.parent = stageObjectParents[i,j].transform;
						}
					}
				}
			}
		}
	}
	
	//Inspaector에서 토일이 만들어지는 곳
	void OnDrawGizmos() {
		// No gizmo is drawn while either size is zero.
		if (!(tileSizeX == 0) && !(tileSizeY == 0))
		{
			Gizmos.color = Color.blue;
		
			// The loops run to <= size to draw the closing edge. Lines are shifted by -0.5 so each
			// tile centre lands on an integer point.
			for (int i = 0; i <= tileSizeX; i++) {
				for (int j = 0; j <= tileSizeY; j++) {
					// 세로 선
					Gizmos.DrawLine(new Vector3(i-0.5f, 0.0f, -0.5f),
									new Vector3(i-0.5f, 0.0f, tileSizeY-0.5f));
					// 가로 선
					Gizmos.DrawLine(new Vector3(-0.5f, 0.0f, j-0.5f),
									new Vector3(tileSizeX-0.5f, 0.0f, j-0.5f));
				}
			}
		}
	}
}
