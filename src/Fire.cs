/*
 * A fire tile with no push target, whose DoAction, Start and Update do nothing.
 */
using UnityEngine;

public class Fire : StageObject {
	protected override void InitData()
	{
		objectType = StageObjectType.FIRE;
		movePower = Vector3.zero;
		SpriteDepth();
	}

	void Start () {
	
	}

	void Update () {
	
	}

	public override void DoAction()
	{
	}
}
