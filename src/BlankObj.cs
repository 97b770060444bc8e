/*
 * Puts this object on layer 11 while a Tile that is not moving sits within half a unit, and
 * returns it to layer 9 once that tile is farther away.
 */
using UnityEngine;

public class BlankObj : MonoBehaviour {
	
	void Start()
	{
		gameObject.layer = 9;
	}
	
	void OnTriggerStay(Collider coll)
	{
		if(coll.tag.Equals("Tile"))
		{
			if(Vector3.Distance(transform.position, coll.transform.position) < 0.5)
			{
				if(!coll.GetComponent<MoveTile>().moving)
					gameObject.layer = 11;
			}
			else
			{
				if(gameObject.layer == 11)
				{
					gameObject.layer = 9;
				}
			}
		}
	}
}
