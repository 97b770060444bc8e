using UnityEngine;

// 제한시간 회복 아이템
public class ItemTime : Item {
	public int timeUp;				// 늘어나는 시간(초)
}
