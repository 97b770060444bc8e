/*
 * Follows the player from 200 units up, copying its x and z but clamped so the view stays inside
 * the stage size read from StageMgr.get.
 */
using UnityEngine;

public class CameraPosition : MonoBehaviour {
	public Transform CharacterTrans;
	
	public float camLimitX=4;     // 카메라의 움직임을 제한할 x축 한계값
	public float camLimitZ=4;     // ~                    z축

	Transform myTransform;

	// Use this for initialization
	void Start () {
		myTransform = gameObject.transform;
		if (CharacterTrans == null)
						CharacterTrans = GameObject.FindGameObjectWithTag ("Player").transform;
	}
	
	// Update is called once per frame
	void Update () {
		if(CharacterTrans != null){
			float distX = CharacterTrans.position.x;  // 카메라 x축값 받아옴
			float distZ = CharacterTrans.position.z;   //             z축

			myTransform.position = new Vector3(LimitPosX(distX), 200, LimitPosZ(distZ));
		}
	}

	/// <summary>
	/// Keeps x in [4.5, tileSizeX-5.5] and checks the lower bound first; with tileSizeX 20, x 18
	/// gives 14.5 and x 2 gives 4.5.
	/// </summary>
	float LimitPosX(float charPosX){
		if(charPosX <= 4.5f){
			return 4.5f;
		}
		else if(charPosX >= StageMgr.get.tileSizeX-5.5f){
			return StageMgr.get.tileSizeX-5.5f;
		}
		else{
			return charPosX;
		}
	}

	/// <summary>
	/// Same clamp for z, in [3, tileSizeY-4].
	/// </summary>
	float LimitPosZ(float charPosZ){
		if(charPosZ <= 3f){
			return 3f;
		}
		else if(charPosZ >= StageMgr.get.tileSizeY-4f){
			return StageMgr.get.tileSizeY-4f;
		}
		else{
			return charPosZ;
		}		
	}
}
