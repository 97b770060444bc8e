using UnityEngine;

/// <summary>
/// Moves the hero one tile per input on the grid and carries at most one item, held as a code in
/// charInven (3 to 8 are pickups, 2 or less means empty hands).
/// </summary>
public class CharControll : MonoBehaviour {
	//leyer: 무시할 메시들을 지정해주기위해 기억합니다
	private int myLayerMask;
	private int layerignore1 = 1 << 8; // 레이어 8 : 특수블록의 경우, 이를 기준으로 && 연산 후 처리 //PC레이어8
	private int layerignore2 = 1 << 11; // 레이어 11: 캐릭터자신 // Blob Shadow 도 무시 //블랍쉐도우레이어11
	
	public int maxHP = 3;
	public int characterHP = 1;
	public int speed = 6;
	//캐릭터 메쉬는 방향을 보기위해서만 사용됩니다
	private Transform characterMesh;
	//대리 이동 판을 이용해 이동 할것이므로 이 객체를 이동시킴으로써 
	//대리 이동판이 항상 아래에 붙어서 이동합니다
	private Transform characterSprite;
	//Dummy_Item 위치에 아이템이 붙어다닙니다
	private Transform dummyItem;
	//이동 할 타겟 위치
	private Vector3 moveTarget;
	//보고있는 방향(항상 음수)
	private float directionX;
	private float directionY;
	
	public GameObject HitEffectObj;
	public GameObject walkEffectObj;
	GameObject walkEffect;
	
	//쳐다보는 방향, 아래에 붙어있는가? -> 이동가능
	[HideInInspector] public bool walking = false;
	//아이템 메뉴 보기위함
	public int charInven;
	
	//캐릭터가 주울 수 있는 아이템들
	[HideInInspector] public bool isFire = false;
	public bool isGoldKey = false;
	public bool isBox = false;
	public bool isHeartKey = false;
	public bool isMoonKey = false;
	public bool isStarKey = false;
	public GameObject torchForCharacter;
	public GameObject goldkeyForCharacter;
	public GameObject boxForCharacter;
	public GameObject heartkeyForCharacter;
	public GameObject moonkeyForCharacter;
	public GameObject starkeyForCharacter;
	
	//캐릭터가 escape키를 누르면 행동이 멈춥
	[HideInInspector] public bool stageStop = false;
	//캐릭터가 escape키를 누르면 행동이 멈춥
	[HideInInspector] public bool controlEnable = true;
	//터치로 화살표를 눌렀을 때 사용
	public bool actionButton;
	//Space를 누른 프레임을 다음 FixedUpdate까지 기억
	private bool spaceDown;
	
	//캐릭터 애니메이션
	private Animator animator;
	private Transform myTransform;
	//캐릭터 컨드롤 사망
	public bool chardie = false;
	
	void Start() {
		// Layers 8 and 11 go into the mask, and the forward ray uses its complement, so objects on
		// those layers never block a step.
		myLayerMask = layerignore1 | layerignore2; // 무시목록 layerignore를 myLayerMask에 넣습니다
		myTransform = transform;
		
		characterMesh = transform.Find("Mesh");
		characterSprite = transform.Find("Player");
		dummyItem = transform.Find("Dummy_Item");		
		animator = characterSprite.GetComponent<Animator>();
		// The walk effect is created once, placed at ground height 0.2 behind the hero and
		// parented to the sprite, then only switched on and off.
		walkEffect = (GameObject)Instantiate(walkEffectObj, transform.position, transform.rotation);
		walkEffect.transform.position = new Vector3(walkEffect.transform.position.x, 0, walkEffect.transform.position.z - 0.2f);
		walkEffect.transform.parent = characterSprite;				
	}	
	
	//퀵 메뉴 on or off
	public void ChangeItemUI(int gotItem) {
		// Codes 3 to 8 map to torch, gold key, box, heart key, moon key and star key. Any other
		// code, such as 0, clears every flag and hides every held prop.
		charInven = gotItem;
		isFire     = gotItem == (int)Item.ItemTypes.Torch ? true : false;
		isGoldKey = gotItem == (int)Item.ItemTypes.GoldKey ? true : false;
		isBox      = gotItem == (int)Item.ItemTypes.Box ? true : false;
		isHeartKey = gotItem == (int)Item.ItemTypes.HeartKey ? true : false;					
		isMoonKey = gotItem == (int)Item.ItemTypes.MoonKey ? true : false;
		isStarKey   = gotItem == (int)Item.ItemTypes.StarKey ? true : false;
		torchForCharacter.SetActive(isFire);
		goldkeyForCharacter.SetActive(isGoldKey);
		boxForCharacter.SetActive(isBox);
		heartkeyForCharacter.SetActive(isHeartKey);
		moonkeyForCharacter.SetActive(isMoonKey);
		starkeyForCharacter.SetActive(isStarKey);
	}
	
	void Update() {
		if (Input.GetKeyDown(KeyCode.Space)) {
			spaceDown = true;
		}
	}
	//PC또는 터치 입력에 따라 이동
	void FixedUpdate() {
		//경보기
		SpawnWalkEffect(walking);
		//z 셋팅
		SpriteDepth();		
		
		//캐릭터 사망
		if (transform.position.y < -0.03f) {
			// Below y -0.03 the hero shrinks by deltaTime per step, for example 0.02 per step.
			// Below -0.1 the scale snaps to zero and HP drops to 0.
			transform.localScale -= Vector3.one * Time.deltaTime;
			if (transform.position.y < -0.1f) {
				transform.localScale = Vector3.zero;
				characterHP = 0;
			}			
		}
		
		//testing hp function 캐릭터 체력 UI!!!-> 해당 스크립트는 caller UI에 붙어있고, 2개 이상의 UI가 나타나는 것을 방지
		PlayHUD.get.HealthUI(maxHP, characterHP);
			
		//StageMgr에서 키보드 이동 함수를 canMove 함수를 통해 받아 멈추지 않으면
		if (stageStop == false && controlEnable) {
			// Distance covered per step. For example, speed 6 at a 0.02 step gives 0.12 units, so
			// a one-tile move takes about 9 steps.
			float moveby = speed * Time.deltaTime;
			// This runs every step with the HUD axes, but a new target is only set when the hero
			// is not already walking, so input during a step cannot retarget it.
			MoveToTarget(PlayHUD.get.hButton, PlayHUD.get.vButton);
			//걷는중에는 이동합니다
			if (walking == true) {
			    myTransform.localPosition = Vector3.MoveTowards(myTransform.localPosition, moveTarget, moveby);			
			}
			
			// MoveTowards returns the target itself once it is within moveby, so this equality
			// holds when the hero arrives and ends the step.
			if (Vector3.Distance(Vector3.zero, myTransform.localPosition) == Vector3.Distance(Vector3.zero, moveTarget)) {
			        walking = false;
			} else {											
				directionX = Vector3.Normalize(moveTarget - myTransform.localPosition).x;
				directionY = Vector3.Normalize(moveTarget - myTransform.localPosition).z;
				walking = true;
				animator.SetBool("Walking", true);
				animator.SetFloat("DirectionX", directionX);
				animator.SetFloat("DirectionY", directionY);
			}
		}
		Debug.DrawRay(characterMesh.position, characterMesh.forward * 1, Color.red);
		spaceDown = false;
	}
	//Z축 레이어 설정
	void SpriteDepth() {
		if (characterSprite != null) {
			// Higher z draws further back. For example, z 3.4 gives 1000 - 34 + 2 = 968. The +2
			// puts the hero above a monster (+1) and below a follower (+3) at the same z.
			characterSprite.renderer.sortingOrder = 1000 - (int)(characterSprite.parent.position.z * 10) + 2;
			characterSprite.position = new Vector3(characterSprite.position.x, 0.2f, characterSprite.position.z);			
		}
	}
	//메인 이동 컨트롤
	public void MoveToTarget (float dirX, float dirY) {
		
		animator.SetFloat("DirectionX", dirX);
		animator.SetFloat("DirectionY", dirY);
		//멈추어 있을 때
		if (dirX == 0 && dirY == 0) {
			if (walking == false)
			{
				this.audio.Stop();
				animator.SetBool("Walking", false);
				moveTarget = myTransform.localPosition;
			}
		} else {
			if (this.audio.isPlaying == false) {
			this.audio.Play();
			}
			animator.SetBool("Walking", true);
			Vector3 direction = new Vector3(dirX, 0, dirY);
			if (direction != Vector3.zero) {
				// The mesh turns first so the ray below probes the tile in the input direction.
				characterMesh.forward = direction;
			}
			RaycastHit hit;            
			// The ray reaches 1 unit, one tile ahead. Anything it hits blocks the step and is
			// passed to HitObject instead.
			if (Physics.Raycast(characterMesh.position, characterMesh.forward, out hit, 1f, ~myLayerMask)) {
				HitObject(hit);
			}else if (walking == false) {
				walking = true;
				if (myTransform.parent) {
					// Detaching from any parent, such as a moving tile, makes localPosition equal
					// the world position before the step target is computed.
					myTransform.parent = null;
				}			
				// The target is offset by the raw axis values, so ±1 input moves one tile, and
				// input on both axes moves diagonally.
				moveTarget = new Vector3(myTransform.localPosition.x + dirX ,
					                             myTransform.localPosition.y,
				                                 myTransform.localPosition.z + dirY);
			}
		}
			
		
	}
	//Collider에 닿았을 경우
	void OnTriggerEnter(Collider coll) {
		switch (coll.tag) {
			case "Item":
			ActForItem(coll);
				break;
			case "StageObject":
			ActForStageObject(coll);
				break;
			case "Tile":
			if (coll.name.Equals("MovingTile")) {
				walking = true;
				moveTarget = Vector3.zero;
			}			
				break;
		}
	}
	void OnTriggerExit(Collider coll) {
		switch (coll.tag) {
		case "Tile":
			if (coll.name.Equals("MovingTile")) {
				walking = true;
				// Leaving a moving tile rounds the target to whole x and z so the hero realigns to
				// the grid.
				moveTarget = new Vector3(Mathf.Round(moveTarget.x), moveTarget.y, Mathf.Round(moveTarget.z));
			}			
			break;
		}
	}
	//아래에서 나온 광선에 닿았을 경우(스테이지 오브젝트)
	void HitObject(RaycastHit hit) {
		Transform carriedObject = transform.GetChild(0);
		StageObject currentObject = hit.transform.GetComponent<StageObject>();		
		if (currentObject != null) {
			//움직임에 멈춤
			if (spaceDown || actionButton) {
				
				// A block that is already moving ignores the action, but the press is still
				// consumed.
				if (currentObject.moving) {
					actionButton = false;
					return;				
				}
				switch(currentObject.objectType) {
				//만약 MOVABLEBLOCK 블락을 만났을 시,
				case  StageObject.StageObjectType.MOVABLEBLOCK :
					//그리고 손에 블락을 들고 있으며
					if (carriedObject != null) {
						//sO 스크립트의 StageObjectMove 함수로 들어감.
							 currentObject.StageObjectMove(characterMesh);
							actionButton = false;
					}							
					break;
				//만약 ICEBLOCK 블락을 만났을 시,
				case  StageObject.StageObjectType.ICEBLOCK :
					//그리고 손에 블락을 들고 있으며
					if (carriedObject != null) {
						//sO 스크립트의 StageObjectMove 함수로 들어감.
							 currentObject.StageObjectMove(characterMesh);
							actionButton = false;
					}
				break;
				//만약 Bomb 블락을 만났을 시,
				case  StageObject.StageObjectType.BOMB :
					//인벤토리에 FireTorch을 들고 있을 때,
					if (isFire) {
						// A held torch lights the bomb and is used up. ChangeItemUI(0) also
						// empties charInven. A lit bomb can no longer be pushed.
						currentObject.DoAction();
						currentObject.bombReady = true;
						ChangeItemUI(0);
					} else if (currentObject.bombReady == false) {
						//이동시키는 함수
						currentObject.StageObjectMove(characterMesh);				
					}
					//StageObject의 DoAction함수로 들어가서
					//duration값을 1초로 바꾸고 bombReady를 true로 만듬.
					//또한, duration값이 0이 되고 bombReady가 true이면
					//Do_Bomb() 함수 실행
					
					
					actionButton = false;
					break;
				//몬스터 덫을 나오거나 몬스터가 겹쳤을 시
				case  StageObject.StageObjectType.MONSTERTRAP :
					//그리고 손에 블락을 들고 있으며
					if (carriedObject != null) {

							currentObject.StageObjectMove(characterMesh);						
					}
					
					actionButton = false;
					break;
				//보물상자 블락을 만났을 시,
				case  StageObject.StageObjectType.TreasureBox :
					//현재 전달된 게임오브젝트의 StageObject중 하나인 TresureBox라는 컴포넌트와
					TreasureBox tBox = hit.transform.GetComponent<TreasureBox>();
					//연결시킨 후, 현재 보고있는 상자라는 StageObject의 OpenThisBox 함수 호출
					tBox.OpenThisBox();
					actionButton = false;
					break;
				//Door을 만나면 true로 만들어줌
				case  StageObject.StageObjectType.DOOR :
				//Door_NeedKey이 존재하면 문 열림
					if (currentObject.transform.GetComponent<Door_NeedKey>() != null) {						
						// The key door receives the hero object and decides itself whether it
						// opens.
						currentObject.transform.GetComponent<Door_NeedKey>().OpenKeyDoor(this.gameObject);
					}
					actionButton = false;
					break;
				default:
					actionButton = false;
				break;
				}
			} else {
				// Without Space or the action button, the hit only blocks the step.
				return;
			}
		}
	}
	void ActForStageObject(Collider obj) {
		StageObject acting = obj.transform.GetComponent<StageObject>();
		
		if (acting != null) {
			switch(acting.objectType) {
			case StageObject.StageObjectType.FIRE :				
				//불을 갖은 상태가 아니면.
				if (isFire == false) {
					//불을 갖은 상태로 만듬.
					isFire = true;
					//불꽃 게임오브젝트는 파괴
					Destroy(obj.gameObject);					
				}			
			break;
			}
		}
		
	}
	
	//아이템을 만났을 때 ActForItem 함수가 실행
	void ActForItem(Collider obj) {
		Item myItem;
		myItem = obj.transform.GetComponent<Item>();
		switch(myItem.itemType) {
			case Item.ItemTypes.Heart :
				ItemHeart myHeart = obj.transform.GetComponent<ItemHeart>();
			// Each unit of heart health adds one HP, capped at maxHP. For example, with maxHP 3,
			// HP 2 and health 2, HP becomes 3 and the second point is lost.
			for (int i = 0; i < myHeart.health; i++) {
				if (characterHP < maxHP) {
					characterHP += 1;
				}
				PlayHUD.get.HealthUI(maxHP, characterHP);
			}
			myHeart.DestroyItem();
				break;
			case Item.ItemTypes.Timer :
				ItemTime myTime = obj.transform.GetComponent<ItemTime>();
			for (int i = 0; i < myTime.timeUp; i++) {
				// Each unit adds one second, compared as truncated ints, never past the stage
				// limit.
				if ((int)PlayHUD.get.timelimit < (int)StageMgr.get.LimitTime) { // 제한시간 이상 회복되지 않음
					PlayHUD.get.timelimit += 1;
				}
			}
			myTime.DestroyItem();
				break;
			//GetKey() 버튼을 누르면
			//PickItem() 함수 실행
			default :
				// With empty hands the item is simply taken. Otherwise the held item is dropped
				// where the new one lay, so the hero swaps items.
				if (charInven <=2) {
					myItem.DestroyItem();
					charInven = (int)myItem.itemType;
					ChangeItemUI(charInven);
				
				} else if (charInven > 2) {
					myItem.DestroyItem();
					DropInvenItem(charInven, obj.transform.position);
					charInven = (int)myItem.itemType;
					ChangeItemUI(charInven);
				}
				break;
		}
	}
	/// <summary>
	/// Codes outside 3 to 8 spawn nothing.
	/// </summary>
	public void DropInvenItem(int num, Vector3 pos) {
		switch (num) {
		case (int)Item.ItemTypes.Torch:
			Instantiate(Resources.Load("Background/Item/Torch"), pos, Quaternion.identity);
			break;
		case (int)Item.ItemTypes.GoldKey:
			Instantiate(Resources.Load("Background/Item/GoldKey"), pos, Quaternion.identity);
			break;
		case (int)Item.ItemTypes.Box:
			Instantiate(Resources.Load("Background/Item/Box"), pos, Quaternion.identity);
			break;
		case (int)Item.ItemTypes.HeartKey:
			Instantiate(Resources.Load("Background/Item/HeartKey"), pos, Quaternion.identity);
			break;
		case (int)Item.ItemTypes.MoonKey:
			Instantiate(Resources.Load("Background/Item/MoonKey"), pos, Quaternion.identity);
			break;
		case (int)Item.ItemTypes.StarKey:
			Instantiate(Resources.Load("Background/Item/StarKey"), pos, Quaternion.identity);
			break;
		}
	}
	
	void SpawnWalkEffect(bool walk) {
		if (walk) {
			walkEffect.SetActive(walk);
		} else {
			walkEffect.SetActive(walk);
		}
	}
	
	/// <summary>
	/// Any hit, even one of 0 damage, clamps HP at zero, drops the held item at ground level and
	/// empties the hands.
	/// </summary>
	public void DamageHP(int damage){
		GameObject effect = (GameObject)Instantiate(HitEffectObj, transform.position, transform.rotation);
		effect.transform.parent = transform.parent;
		
		Handheld.Vibrate();
		characterHP -= damage;
		if (characterHP <= 0) {
			characterHP = 0;
		}
		DropInvenItem(charInven, new Vector3(transform.position.x, 0, transform.position.z));
		charInven = 0;
		ChangeItemUI(0);		
	}
	
	void DieCharacter(int hp){
		if(hp == 0){
			Destroy(gameObject);
		}
	}
}
