/*
 * A trap that lets monsters through and kills them. A monster colliding with it turns its collider
 * into a trigger, and anything else makes it solid again. A monster inside the trigger and within
 * half a unit of the center has its HP set to zero, while the trap plays its Die animation and is
 * destroyed 0.3 seconds later.
 */
using UnityEngine;

public class MonsterTrap : StageObject {
	private Animator objectSpriteAnimator;

	protected override void InitData()
	{
		objectType = StageObjectType.MONSTERTRAP;
		objectSprite = transform.Find("Sprite");	// Sprite를 불러옴
		objectSpriteAnimator = objectSprite.GetComponent<Animator> ();
	}

	void Update () {
		SpriteDepth();	// Depth값 불러옴
	}
	
	void OnCollisionEnter(Collision coll)
	{
		if(coll.transform.tag.Equals("Monster"))
		{
			if(!collider.isTrigger)
				collider.isTrigger = true;
		}
		else
		{
			if(collider.isTrigger)
				collider.isTrigger = false;
		}
	}
	
	void OnTriggerStay(Collider coll) 
	{
		if(Vector3.Distance(coll.transform.position, transform.position) < 0.5 &&
			coll.transform.tag.Equals("Monster"))
		{
			// OnTriggerStay keeps firing until that delayed destroy, so this can run more than
			// once.
			DieBlock(coll);
		}		
	}
	
	private void DieBlock(Collider coll)
	{
		objectSpriteAnimator.SetBool("Die", true);
		coll.GetComponent<Monster>().monsterHP = 0;
		Destroy(gameObject, 0.3f);
	}
}
