/*
 * Sets the linked RingSign's front flag while a Player-tagged collider is inside this trigger and
 * clears it when that collider leaves.
 */
using UnityEngine;

public class FrontTrigger : MonoBehaviour {
	public RingSign ringSign;
	void OnTriggerEnter (Collider col)
	{
		if (col.tag=="Player")
		{
			ringSign.frontTriggerFlag=true;
		}
	}
	void OnTriggerExit (Collider col)
	{
		if (col.tag=="Player")
		{
			ringSign.frontTriggerFlag=false;
		}
	}
}
