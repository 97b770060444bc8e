using UnityEngine;

public class RotateTrapPivot : MonoBehaviour {
	// 돌아가는 함정이 닿았는지 확인하고 데미지를 줌	
	void OnTriggerEnter(Collider coll)
	{
		// 캐릭터가 닿았으면
		if(string.Compare(coll.gameObject.tag,"Player") == 0)
		{	
			// 캐릭터 체력을 줄임
			CharControll charControll = coll.gameObject.GetComponent<CharControll>();
			// Damage is dealt only on entry, so a sweeping fire hits once per pass.
			charControll.DamageHP(1);
		}
	}
}
