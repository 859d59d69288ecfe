/*
 * Drives the game through text commands and checks its menus, sound toggle, links, quit dialog,
 * level locks and level loading. GameTest clears saved prefs and the static game state, captures
 * console output, then starts the game, so each test begins at the main menu with level 1 open and
 * level 2 locked. Tests feed commands through Run and read scene objects by path with Obj and Get.
 * Parallel runs are turned off because every test shares static game state, the prefs file and the
 * console.
 */
using System;
using System.IO;
using BusSimulator;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh, as the start program does, with no saved progress.</summary>
public abstract class GameTest
{
	/// <summary>
	/// Path prefixes that tests join with a button name to form a click command.
	/// </summary>
	protected const string Menu = "click UI Root/Camera/MainMenu/Container/Container/";
	protected const string Levels = "click UI Root/Camera/LevelSelect/";
	readonly StringWriter output = new StringWriter();

	protected GameTest()
	{
		// Deleting the prefs file drops any saved MaxLevelNo, so locks start from the no-progress
		// state.
		File.Delete(PlayerPrefs.path);
		GlobalScript.soundState = true;
		GlobalScript.currentLevel = 0;
		// Output is redirected before Game.Start so that the start's scene and ad lines are
		// captured too.
		Console.SetOut(output);
		Game.Start();
	}

	protected string Output { get { return output.ToString(); } }

	/// <summary>
	/// Each line goes to Game.Run in order, so a later command sees the state left by the earlier
	/// ones.
	/// </summary>
	protected static void Run(params string[] lines)
	{
		foreach (string line in lines)
		{
			Game.Run(line);
		}
	}

	protected static GameObject Obj(string path)
	{
		return Engine.Find(path, false);
	}

	protected static T Get<T>(string path) where T : Component
	{
		return Obj(path).GetComponent<T>();
	}
}

public class MenuTests : GameTest
{
	[Fact]
	public void StartForwardsToTheMainMenuWithSoundLocksAndBanner()
	{
		// Line endings are normalised so that the expected sequence matches on any platform.
		Assert.Contains("Scene Preload\nScene Splash\nAd: banner shown", Output.Replace("\r", ""));
		Assert.Equal("Sound_1", Get<UISprite>("UI Root/Camera/MainMenu/Container/Container/Sound").spriteName);
		// An open level has no sprite name, while a locked one shows "Lock"; level 0 is locked as
		// well.
		Assert.Null(Get<UISprite>("UI Root/Camera/LevelSelect/Level1").spriteName);
		Assert.Equal("Lock", Get<UISprite>("UI Root/Camera/LevelSelect/Level2").spriteName);
		Assert.Equal("Lock", Get<UIButton>("UI Root/Camera/LevelSelect/Level0").normalSprite);
	}

	[Fact]
	public void SoundToggleLastsAcrossScenes()
	{
		Run(Menu + "Sound");
		Assert.False(GlobalScript.soundState);
		Assert.Equal(0, AudioListener.volume);
		// Reloading Splash and running one frame shows that the muted state lives in GlobalScript,
		// not in the scene.
		Engine.Load("Splash");
		Engine.Frame();
		Assert.Equal("Sound_2", Get<UISprite>("UI Root/Camera/MainMenu/Container/Container/Sound").spriteName);
		Assert.Equal(0, AudioListener.volume);
		Run(Menu + "Sound");
		Assert.Equal("Sound_1", Get<UIButton>("UI Root/Camera/MainMenu/Container/Container/Sound").normalSprite);
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void LinksOpenTheirAddresses()
	{
		// Each click writes an "Open URL" line to the captured output, and the asserts below look
		// for those lines.
		Run(Menu + "More", Menu + "Rate", Menu + "Privacy");
		Assert.Contains("Open URL https://play.google.com/store/apps/developer?id=Example+Studio", Output);
		Assert.Contains("Open URL https://play.google.com/store/apps/details?id=com.examplestudio.bus.turbo.driving.simulator", Output);
		Assert.Contains("Open URL http://www.examplestudio.example/privacy-policy.php", Output);
	}

	[Fact]
	public void PlayBackAndEscapeStepThroughTheMenus()
	{
		Run(Menu + "Play");
		Assert.Equal(GlobalScript.GameState.LevelSelectMenu, GlobalScript.gameState);
		Assert.True(Get<UIButton>("UI Root/Camera/LevelSelect/Level1").enabled);
		Assert.False(Get<UIButton>("UI Root/Camera/MainMenu/Container/Container/Play").enabled);
		Run(Levels + "Back");
		Assert.Equal(GlobalScript.GameState.MainMenu, GlobalScript.gameState);
		Assert.False(Get<UIButton>("UI Root/Camera/LevelSelect/Level1").enabled);
		// Escape in level select goes back a step, to the main menu, rather than opening the quit
		// dialog.
		Run(Menu + "Play", "key escape");
		Assert.Equal(GlobalScript.GameState.MainMenu, GlobalScript.gameState);
		Assert.Equal(1, Get<TweenAlpha>("UI Root/Camera/MainMenu").alpha);
		Run("key escape");
		Assert.Equal(GlobalScript.GameState.QuitMenu, GlobalScript.gameState);
		Run("key escape");
		Assert.Equal(GlobalScript.GameState.MainMenu, GlobalScript.gameState);
		Assert.Equal(0, Get<TweenAlpha>("UI Root/Camera/ExitMenu").alpha);
	}

	[Fact]
	public void QuitDialogAsksThenNoReturnsAndYesQuits()
	{
		// Yes does nothing until Quit has opened the dialog.
		Run("click UI Root/Camera/ExitMenu/Container/Container/Yes");
		Assert.False(Application.quit);
		Run(Menu + "Quit");
		Assert.Contains("Ad: interstitial", Output);
		Run("click UI Root/Camera/ExitMenu/Container/Container/No");
		Assert.Equal(GlobalScript.GameState.MainMenu, GlobalScript.gameState);
		Assert.True(Get<UIButton>("UI Root/Camera/MainMenu/Container/Container/Play").enabled);
		Run(Menu + "Quit", "click UI Root/Camera/ExitMenu/Container/Container/Yes");
		Assert.True(Application.quit);
	}

	[Fact]
	public void LockedLevelIgnoresTheTapAndAnOpenOneLoads()
	{
		// The record is written first, and the game is started again so that the level buttons
		// read it.
		PlayerPrefs.SetInt("MaxLevelNo", 3);
		Game.Start();
		Assert.Null(Get<UISprite>("UI Root/Camera/LevelSelect/Level3").spriteName);
		// Level 4 is above the record of 3, so tapping it must not start a load.
		Run(Menu + "Play", Levels + "Level4");
		Assert.DoesNotContain("Scene LoadingScene", Output);
		Run(Levels + "Level3");
		Assert.Equal(3, GlobalScript.currentLevel);
		// The banner is hidden before the loading scene begins.
		Assert.Contains("Ad: banner hidden\nScene LoadingScene", Output.Replace("\r", ""));
	}

	[Fact]
	public void LoadingSetsTheEnvironmentRaisesTheRecordAndLoadsTheLevel()
	{
		PlayerPrefs.SetInt("MaxLevelNo", 7);
		Game.Start();
		// Two frames after the tap let the loading scene set up the environment before the checks.
		Run(Menu + "Play", Levels + "Level7", "frames 2");
		Assert.False(Obj("Environment/Level1Environment").activeSelf);
		Assert.True(Obj("Environment/bus bg").activeSelf);
		Assert.Equal("SnowRoad", Get<Renderer>("Environment/bus bg/Road").material.mainTexture.name);
		Assert.Equal("SnowMountain", Get<Renderer>("Environment/bus bg/MountainArea/mt/Mountain2").material.mainTexture.name);
		Assert.Contains("Scene Level7", Output);

		// Restart reloads whatever level GlobalScript holds, so setting it directly picks the next
		// environment to check.
		GlobalScript.currentLevel = 6;
		Run("click UI Root/Camera/Pause/Restart", "frames 2");
		Assert.Equal("Ground", Get<Renderer>("Environment/bus bg/Ground").material.mainTexture.name);

		// Level 8 swaps the bus background for the city set, with skyscrapers shown and the old
		// building hidden.
		GlobalScript.currentLevel = 8;
		Run("click UI Root/Camera/Pause/Restart", "frames 2");
		Assert.False(Obj("Environment/bus bg").activeSelf);
		Assert.True(Obj("Environment/Level1Environment/skyscrapers").activeSelf);
		Assert.False(Obj("Environment/Level1Environment/OldBuilding").activeSelf);

		// Loading level 8 raised the record from 7 to 8.
		Assert.Equal(8, GlobalScript.GetMaxLevelNo());

		// Loading a lower level changes the scenery but keeps the record at 8.
		GlobalScript.currentLevel = 2;
		Run("click UI Root/Camera/Pause/Restart", "frames 2");
		Assert.True(Obj("Environment/Level1Environment/OldBuilding").activeSelf);
		Assert.False(Obj("Environment/Level1Environment/skyscrapers").activeSelf);
		Assert.Equal(8, GlobalScript.GetMaxLevelNo());

		// After a new start, the raised record opens level 8 and leaves level 9 locked.
		Game.Start();
		Assert.Null(Get<UISprite>("UI Root/Camera/LevelSelect/Level8").spriteName);
		Assert.Equal("Lock", Get<UISprite>("UI Root/Camera/LevelSelect/Level9").spriteName);
	}
}
