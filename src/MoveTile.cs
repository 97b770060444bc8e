/*
 * Moves a platform through a list of node transforms and carries what stands on it by parenting.
 * Each frame SwitchOnCounting decides, from linked SwitchOnce objects, whether the tile steps
 * toward the current node or settles on the nearest grid cell. It also sets moving, which
 * OnTriggerStay checks before attaching blocks. Reaching a node exactly lets NodeType pick the
 * next index.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoveTile : MonoBehaviour {

	public enum NodeType {ONCE, LOOP, PINGPONG}
	
	public int tileMoveSpeed;
	public float waitingTime;
	public bool inverseSwitch;
	public GameObject[] switchs;
	public NodeType ThisNodeType;

	private Transform objectSprite;
	private int switchCount=0;
	private bool isfinish = false;
	public bool Loop = true;
	Vector3 startPosition;
	[HideInInspector]public bool moving=false;
	public List<Transform> moveNodes = new List<Transform>();
	/// <summary>
	/// Index of the node being moved toward; it starts at 1 because Start places the tile on node
	/// 0.
	/// </summary>
	private int curNodeNum = 1;

	// Use this for initialization
	void Start () {
		objectSprite = transform.Find ("Sprite");

		if (moveNodes.Count != 0)
						transform.position = moveNodes [0].position;

		startPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		SpriteDepth ();
		
		if (!SwitchOnCounting ()) {
						if (moveNodes.Count > 1) MoveNode (ThisNodeType);
				} else {
						StopAction ();
				}

	}

	void SpriteDepth(){
		if (objectSprite != null) {
			// Larger z draws further back: z 3.5 gives order 965, and z 4 gives 960.
			objectSprite.renderer.sortingOrder = 1000 - (int)(objectSprite.parent.position.z*10);
		}
	}

	void StopAction(){
		// Settles a stopped tile on whole-number x and z at height 0.
		Vector3 target = new Vector3 (Mathf.Round (transform.position.x), 0, Mathf.Round (transform.position.z));
		MoveTileObj (target);
	}

	void MoveTileObj(Vector3 target){
		float step = tileMoveSpeed * Time.deltaTime;
		transform.position =Vector3.MoveTowards (transform.position,target,step);
	}

	void MoveNode(NodeType type){

		if (Vector3.Distance (transform.position, moveNodes [curNodeNum].position) != 0) {
			MoveTileObj (moveNodes[curNodeNum].position);
		} else {
			switch (type) {
			case NodeType.ONCE:
				NodeOnce();
				break;
			case NodeType.LOOP:
				NodeLoop();
				break;
			case NodeType.PINGPONG:
				NodePingpong();
				break;
			default:
				break;
			}
		}
	}

	void NodeOnce(){
		if (curNodeNum < moveNodes.Count-1) {
			curNodeNum++;
				}
	}
	
	void NodeLoop(){
		if (curNodeNum < moveNodes.Count) {
			curNodeNum++;	
		}
		// After the last node the tile jumps back to node 0 rather than travelling there.
		if (curNodeNum == moveNodes.Count) {
			transform.position = moveNodes[0].position;
			curNodeNum = 0;
		}
	}

	void NodePingpong(){
		if (!isfinish) {
			if (curNodeNum < moveNodes.Count) {
				curNodeNum++;
			}
			// With 3 nodes, arriving at node 2 makes the index 3. It is set back to 2 and isfinish
			// flips, so the tile then returns through 1 and 0.
			if (curNodeNum >= moveNodes.Count) {
				transform.position = moveNodes[moveNodes.Count-1].position;
				curNodeNum = moveNodes.Count-1;
				isfinish = true;
			}
		} else {
			
			if (curNodeNum > -1) {
				curNodeNum--;
			}
			
			if (curNodeNum == 0) {
				isfinish=false;
			}
		}
	}


	/// <summary>
	/// Returns true when the tile should stop. Normally it stops once every switch is on;
	/// inverseSwitch makes it move only when every switch is on. With no switches it moves unless
	/// inverted.
	/// </summary>
	bool SwitchOnCounting(){
		if (switchs.Length != 0) {
			int switchOncounter=0;

						foreach (GameObject obj in switchs) {
								SwitchOnce switchObj = obj.transform.GetComponent<SwitchOnce> ();
								if (switchObj.isSwitchOn) {
										switchOncounter++;
								} 
						}

						if (!inverseSwitch) {
								if (switchs.Length == switchOncounter) {
										moving = false;
										return true;
								} else {
										moving = true;
										return false;
								}
						} else {
								if (switchs.Length == switchOncounter) {
										moving = true;
										return false;
								} else {
										moving = false;
										return true;
								}				
						}

				} else {
			if(!inverseSwitch){
				moving=true;
				return false;
			}
			else{
				moving=false;
				return true;
			}
		}
	}

	void OnTriggerStay(Collider coll){
		if (coll.transform.tag.Equals ("StageObject") && !moving) {
			StageObject stageObj = coll.GetComponent<StageObject>();
			if (string.Compare(stageObj.objectType.ToString(),"MOVABLEBLOCK")==0 || string.Compare(stageObj.objectType.ToString(),"BOMB")==0 || string.Compare(stageObj.objectType.ToString(),"ICEBLOCK")==0){
				// Blocks are attached only while the tile is stopped and within 1 unit of its
				// centre; farther ones are detached.
				if(Vector3.Distance(coll.transform.position,this.transform.position) < 1){
					Debug.Log("Sucess : "+ stageObj.objectType);
					coll.transform.parent = transform;	
				}else{
					coll.transform.parent = null;
				}
			}
		}
	}

	void OnTriggerEnter(Collider coll){
		if (coll.transform.tag.Equals ("Player") || coll.transform.tag.Equals ("Item")) {
			
			// Riders follow the tile as children with gravity off; OnTriggerExit undoes this for
			// the player only and sets its y to 0.
			coll.transform.parent = transform;
			coll.transform.GetComponent<Rigidbody>().useGravity=false;	
		} 
	}

	void OnTriggerExit(Collider coll){
		if (string.Compare (coll.transform.tag, "Player") == 0) {
			coll.transform.parent = null;
			coll.transform.GetComponent<Rigidbody>().useGravity=true;	
			coll.transform.position = new Vector3(coll.transform.position.x,0,coll.transform.position.z);
		} 
	}
	
}
