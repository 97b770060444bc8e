/*
 * A floor tile that, once the player lands on it, counts down delayTime and then plays its break
 * animation and turns off its collider.
 */
using UnityEngine;

public class DamagedTile : MonoBehaviour {

	public float delayTime;

	private Transform objSprite;
	private Animator objAnimator;
	private bool Onfloor=false;

	// Use this for initialization
	void Start () {
		objSprite = transform.Find ("Sprite");
		objAnimator = objSprite.GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (Onfloor) {
			delayTime -= Time.deltaTime;
			
			// The countdown stays expired, so the flag and collider are set again every frame
			// after that.
			if(delayTime <= 0){
				objAnimator.SetBool("OnPlayer",true);
				this.gameObject.collider.enabled=false;
			}
		}
	}

	void OnCollisionEnter(Collision coll){
		if (string.Compare (coll.gameObject.tag,"Player") == 0) {
			Onfloor = true;
		}
	}
}
