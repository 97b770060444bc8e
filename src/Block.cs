/*
 * A static stage block that is typed BLOCK, has no push target and sets its sprite order once at
 * startup.
 */
using UnityEngine;

public class Block : StageObject
{	
	protected override void InitData()
	{
		objectType = StageObjectType.BLOCK;
		movePower = Vector3.zero;
		SpriteDepth();
	}
}
