/*
 * Sorts the effect sprite by its parent's z once at Start, three places above the base StageObject
 * order.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {

	private Transform objectSprite;

	void Start()
	{
		objectSprite = transform.Find("Sprite");
		SpriteDepth();
	}
	
	// 베이스 슬라임과 화면의 상대적 위치(두께)를 조정 
	void SpriteDepth()
	{
		if(objectSprite != null)
		{
			// At z = 2 this gives 1000 - 20 + 3 = 983.
			objectSprite.renderer.sortingOrder = 1000 - (int)(objectSprite.parent.position.z * 10) + 3;
		}
	}
}
