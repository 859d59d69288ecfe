/*
 * Runs the level's UI flow: a first-run three-panel tutorial, the mission briefing, the pause menu
 * and the buttons that change scene. Start hides the in-game HUD. It then either fades in the
 * first tutorial panel or, once the tutorial flag is stored in PlayerPrefs, springs the briefing
 * straight into view. Each tutorial Next fades its panel out, disables its buttons and starts a
 * coroutine that waits out the one-second fade before enabling and fading in the next panel; the
 * third Next, or Close, leads to the briefing. Dismissing the briefing reveals the HUD and sets
 * the shared game state to InGame, which Update and the pause handlers read and write.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoBehaviour {
    /// <summary>
    /// The three tutorial panel fields are looked up only when the tutorial runs, so on later
    /// starts they are never assigned.
    /// </summary>
    private GameObject firstTutorialPanel;
    private GameObject secondTutorialPanel;
    private GameObject thirdTutorialPanel;
    public GameObject controlUI;
    public GameObject handleTexture;
    private GameManager gameManager;
    public GameObject pauseButton;
    public GameObject HealthBar;
    public GameObject TimeBar;

    // Use this for initialization
    void Start () {
        // The HUD stays hidden until the briefing is dismissed or Close is pressed, and these
        // public references must be assigned in the scene for Start to get past these calls.
        controlUI.SetActive(false);
        pauseButton.SetActive (false);
        handleTexture.SetActive(false);
        HealthBar.SetActive (false);
        TimeBar.SetActive (false);
        // GetInt returns 0 for a key that was never saved, so a first run shows the tutorial;
        // thirdNextButtonPress and closeButtonPress store 1.
        if (PlayerPrefs.GetInt("TutorialReference") == 0) {
            firstTutorialPanel = GameObject.Find ("UI Root/Camera/Tutorial1");
            secondTutorialPanel = GameObject.Find ("UI Root/Camera/Tutorial2");
            thirdTutorialPanel = GameObject.Find ("UI Root/Camera/Tutorial3");
            // Fades the first panel up to full alpha over one second.
            TweenAlpha.Begin (firstTutorialPanel, 1f, 1f);
            // The buttons on panels two and three start disabled so they cannot be pressed while
            // those panels are invisible; the fade coroutines enable them in turn.
            GameObject.Find ("UI Root/Camera/Tutorial2/Texture/Close").GetComponent<UIButton> ().enabled = false;
            GameObject.Find ("UI Root/Camera/Tutorial2/Texture/Next").GetComponent<UIButton> ().enabled = false;
            GameObject.Find ("UI Root/Camera/Tutorial3/Texture/Close").GetComponent<UIButton> ().enabled = false;
            GameObject.Find ("UI Root/Camera/Tutorial3/Texture/Next").GetComponent<UIButton> ().enabled = false;
        } else {
            // A SpringPanel target of (0,0,0) slides the briefing into view, while the (0,1000,0)
            // used when dismissing moves it up out of view; enabling the component starts the
            // motion.
            GameObject.Find ("UI Root/Camera/MissionBriefing").GetComponent<SpringPanel> ().target = new Vector3 (0, 0, 0);
            GameObject.Find ("UI Root/Camera/MissionBriefing").GetComponent<SpringPanel> ().enabled = true;
            // Enabling TypewriterEffect starts revealing the mission text.
            GameObject.Find ("UI Root/Camera/MissionBriefing/Texture/Mission").GetComponent<TypewriterEffect> ().enabled = true;
        }
        gameManager = GameObject.Find ("GameManager").GetComponent<GameManager> ();
    }

    public void firstNextButtonPress() {
        TweenAlpha.Begin (firstTutorialPanel, 1f, 0);
        GameObject.Find ("UI Root/Camera/Tutorial1/Texture/Close").GetComponent<UIButton> ().enabled = false;
        GameObject.Find ("UI Root/Camera/Tutorial1/Texture/Next").GetComponent<UIButton> ().enabled = false;
        StartCoroutine (firstNextButtonPressCoroutine ());
    }

    IEnumerator firstNextButtonPressCoroutine() {
        // The one-second wait matches the one-second fade-out of panel one, so panel two only
        // appears and becomes clickable after panel one is gone; WaitForSeconds counts scaled
        // time, so it stalls while timeScale is 0.
        yield return new WaitForSeconds (1);
        GameObject.Find ("UI Root/Camera/Tutorial2/Texture/Close").GetComponent<UIButton> ().enabled = true;
        GameObject.Find ("UI Root/Camera/Tutorial2/Texture/Next").GetComponent<UIButton> ().enabled = true;
        TweenAlpha.Begin (secondTutorialPanel, 1f, 1f);
    }

    public void secondNextButtonPress() {
        TweenAlpha.Begin (secondTutorialPanel, 1f, 0);
        GameObject.Find ("UI Root/Camera/Tutorial2/Texture/Close").GetComponent<UIButton> ().enabled = false;
        GameObject.Find ("UI Root/Camera/Tutorial2/Texture/Next").GetComponent<UIButton> ().enabled = false;
        StartCoroutine (secondNextButtonPressCoroutine ());
    }

    IEnumerator secondNextButtonPressCoroutine() {
        yield return new WaitForSeconds (1);
        GameObject.Find ("UI Root/Camera/Tutorial3/Texture/Close").GetComponent<UIButton> ().enabled = true;
        GameObject.Find ("UI Root/Camera/Tutorial3/Texture/Next").GetComponent<UIButton> ().enabled = true;
        TweenAlpha.Begin (thirdTutorialPanel, 1f, 1f);
    }


    public void thirdNextButtonPress() {
        TweenAlpha.Begin (thirdTutorialPanel, 1f, 0);
        GameObject.Find ("UI Root/Camera/Tutorial3/Texture/Close").GetComponent<UIButton> ().enabled = false;
        GameObject.Find ("UI Root/Camera/Tutorial3/Texture/Next").GetComponent<UIButton> ().enabled = false;
        StartCoroutine (thirdNextButtonPressCoroutine ());
        // This is set on the third tap or on Close, so later Starts skip straight to the briefing.
        PlayerPrefs.SetInt ("TutorialReference", 1);
    }

    /// <summary>
    /// Shared by the third Next and Close: after the one-second fade it springs in the briefing,
    /// just as Start does on later runs.
    /// </summary>
    IEnumerator thirdNextButtonPressCoroutine() {
        yield return new WaitForSeconds (1);
        GameObject.Find ("UI Root/Camera/MissionBriefing").GetComponent<SpringPanel> ().target = new Vector3 (0, 0, 0);
        GameObject.Find ("UI Root/Camera/MissionBriefing").GetComponent<SpringPanel> ().enabled = true;
        GameObject.Find ("UI Root/Camera/MissionBriefing/Texture/Mission").GetComponent<TypewriterEffect> ().enabled = true;
    }

    public void MissionBriefingButtonPress() {
        // Springs the briefing up out of view, then shows the full HUD.
        GameObject.Find ("UI Root/Camera/MissionBriefing").GetComponent<SpringPanel> ().target = new Vector3 (0, 1000, 0);
        GameObject.Find ("UI Root/Camera/MissionBriefing").GetComponent<SpringPanel> ().enabled = true;
        handleTexture.SetActive (true);
        controlUI.SetActive (true);
        pauseButton.SetActive (true);
        HealthBar.SetActive (true);
        // Setting InGame is what lets Escape open the pause menu in Update.
        BusSimulator.GlobalScript.gameState = BusSimulator.GlobalScript.GameState.InGame;
    }
		
    public void closeButtonPress() {
        // All three panels are faded out and all six buttons disabled, since Close can be pressed
        // from any panel.
        TweenAlpha.Begin (firstTutorialPanel, 1f, 0);
        TweenAlpha.Begin (secondTutorialPanel, 1f, 0);
        TweenAlpha.Begin (thirdTutorialPanel, 1f, 0);
        GameObject.Find ("UI Root/Camera/Tutorial1/Texture/Close").GetComponent<UIButton> ().enabled = false;
        GameObject.Find ("UI Root/Camera/Tutorial1/Texture/Next").GetComponent<UIButton> ().enabled = false;
        GameObject.Find ("UI Root/Camera/Tutorial2/Texture/Close").GetComponent<UIButton> ().enabled = false;
        GameObject.Find ("UI Root/Camera/Tutorial2/Texture/Next").GetComponent<UIButton> ().enabled = false;
        GameObject.Find ("UI Root/Camera/Tutorial3/Texture/Close").GetComponent<UIButton> ().enabled = false;
        GameObject.Find ("UI Root/Camera/Tutorial3/Texture/Next").GetComponent<UIButton> ().enabled = false;
        // The handle and controls appear now; the pause button and health bar wait for the
        // briefing's button.
        handleTexture.SetActive (true);
        controlUI.SetActive (true);
        // Skipping the tutorial brings the briefing as the third Next does, and is remembered.
        StartCoroutine (thirdNextButtonPressCoroutine ());
        PlayerPrefs.SetInt ("TutorialReference", 1);
    }

    public void PauseButtonPress() {
        BusSimulator.GlobalScript.gameState = BusSimulator.GlobalScript.GameState.PauseMenu;
        // A timeScale of 0 freezes physics and scaled-time updates while the menu is up; resuming
        // and each scene-changing handler set it back to 1.
        Time.timeScale = 0f;
        TimeBar.SetActive (false);
        handleTexture.SetActive (false);
        controlUI.SetActive (false);
        pauseButton.SetActive (false);
        HealthBar.SetActive (false);
        GameObject.Find ("UI Root/Camera/Pause").GetComponent<SpringPanel> ().target = new Vector3 (0, 0, 0);
        GameObject.Find ("UI Root/Camera/Pause").GetComponent<SpringPanel> ().enabled = true;
        ConsoliAds.Instance.ShowAd (2);
    }

    public void ResumeButtonPress() {
        BusSimulator.GlobalScript.gameState = BusSimulator.GlobalScript.GameState.InGame;
        // Resume restores normal time and the HUD, and springs the pause panel up to (0,1000,0).
        Time.timeScale = 1f;
        handleTexture.SetActive (true);
        controlUI.SetActive (true);
        pauseButton.SetActive (true);
        HealthBar.SetActive (true);
        GameObject.Find ("UI Root/Camera/Pause").GetComponent<SpringPanel> ().target = new Vector3 (0, 1000, 0);
        GameObject.Find ("UI Root/Camera/Pause").GetComponent<SpringPanel> ().enabled = true;
    }

    public void MainMenuButtonPress() {
        // timeScale carries over between scenes, so it is reset before loading; otherwise a scene
        // reached from the pause menu would start frozen.
        Time.timeScale = 1f;
        Application.LoadLevel ("Splash");
        ConsoliAds.Instance.ShowAd (1);

    }

    public void RestartButtonPress() {
        Time.timeScale = 1f;
        Application.LoadLevel ("LoadingScene");
        ConsoliAds.Instance.ShowAd (1);
    }

    public void NextButtonPress() {
        Time.timeScale = 1f;
        // The level index is advanced before LoadingScene is loaded, so it already holds the next
        // level when that scene starts.
        BusSimulator.GlobalScript.currentLevel++;
        Application.LoadLevel ("LoadingScene");
        ConsoliAds.Instance.ShowAd (1);
    }

    void Update() {
        // Escape toggles between play and pause through the shared game state; in any other state
        // it does nothing.
        if (Input.GetKeyDown (KeyCode.Escape)) {
            if (BusSimulator.GlobalScript.gameState == BusSimulator.GlobalScript.GameState.InGame) {
                PauseButtonPress ();
            } else if (BusSimulator.GlobalScript.gameState == BusSimulator.GlobalScript.GameState.PauseMenu) {
                ResumeButtonPress ();
            }
        }
    }
}
