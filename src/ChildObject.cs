/*
 * Turns a pickup into one link of a follow chain. When the player touches it, it takes the stage's
 * found count as its index, renames itself "kity" plus that index, turns off its collider and
 * starts following the object ahead of it. Index 1 follows the player, and higher indexes follow
 * the previous "kity". Touching a StageObject plays the dead animation and removes it.
 */
using UnityEngine;

public class ChildObject : MonoBehaviour {
	Transform myTransform;
	GameObject target;
	int kityNum;
	public float speed;
	
	Transform sprite;
	Animator spriteAnimator;
	
	void Awake () {
		kityNum = 0;
		myTransform = transform;
		sprite = myTransform.Find("Sprite");
		spriteAnimator = sprite.GetComponent<Animator>();		
	}
	
	// Update is called once per frame
	void Update () {		
		SpriteDepth();
		float dist;
		if(target != null){
			dist = Vector3.Distance(myTransform.position, target.transform.position);
			if(kityNum > 0 && dist > 0.3f){
				// Lerp by speed * deltaTime moves a fixed fraction of the remaining gap each
				// frame, so the follower slows as it closes in. For example, speed 5 at 0.02 s
				// covers 10% of the gap. It stops once it is within 0.3 units.
				myTransform.position = Vector3.Lerp(myTransform.position, target.transform.position, speed * Time.deltaTime);
				AnimateKity();
			}
			else {
				spriteAnimator.SetBool("Walking", false);
				spriteAnimator.SetBool("Wait", true);
			}
		}
	}
	
	void SpriteDepth() {
		if (sprite != null) {
			// A z of 2.5 gives 1000 - 25 + 3 = 978. The +3 draws it over a player (+2) or monster
			// (+1) at the same depth.
			sprite.renderer.sortingOrder = 1000 - (int)(sprite.parent.position.z * 10) + 3;			
		}
	}		
	
	void OnTriggerEnter(Collider coll) { 		
		switch (coll.gameObject.tag) {
			case "Player":
				// The counter stops at 3, so every later pickup reads 3 as its index.
				if (StageMgr.get.foundKity < 3) {
				StageMgr.get.foundKity += 1;
				}
				SetKity();							
			break;
		case "StageObject":
			Diekity();
			break;
		}
	}
	
	void SetKity() {
		kityNum = StageMgr.get.foundKity;
		FindParent(kityNum);
		gameObject.name = "kity" + kityNum.ToString();
		gameObject.collider.enabled = false;
	}
	
	void FindParent(int i) {
		switch (i) {		
		case 0:
			target = null;
			break;
		case 1:
			target = GameObject.FindGameObjectWithTag("Player");
			break;
		default :
			// The leader is found by the name that an earlier follower gave itself in SetKity, so
			// followers must be picked up in order.
			target = GameObject.Find("kity" + (kityNum - 1).ToString());
			break;
		}
	}
	
	void AnimateKity() {
		// Negating turns the vector to point from this follower toward its target, which drives
		// the walk direction.
		Vector3 direction = (myTransform.position - target.transform.position).normalized * -1;
		
		spriteAnimator.SetFloat("DirectionX", direction.x);
		spriteAnimator.SetFloat("DirectionY", direction.z);
		
		if (direction != Vector3.zero){
			spriteAnimator.SetBool("Walking", true);
			spriteAnimator.SetBool("Wait", false);
			spriteAnimator.SetBool("Dead", false);
		}else{
			spriteAnimator.SetBool("Walking", false);
			spriteAnimator.SetBool("Wait", true);
			spriteAnimator.SetBool("Dead", false);
		}
	}
	
	public void Diekity(){
		spriteAnimator.SetBool("Walking", false);
		spriteAnimator.SetBool("Wait", false);
		spriteAnimator.SetBool("Dead", true);
		Destroy(gameObject, 0.3f);
	}
}
