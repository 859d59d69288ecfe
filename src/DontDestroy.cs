/*
 * Keeps its object alive across scene loads and can reactivate every listed environment object on
 * request.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour {
	public GameObject[] environment;
	void Start () {
		DontDestroyOnLoad(gameObject);
	}
	public void ResetArea(){
		foreach (GameObject obj in environment) {
			obj.SetActive(true);
		}
	}
}
