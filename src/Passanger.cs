/*
 * Makes a passenger run toward the object named PassangerDirection once AllowMove is called, at 2
 * units per second while playing the Run animation. On its first collision the passenger
 * deactivates itself, which the game manager counts as gone.
 */
using UnityEngine;

public class Passanger : MonoBehaviour {
	public bool findWayFlag;
	Transform moveTarget;


	void Update () {
		if (findWayFlag&&moveTarget!=null)
		{
			Quaternion targetRotation=Quaternion.LookRotation(moveTarget.position-transform.position);
			transform.rotation=Quaternion.Slerp(transform.rotation,targetRotation,Time.deltaTime*2f);
			transform.LookAt(moveTarget);
			transform.Translate(Vector3.forward*Time.deltaTime*2f);
			animation.CrossFade("Run");
		}	
	}
	public void AllowMove()
	{
		moveTarget=GameObject.Find("PassangerDirection").transform;
		findWayFlag=true;
	}
	void OnCollisionEnter(Collision col){
		gameObject.SetActive(false);
	}
}
