/*
 * Latches a switch on the first time an object tagged Player or StageObject enters its trigger: it
 * plays the attached audio, sets SwitchOn on the child Sprite's animator and moves that sprite to
 * the Default sorting layer. Awake must run before any trigger, because it finds the child and
 * clears the state. ActSwitchOff reverses each step for subclasses.
 */
using UnityEngine;

public class SwitchOnce : MonoBehaviour {
    protected Transform switchSprite;
    protected Animator spriteAnimator;

    public bool isSwitchOn;

    // Use this for initialization
    void Awake () {
        switchSprite = this.transform.Find ("Sprite");
        spriteAnimator = switchSprite.GetComponent<Animator>();

        isSwitchOn = false;
        SpriteDepth ();
    }

    // Update is called once per frame
    void Update () {
    }

    protected virtual void OnTriggerEnter(Collider coll) {
        if (coll.tag.Equals ("Player") || coll.tag.Equals ("StageObject")) {
            ActSwitchOn (coll.gameObject);
        }
    }

    protected void SpriteDepth() {
        if (switchSprite != null) {
            // Lower z draws on top: a parent at z 2.57 gives 25.7, which the cast truncates to 25,
            // so the order is 975.
            switchSprite.renderer.sortingOrder = 1000 - (int)(switchSprite.parent.position.z * 10);
        }
    }

    protected virtual void ActSwitchOn(GameObject go) {
        // Later entries change nothing, so the sound plays only once.
        if (!isSwitchOn) {
            audio.Play ();
            isSwitchOn = true;
            spriteAnimator.SetBool ("SwitchOn", isSwitchOn);
            switchSprite.renderer.sortingLayerName = "Default";
        }

    }

    protected virtual void ActSwitchOff(GameObject go) {
        if (isSwitchOn) {
            audio.Play ();
            isSwitchOn = false;
            spriteAnimator.SetBool ("SwitchOn", isSwitchOn);
            switchSprite.renderer.sortingLayerName = "Object";
        }
    }
}
