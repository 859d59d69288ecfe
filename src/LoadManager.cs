/*
 * Runs in the loading scene. It reactivates the environment objects, chooses which environment
 * pieces and textures the selected level uses, raises the stored highest level if needed, and
 * loads that level's scene. It needs GlobalScript.currentLevel already set by the level menu and
 * objects with the exact names searched for below.
 */
using UnityEngine;

public class LoadManager : MonoBehaviour {
	public GameObject[] levelConsistents;
	public Texture snowGroundTexture;
	public Texture snowRoadTexture;
	public Texture snowMoutainTexture;
	public Texture normalGroundTexture;
	public Texture normalRoadTexture;
	public Texture normalMountainTexture;
	Transform mountainArea;
	void Start () {
		// Reactivation comes first because GameObject.Find does not return inactive objects that
		// an earlier level switched off.
		GameObject.Find ("Environment").SendMessage ("ResetArea");
		// The array needs at least four slots; they are refilled by name on each load.
		levelConsistents [0] = GameObject.Find ("Environment/Level1Environment");
		levelConsistents [1] = GameObject.Find ("Environment/Level1Environment/OldBuilding");
		levelConsistents [2] = GameObject.Find ("Environment/Level1Environment/skyscrapers");
		levelConsistents [3] = GameObject.Find ("Environment/bus bg");
		// Levels 6, 7 and 9 use only the bus bg area; level 7 gets the snow textures and the other
		// two the normal ones.
		if (BusSimulator.GlobalScript.currentLevel == 6||BusSimulator.GlobalScript.currentLevel==7||BusSimulator.GlobalScript.currentLevel==9) {
			Debug.Log ("Level6");
			levelConsistents [0].SetActive (false);
			levelConsistents [1].SetActive (false);
			levelConsistents [2].SetActive (false);	
			levelConsistents [3].SetActive (true);
			if (BusSimulator.GlobalScript.currentLevel==7)
			{
				GameObject.Find("Environment/bus bg/Road").transform.renderer.material.SetTexture("_MainTex",snowRoadTexture);
				GameObject.Find("Environment/bus bg/Ground").transform.renderer.material.SetTexture("_MainTex",snowGroundTexture);
				mountainArea=GameObject.Find("Environment/bus bg/MountainArea/mt").transform;
				// Iterating a Transform visits its direct children, so each mountain piece under
				// mt gets the texture.
				foreach (Transform trans in mountainArea)
				{
					trans.renderer.material.SetTexture("_MainTex",snowMoutainTexture);
				}
			}
			else
			{
				GameObject.Find("Environment/bus bg/Road").transform.renderer.material.SetTexture("_MainTex",normalRoadTexture);
				GameObject.Find("Environment/bus bg/Ground").transform.renderer.material.SetTexture("_MainTex",normalGroundTexture);
				mountainArea=GameObject.Find("Environment/bus bg/MountainArea/mt").transform;
				foreach (Transform trans in mountainArea)
				{
					trans.renderer.material.SetTexture("_MainTex",normalMountainTexture);
				}
			}
		} else if (BusSimulator.GlobalScript.currentLevel==8||BusSimulator.GlobalScript.currentLevel==10||BusSimulator.GlobalScript.currentLevel==5) {
			levelConsistents [0].SetActive (true);
			levelConsistents [1].SetActive (false);
			levelConsistents [2].SetActive (true);
			levelConsistents [3].SetActive (false);
		} 
		else {
			levelConsistents [0].SetActive (true);
			levelConsistents [1].SetActive (true);
			levelConsistents [2].SetActive (false);	
			levelConsistents [3].SetActive (false);
		}
		
		// Keeps the stored maximum from going down when an earlier level is replayed; example:
		// stored 4 and current 2 leaves 4.
		if (BusSimulator.GlobalScript.GetMaxLevelNo()<BusSimulator.GlobalScript.currentLevel)
		{					
			BusSimulator.GlobalScript.SetMaxLevelNo(BusSimulator.GlobalScript.currentLevel);
		}

		// Scene names are Level followed by the number, so level 3 loads Level3.
		Application.LoadLevel ("Level" + BusSimulator.GlobalScript.currentLevel.ToString ());
	      ConsoliAds.Instance.LogScreen("Level : " + BusSimulator.GlobalScript.currentLevel.ToString());
	}
	
	void Update () {
			
	}
		
}
