/*
 * Removes its object delayTime seconds after it wakes, half a second by default.
 */
using UnityEngine;

public class DestroySprite : MonoBehaviour {

	public float delayTime = 0.5f;	//지연시간
	
	void Awake()
	{
		Destroy(gameObject, delayTime);
	}
}
