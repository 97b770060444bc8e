using UnityEngine;

public class EndPoint : MonoBehaviour {

	private Transform objectSprite;

	void Start()
	{
		objectSprite = transform.Find("Sprite");
		SpriteDepth();
	}
	
	// 화면상 두께를 맞추기 위함
	void SpriteDepth()
	{
		if(objectSprite != null)
		{
			// Depth is set once in Start, so it holds only while the end point stays in place.
			objectSprite.renderer.sortingOrder = 1000 - (int)(objectSprite.parent.position.z * 10);
		}
	}

	//캐릭터가 닿았을때 메인 스테이지 클리어 Call
	void OnTriggerEnter(Collider coll)
	{
		// Each entry of a Player starts the clear coroutine again.
		if(string.Compare(coll.transform.tag, "Player") == 0)
		{
			StartCoroutine(PlayHUD.get.ClearStage());
		}
	}
}
