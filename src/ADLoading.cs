/*
 * Waits one second after the scene starts, then loads the scene indexed by GameMgr.get.stageNum.
 */
using UnityEngine;
using System.Collections;
public class ADLoading : MonoBehaviour {

    void Start(){
        StartCoroutine(LoadNextScene());
    }

    IEnumerator LoadNextScene(){
        yield return new WaitForSeconds(1f);
        Application.LoadLevel(GameMgr.get.stageNum);
    }

}
