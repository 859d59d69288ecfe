/*
 * Runs a level as a chain of bus stops, showing one entry of Target at a time. When that stop's
 * RingSign reports the bus stopped inside it, NextTarget switches to the station camera and shows
 * the open-door button. OpenDoorButtonPress starts that stop's passengers walking, and Update
 * waits until none of them are active before showing close-door. CloseDoorButtonPress then
 * restores driving and moves to the next target or shows the success panel. Collision damage down
 * to zero, or hitting a person or an animal, opens the failed panel and freezes time.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	public GameObject[] Target;
	/// <summary>
	/// Index of the stop being served; reaching Target.Length means every stop is done.
	/// </summary>
	public int currentTargetIndex;
	public GameObject[] stationcamera;
	public GameObject HandlerObj;
	public GameObject ControllerObj;
	public GameObject openDoorObj;
	public GameObject closeDoorObj;
	private GameObject mainCameraObj;
	private RingSign targetRingSign;
	public GameObject ObjectSpawner;
	private UISlider playerHealthSlider;
	private UISlider timeSlider ;
	public bool timeLimition;
	/// <summary>
	/// Starting health from the inspector; damage is taken from a separate copy so the slider can
	/// show the remaining fraction.
	/// </summary>
	public float playerHealth;
	private float currentPlayerHealth;
	/// <summary>
	/// Cleared once the failure panel is set up, so that setup runs only once; Update keeps being
	/// called even after timeScale is set to 0.
	/// </summary>
	private bool healthState=true;
	private GameObject trafficSpawner;
	private bool hitmanFlag;
	/// <summary>
	/// True from opening the doors until no passenger of the current stop is still active; while
	/// set, HitMan and HitAnimal do not fail the run.
	/// </summary>
	private bool passangerOnBusStartFlag;
	private bool animalFlag;
	void Start () {
		Target[currentTargetIndex].SetActive(true);
		// Targets after the first start hidden until their turn.
		for (int i=1;i<Target.Length;i++)
		{
			Target[i].SetActive(false);
		}
		mainCameraObj=Camera.main.gameObject;
		currentPlayerHealth=playerHealth;
	}
	
	void Update () {	
		if (playerHealthSlider!=null||hitmanFlag||animalFlag)
		{
			if(healthState==true)
			{
				// The slider is only found on the first hit, so the health itself is checked and a
				// hit person or animal ends the run even before the slider is found.
				if (currentPlayerHealth<=0||hitmanFlag||animalFlag)
				{
					if (currentPlayerHealth<=0)
					   GameObject.Find("UI Root/Camera/LevelFailed/Texture/ReferenceLabel").GetComponent<UILabel>().text="Your Bus Is Destroyed.";
					if (hitmanFlag)
					   GameObject.Find("UI Root/Camera/LevelFailed/Texture/ReferenceLabel").GetComponent<UILabel>().text="Your Bus Hitted Human.";
					if (animalFlag)
					   GameObject.Find("UI Root/Camera/LevelFailed/Texture/ReferenceLabel").GetComponent<UILabel>().text="Your Bus Hitted Animal.";
					GameObject.Find("UI Root/Camera/LevelFailed").GetComponent<SpringPanel>().target=new Vector3(0f,0f,0f);
					GameObject.Find("UI Root/Camera/LevelFailed").GetComponent<SpringPanel>().enabled=true;
					GameObject.Find("UI Root/Camera/Panel").SetActive(false);
					GameObject.Find("TouchWheel").SetActive(false);
					healthState=false;
					// With timeScale at 0, physics and time-scaled motion stop while the failure
					// panel is up.
					Time.timeScale=0f;
					BusSimulator.GlobalScript.gameState=BusSimulator.GlobalScript.GameState.other;
					GameObject.Find("MobileCore").GetComponent<AdsSupport> ().showInterstitial ();
				}
			}
		}

		if (timeSlider!=null)
		{
			Debug.Log ("Timeslider is not nul");
		}

		if (passangerOnBusStartFlag)
		{
			// Passanger objects deactivate themselves on collision, so a count of zero active
			// tagged children means every one has collided.
			int passangerCount=0;
			foreach (Transform trans in Target[currentTargetIndex].transform)
			{
				if (trans.tag=="Passanger"&&trans.gameObject.activeSelf)
				{
					passangerCount=passangerCount+1;
				}
			}
			if (passangerCount==0)
			{
				passangerOnBusStartFlag=false;
				closeDoorObj.SetActive(true);
			}
		}
	}
	/// <summary>
	/// Called by RingSign through SendMessage once the bus stops inside the ring; it hides driving
	/// controls and the main camera, shows this stop's camera and door button, and disables the
	/// ring.
	/// </summary>
	public void NextTarget()
	{
		HandlerObj.SetActive(false);
		ControllerObj.SetActive(false);
		openDoorObj.SetActive(true);
		stationcamera[currentTargetIndex].SetActive(true);
		targetRingSign=Target[currentTargetIndex].GetComponent<RingSign>();
		mainCameraObj.SetActive(false);
		targetRingSign.enabled=false;
	  	// Only the alpha is zeroed so the ring disappears while the target stays active, keeping
	  	// its passenger children running.
	  	Color targetColor=Target[currentTargetIndex].renderer.material.color;
		targetColor.a=0f;
		Target[currentTargetIndex].renderer.material.color=targetColor;

	}
	public void OpenDoorButtonPress()
	{
		openDoorObj.SetActive(false);

		// Every child tagged Passanger must carry a Passanger component, or GetComponent returns
		// null and the AllowMove call throws.
		foreach (Transform trans in Target[currentTargetIndex].transform)
		{
			if (trans.tag=="Passanger")
			{
				Passanger passanger=trans.GetComponent<Passanger>();
				passanger.AllowMove();
			}
		}
		passangerOnBusStartFlag=true;


	}
	public void CloseDoorButtonPress()
    {
		// Deactivating the served target hides its ring and any passengers left under it.
		Target[currentTargetIndex].SetActive(false);
		closeDoorObj.SetActive(false);
		HandlerObj.SetActive(true);
		ControllerObj.SetActive(true);
		mainCameraObj.SetActive(true);
		stationcamera[currentTargetIndex].SetActive(false);
		// Example: with 3 targets, closing the doors at index 2 makes it 3, which is not below 3,
		// so the success panel opens.
		currentTargetIndex++;
		if (currentTargetIndex<Target.Length)
		{
			Target[currentTargetIndex].SetActive(true);
		}
		else
		{
			GameObject.Find("LevelSuccess").GetComponent<SpringPanel>().target=new Vector3(0f,0f,0f);
			GameObject.Find("LevelSuccess").GetComponent<SpringPanel>().enabled=true;
			HandlerObj.SetActive(false);
			ControllerObj.SetActive(false);
			BusSimulator.GlobalScript.gameState=BusSimulator.GlobalScript.GameState.other;
			GameObject.Find("MobileCore").GetComponent<AdsSupport> ().showInterstitial ();
		}

		// Sends the same brake-release message the UI button sends, value 0, to the object named
		// MAIN.
		GameObject.Find("MAIN").SendMessage("BrakeButtonPressReleased",0,SendMessageOptions.DontRequireReceiver);

    }
    /// <summary>
    /// Subtracts the force from health and sets the slider, if found, to the remaining fraction;
    /// example: playerHealth 100 and a force of 25 leave 75, shown as 0.75. The slider is looked up
    /// on every call, and health can go below zero.
    /// </summary>
    public void HitColliderForce(float addedForce)
    {
		if (GameObject.Find ("UI Root/Camera/GameUI/PlayerHealth") != null) {
			playerHealthSlider = GameObject.Find ("UI Root/Camera/GameUI/PlayerHealth").GetComponent<UISlider> ();
		}
        currentPlayerHealth-=addedForce;
		if (playerHealthSlider!=null)
			playerHealthSlider.value=currentPlayerHealth/playerHealth;
    }
    /// <summary>
    /// Only sets a flag; Update shows the failure on its next run.
    /// </summary>
    public void HitMan()
    {
		if (passangerOnBusStartFlag==false)
			hitmanFlag=true;
    }

	public void HitAnimal()
	{
		if (passangerOnBusStartFlag==false)
			animalFlag=true;
	}
}
