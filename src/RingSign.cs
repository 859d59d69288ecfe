/*
 * Marks one bus stop. Its indicator pulses in alpha while enabled. When the bus is inside both the
 * front and back triggers, faces within 10 degrees of the ring's direction and is nearly stopped,
 * it tells the game manager once and hides the indicator. FrontTrigger and BackTrigger set the two
 * flags.
 */
using UnityEngine;

public class RingSign : MonoBehaviour {
	public GameObject indicator;
	public bool signing;
	/// <summary>
	/// Speed of the alpha ping-pong; with 2 the alpha rises from 0 to 1 in half a second and falls
	/// back in the next half.
	/// </summary>
	public float colorDumping = 2f;
	bool signEnabled=true;
	public bool frontTriggerFlag;
	public bool backTriggerFlag;
	Transform bus;
	/// <summary>
	/// Latches the first success so NextTarget is sent only once.
	/// </summary>
	bool successPassFlag=false;
	GameObject gameManager;
	public float currentAlpha;

	bool busBgFlag;
	float param;
	float velParam;

	void Start () {
		bus=GameObject.Find("Bus").transform;
		gameManager=GameObject.Find("GameManager");
		Color indicatorColor=indicator.renderer.material.color;
		indicatorColor.a=currentAlpha;
		indicator.renderer.material.color=indicatorColor;
		if (BusSimulator.GlobalScript.currentLevel==6||BusSimulator.GlobalScript.currentLevel==7||BusSimulator.GlobalScript.currentLevel==9)
		{
			busBgFlag=true;
		}
		else
		{
			busBgFlag=false;
		}
	}
	// Update is called once per frame
	void Update () {
		if (frontTriggerFlag&&backTriggerFlag&&!successPassFlag)
		{
			// Vector3.Angle is unsigned, so the bus may be off by up to 10 degrees either way but
			// not facing backwards.
			if (Vector3.Angle(gameObject.transform.forward,bus.forward)<10f)
			{
				// A speed below 0.1 units per second counts as stopped.
				if (bus.gameObject.rigidbody.velocity.magnitude<0.1f)
				{
					Debug.Log ("Suceces");
					successPassFlag=true;
					gameManager.SendMessage("NextTarget");
					Color indicatorColor=indicator.renderer.material.color;
					indicatorColor.a=0f;
					indicator.renderer.material.color=indicatorColor;
					signEnabled=false;
				}
			}
		}
		if (signEnabled)
		{
			Color color = indicator.renderer.material.color;
			color.a = Mathf.PingPong (Time.time*colorDumping, 1);
			indicator.renderer.material.color = color;
		}
		// The public signing field overrides signEnabled on any frame they differ; clearing it
		// hides the indicator, and setting it resumes pulsing.
		if (signing!=signEnabled)
		{
			signEnabled=signing;
			if (!signEnabled)
			{
				Color indColor=indicator.renderer.material.color;
				indColor.a=0f;
				indicator.renderer.material.color=indColor;
			}
		}
	}
}
