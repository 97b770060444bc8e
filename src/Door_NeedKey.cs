using UnityEngine;

public class Door_NeedKey : Door {

	public int keyTypeNum = 99;

	void Start()
	{

	}
	
	/// <summary>
	/// The empty override stops switch polling, so this door opens only through OpenKeyDoor.
	/// </summary>
	protected override void Update()
	{
	}
	
	// 캐릭터가 문에 닿았으면 키를 가지고 있는지 확인함
	public void OpenKeyDoor(GameObject go)
	{
		if(string.Compare(go.gameObject.tag, "Player") == 0)
		{
			CharControll charPlayer = go.transform.GetComponent<CharControll>();
			// Opens only when charInven equals keyTypeNum, so the argument passed on is always
			// true.
			if(charPlayer.charInven == this.keyTypeNum)
			{	
				OpenDoor(charPlayer.charInven == this.keyTypeNum);
				
				// UI와 인벤토리를 일단 비워줌
				charPlayer.ChangeItemUI(0);
			}
		}
	}
}
