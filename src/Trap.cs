/*
 * Runs a trap whose collider and door animator follow either a set of switches or a timer. In
 * Switch mode, each frame it counts the non-null switches that report on. When all of them are on,
 * it disables the collider and sets SwitchOff; otherwise it enables the collider again. A Player
 * touching it takes 1 damage. Staying in the trigger repeats that damage every repeatDemageTime
 * seconds. InitData must run before Update, because it finds the door animator.
 */
using UnityEngine;

public class Trap : StageObject {
    public GameObject[] switchs;
    private int switchCount;
    private Transform doorSprite;
    private Animator doorAnimator;
    public bool switchON;
    public float repeatDemageTime;
    private double enterTime;
    private int monSwitch;

    public float trapOnTime;
    public float trapOffTime;
    private float delayTime;
    private bool trapOn;

    public SwitchType switchType;

    public enum SwitchType {
        Switch,
        Timer
    };

    // Use this for initialization
    protected override void InitData () {
        objectType = StageObjectType.TRAP;
        movePower = Vector3.zero;
        switchON = false;
        // Null entries are not counted, so [A, null, B] gives 2.
        switchCount = System.Array.FindAll (switchs, sensor => sensor != null).Length;
        doorSprite = this.transform.Find ("Sprite");
        doorAnimator = doorSprite.GetComponent<Animator> ();

        SpriteDepth ();
    }

    void Start() {
    }

    // Update is called once per frame
    void Update () {
        SpriteRotateZero ();

        switch (switchType) {
        case SwitchType.Switch:
            SwitchOnCounting ();
            break;
        case SwitchType.Timer:
            // delayTime starts at 0, so the first frame flips the state. With trapOffTime 3 and
            // trapOnTime 2, the collider is off for 3 seconds, then on for 2, and this repeats.
            if (!trapOn) {
                delayTime -= Time.deltaTime;
                if (delayTime < 0.0f) {
                    delayTime = trapOffTime;
                    trapOn = true;
                    ActiveSwitch (trapOn);
                }
            } else {
                delayTime -= Time.deltaTime;
                if (delayTime < 0.0f) {
                    delayTime = trapOnTime;
                    trapOn = false;
                    ActiveSwitch (trapOn);
                }
            }
            break;
        }
    }

    private void SwitchOnCounting() {
        int tCount = 0;
        foreach (GameObject sensor in switchs) {
            if (sensor != null) {
                // Every non-null entry must carry a SwitchOnce.
                SwitchOnce tSwitchOnce = sensor.transform.GetComponent<SwitchOnce> ();
                if (tSwitchOnce.isSwitchOn) {
                    tCount++;
                }
            }
        }
        // With no switches, ActiveSwitch is never called, so the collider keeps its current state.
        if (switchCount != 0) {
            if (switchCount == tCount) {
                switchON = true;
                ActiveSwitch(switchON);
            } else {
                switchON = false;
                ActiveSwitch(switchON);
            }
        }
    }

    void OnCollisionEnter (Collision Coll) {
        // Any collision resets the repeat-damage clock, not only one with the Player.
        enterTime = Time.time;
        if (string.Compare (Coll.gameObject.tag, "Player") == 0) {
            CharControll player = Coll.transform.GetComponent<CharControll> ();
            player.DamageHP (1);
        }
    }

    void OnTriggerEnter (Collider Coll) {
        enterTime = Time.time;
        if (string.Compare (Coll.tag, "Player") == 0) {
            CharControll player = Coll.GetComponent<CharControll> ();
            player.DamageHP (1);
        }
    }

    void OnTriggerStay(Collider coll) {
        double tTime = Time.time;
        if (string.Compare (coll.tag, "Player") == 0) {
            // This means more than repeatDemageTime has passed. If the Player entered at 10.0 with
            // a repeat of 1.5, the next damage comes after 11.5, and the clock restarts.
            if (enterTime - tTime < repeatDemageTime * (-1.0f)) {
                CharControll player = coll.GetComponent<CharControll> ();
                player.DamageHP(1);
                enterTime = Time.time;
            }
        }
    }

    private void ActiveSwitch(bool switchBool) {
        if (switchBool) {
            this.gameObject.collider.enabled = false;
        } else {
            this.gameObject.collider.enabled = true;
        }
        doorAnimator.SetBool ("SwitchOff", switchBool);
    }

    private void SpriteRotateZero() {
        if (doorSprite != null) {
            doorSprite.rotation = Quaternion.Euler (new Vector3 (90f, 0f, 0f));
            // Keeps the door flat each frame and layers it by its own z: z 3 gives 971.
            doorSprite.renderer.sortingOrder = 1000 - (int)(doorSprite.position.z * 10)+1;
        }
    }
}
