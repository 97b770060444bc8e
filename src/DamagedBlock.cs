/*
 * A block that Bomb's DoAction destroys, first spawning its optional drop item at its own position
 * and rotation.
 */
using UnityEngine;

public class DamagedBlock : StageObject {

	public GameObject explosionObject;	// 폭발 스프라이트
	public GameObject dropItem;			
	

	protected override void InitData()
	{
		objectType = StageObjectType.DAMAGEDBLOCK;
		movePower = Vector3.zero;
		SpriteDepth();
	}

	//블록이 파괴되면서 아이템을 떨어뜨림
	public override void DoAction ()
	{
		// With no drop item assigned, the block simply disappears.
		if(dropItem != null)
		{
			Instantiate(dropItem, this.transform.position, transform.rotation);
		}
		Destroy(gameObject);
	}
}
