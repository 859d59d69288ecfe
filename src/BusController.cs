using UnityEngine;

/// <summary>
/// Sits on MAIN and receives the controls that EventHandler relays: the pedal value (1 throttle, -1
/// brake, 0 on release) times the gear's top speed is the speed the bus eases toward.
/// </summary>
public class BusController : MonoBehaviour {
	public Rigidbody bus;
	public GameObject[] views;
	public float firstGearSpeed=10f;
	public float secondGearSpeed=20f;
	public float easing=2f;
	float pedal;
	bool secondGear;
	float speed;
	int currentView;

	void Update () {
		float topSpeed=secondGear?secondGearSpeed:firstGearSpeed;
		speed=Mathf.Lerp(speed,pedal*topSpeed,Time.deltaTime*easing);
		bus.velocity=bus.transform.forward*speed;
	}
	public void ForwardButtonPress(float value)
	{
		pedal=value;
	}
	public void ForwardButtonPressReleased(float value)
	{
		pedal=value;
	}
	public void BrakeButtonPress(float value)
	{
		pedal=value;
	}
	public void BrakeButtonPressReleased(float value)
	{
		pedal=value;
	}
	/// <summary>
	/// True is M_2, the gear with the higher top speed.
	/// </summary>
	public void GearChange(bool state)
	{
		secondGear=state;
	}
	/// <summary>
	/// Switches to the next of the bus's views; one is active at a time.
	/// </summary>
	public void CameraChange()
	{
		views[currentView].SetActive(false);
		currentView=(currentView+1)%views.Length;
		views[currentView].SetActive(true);
	}
}
