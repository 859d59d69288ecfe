/*
 * Turns on-screen button events into SendMessage calls on one receiver object. Presses send 1 for
 * forward and -1 for brake, releases send 0, and the gear button toggles between two states. An
 * interstitial ad is requested at start.
 */
using UnityEngine;
using System;

public class EventHandler : MonoBehaviour
{
	public GameObject EventReceiveObj;
	public UIButton gearButton; 
	/// <summary>
	/// Starts false and flips on each gear press, choosing both the sprite shown and the bool sent
	/// with GearChange.
	/// </summary>
	bool gearState = false;

	void Start ()
	{
		GameObject.Find ("MobileCore").GetComponent<AdsSupport> ().showInterstitial ();
	}
	public void ForwardButtonPress()
	{
		
		EventReceiveObj.SendMessage ("ForwardButtonPress",1f,SendMessageOptions.DontRequireReceiver);
	}
	public void ForwardButtonReleased ()
	{
		EventReceiveObj.SendMessage ("ForwardButtonPressReleased",0,SendMessageOptions.DontRequireReceiver);
	}
	public void BrakeButtonPress()
	{
		EventReceiveObj.SendMessage ("BrakeButtonPress",-1f,SendMessageOptions.DontRequireReceiver);
	}
	public void BrakeButtonReleased ()
	{
		EventReceiveObj.SendMessage ("BrakeButtonPressReleased",0,SendMessageOptions.DontRequireReceiver);
	}
	public void GearButtonPress()
	{
		if (!gearState) {
			gearState=true;
			gearButton.normalSprite="M_2";
			EventReceiveObj.SendMessage ("GearChange",true,SendMessageOptions.DontRequireReceiver);

		}
		else {
			gearState=false;
			gearButton.normalSprite="M_1";
			EventReceiveObj.SendMessage ("GearChange",false,SendMessageOptions.DontRequireReceiver);
		}
	}	
	public void CameraButtonPress()
	{
		// Unlike the other sends, this one requires a receiver, so Unity logs an error if no
		// CameraChange method is found.
		EventReceiveObj.SendMessage ("CameraChange");
	}
 }
