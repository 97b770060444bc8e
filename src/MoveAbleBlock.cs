/*
 * A pushable block whose sprite order follows its z every frame.
 */
using UnityEngine;

public class MoveAbleBlock : StageObject {
	protected override void InitData()
	{
		objectType = StageObjectType.MOVABLEBLOCK;
	}

	void Update () {
		SpriteDepth();
	}

}
