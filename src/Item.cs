using UnityEngine;

// 캐릭터가 줍는 아이템
public class Item : MonoBehaviour {
	// Torch to StarKey are the codes 3 to 8 that CharControll carries; Heart and Timer are used at once.
	public enum ItemTypes { None, Heart, Timer, Torch, GoldKey, Box, HeartKey, MoonKey, StarKey }

	public ItemTypes itemType;		// 아이템 종류

	// 주운 아이템을 없앰
	public void DestroyItem()
	{
		Destroy(gameObject);
	}
}
