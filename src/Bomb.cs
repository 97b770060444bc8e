using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// On DoAction the bomb waits boomTime, then hits the 3x3 cells around it, chaining to other bombs
/// and damaged blocks.
/// </summary>
public class Bomb : StageObject {
	
	private Transform bombSprite;	// 폭탄의 스프라이트
	private Animator bombAnimator;	// 폭탄의 애니메이션
	
	public float boomTime;			// 폭발 타이머 시간
	public GameObject explosionObject;	// 폭발 화염
	
	private List<Collider> collis = new List<Collider>();

	void Update()
	{	
		// While bombReady is set, movePower is cleared every frame, so a push cannot move the
		// bomb.
		if(bombReady)	// 일반 횡이동 블록처럼 밀 수 없게 함
		{
			movePower = Vector3.zero;
		}	
		SpriteDepth();
	}

	protected override void InitData()
	{
		objectType = StageObjectType.BOMB;
		movePower = Vector3.zero;
		bombSprite = transform.Find("Sprite");			// 폭탄의 모습
		bombAnimator = bombSprite.GetComponent<Animator>();
	}
	
	public override void DoAction()
	{
		bombAnimator.SetBool("BombReady", true);		// 폭발 직전의 상황
		StartCoroutine(ExplosionBomb(boomTime));		// boomTime 뒤에 아래의 것을 실행
	}

	//폭파
	IEnumerator ExplosionBomb(float time)
	{
		yield return new WaitForSeconds(time);							// time 만큼 실행하지 않음
		// The bomb moves to layer 11 before the linecasts, which mask layer 11 out, so it never
		// hits itself.
		gameObject.layer = 11;
		int posX = Mathf.RoundToInt(this.transform.position.x);	// 오브젝트의 정수 위치 담기
		int posZ = Mathf.RoundToInt(this.transform.position.z);
		// Covers x and z from pos-1 to pos+1, e.g. posX 4 gives 3, 4, 5: nine cells in all.
		for(int i = posX - 1; i < posX + 2; i++)						// posX를 중심으로 좌우로 한칸
			for(int j= posZ - 1; j < posZ + 2; j++)						// posZ를 중심으로 위아래로 한칸
			{		
				Instantiate(explosionObject, new Vector3(i, 0f, j), Quaternion.identity);	// 이펙트 생성
				// The segment runs down from height 2 to 0.5, so it finds whatever stands on the
				// cell.
				Vector3 rayOrigin = new Vector3(i, 2f, j);
				Vector3 rayTarget = new Vector3(i, 0.5f, j);
				RaycastHit hit;
				// 3 * 3 범위의 ray를 쏨
				if(Physics.Linecast(rayOrigin, rayTarget, out hit, ~(int)myLayerMask)&& hit.transform.tag.Equals("StageObject"))
				{	
					StageObject stageObject =  hit.transform.GetComponent<StageObject>();
					switch(stageObject.objectType)
					{	
					//데미지를 입을 수 있는 블록에게 자신의 각 함수를 실행
					case StageObjectType.DAMAGEDBLOCK:
						stageObject.DoAction();
						break;		
					//부딪친 물체가 폭탄이면 그 폭탄에게 파괴를 명령
					case StageObjectType.BOMB:
						// A chained bomb starts its own timer, so chains go off one boomTime apart
						// rather than at once.
						stageObject.DoAction();
						break;
					}
				}
			}
	
		// The 1.5 radius reaches diagonal neighbours (about 1.41 away) but not cells two steps
		// out.
		AttackMonster();
		AttackPlayer();
		KillKity();
		// Destroyed last, because the checks above read this position.
		Destroy(this.gameObject);				// 자신 파괴
	}
	
	// 몬스터가 닿임?
	private void AttackMonster()
	{
		// 태그로 몬스터를 찾음
		GameObject[] monsterGOS = GameObject.FindGameObjectsWithTag("Monster");
		// 찾은 몬스터를 확인
		foreach(GameObject monsterGO in monsterGOS)
		{
			//몬스터와 폭탄의 거리가 1.5 이하면~
			if(Vector3.Distance(this.transform.position, monsterGO.transform.position) <= 1.5)
			{
				//닿은 몬스터에게 1의 피해를 줌
				monsterGO.GetComponent<Monster>().DamageMonster(1);
			}
		}
	}

	// 캐릭이 닿임?
	private void AttackPlayer()
	{
		// 캐릭터를 찾고
		GameObject playerGO = GameObject.FindGameObjectWithTag("Player");
		// 캐릭터와 폭탄의 거리가 1.5 이하 일때
		if(Vector3.Distance(this.transform.position, playerGO.transform.position) <= 1.5)
		{
			// 1데미지를 줌
			playerGO.GetComponent<CharControll>().DamageHP(1);
		}
		playerGO = null;
	}
	
	// Kity가 닿임?
	private void KillKity()
	{
		// Kity를 찾고
		GameObject[] kityGOS = GameObject.FindGameObjectsWithTag("Kity");
		foreach(GameObject kityGO in kityGOS)
		{
			// Kitu와 폭탄의 거리가 가깝고, 그 것들의 작용이 실행중이면 Dekity함수 실행
			if(Vector3.Distance(this.transform.position, kityGO.transform.position) <= 1.5 && kityGO.collider.enabled)
			{
				kityGO.GetComponent<ChildObject>().Diekity();
			}
		}
	}
}
