using UnityEngine;

/// <summary>
/// Opens when every listed switch is on, and inverseSwitch flips that. Polled every frame.
/// </summary>
public class Door : StageObject {
	public GameObject secondDoor;			// 길막용 문
	public bool autoClose;					// 자동으로 닫힘(true값이면 다른 무언가가 지나갈때 닫힘)
	public GameObject[] switchs;			// 해당 문을 여는 스위치
	protected int switchCount;				// 해당 문을 여는 스위치의 갯수
	protected Transform doorSprite;			// 문의 스프라이트
	protected Animator doorAnimator;		// 문의 애니메이션
	public bool doorOpen;					// 문이 여는 상황인지
	public bool inverseSwitch;				// 스위치의 역할
	protected double enterTime;				// 문에 접촉한 순간

	protected override void InitData()
	{
		objectType = StageObjectType.DOOR;	
		movePower = Vector3.zero;
		doorOpen = false;						// 문이 여는 상황인지 확인
		// Counted once at init, so switches added to the array later are not counted.
		switchCount = switchs.Length;			// 스위치 갯수 파악
		doorSprite = transform.Find("Sprite");	// doorSprite 설정
		doorAnimator = doorSprite.GetComponent<Animator>();	// 문 애니메이터 설정
		SpriteDepth();
	}
	
	protected virtual void Update()
	{
		SwitchOnCounting();
	}
	
	// 해당 문에서 나갔을 때
	void OnTriggerExit()
	{
		if(autoClose)			// 자동으로 닫힘이 true면
		{
			// 길막용 문을 인스턴트
			if(secondDoor != null)
			{
				// Destroy takes effect at the end of the frame, so the second door still spawns
				// from this transform.
				Destroy(gameObject);
				Instantiate(secondDoor, transform.position, transform.rotation);	
			}
			else
			{
				Debug.Log("If you want close, You need Second Door");
			}
		}
	}

	// 스위치가 작동했는지 확인
	protected virtual void SwitchOnCounting()
	{
		// With no switches the door stays closed.
		if(switchs.Length != 0)
		{
		int switchOnCnt = 0;	// 작동한 스위치 카운트
		foreach(GameObject sws in switchs)		// 스위치와 같은 갯수만큼 실행
		{
			//SwitchOnce에서 스위치가 작동했는지 받아옴
			SwitchOnce switchOnce = sws.transform.GetComponent<SwitchOnce>();	
			if(switchOnce.isSwitchOn)			// 작동한 스위치 카운트
			{
				switchOnCnt ++;	
			}
		}
		// 작동한 스위치의 갯수와 스위치의 갯수가 같다면
		if(switchCount == switchOnCnt)										
		{
			if(!inverseSwitch)								// 스위치의 역할이 스위치만큼 닫아서 문을 열게 한다면						
			{
				doorOpen = true;							// 문 열림
			}
			else
			{
				doorOpen = false;							// 문을 닫는 스위치
			}

			// The layer depends only on whether all switches are on. doorOpen alone drives
			// isTrigger and the animator.
			OpenDoor(doorOpen);								// 문을 여는 함수
		}
		// 다르다면
		else
		{
			if(!inverseSwitch)								// 스위치의 역할이 스위치를 눌러야 문을 여는지 확인
			{
				doorOpen = false;							//문 열지 마
			}
			else
			{
				doorOpen = true;							// 문 열어
			}					

			CloseDoor(doorOpen);							// 문을 닫는 함수
		}
		}
		else
		{
			doorOpen = false;
			CloseDoor(doorOpen);
		}
	}

	// 문을 여는 함수
	protected virtual void OpenDoor(bool door)
	{
		// Layer 11 is masked out of the push, slide and bomb raycasts, so those checks pass
		// through this door.
		gameObject.layer = 11;
		// As a trigger the collider lets bodies through and still raises OnTriggerExit.
		gameObject.collider.isTrigger = door;
		doorAnimator.SetBool("DoorOpen", door);				// 문의 상태를 Animator에 전달
	}

	protected virtual void CloseDoor(bool door)
	{
		gameObject.layer = 9;
		gameObject.collider.isTrigger = door;
		doorAnimator.SetBool("DoorOpen", door);				
	}
}
