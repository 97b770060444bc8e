using UnityEngine;
using System.Collections;

/// <summary>
/// Singleton HUD of the PlayHUD scene: arrow input, hearts, the time limit, and the end of a stage.
/// </summary>
public class PlayHUD : MonoBehaviour {
	private static PlayHUD instance = null;
	public static PlayHUD get{
		get{
			return instance;
		}
	}

	public float hButton;							// 좌우 화살표 입력 (-1, 0, 1)
	public float vButton;							// 상하 화살표 입력 (-1, 0, 1)
	public float timelimit;							// 남은 시간
	public GameObject[] hearts;						// 체력 하트
	private bool stageEnd = false;					// 스테이지가 끝났으면 다시 끝내지 않음

	public PlayHUD()
	{
		instance = this;
	}

	void Start()
	{
		timelimit = StageMgr.get.LimitTime;
		AdMannager.get.Creatinterstital();			// 전면 광고 준비
	}

	void Update()
	{
		hButton = (Input.GetKey(KeyCode.RightArrow) ? 1 : 0) - (Input.GetKey(KeyCode.LeftArrow) ? 1 : 0);
		vButton = (Input.GetKey(KeyCode.UpArrow) ? 1 : 0) - (Input.GetKey(KeyCode.DownArrow) ? 1 : 0);

		CharControll player = StageMgr.get.playerGO.GetComponent<CharControll>();
		if (Input.GetKeyDown(KeyCode.Escape)) {
			player.stageStop = !player.stageStop;	// 일시 정지
		}
		if (!player.stageStop) {
			timelimit -= Time.deltaTime;
		}
		// 체력이 다하거나 시간이 다되면 같은 스테이지를 다시 시작
		if (!stageEnd && (player.characterHP <= 0 || timelimit <= 0)) {
			stageEnd = true;
			Application.LoadLevel("ADLoading");
		}
	}

	// 체력만큼 하트를 보여줌
	public void HealthUI(int maxHP, int hp)
	{
		for (int i = 0; i < hearts.Length; i++) {
			hearts[i].SetActive(i < hp && i < maxHP);
		}
	}

	// 골인 지점에 닿으면 다음 스테이지로
	public IEnumerator ClearStage()
	{
		stageEnd = true;
		StageMgr.get.playerGO.GetComponent<CharControll>().stageStop = true;
		if (AdMannager.get.ADOn) {
			AdMannager.get.LoadInterstitial();
		}
		GameMgr.get.stageNum++;
		Application.LoadLevel("ADLoading");
		yield return null;
	}
}
