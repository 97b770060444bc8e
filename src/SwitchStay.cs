/*
 * Counts the Player and StageObject colliders inside the trigger, so the switch is released only
 * when that count falls back to zero.
 */
using UnityEngine;

/// <summary>
/// Stays pressed only while a Player or StageObject is inside the trigger. The last one leaving
/// releases it.
/// </summary>
public class SwitchStay : SwitchOnce {
    private int inside;

    protected override void OnTriggerEnter(Collider coll) {
        if (coll.tag.Equals ("Player") || coll.tag.Equals ("StageObject")) {
            inside++;
        }
        // The base method checks the tag again and calls the ActSwitchOn override below, so only
        // the first one to enter turns the switch on.
        base.OnTriggerEnter (coll);
    }

    void OnTriggerExit(Collider coll) {
        // The decrement runs only for matching tags. Two boxes inside give 2; one leaving gives 1
        // and the switch stays on; the second leaving gives 0 and switches it off.
        if ((coll.tag.Equals ("Player") || coll.tag.Equals ("StageObject")) && --inside == 0) {
            ActSwitchOff (coll.gameObject);
        }
    }

    protected override void ActSwitchOn(GameObject go) {
        if (!isSwitchOn) {
            audio.Play ();
            isSwitchOn = true;
            spriteAnimator.SetBool ("SwitchOn", isSwitchOn);
            switchSprite.renderer.sortingLayerName = "Default";
        }
    }

    protected override void ActSwitchOff(GameObject go) {
        if (isSwitchOn) {
            audio.Play ();
            isSwitchOn = false;
            spriteAnimator.SetBool ("SwitchOn", isSwitchOn);
            switchSprite.renderer.sortingLayerName = "Object";
        }
    }
}
