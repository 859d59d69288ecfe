/*
 * Plays Level1 through the same command lines that Game.Run reads: taps, holds, the escape key,
 * contacts and frame counts. Most tests go from the main menu into Level1; Drive also skips the
 * tutorial and dismisses the briefing, so play starts at once. Checks read components, active
 * flags, Time.timeScale, GlobalScript.gameState, PlayerPrefs and the printed output.
 */
using BusSimulator;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	const string Tutorial = "click UI Root/Camera/Tutorial";

	void PlayLevel1()
	{
		Run(Menu + "Play", Levels + "Level1", "frames 2");
	}

	void Drive()
	{
		// Storing TutorialReference as 1 first skips the tutorial and opens straight on the
		// briefing, as the second test shows after its restart.
		PlayerPrefs.SetInt("TutorialReference", 1);
		PlayLevel1();
		Run("click UI Root/Camera/MissionBriefing/Texture/Button");
	}

	static float Speed()
	{
		// Forward is +z while the bus keeps its starting identity rotation, so the z velocity
		// equals BusController's speed.
		return Obj("Bus").rigidbody.velocity.z;
	}

	static bool Briefed()
	{
		return Get<SpringPanel>("UI Root/Camera/MissionBriefing").enabled && Get<TypewriterEffect>("UI Root/Camera/MissionBriefing/Texture/Mission").enabled;
	}

	[Fact]
	public void FirstRunStepsThroughTheTutorialThenBriefs()
	{
		PlayLevel1();
		Run(Tutorial + "2/Texture/Next");
		// Tapping Tutorial2's Next while the first tutorial is still up starts no fade.
		Assert.Null(Get<TweenAlpha>("UI Root/Camera/Tutorial2"));
		Run(Tutorial + "1/Texture/Next", "frames 10");
		Assert.False(Get<UIButton>("UI Root/Camera/Tutorial2/Texture/Next").enabled);
		Run("frames 40");
		Assert.Equal(1, Get<TweenAlpha>("UI Root/Camera/Tutorial2").alpha);
		Run(Tutorial + "2/Texture/Next", "frames 50", Tutorial + "3/Texture/Next");
		Assert.Equal(1, PlayerPrefs.GetInt("TutorialReference"));
		Assert.False(Briefed());
		Run("frames 50");
		Assert.True(Briefed());
	}

	[Fact]
	public void CloseSkipsTheTutorialToTheBriefingAndLaterRunsGoStraightToIt()
	{
		PlayLevel1();
		Run(Tutorial + "1/Texture/Close");
		Assert.True(Obj("UI Root/Camera/Controls").activeSelf);
		Assert.False(Get<UIButton>("UI Root/Camera/Tutorial1/Texture/Next").enabled);
		Assert.Equal(1, PlayerPrefs.GetInt("TutorialReference"));
		Run("frames 50");
		Assert.True(Briefed());
		Run("hit Bus Walker");
		Assert.Equal("Your Bus Hitted Human.", Get<UILabel>("UI Root/Camera/LevelFailed/Texture/ReferenceLabel").text);

		// The restart keeps the PlayerPrefs file, so the saved TutorialReference sends this run
		// straight to the briefing.
		Game.Start();
		PlayLevel1();
		Assert.True(Briefed());
	}

	[Fact]
	public void BriefingButtonShowsTheControlsAndStartsPlay()
	{
		Drive();
		Assert.Equal(1000, Get<SpringPanel>("UI Root/Camera/MissionBriefing").target.y);
		Assert.True(Obj("UI Root/Camera/Controls").activeSelf);
		Assert.True(Obj("UI Root/Camera/PauseButton").activeSelf);
		Assert.True(Obj("UI Root/Camera/GameUI/PlayerHealth").activeSelf);
		Assert.Equal(GlobalScript.GameState.InGame, GlobalScript.gameState);
	}

	[Fact]
	public void PauseResumesAndTheEndButtonsLoadTheirScenes()
	{
		Drive();
		Run("click UI Root/Camera/PauseButton");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(0, Get<SpringPanel>("UI Root/Camera/Pause").target.y);
		Run("click UI Root/Camera/Pause/Resume");
		Assert.Equal(1, Time.timeScale);
		Run("key escape");
		Assert.Equal(GlobalScript.GameState.PauseMenu, GlobalScript.gameState);
		Run("key escape");
		Assert.Equal(GlobalScript.GameState.InGame, GlobalScript.gameState);
		Run("key escape", "click UI Root/Camera/Pause/Restart", "frames 2");
		Assert.Equal(1, Time.timeScale);
		Assert.Contains("Scene LoadingScene", Output);
		Run("click UI Root/Camera/LevelSuccess/Next", "frames 2");
		Assert.Contains("Scene Level2", Output);
		Run("click UI Root/Camera/LevelFailed/Main menu");
		Assert.EndsWith("Scene Splash", Output.Trim());
	}

	[Fact]
	public void ControlsDriveTheBusThroughTheReceiverOnMain()
	{
		Drive();
		Assert.Contains("Ad: interstitial", Output);
		Run("press UI Root/Camera/Controls/Throttle", "frames 200");
		// Each frame the speed closes 0.02 × 2 = 0.04 of its gap to 1 × 10. After about 200 frames
		// the gap is 10 × 0.96^200, roughly 0.003, so the speed is near 9.997.
		Assert.InRange(Speed(), 9.9f, 10f);
		Run("click UI Root/Camera/Controls/Gear", "frames 200");
		Assert.Equal("M_2", Get<UIButton>("UI Root/Camera/Controls/Gear").normalSprite);
		Assert.InRange(Speed(), 19.9f, 20f);
		Run("release UI Root/Camera/Controls/Throttle", "frames 300");
		Assert.InRange(Speed(), 0f, 0.1f);
		Run("press UI Root/Camera/Controls/Brake", "frames 300");
		Assert.InRange(Speed(), -20f, -19.9f);
		// The 0 is an int; it reaches the float parameter through the Convert.ChangeType in
		// MonoBehaviour.Call.
		Obj("MAIN").SendMessage("BrakeButtonPressReleased", 0, SendMessageOptions.DontRequireReceiver);
		Run("click UI Root/Camera/Controls/Gear", "frames 300");
		Assert.Equal("M_1", Get<UIButton>("UI Root/Camera/Controls/Gear").normalSprite);
		// With the pedal at 0 the speed eases back from -20; after about 300 frames the gap is 20
		// × 0.96^300, well under 0.1.
		Assert.InRange(Speed(), -0.1f, 0f);

		Run("click UI Root/Camera/Controls/Camera");
		Assert.False(Obj("Main Camera/Back View").activeSelf);
		Assert.True(Obj("Main Camera/Cabin View").activeSelf);
		Run("click UI Root/Camera/Controls/Camera");
		Assert.True(Obj("Main Camera/Back View").activeSelf);
	}
}
