/*
 * Sets the linked RingSign's back flag while a Player-tagged collider is inside this trigger and
 * clears it when that collider leaves.
 */
using UnityEngine;

public class BackTrigger : MonoBehaviour {
	public RingSign ringSign;
	void OnTriggerEnter (Collider col)
	{
		if (col.tag=="Player")
		{
			ringSign.backTriggerFlag=true;
		}
	}
	void OnTriggerExit (Collider col)
	{
		if (col.tag=="Player")
		{
			ringSign.backTriggerFlag=false;
		}
	}
}
