using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Singleton game manager on the boot object, kept across loads with Analytics.
/// </summary>
public class GameMgr : MonoBehaviour {
	private static GameMgr instance = null;
	public static GameMgr get{
		get{
			return instance;
		}
	}

	public int stageNum;							// 플레이 중인 스테이지의 빌드 번호
	public bool ADVersion;							// 광고가 나오는 무료 버전
	public int itemCount;							// 현재 스테이지의 아이템 갯수
	// 스테이지별 도전 횟수, 한번이라도 나온 스테이지만 들어있음
	public Dictionary<int, int> tryCount = new Dictionary<int, int>();

	public GameMgr()
	{
		instance = this;
	}

	// 스테이지 도전 횟수 부여 및 해당 스테이지에 한번이라도 나온 것을 인식
	public void SetTryCount()
	{
		int count;
		tryCount.TryGetValue(stageNum, out count);
		tryCount[stageNum] = count + 1;
	}

	// 스테이지 안의 아이템 갯수를 파악함
	public void AnalyticsForStage()
	{
		itemCount = GameObject.FindGameObjectsWithTag("Item").Length;
	}
}
