using UnityEngine;

/// <summary>
/// Launches a bullet every repeatDelay while switchForLaunch is false.
/// </summary>
public class SpawnArrow : MonoBehaviour {
	public Transform bullet;						// 나가는 총알
	public float bulletSpeed;						// 총알 스피드
	public float startDelay;						// 지연시간
	public float repeatDelay;
	/// <summary>
	/// Starts at 0, so the first bullet leaves on the first frame launching is allowed.
	/// </summary>
	float delayTime;								// 다시 총알이 나갈 시간
	public enum WallDir {Left, Right, Front, Back}	// 방향을 지정할 값
	public WallDir DirectionBullet;					// 방향을 지정해서 나갈 총알
	Animator spriteAnimator;						// 총의 애니메이터
	public GameObject[] switchs;					// 해당 함정을 멈추는 스위치
	int switchCount;								// 스위치 갯수
	public bool switchForLaunch;					// 스위치가 작동했는지 안했는지

	void Start()
	{
		switchForLaunch = false;
	}

	void Update()
	{	// 스위치 on 죽음 체크
		SwitchOnCounting();
	
		if(!switchForLaunch)				// 스위치가 작동하지 않는 이상
		{
			// The timer runs only while launching is allowed, so a paused trap resumes its
			// countdown.
			delayTime -= Time.deltaTime;	// 타이머
			LaunchBullet();					// 총알 나옴
		}
	}
	
	// 총알이 나가게 하는 함수
	private void LaunchBullet()
	{
		if(delayTime <= 0f)
		{
			// The timer is reset to repeatDelay rather than added to, so frame overshoot is
			// dropped. A repeatDelay of 0 fires every frame.
			delayTime = repeatDelay;
			Transform bulletClone = (Transform)Instantiate(bullet, transform.position, Quaternion.identity); //오브젝트 생성
			BulletProperty bulletCloneProperty = bulletClone.transform.GetComponent<BulletProperty>();  // 이동할 방향 전달
			// Set right after Instantiate, before the bullet's Start reads bulletDir.
			bulletCloneProperty.bulletDir = WallPosition(DirectionBullet);	// 포탄의 발사 방향 지정
			bulletCloneProperty.mySpeed = bulletSpeed;						// 포탄의 스피드 전달
		}
	}

	// 발사 방향 지정
	Vector3 WallPosition(WallDir walldir)
	{
		Vector3 dir = new Vector3();

		// WallDir names the wall the launcher sits on, so it fires away from it, e.g. Back fires
		// +z and Left fires +x.
		switch(walldir)					// 벽 방향에 따른 발사 방향
		{
		case WallDir.Back:
			dir = Vector3.forward;
			break;
		case WallDir.Front:
			dir = Vector3.back;
			break;
		case WallDir.Right:
			dir = Vector3.left;
			break;
		case WallDir.Left:
			dir = Vector3.right;
			break;			
		}
		
		return dir;
	}
	
	// 스위치가 작동했는지 기준으로 함정이 작동하는지에 대한 bool 타입 결정
	private void SwitchOnCounting()
	{
		int switchOnCnt = 0;
		foreach(GameObject sws in switchs)		// 스위치 갯수만큼
		{
			// Every entry in switchs must carry a SwitchOnce component.
			SwitchOnce switchOnce = sws.transform.GetComponent<SwitchOnce>();	//스위치가 눌리기 전과 후의 상태에 대한 확인
			if(switchOnce.isSwitchOn)			// 누르기 전이면 bool 값 false, 누르면 true
			{
				switchOnCnt ++;					// 눌렸으면 카운팅
			}
		}
		
		if(switchCount == switchOnCnt)			// 눌린 스위치 수가 switchCount와 같으면
		{
			switchForLaunch = false;			// 함정 발사
		}
		else
		{
			switchForLaunch = true;				// 함정 발사 중지
		}
	}
}
