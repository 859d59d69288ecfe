// The start program: does Unity's part for the game's scripts. It builds each scene's objects in
// code, loads "Preload", and runs one frame after each command typed on standard input (taps, keys
// and the physics contacts); the end of input ends the run.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds the program's whole game state in statics. Engine keeps the objects and the frame loop;
/// the scene builders below only add objects and wire button delegates to script methods.
/// </summary>
public static class Game
{
	/// <summary>
	/// The prefix under which every UI object is built. A path holding a "/" is matched against an
	/// object's full path from its root, so taps and lookups must spell all of it.
	/// </summary>
	const string ui = "UI Root/Camera/";

	/// <summary>
	/// Runs until standard input ends or Application.quit is set. Each line read is one command for
	/// Run.
	/// </summary>
	public static void Main()
	{
		Start();
		string line;
		// The quit flag is checked before reading, so once a script quits, no further line is
		// waited for or run.
		while (!Application.quit && (line = Console.ReadLine()) != null)
		{
			Run(line);
		}
	}

	/// <summary>A fresh world: the scenes registered, "Preload" loaded and the main menu started.</summary>
	public static void Start()
	{
		// Reset empties the objects, coroutines, keys and clock but leaves the PlayerPrefs file
		// alone. Values saved by an earlier run therefore still hold after Start is called again.
		Engine.Reset();
		Engine.scenes["Preload"] = Preload;
		Engine.scenes["Splash"] = Splash;
		Engine.scenes["LoadingScene"] = LoadingScene;
		// The ten level scenes all share the one builder, Level.
		for (int level = 1; level <= 10; level++)
		{
			Engine.scenes["Level" + level] = Level;
		}
		// Load only builds objects; their Start and Update run in Frame. A scene asked for with
		// Application.LoadLevel during a frame is built at that frame's end, so the second frame
		// starts any scene the Preload scripts asked for in the first.
		Engine.Load("Preload");
		Engine.Frame();
		Engine.Frame();
	}

	/// <summary>
	/// The first word picks the command and the rest of the line, trimmed, is the path, so paths
	/// may hold spaces, as in Pause/Main menu. The contact commands instead take words[1] and
	/// words[2], so their object names must be single words. A frame follows every command, even an
	/// unknown one.
	/// </summary>
	public static void Run(string line)
	{
		string[] words = line.Split(' ');
		string path = line.Substring(words[0].Length).Trim();
		switch (words[0])
		{
			case "frames":
				// This loop runs one frame fewer than asked, because Run's closing frame makes up
				// the count: "frames 2" gives one here and one after the switch. A count of 0 or 1
				// still gives that one frame, and a non-number makes int.Parse throw.
				for (int frame = 1; frame < int.Parse(path); frame++)
				{
					Engine.Frame();
				}
				break;
			case "click":
				Tap(path, button => button.onClick);
				break;
			case "press":
				Tap(path, button => button.onPress);
				break;
			case "release":
				Tap(path, button => button.onRelease);
				break;
			// The argument is ignored and Escape, the only KeyCode there is, is always added.
			// Frame clears keysDown at its end, so the key reads as down only in the frame this
			// Run ends with.
			case "key":
				Engine.keysDown.Add(KeyCode.Escape);
				break;
			case "enter":
				// Only the receiver is told; it gets the other object's Collider, or null if that
				// object has none.
				Contact("OnTriggerEnter", words[1], words[2], false, obj => obj.GetComponent<Collider>());
				break;
			case "exit":
				Contact("OnTriggerExit", words[1], words[2], false, obj => obj.GetComponent<Collider>());
				break;
			case "hit":
				// Both objects are told, each with a Collision naming the other.
				Contact("OnCollisionEnter", words[1], words[2], true, obj => new Collision { gameObject = obj });
				break;
			case "show":
				// activeOnly is false, so inactive objects can be shown too; an unknown path
				// prints nothing.
				Show(Engine.Find(path, false));
				break;
		}
		Engine.Frame();
	}

	/// <summary>A disabled button, or one on an inactive object, takes no tap.</summary>
	static void Tap(string path, Func<UIButton, Action> handler)
	{
		// The handler picks one of the button's three delegates; one left unset is null and is
		// skipped. The action runs at once, before Run's frame, so that frame's Update already
		// sees its effect.
		UIButton button = GameObject.Find(path)?.GetComponent<UIButton>();
		if (button != null && button.enabled)
		{
			handler(button)?.Invoke();
		}
	}

	/// <summary>Sends the contact with other to receiver, and the other way too when both are told.</summary>
	static void Contact(string message, string receiver, string other, bool both, Func<GameObject, object> contact)
	{
		// Both names are looked up among active objects only, and if either is missing nothing is
		// sent. DontRequireReceiver keeps a contact that no script handles from logging an error.
		GameObject obj = GameObject.Find(receiver), otherObj = GameObject.Find(other);
		if (obj != null && otherObj != null)
		{
			obj.SendMessage(message, contact(otherObj), SendMessageOptions.DontRequireReceiver);
			if (both)
			{
				// contact is called again with obj, so the second side's payload names the first.
				otherObj.SendMessage(message, contact(obj), SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	static void Show(GameObject obj)
	{
		if (obj == null)
		{
			return;
		}
		Console.WriteLine(obj.path + (obj.activeInHierarchy ? " active" : " inactive"));
		foreach (Component component in obj.GetComponents<Component>())
		{
			// GetFields lists public fields only, so properties such as UIButton's onClick are not
			// printed; each value goes through Format.
			Console.WriteLine("  " + component.GetType().Name + string.Concat(component.GetType().GetFields().Select(field => " " + field.Name + "=" + Format(field.GetValue(component)))));
		}
	}

	static string Format(object value)
	{
		// Arrays are formatted element by element and recursively; the bus views, for example,
		// print as [Back View, Cabin View]. Components print as their object's name, other Unity
		// objects as their own name, and anything else by string concatenation, which turns null
		// into an empty string.
		if (value is Array)
		{
			return "[" + string.Join(", ", ((Array)value).Cast<object>().Select(Format)) + "]";
		}
		return value is Component ? ((Component)value).gameObject.name : value is UnityEngine.Object ? ((UnityEngine.Object)value).name : value + "";
	}

	/// <summary>The object at path, made with the parents it lacks.</summary>
	static GameObject Make(string path)
	{
		// Inactive objects count as found, so building onto a hidden object reuses it instead of
		// making a twin. When missing, Make("A/B/C") creates C, then recursively B and A, and
		// links each to its parent.
		GameObject obj = Engine.Find(path, false);
		if (obj == null)
		{
			int slash = path.LastIndexOf('/');
			obj = new GameObject(path.Substring(slash + 1));
			obj.transform.parent = slash < 0 ? null : Make(path.Substring(0, slash)).transform;
		}
		return obj;
	}

	static T Add<T>(string path) where T : Component, new()
	{
		// AddComponent always adds another component, even when the object already has one of that
		// type.
		return Make(path).AddComponent<T>();
	}

	static UIButton Button(string path, Action onClick)
	{
		UIButton button = Add<UIButton>(path);
		button.onClick = onClick;
		return button;
	}

	/// <summary>
	/// For controls that are held: the press command calls onPress and release calls onRelease.
	/// </summary>
	static void Hold(string path, Action onPress, Action onRelease)
	{
		UIButton button = Add<UIButton>(path);
		button.onPress = onPress;
		button.onRelease = onRelease;
	}

	static void Panel(string path)
	{
		// All four level panels start the same way: disabled, with the target at y 1000.
		SpringPanel panel = Add<SpringPanel>(path);
		panel.target = new Vector3(0, 1000, 0);
		panel.enabled = false;
	}

	static GameObject Hidden(GameObject obj)
	{
		// Returns the object, so building and hiding fit in one expression, as with the cabin view
		// and the door buttons.
		obj.SetActive(false);
		return obj;
	}

	static void Preload()
	{
		Add<PreLoad>("PreLoad");
		Add<AdsSupport>("MobileCore");
		string[] environment = { "Level1Environment", "Level1Environment/OldBuilding", "Level1Environment/skyscrapers", "bus bg", "bus bg/Road", "bus bg/Ground", "bus bg/MountainArea/mt/Mountain1", "bus bg/MountainArea/mt/Mountain2" };
		// Each listed path becomes a Renderer-bearing object under Environment, and those objects
		// are handed to DontDestroy in the order listed.
		Add<DontDestroy>("Environment").environment = environment.Select(path => Add<Renderer>("Environment/" + path).gameObject).ToArray();
	}

	static void Splash()
	{
		SplashScene splash = Add<SplashScene>("SplashScene");
		string menu = ui + "MainMenu/Container/Container/";
		Button(menu + "Play", splash.PlayButtonPress);
		Button(menu + "More", splash.MoreButtonPress);
		Button(menu + "Rate", splash.RateButtonPress);
		Button(menu + "Privacy", splash.PrivacyBtn);
		// The Sound object carries both the sprite the script keeps and, on the next line, its
		// button.
		splash.soundSprite = Add<UISprite>(menu + "Sound");
		Button(menu + "Sound", splash.SoundButtonPress);
		Button(menu + "Quit", splash.QuitButtonPress);
		Button(ui + "ExitMenu/Container/Container/Yes", splash.QuitYesButtonPress);
		Button(ui + "ExitMenu/Container/Container/No", splash.QuitNoButtonPress);
		// One sprite per digit in the string's order, so the buttons are Level1 to Level9 and then
		// Level0 for the tenth.
		splash.levelButtons = "1234567890".Select(digit => Add<UISprite>(ui + "LevelSelect/Level" + digit).gameObject).ToArray();
		foreach (GameObject level in splash.levelButtons)
		{
			// level is a fresh variable on each foreach pass, so every button passes its own
			// object. level.path is the path the sprite was made at, so the button lands on that
			// same object.
			Button(level.path, () => splash.LevelButtonPress(level));
		}
		Button(ui + "LevelSelect/Back", splash.BackButtonPress);
	}

	static void LoadingScene()
	{
		LoadManager load = Add<LoadManager>("LoadManager");
		// Four slots, every element null.
		load.levelConsistents = new GameObject[4];
		load.snowGroundTexture = new Texture { name = "SnowGround" };
		load.snowRoadTexture = new Texture { name = "SnowRoad" };
		load.snowMoutainTexture = new Texture { name = "SnowMountain" };
		load.normalGroundTexture = new Texture { name = "Ground" };
		load.normalRoadTexture = new Texture { name = "Road" };
		load.normalMountainTexture = new Texture { name = "Mountain" };
	}

	/// <summary>Each of "Level1" to "Level10": the scripts read the level number themselves.</summary>
	static void Level()
	{
		// UIManager sits on UI Root itself, while the UI objects below are made under UI
		// Root/Camera.
		UIManager manager = Add<UIManager>("UI Root");
		for (int tutorial = 1; tutorial <= 3; tutorial++)
		{
			// The three Close buttons share one handler; each Next button has its own.
			Button(ui + "Tutorial" + tutorial + "/Texture/Close", manager.closeButtonPress);
		}
		Button(ui + "Tutorial1/Texture/Next", manager.firstNextButtonPress);
		Button(ui + "Tutorial2/Texture/Next", manager.secondNextButtonPress);
		Button(ui + "Tutorial3/Texture/Next", manager.thirdNextButtonPress);
		Panel(ui + "MissionBriefing");
		Add<TypewriterEffect>(ui + "MissionBriefing/Texture/Mission").enabled = false;
		Button(ui + "MissionBriefing/Texture/Button", manager.MissionBriefingButtonPress);
		Panel(ui + "Pause");
		Button(ui + "Pause/Resume", manager.ResumeButtonPress);
		Button(ui + "Pause/Main menu", manager.MainMenuButtonPress);
		Button(ui + "Pause/Restart", manager.RestartButtonPress);
		Panel(ui + "LevelFailed");
		Add<UILabel>(ui + "LevelFailed/Texture/ReferenceLabel");
		Button(ui + "LevelFailed/Main menu", manager.MainMenuButtonPress);
		Button(ui + "LevelFailed/Restart", manager.RestartButtonPress);
		Panel(ui + "LevelSuccess");
		Button(ui + "LevelSuccess/Next", manager.NextButtonPress);
		Button(ui + "LevelSuccess/Main menu", manager.MainMenuButtonPress);
		// A bare object: Make adds no component.
		Make(ui + "Panel");
		manager.HealthBar = Add<UISlider>(ui + "GameUI/PlayerHealth").gameObject;
		manager.TimeBar = Add<UISlider>(ui + "GameUI/TimeBar").gameObject;
		// Button returns the UIButton, so .gameObject hands the manager the object itself.
		manager.pauseButton = Button(ui + "PauseButton", manager.PauseButtonPress).gameObject;
		manager.handleTexture = Make(ui + "Handle");
		manager.controlUI = Make(ui + "Controls");
		Make("TouchWheel");

		EventHandler events = Add<EventHandler>("EventHandler");
		// Throttle and Brake are held controls; Gear and Camera are plain clicks.
		Hold(ui + "Controls/Throttle", events.ForwardButtonPress, events.ForwardButtonReleased);
		Hold(ui + "Controls/Brake", events.BrakeButtonPress, events.BrakeButtonReleased);
		events.gearButton = Button(ui + "Controls/Gear", events.GearButtonPress);
		Button(ui + "Controls/Camera", events.CameraButtonPress);
		// The Rigidbody is added here, before controller.bus reads bus.rigidbody below. That
		// property returns the first Rigidbody, so without one the controller would get null.
		GameObject bus = Make("Bus");
		bus.tag = "Player";
		bus.AddComponent<Rigidbody>();
		bus.AddComponent<Collider>();
		bus.AddComponent<BusCollision>();
		Make("Bus/PassangerDirection").transform.position = new Vector3(1.5f, 0, 0);
		Add<Camera>("Main Camera").gameObject.tag = "MainCamera";
		BusController controller = Add<BusController>("MAIN");
		// EventHandler relays to MAIN, the object carrying BusController.
		events.EventReceiveObj = controller.gameObject;
		controller.bus = bus.rigidbody;
		// Back View starts active and Cabin View hidden, so exactly one view is active when
		// CameraChange first steps from index 0.
		controller.views = new[] { Make("Main Camera/Back View"), Hidden(Make("Main Camera/Cabin View")) };
		Add<SimpleRotate>("BusArrow").target = bus.transform;
		// The tags Passanger and Animal are the strings BusCollision compares, so "hit Bus Walker"
		// counts as hitting a person and "hit Bus Cow" as hitting an animal.
		Make("Walker").tag = "Passanger";
		Make("Cow").tag = "Animal";
		Make("Wall");

		GameManager game = Add<GameManager>("GameManager");
		game.playerHealth = 50;
		game.HandlerObj = manager.handleTexture;
		game.ControllerObj = manager.controlUI;
		game.openDoorObj = Hidden(Button(ui + "OpenDoor", game.OpenDoorButtonPress).gameObject);
		game.closeDoorObj = Hidden(Button(ui + "CloseDoor", game.CloseDoorButtonPress).gameObject);
		// Two stops: index 0 fills Stop1 and StationCamera1, index 1 fills Stop2 and
		// StationCamera2.
		game.Target = new GameObject[2];
		game.stationcamera = new GameObject[2];
		for (int stop = 0; stop < 2; stop++)
		{
			string name = "Stop" + (stop + 1);
			game.Target[stop] = Add<Renderer>(name).gameObject;
			game.stationcamera[stop] = Hidden(Add<Camera>("StationCamera" + (stop + 1)).gameObject);
			// The RingSign sits on the stop's own object, and both of its triggers point back to
			// it.
			RingSign sign = game.Target[stop].AddComponent<RingSign>();
			sign.signing = true;
			sign.indicator = Add<Renderer>(name + "/Indicator").gameObject;
			Add<FrontTrigger>(name + "/Front" + (stop + 1)).ringSign = sign;
			Add<BackTrigger>(name + "/Back" + (stop + 1)).ringSign = sign;
			// Two passengers per stop; for Stop1 these are Man1a at (5, 0, 2) and Man1b at (5, 0,
			// 4).
			foreach (char passanger in "ab")
			{
				GameObject man = Make(name + "/Man" + (stop + 1) + passanger);
				man.tag = "Passanger";
				man.transform.position = new Vector3(5, 0, passanger == 'a' ? 2 : 4);
				man.AddComponent<Passanger>();
				man.AddComponent<Animation>();
			}
		}
	}
}
