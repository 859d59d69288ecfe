/*
 * Startup scene that immediately loads the Splash scene.
 */
using UnityEngine;

public class PreLoad : MonoBehaviour {
	
	void Start () {
		Application.LoadLevel("Splash");
	}
	
	
	void Update () {
	
	}
}
