using UnityEngine;

public class Door_KillMonster : Door {

	protected override void SwitchOnCounting()
	{
		// Inspector에서 연결한 스위치가 파괴되었는지 확인
		int switchOnCnt = 0;	// 파괴된 스위치 카운트
		// A destroyed switch object compares equal to null in Unity, and the count relies on that.
		foreach(GameObject sws in switchs)		// 스위치와 같은 갯수만큼 실행
		{
			// 파괴됐는지 확인(널 체크)
			if(sws == null)	// 널이면~
			{
				// 스위치 카운팅
				switchOnCnt ++;	
			}
		}	
		// 1개는 1개니까
		if(switchCount == switchOnCnt)
		{
			if(!inverseSwitch)								// 스위치의 역할이 스위치를 눌러야 문을 여는지 확인
			{
				doorOpen = true;							// 문 열어
			}									
			else
			{
				doorOpen = false;							//문 열지 마
			}
			OpenDoor(doorOpen);							// 문을 여는 함수
		}
		else
		{
			if(!inverseSwitch)								// 스위치의 역할이 스위치를 눌러야 문을 여는지 확인
			{
				doorOpen = false;							//문 열지 마
			}
			else
			{
				doorOpen = true;							// 문 열어
			}					
			CloseDoor(doorOpen);							// 문을 닫는 함수
		}
	}
}
