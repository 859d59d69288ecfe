/*
 * Plays level 1 through its bus stops and checks parking, boarding, moving on to the next stop,
 * finishing the level, failing on collisions, and the direction arrow. The constructor sets
 * TutorialReference, loads level 1 and dismisses the mission briefing, so each test starts with
 * the bus driveable. Trigger, hit and press commands stand in for physics contacts and touches.
 * Parked reads the station camera, and Board runs a whole stop from arrival to door close.
 */
using UnityEngine;
using Xunit;

public class StopTests : GameTest
{
	public StopTests()
	{
		// Set before Play, so level 1 loads with this value in prefs.
		PlayerPrefs.SetInt("TutorialReference", 1);
		Run(Menu + "Play", Levels + "Level1", "frames 2", "click UI Root/Camera/MissionBriefing/Texture/Button");
	}

	/// <summary>
	/// Parking at a bay switches to the station camera, so its active flag marks a completed stop.
	/// </summary>
	static bool Parked()
	{
		return Obj("StationCamera1").activeSelf;
	}

	/// <summary>
	/// Stops both triggers, opens the door, has both passengers reach the bus and closes the door,
	/// in the order the game needs.
	/// </summary>
	static void Board(int stop)
	{
		Run("enter Front" + stop + " Bus", "enter Back" + stop + " Bus", "click UI Root/Camera/OpenDoor", "hit Man" + stop + "a Bus", "hit Man" + stop + "b Bus", "click UI Root/Camera/CloseDoor");
	}

	[Fact]
	public void BayCountsWithBothTriggersFacingItsWayAndStopped()
	{
		// Facing along +x is the wrong heading for bay 1, so both triggers alone must not park.
		Obj("Bus").transform.rotation = Quaternion.LookRotation(new Vector3(1, 0, 0));
		Run("enter Front1 Bus", "enter Back1 Bus");
		Assert.False(Parked());
		float alpha = Get<Renderer>("Stop1/Indicator").material.color.a;
		// Leaving a trigger changes the bay indicator's alpha, which shows the triggers are being
		// tracked.
		Run("exit Front1 Bus");
		Assert.NotEqual(alpha, Get<Renderer>("Stop1/Indicator").material.color.a);
		Obj("Bus").transform.rotation = Quaternion.LookRotation(new Vector3(0.1f, 0, 1));
		// The bus is still moving when both triggers are entered, so it does not park yet.
		Run("press UI Root/Camera/Controls/Throttle", "frames 5", "enter Front1 Bus");
		Assert.False(Parked());
		// Releasing the throttle and waiting 200 frames lets it stop inside the bay, and then it
		// parks.
		Run("release UI Root/Camera/Controls/Throttle", "frames 200");
		Assert.True(Parked());
		Assert.True(Obj("UI Root/Camera/OpenDoor").activeSelf);
		Assert.False(Obj("Main Camera").activeSelf);
		Assert.False(Obj("UI Root/Camera/Controls").activeSelf);
		Assert.Equal(0, Get<Renderer>("Stop1/Indicator").material.color.a);
		Assert.Equal(0, Get<Renderer>("Stop1").material.color.a);
	}

	[Fact]
	public void PassengersBoardThenClosingMovesToTheNextBay()
	{
		// Ten frames after the door opens, the passengers are running toward the bus.
		Run("enter Front1 Bus", "enter Back1 Bus", "click UI Root/Camera/OpenDoor", "frames 10");
		Assert.True(Obj("Stop1/Man1a").transform.position.x < 5);
		Assert.Equal("Run", Get<Animation>("Stop1/Man1b").playing);
		// Each passenger who reaches the bus is hidden, and Close Door appears only once both are
		// aboard.
		Run("hit Man1a Bus");
		Assert.False(Obj("Stop1/Man1a").activeSelf);
		Assert.False(Obj("UI Root/Camera/CloseDoor").activeSelf);
		Run("hit Man1b Bus");
		Assert.True(Obj("UI Root/Camera/CloseDoor").activeSelf);
		Assert.Equal(1, Time.timeScale);
		// Closing the door ends stop 1, shows stop 2 and hands control back to the driving camera
		// and controls.
		Run("click UI Root/Camera/CloseDoor");
		Assert.False(Obj("Stop1").activeSelf);
		Assert.True(Obj("Stop2").activeSelf);
		Assert.True(Obj("Main Camera").activeSelf);
		Assert.False(Obj("StationCamera1").activeSelf);
		Assert.True(Obj("UI Root/Camera/Controls").activeSelf);
	}

	[Fact]
	public void LastBayEndsTheLevelInSuccess()
	{
		// After one of two stops the success panel stays closed; it slides to y 0 only after stop
		// 2.
		Board(1);
		Assert.False(Get<SpringPanel>("UI Root/Camera/LevelSuccess").enabled);
		Board(2);
		Assert.True(Get<SpringPanel>("UI Root/Camera/LevelSuccess").enabled);
		Assert.Equal(0, Get<SpringPanel>("UI Root/Camera/LevelSuccess").target.y);
		Assert.False(Obj("UI Root/Camera/Controls").activeSelf);
	}

	[Theory]
	[InlineData("Wall", 3, "Your Bus Is Destroyed.")]
	[InlineData("Walker", 1, "Your Bus Hitted Human.")]
	[InlineData("Cow", 1, "Your Bus Hitted Animal.")]
	public void CollisionsFailTheLevelWithTheirReason(string obstacle, int hits, string reason)
	{
		// Engages the gear and holds the throttle for 200 frames so the bus is moving before the
		// hits.
		Run("click UI Root/Camera/Controls/Gear", "press UI Root/Camera/Controls/Throttle", "frames 200");
		for (int hit = 1; hit < hits; hit++)
		{
			Run("hit Bus " + obstacle);
		}
		Assert.Equal(1, Time.timeScale);
		// Each non-fatal hit takes 0.4 of health: a wall fails on its third hit with 0.2 left
		// after two, while a walker or cow fails at once.
		Assert.Equal(1 - (hits - 1) * 0.4f, Get<UISlider>("UI Root/Camera/GameUI/PlayerHealth").value, 0.01f);
		Run("hit Bus " + obstacle);
		Assert.Equal(reason, Get<UILabel>("UI Root/Camera/LevelFailed/Texture/ReferenceLabel").text);
		Assert.True(Get<SpringPanel>("UI Root/Camera/LevelFailed").enabled);
		Assert.False(Obj("UI Root/Camera/Panel").activeSelf);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void SimpleRotateKeepsTheBusRotation()
	{
		// After one frame the arrow copies the bus's rotation exactly.
		Obj("Bus").transform.rotation = Quaternion.LookRotation(new Vector3(1, 0, 1));
		Run("frames 1");
		Assert.Equal(Obj("Bus").transform.rotation, Obj("BusArrow").transform.rotation);
	}
}
