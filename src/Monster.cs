/*
 * Runs a NavMeshAgent enemy that walks back and forth between its spawn point and a point
 * romingDistance ahead of it. It switches to chasing when it can see the player close by. A player
 * collision knocks the player back and damages both of them, a moving IceBlock removes all HP, and
 * other stage objects reverse the patrol leg. Each FixedUpdate checks HP first, then moves the
 * monster or, once it is dead, makes its collider a trigger and destroys it after 1 s.
 */
using UnityEngine;

public class Monster : MonoBehaviour {
	
	public int monsterHP = 1;
	public int monsterSpeed = 3;
	public float monsterSight;		
	public GameObject dropItem;
	
	Transform monsterSprite;
	Animator monsterAnimator;
	public bool dead = false;
	bool drop = false;
	
	bool walking = true;
	
	NavMeshAgent agent;
	public float rocateDistance = 2f;
	public float romingDistance = 3f;
	float distanceToTarget;
	
	Transform myTransform;
	public float stopDistance;
	
	Vector3 spawnPOS;
	Vector3 romingPOS;
	Transform target;	
	bool arriveRom = false;
	
	void Awake() {
		myTransform = transform;
		monsterSprite = transform.Find("Sprite");
		monsterAnimator = monsterSprite.GetComponent<Animator>();
	}
		
	// Use this for initialization
	void Start () {
		target = GameObject.FindGameObjectWithTag("Player").transform;
		agent = GetComponent<NavMeshAgent>();	
		spawnPOS = transform.position;
		// The patrol end is fixed at Start from the initial facing. For example, a spawn at
		// (0,0,0) facing +z with romingDistance 3 gives (0,0,3).
		romingPOS = spawnPOS +  (transform.forward * romingDistance);
	}
	
	void FixedUpdate() {
		DieMonster();
        if (dead == false) {
        	if (walking == true) {        		
           	 MoveMonster();
			}
		}else if(dead == true) {
			walking = false;
			myTransform.collider.isTrigger = true;
			monsterAnimator.SetBool("Dead", dead);
			Destroy(gameObject, 1);			
		}	
		//지속적으로 해먹으려다가 스프라이트가 계속 회전이 됨			
		SpriteRotateZero();		
	}
	//충돌시 플레이어가 몬스터에 부딪히면 넉백당함
	void OnCollisionEnter(Collision coll) {
        //캐릭터
		if(coll.transform.tag == "Player"){
			CharControll c = coll.transform.GetComponent<CharControll>();
			// At a 0.02 s step this moves the player 0.8 units. Translate reads the vector in the
			// player's own axes.
			coll.transform.Translate(transform.forward * 40 * Time.deltaTime) ;
			DamageMonster(1);
			c.DamageHP(1);
		}
		// 충돌 시, 움직임을 시작한 아이스 블락이 온 경우 몬스터 파괴
		if (coll.transform.tag == "StageObject") {
			IceBlock block = coll.transform.GetComponent<IceBlock>();
			if(block != null){
				if (block.moving) {
					// Passing the current HP brings it to exactly 0, which is the value that both
					// the drop and DieMonster test for.
					DamageMonster(monsterHP);
				}				
			} else {
				// Toggling the flag makes RomingAI head for the other end of the patrol line.
				if (arriveRom) {
					arriveRom = false;
				} else {				
				  arriveRom = true;
				}
			}
		}
	}
	//충돌 나갔을 시 다시 감지를 시작
	void OnCollisionExit(Collision coll) {
		walking = true;
	}
	//체력 다하면 죽음
	void DieMonster () {
		// With 1 HP, a single point of damage gives 0, and death is set on the next FixedUpdate.
		if (monsterHP == 0) {
			dead = true;
		}
	}
	//체력 다하면 아이템 드롭
	public void DamageMonster(int damage){
		monsterHP -= damage;
		if(monsterHP == 0 && dropItem != null){
			Instantiate(dropItem, transform.position, Quaternion.identity);
		}
	}
	//0으로 초기화
	void SpriteRotateZero() {
		if (monsterSprite != null) {
			monsterSprite.rotation = Quaternion.Euler(new Vector3(90, 0, 0));
			monsterSprite.renderer.sortingOrder = 1000 - (int)(monsterSprite.parent.position.z * 10) + 1;
		}
	}
	//몬스터 AI 코드입니다.
	void MoveMonster() {
		Vector3 direction = (target.transform.position - transform.position).normalized;
		// The dot is the cosine between the facing and the direction to the player. A monsterSight
		// of 0.5 means within 60 degrees.
		float dot = Vector3.Dot(direction, myTransform.forward);
		
		Debug.DrawLine(spawnPOS, romingPOS, Color.red);
		Debug.DrawRay(myTransform.position, myTransform.forward * rocateDistance, Color.green);
		
		distanceToTarget = Vector3.Distance(myTransform.position, target.position);
		
		// It patrols if the player is too far or outside the cone. A chase also needs the player
		// nearer than romingDistance and a ray whose first hit is tagged Player.
		if(distanceToTarget > rocateDistance || dot < monsterSight) {
			agent.speed = monsterSpeed;
			RomingAI();
		} else { 
			if(distanceToTarget < romingDistance && dot > monsterSight){
				RaycastHit hit;
				if(Physics.Raycast(transform.position, direction, out hit)) {
					if(hit.transform.tag == "Player"){
						agent.speed = monsterSpeed + 1;
						MoveAI(stopDistance, target.position);
					}    
				}
			}
		}
	}
	//주어진 조건 대로 몬스터 감지하러 이동
	void MoveAI(float dist, Vector3 pos){
		agent.stoppingDistance = dist;
		agent.destination = pos;
		monsterAnimator.SetFloat("DirectionX", myTransform.forward.x);
		monsterAnimator.SetFloat("DirectionY", myTransform.forward.z);
		monsterAnimator.SetBool("Walking", walking);
	}
	//그 후 로밍
	void RomingAI() {
		float romDistance = Vector3.Distance(myTransform.position, romingPOS);
		float spawnDistance = Vector3.Distance(myTransform.position, spawnPOS);
		if (arriveRom == false) {
			MoveAI(0, romingPOS);
			if (romDistance < 0.1f) {
				arriveRom = true;
				// The 180-degree turn points the monster's forward, and so its sight cone, back
				// along the next leg.
				myTransform.localEulerAngles = new Vector3(0, myTransform.localEulerAngles.y + 180, 0);
			}
		} else {
			MoveAI(0, spawnPOS);
			if (spawnDistance < 0.1f) {
				arriveRom = false;
				myTransform.localEulerAngles = new Vector3(0, myTransform.localEulerAngles.y + 180, 0);
			}
		}		
	}	
	
}
