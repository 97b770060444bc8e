using UnityEngine;

public class StartPoint : MonoBehaviour {

	private Transform objectSprite;		
	
	void Start()
	{
		objectSprite = transform.Find("Sprite");	// startPoint의 하위객체인 Sprite를 불러옴
		SpriteDepth();
	}
	
	// startPoint의 Sprite와 캐릭터의 Depth값을 조정
	void SpriteDepth()
	{
		if(objectSprite != null)
		{
			// Set once in Start, using the stage-object rule of 1000 minus ten times z.
			objectSprite.renderer.sortingOrder = 1000 - (int)(objectSprite.parent.position.z * 10);
		}
	}
}
