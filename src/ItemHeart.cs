using UnityEngine;

// 체력 회복 아이템
public class ItemHeart : Item {
	public int health;				// 회복하는 체력
}
