using UnityEngine;

public class Analytics : MonoBehaviour {

    // Use this for initialization
    void Start () {
        // Keeps this object alive when a new scene loads.
        DontDestroyOnLoad(this.gameObject);

    }
}
