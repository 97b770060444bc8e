using UnityEngine;

/// <summary>
/// Flies straight along bulletDir at mySpeed and is removed on its first collision outside layers
/// 11 and 13.
/// </summary>
public class BulletProperty : MonoBehaviour {
	
	public GameObject hitEffect;					// 몬스터가 닿았을 때 이펙트
	public int bulletDamage;						// 몬스터의 데미지값
	private Transform objectSprite;					// 몬스터 자식 오브젝트의 Sprite(MonsterProperty)
	[HideInInspector]
	public float mySpeed;							// Monster에서 이 스크립트를 불러오는 속도값
	[HideInInspector]
	public Vector3 bulletDir;						// Monster에서 정한 총알의 방향
	private Animator bulletAnimator;				// 대포 Animator

	
	void Start()
	{
		// The spawner sets bulletDir and mySpeed right after Instantiate, before this Start runs.
		transform.forward = bulletDir;				// 보고 있는 방향을 향해 포탄
		objectSprite = transform.Find("Sprite");	// 몬스터의 스프라이트를 불러옴
		if(objectSprite.GetComponent<Animator>())	// 총을 불러옴
		{
			bulletAnimator = objectSprite.GetComponent<Animator>();
		}
	}
	
	void Update()
	{
		MoveBullet();// 매 프레임 이동	
		SpriteDepth();
	}
	
	// 뭔가와 충돌시 파괴
	void OnCollisionEnter (Collision coll)
	{
		// Layers 11 and 13 are passed through without destroying the bullet.
		if(coll.gameObject.layer != 11 && coll.gameObject.layer != 13)
		{
			// 닿은 대상이 캐릭터면
			if(string.Compare(coll.gameObject.tag,"Player") == 0)
			{	// 캐릭터의 체력이 깍임
				CharControll charControll = coll.transform.GetComponent<CharControll>();
				charControll.DamageHP(bulletDamage);
			}
			DestroyBullet();		// 닿은 물건과 자신을 파괴
		}
	}

	//화면상의 두께를 맞추기 위함
	protected void SpriteDepth()
	{
		if(objectSprite != null)
		{
			// The +3 draws the bullet above stage objects in the same row, e.g. z 2.5 gives 1000 -
			// 25 + 3 = 978.
			objectSprite.renderer.sortingOrder = 1000 - (int)(objectSprite.parent.position.z * 10) + 3;
			if(bulletAnimator != null)
			{
				objectSprite.rotation = Quaternion.Euler(90, 0, 0);
			}
		}
	}
	
	void LimitPosition()
	{
		
	}
	
	// 나와 닿은 물건을 파괴
	void DestroyBullet()
	{
		Instantiate (hitEffect, transform.position, Quaternion.identity); 
		Destroy(this.gameObject);
	}
	
	// 날아가는 거리
	void MoveBullet()
	{
		transform.localPosition = transform.localPosition + transform.forward * mySpeed * Time.deltaTime;
		if(bulletAnimator != null)
		{	
			// Only one animator parameter is set per frame: DirectionX for horizontal flight,
			// otherwise DirectionY from z.
			if(transform.forward.x != 0)	
			{
				bulletAnimator.SetFloat("DirectionX", transform.forward.x);
			}
			else
			{
				bulletAnimator.SetFloat("DirectionY", transform.forward.z);
			}
		}
	}
}
