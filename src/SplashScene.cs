/*
 * Drives the main menu scene. Panels are shown or hidden by fading their alpha with TweenAlpha and
 * enabling or disabling their buttons, while GlobalScript.gameState records which panel is up so
 * that Escape in Update can step back. It also toggles the global sound setting, locks levels
 * above the stored maximum, and starts a level by setting GlobalScript.currentLevel and loading
 * LoadingScene. Ads are shown and hidden through the AdsSupport component on MobileCore.
 */
using UnityEngine;

public class SplashScene : MonoBehaviour
{
	public UISprite soundSprite;
	GameObject mainMenuObj;
	GameObject exitMenuObj;
	GameObject levelSelectObj;
	GameObject mainMenuButtons;
	GameObject exitMenuButtons;
	GameObject levelSelectButtons;
	public GameObject[] levelButtons;
	void Start () 
	{
		BusSimulator.GlobalScript.gameState=BusSimulator.GlobalScript.GameState.MainMenu;
		// Applies the sound setting kept in GlobalScript, which lasts across scene loads for the
		// session but is not written to PlayerPrefs.
		if (BusSimulator.GlobalScript.soundState)
		{				
			soundSprite.spriteName="Sound_1";
			AudioListener.volume=1;
		}
		else
		{
			soundSprite.spriteName="Sound_2";
			AudioListener.volume=0;
		}

		mainMenuObj=GameObject.Find("UI Root/Camera/MainMenu");
		mainMenuButtons=GameObject.Find("UI Root/Camera/MainMenu/Container/Container");
		exitMenuObj=GameObject.Find("UI Root/Camera/ExitMenu");
		exitMenuButtons=GameObject.Find("UI Root/Camera/ExitMenu/Container/Container");
		levelSelectObj=GameObject.Find("UI Root/Camera/LevelSelect");
		// Level and exit buttons start disabled, so only the main menu responds until another
		// panel is opened.
		foreach (GameObject obj in levelButtons)
		{
			obj.GetComponent<UIButton>().enabled=false;
		}
		foreach (Transform trans in exitMenuButtons.transform)
		{
			trans.GetComponent<UIButton>().enabled=false;
		}

		TweenAlpha.Begin(mainMenuButtons,1f,1f);

		// An unsaved maximum reads 0 and is treated as 1, so the first level is always open.
		int maxLevel=BusSimulator.GlobalScript.GetMaxLevelNo();
		if (maxLevel==0)
		{
			maxLevel=1;
		}
		// Index i holds level i+1; example: maxLevel 3 locks indices 3 to 9, which are levels 4 to
		// 10, and leaves levels 1 to 3 open. The array needs at least 10 entries.
		for (int i=maxLevel;i<10;i++)
		{
			levelButtons[i].GetComponent<UISprite>().spriteName="Lock";
			levelButtons[i].GetComponent<UIButton>().normalSprite="Lock";

		}
		GameObject.Find("MobileCore").GetComponent<AdsSupport>().showStickeez();
	}
	
	
	public void MoreButtonPress()
	{	
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
	}
	public void RateButtonPress()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.bus.turbo.driving.simulator");
	}
	public void SoundButtonPress()
	{
		if (BusSimulator.GlobalScript.soundState)
		{				
			BusSimulator.GlobalScript.soundState=false;
			soundSprite.spriteName="Sound_2";
			// Both the shown sprite and the button's normal sprite change, so the icon stays
			// correct after the button's hover or press state ends.
			soundSprite.gameObject.GetComponent<UIButton>().normalSprite="Sound_2";
			AudioListener.volume=0;
		}
		else
			{
			BusSimulator.GlobalScript.soundState=true;
			soundSprite.spriteName="Sound_1";
			soundSprite.gameObject.GetComponent<UIButton>().normalSprite="Sound_1";
			AudioListener.volume=1;
		}
	}
	public void PlayButtonPress()
	{
		BusSimulator.GlobalScript.gameState=BusSimulator.GlobalScript.GameState.LevelSelectMenu;

		foreach(Transform trans in mainMenuButtons.transform)
		{
			trans.GetComponent<UIButton>().enabled=false;
		}
		// The main menu dims to 0.2 alpha behind the level select instead of fading out fully.
		TweenAlpha.Begin(mainMenuObj,1f,0.2f);
		TweenAlpha.Begin(levelSelectObj,1f,1f);
		foreach (GameObject trans in levelButtons)
		{
			trans.GetComponent<UIButton>().enabled=true;
		}				
		ConsoliAds.Instance.ShowAd(1);
	}
	public void BackButtonPress()
	{
		BusSimulator.GlobalScript.gameState=BusSimulator.GlobalScript.GameState.MainMenu;
		foreach(Transform trans in mainMenuButtons.transform)
		{
			trans.GetComponent<UIButton>().enabled=true;
		}
		TweenAlpha.Begin(mainMenuObj,1f,1f);
		TweenAlpha.Begin(levelSelectObj,1f,0f);
		
		foreach (GameObject trans in levelButtons)
		{
			trans.GetComponent<UIButton>().enabled=false;
		}
	}
	public void QuitYesButtonPress()
	{
		Application.Quit();
	}
	public void QuitNoButtonPress()
	{
		BusSimulator.GlobalScript.gameState=BusSimulator.GlobalScript.GameState.MainMenu;
		foreach(Transform trans in mainMenuButtons.transform)
		{
			trans.GetComponent<UIButton>().enabled=true;
		}
		TweenAlpha.Begin(exitMenuObj,1f,0f);
		TweenAlpha.Begin(mainMenuObj,1f,1f);
		foreach (Transform trans in exitMenuButtons.transform)
		{
			trans.GetComponent<UIButton>().enabled=false;
		}
	}
	public void QuitButtonPress()
	{
        BusSimulator.GlobalScript.gameState=BusSimulator.GlobalScript.GameState.QuitMenu;
		foreach(Transform trans in mainMenuButtons.transform)
		{
			trans.GetComponent<UIButton>().enabled=false;
		}
		TweenAlpha.Begin(exitMenuObj,1f,1f);
		TweenAlpha.Begin(mainMenuObj,1f,0.2f);
		foreach (Transform trans in exitMenuButtons.transform)
		{
			trans.GetComponent<UIButton>().enabled=true;
		}
        GameObject.Find("MobileCore").GetComponent<AdsSupport> ().showInterstitial ();
	}
	/// <summary>
	/// Takes the sixth character of the button's name as the level digit, with 0 meaning level 10;
	/// example: a name like Level3 gives 3 and Level0 gives 10. Names shorter than six characters,
	/// or a non-digit there, make the call throw.
	/// </summary>
	public void LevelButtonPress (GameObject obj)
	{
		string levelNo=obj.name.Substring (5,1);
		Debug.Log (levelNo);
		int currlevel;
		if (levelNo=="0")
		{
			currlevel=10;
		}
		else
		{
			currlevel=int.Parse(levelNo);
		}
		// A locked button keeps the Lock sprite set in Start, so pressing it does nothing.
		if (levelButtons[currlevel-1].GetComponent<UISprite>().spriteName != "Lock")
		{
			Debug.Log ("globalscriptcurrentlevel");
			Debug.Log("current level" + currlevel);
			BusSimulator.GlobalScript.currentLevel=currlevel;
			// LoadManager in LoadingScene reads currentLevel to set up and load the level scene.
			Application.LoadLevel("LoadingScene");
			GameObject.Find("MobileCore").GetComponent<AdsSupport>().hideStickeez();
		}			
	}
    public void PrivacyBtn()
    {
		Application.OpenURL ("http://www.examplestudio.example/privacy-policy.php");
    }
	
	/// <summary>
	/// Escape steps back one panel: it closes the exit dialog, opens it from the main menu, or
	/// leaves level select; in any other state it does nothing.
	/// </summary>
	void Update () 
	{

		if (Input.GetKeyDown (KeyCode.Escape))
		{
			if (BusSimulator.GlobalScript.gameState == BusSimulator.GlobalScript.GameState.QuitMenu)
			{
				QuitNoButtonPress();
			}
			else if(BusSimulator.GlobalScript.gameState == BusSimulator.GlobalScript.GameState.MainMenu)
			{
				QuitButtonPress();
			}
            else if (BusSimulator.GlobalScript.gameState == BusSimulator.GlobalScript.GameState.LevelSelectMenu)
            {
                BackButtonPress();
            }
		}


	}
}
