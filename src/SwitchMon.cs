/*
 * Turns on once the Monster on the same object dies, and ignores trigger contact.
 */
using UnityEngine;

public class SwitchMon : SwitchOnce {

	private Monster thisMon;
	void Start()
	{
		thisMon = transform.GetComponent<Monster>();
	}
	
	void Update()
	{
		if(thisMon != null && thisMon.dead)
		{
			isSwitchOn = true;
		}
	}
	protected override void OnTriggerEnter(Collider coll)
	{

	}
}
