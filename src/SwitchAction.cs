/*
 * Shared switch check for switch-driven objects: linked SwitchOnce components decide whether the
 * action should stop.
 */
using UnityEngine;

public class SwitchAction : MonoBehaviour {

	public bool inverseSwitch;
	public GameObject[] switchs;

	/// <summary>
	/// Returns true to stop. Normally that happens when every switch is on; when inverted, it
	/// happens when any switch is off. An empty array stops only when inverted.
	/// </summary>
	protected virtual bool SwitchOnCounting(){
		if (switchs.Length != 0) {
			int switchOncounter=0;
			
			foreach (GameObject obj in switchs) {
				SwitchOnce switchObj = obj.transform.GetComponent<SwitchOnce> ();
				if (switchObj.isSwitchOn) {
					switchOncounter++;
				} 
			}
			
			if (!inverseSwitch) {
				if (switchs.Length == switchOncounter) {
					
					return true;
				} else {
					return false;
				}
			} else {
				if (switchs.Length == switchOncounter) {
					return false;
				} else {
					 				
					return true;
				}				
			}
			
		} else {
			if(!inverseSwitch){
				return false;
			}
			else{
				return true;
			}
		}
	}
}
