/*
 * A rotating fire trap built on Door's switch logic. Each frame, Update re-sorts the door sprites
 * and fires, then Door's switch count calls the overridden OpenDoor or CloseDoor. CloseDoor keeps
 * the Pivot child spinning at animationSpeed. OpenDoor eases the pivot toward a nearby
 * quarter-turn angle and stops it. With inverseSwitch false, the trap spins until every linked
 * switch is on. With no switches at all, it always spins.
 */
using UnityEngine;
// 돌아가는 함정
public class RotateTrap : Door
{
	private Animator trapAnimator;				
	public float animationSpeed;				// 자식함정들의 애니메이션 속도
	private SpriteRenderer[] trapFires;			// rotateTrap에 달려있는 함정의 스프라이트렌더를 배열로 가짐
	private Transform trapPivot;				// rotateTrap이 돌아가는 중심이 되는 부모 변수
	private Transform doorSprite2;

	protected override void InitData()
	{
		objectType = StageObjectType.BLOCK;	
		movePower = Vector3.zero;
		doorOpen = false;
		switchCount = switchs.Length;
		doorSprite = transform.Find("Sprite");
		doorSprite2 = transform.Find("Sprite2");
		SpriteDepth();
		trapAnimator = transform.GetComponent<Animator>();		// 자신의 애니메이터 설정
		trapPivot = transform.Find("Pivot");					// 자신의 실제로 굴러가는 객체 찾기
		// This also includes a SpriteRenderer on Pivot itself, if Pivot has one.
		trapFires = trapPivot.transform.GetComponentsInChildren<SpriteRenderer>();		// 자신이 굴러가는 객체가 가지고 있는 객체의 스프라이트렌더를 배열로 가짐
	}
	
	// 화염이 돌아가는 방향에 따른 화면상 위치를 조정
	protected override void Update()
	{
		SpriteRotateZero(doorSprite);
		SpriteRotateZero(doorSprite2);
		foreach(SpriteRenderer sp in trapFires)
		{
			SpriteRotateZero(sp.transform);
		}
		SwitchOnCounting();
	}
	
	// Sprite의 화면 상의 두께를 조정함
	private void SpriteRotateZero(Transform sprite)
	{
		if(sprite != null)
		{	
			// At z = 3 this gives 1000 - 30 + 1 = 971.
			sprite.renderer.sortingOrder = 1000 - (int)(sprite.position.z * 10) + 1;
		}
	}


	protected override void OpenDoor(bool door)
	{
		// Each 45-degree band eases toward a quarter turn, e.g. a yaw of 100 heads to 90. A yaw of
		// exactly 0, 45, 90 and so on matches no band.
		float rotAngle = trapPivot.rotation.eulerAngles.y;
		if(rotAngle > 0 && rotAngle < 45)
		{
			trapPivot.localRotation = Quaternion.Slerp(trapPivot.rotation, Quaternion.Euler(0f, 0f, 0f), 5f * Time.deltaTime);
		}
		else if(rotAngle > 45 && rotAngle < 90)
		{
			trapPivot.localRotation = Quaternion.Slerp(trapPivot.rotation, Quaternion.Euler(0f, 90f, 0f), 5f * Time.deltaTime);
		}
		else if(rotAngle > 90 && rotAngle < 135)
		{
			trapPivot.localRotation = Quaternion.Slerp(trapPivot.rotation, Quaternion.Euler(0f, 90f, 0f), 5f * Time.deltaTime);
		}
		else if(rotAngle > 135 && rotAngle < 180)
		{
			trapPivot.localRotation = Quaternion.Slerp(trapPivot.rotation, Quaternion.Euler(0f, 180f, 0f), 5f * Time.deltaTime);
		}
		else if(rotAngle > 180 && rotAngle < 225)
		{
			trapPivot.localRotation = Quaternion.Slerp(trapPivot.rotation, Quaternion.Euler(0f, 180f, 0f), 5f * Time.deltaTime);
		}
		else if(rotAngle > 225 && rotAngle < 270)
		{
			trapPivot.localRotation = Quaternion.Slerp(trapPivot.rotation, Quaternion.Euler(0f, 270f, 0f), 5f * Time.deltaTime);
		}
		else if(rotAngle > 270 && rotAngle < 315)
		{
			trapPivot.localRotation = Quaternion.Slerp(trapPivot.rotation, Quaternion.Euler(0f, 270f, 0f), 5f * Time.deltaTime);
		}
		else if(rotAngle > 315 && rotAngle < 360)
		{
			trapPivot.localRotation = Quaternion.Slerp(trapPivot.rotation, Quaternion.Euler(0f, 360f, 0f), 5f * Time.deltaTime);
		}
		RotatePivot(0f);
	}

	private void RotatePivot(float speed)
	{
		// Turns speed × 100 degrees per second, e.g. 1.5 gives 150. A negative speed reverses the
		// direction, while the animator still gets its absolute value.
		trapPivot.Rotate(Vector3.up, speed * 100 * Time.deltaTime);
		if(speed >= 0)
		{
			trapAnimator.speed = speed;
		}
		else if(speed <= 0)
		{
			trapAnimator.speed = speed * -1;
		}
		
		if(trapFires[0].gameObject.GetComponent<Animator>())
		{
			foreach(SpriteRenderer tf in trapFires)
			{		
				tf.gameObject.GetComponent<Animator>().SetBool("SwitchOff", doorOpen);
				// Resetting the world rotation on each call keeps the fire sprites from turning
				// with the pivot.
				tf.transform.rotation = Quaternion.Euler(90, 0, 0);
				tf.transform.renderer.sortingOrder = 1000 - (int)(tf.transform.parent.position.z * 10) + 10;
			}
		}
	}

	protected override void CloseDoor(bool door)
	{
		RotatePivot(animationSpeed);
	}
}
