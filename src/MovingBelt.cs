/*
 * A conveyor that pushes the player or one stage block one cell in its set direction while its
 * switches allow. Awake turns the direction enum into a unit vector and rotates the sprite to
 * match. OnTriggerStay records at most one player and one block to carry, and Update calls
 * MoveObject on them or, when stopped, freezes the animation and hands control back. A rider's
 * control is disabled during the trip, which also keeps OnTriggerStay from picking it up again
 * until it arrives.
 */
using UnityEngine;

public class MovingBelt : SwitchAction {

	public enum MoveDirection {Right = 1, Left, Up, Down}
	
	public float moveSpeed;
	
	private Transform collPlayer;
	private Transform collObject;
	public MoveDirection moveDirection;
	private Transform objectSprite;
	
	Vector3 directionVector;
	Animator objectSpriteAnimator;

	System.Collections.Generic.List<Collider> colliders = new System.Collections.Generic.List<Collider>();

	void Awake () {
		objectSprite = transform.FindChild ("Sprite");
		objectSpriteAnimator = objectSprite.GetComponent<Animator> ();

		switch (moveDirection) {
		case MoveDirection.Right:
			directionVector = Vector3.right;
			objectSprite.transform.rotation = Quaternion.Euler(90,0,0);
			break;
		case MoveDirection.Left:
			directionVector = Vector3.right*-1;
			objectSprite.transform.rotation = Quaternion.Euler(90,180,0);
			break;
		case MoveDirection.Up:
			directionVector = Vector3.forward;
			objectSprite.transform.rotation = Quaternion.Euler(90,-90,0);
			break;
		case MoveDirection.Down:
			directionVector = Vector3.forward*-1;
			objectSprite.transform.rotation = Quaternion.Euler(90,90,0);
			break;
		}
	}

	void Start () {
		// Starts with the animation frozen when inverted, matching the stopped state an inverted
		// belt keeps until all its switches are on.
		if(inverseSwitch){
			objectSpriteAnimator.speed = 0;
		}
		else{
			objectSpriteAnimator.speed = 1;
		}
	}

	// Update is called once per frame
	void Update () {
		if (!SwitchOnCounting ()) {
			objectSpriteAnimator.speed = 1;
			if (collObject != null) {
				MoveObject (collObject, directionVector);
			}
			
			if (collPlayer != null) {
				MoveObject (collPlayer, directionVector);
			}	
		} else {
			objectSpriteAnimator.speed = 0;
			// 멈춘 벨트는 실어 나르던 것에 컨트롤을 돌려줌(다시 돌면 OnTriggerStay가 다시 실음)
			if (collObject != null) {
				collObject.GetComponent<StageObject>().controlEnable = true;
				collObject = null;
			}
			if (collPlayer != null) {
				collPlayer.GetComponent<CharControll>().controlEnable = true;
				collPlayer = null;
			}
		}		
	}

	void MoveObject(Transform coll,Vector3 direction){
		
		float step =  moveSpeed * Time.deltaTime;
		CharControll charControl = null;
		StageObject stageObj = null;

		// Control is taken away while carried and given back when the target cell is reached or
		// the belt stops.
		if (coll.tag.Equals("Player")) {
			charControl = coll.GetComponent<CharControll>();
			charControl.controlEnable = false;
			charControl.walking = false;
			
		} else if (coll.tag.Equals ("StageObject")) {
			stageObj = coll.GetComponent<StageObject>();
			stageObj.controlEnable = false;
		}
		
		if (coll != null) {
			// A horizontal belt pulls the rider's z toward the belt's centre line, and a vertical
			// one pulls x, so riders that step on off-centre are straightened.
			if(direction.z==0){
				coll.transform.position = new Vector3(coll.transform.position.x,coll.transform.position.y,Mathf.Lerp(coll.transform.position.z,transform.position.z,step));
			}else{
				coll.transform.position = new Vector3(Mathf.Lerp(coll.transform.position.x,transform.position.x,step),coll.transform.position.y,coll.transform.position.z);
			}
			
			// The target is the neighbouring cell one unit past the belt centre; at moveSpeed 2
			// and 0.02 s per frame, a rider moves up to 0.04 per frame.
			coll.transform.position = Vector3.MoveTowards(coll.transform.position,transform.position+direction,step);
			
			// Control comes back only on an exact arrival. Blocks also get moving cleared, so a
			// belt's OnTriggerStay can capture them again.
			if(Vector3.Distance(coll.transform.position,transform.position+direction) == 0){
				if (coll.tag.Equals("Player")) {
					charControl.controlEnable = true;
					collPlayer = null;
					
				} else if (coll.tag.Equals ("StageObject")) {
					stageObj.controlEnable = true;
					stageObj.moving = false;
					collObject = null;
				}
			}			
		}
	}
	
	
	void OnTriggerStay(Collider coll){
		if (coll.tag.Equals("Player")) {
			CharControll charControl = coll.GetComponent<CharControll>();
			if(charControl.controlEnable){
			collPlayer = coll.transform;
			}
		}
		
		if (coll.tag.Equals ("StageObject")) {
			StageObject stageObj = coll.GetComponent<StageObject>();
			Debug.Log(stageObj.moving);
			// Only these four block types ride belts, and only when they are not already being
			// moved or carried.
			if(stageObj.objectType == StageObject.StageObjectType.MOVABLEBLOCK || stageObj.objectType == StageObject.StageObjectType.ICEBLOCK || stageObj.objectType == StageObject.StageObjectType.BOMB || stageObj.objectType == StageObject.StageObjectType.MONSTERTRAP){
				if(stageObj.controlEnable && !stageObj.moving){
					collObject = coll.transform;
				}
			}
		}
	}
}
