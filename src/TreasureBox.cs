/*
 * A stage object that, when opened, plays its open animation, spawns its optional drop item at its
 * position and removes itself after one second.
 */
using UnityEngine;

public class TreasureBox : StageObject {
	public GameObject dropItem;

	private Animator spriteAnimator;

	protected override void InitData() {
		objectType = StageObjectType.TreasureBox;					 
		movePower = Vector3.zero;						 

        SpriteDepth();        
	}

	void Start()
	{
		spriteAnimator = objectSprite.GetComponent<Animator> ();
	}

	public void OpenThisBox() {
		spriteAnimator.SetBool("OpenBox", true);
		if (dropItem != null) {
			Instantiate(dropItem,transform.position,Quaternion.identity);
		}
		gameObject.collider.enabled = false;
		Destroy (gameObject, 1f);
	}
}
