// The example does the engine's part: it builds the scene "Game" in code, as the Unity editor's scene
// would hold it, runs 60 frames a second of game time and feeds the player's input, read from standard
// input one command a line. Textures, clips and the skin are blank placeholders.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Game
{
	public static void Main()
	{
		Start();
		string line;
		while (!Application.quit && (line = Console.ReadLine()) != null)
		{
			Do(line);
		}
	}

	/// <summary>An 800x480 screen, and the first scene loaded, as Unity loads a game's first scene, then its first frame.</summary>
	public static void Start()
	{
		// Numbers read and printed the same way whatever LANG says.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Screen.width = 800;
		Screen.height = 480;
		Engine.scenes["Game"] = Build;
		Application.LoadLevel("Game");
		Engine.Step();
		Engine.Step();
	}

	/// <summary>Runs one command (wait S, tap, hold S, click TEXT, close, escape), then prints what the GUI drew and where the pig is.</summary>
	public static void Do(string command)
	{
		string[] words = command.Trim().Split(new[] { ' ' }, 2);
		switch (words[0])
		{
		case "wait":
			Frames(float.Parse(words[1]));
			break;
		case "tap":
			Touch(0);
			break;
		case "hold":
			Touch(float.Parse(words[1]));
			break;
		case "click":
			GUI.Item button = GUI.drawn.LastOrDefault(i => i.kind == "button" && i.text == words[1]);
			if (button.kind == null)
			{
				Console.WriteLine("no button " + words[1]);
				return;
			}
			GUI.click = button.rect.center;
			Frames(0);
			break;
		case "close":
			Chartboost.close();
			break;
		case "escape":
			Input.key = KeyCode.Escape;
			Frames(0);
			break;
		default:
			Console.WriteLine("unknown command " + command);
			return;
		}
		foreach (GUI.Item item in GUI.drawn)
		{
			Console.WriteLine(item.kind + " " + item.text);
		}
		GameObject pig = GameObject.FindWithTag("Player");
		Console.WriteLine("pig " + (pig ? ((Vector2)pig.transform.position).ToString() : "gone"));
	}

	/// <summary>One frame, then as many more as make the given seconds, until the game quits.</summary>
	static void Frames(float seconds)
	{
		for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds * 60)) && !Application.quit; i++)
		{
			Engine.Step();
		}
	}

	/// <summary>A touch that begins, stays the given seconds, and ends.</summary>
	static void Touch(float seconds)
	{
		Input.touch = TouchPhase.Began;
		Engine.Step();
		Input.touch = TouchPhase.Stationary;
		if (seconds > 0) Frames(seconds);
		Input.touch = TouchPhase.Ended;
		Engine.Step();
		Input.touch = null;
	}

	static GameObject Sprite(string name, float x, float y, float width, float height, int layer = 0)
	{
		GameObject sprite = new GameObject(name);
		sprite.layer = layer;
		sprite.transform.position = new Vector3(x, y, 0);
		sprite.AddComponent<Renderer>().size = new Vector3(width, height, 0);
		return sprite;
	}

	static T Named<T>(string name) where T : UnityEngine.Object, new()
	{
		T placeholder = new T();
		placeholder.name = name;
		return placeholder;
	}

	/// <summary>A platform wider than the view's lead, whose collider is a little lower than its sprite.</summary>
	static GameObject Platform()
	{
		GameObject platform = Sprite("Platform", 0, 0, 24, 2, LayerMask.NameToLayer("Ground"));
		platform.AddComponent<BoxCollider2D>().size = new Vector2(24, 1.8f);
		platform.AddComponent<ClearObject>();
		return platform;
	}

	/// <summary>What the scene "Game" holds.</summary>
	static void Build()
	{
		GameObject view = new GameObject("Main Camera");
		view.tag = "MainCamera";
		view.transform.position = new Vector3(FollowerCamera.offset, 0, -10);
		Camera camera = view.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 5;
		view.AddComponent<FollowerCamera>();

		GameObject background = Sprite("Background", FollowerCamera.offset, 0, 20, 10);
		background.transform.parent = view.transform;
		background.AddComponent<BackgroundScroll>().target = view.transform;

		UniversalChartboostManager chartboost = new GameObject("Chartboost").AddComponent<UniversalChartboostManager>();
		chartboost.locations = new[] { CBLocation.Startup, CBLocation.GameOver };
		chartboost.androidAppId = chartboost.androidAppSignature = chartboost.iosAppId = chartboost.iosAppSignature = "placeholder";
		UniversalAdMobManager adMob = new GameObject("AdMob").AddComponent<UniversalAdMobManager>();
		adMob.androidPublisherId = adMob.iosPublisherId = "placeholder";
		adMob.banners = new[] { new AdMobBannerInfo { name = "Bottom", iosAdUnitId = "placeholder-ios-banner", androidAdUnitId = "placeholder-android-banner" } };
		HybridRankingManager ranking = new GameObject("Ranking").AddComponent<HybridRankingManager>();
		ranking.AndroidLeaderboardId = "placeholder-android-leaderboard";
		ranking.iosLeaderboardId = "placeholder-ios-leaderboard";

		GameObject torrent = Sprite("BloodTorrent", 0, 0, 0.5f, 0.5f);
		torrent.AddComponent<ParticleSystem>();
		torrent.SetActive(false);

		GameObject pig = Sprite("Pig", 0, 0, 0.8f, 0.8f);
		pig.tag = "Player";
		pig.AddComponent<Rigidbody2D>().mass = 1;
		pig.AddComponent<BoxCollider2D>();
		pig.AddComponent<Animator>();
		pig.AddComponent<AudioSource>();
		pig.AddComponent<PigController>().jumpSound = Named<AudioClip>("Jump");
		PigPiecesManager piecesManager = pig.AddComponent<PigPiecesManager>();
		piecesManager.bloodTorrentPrefab = torrent;
		piecesManager.deadSound = Named<AudioClip>("Cut");
		new GameObject("GroundCheck").transform.parent = pig.transform;
		pig.transform.Find("GroundCheck").localPosition = new Vector3(0, -0.45f, 0);
		GameObject pieces = new GameObject("Pieces");
		pieces.transform.parent = pig.transform;
		for (int i = 0; i < 8; i++)
		{
			GameObject piece = Sprite("Piece" + i, pig.transform.position.x - 0.3f + i % 4 * 0.2f, i < 4 ? -0.2f : 0.2f, 0.2f, 0.4f, LayerMask.NameToLayer("Pieces"));
			piece.renderer.enabled = false;
			piece.transform.parent = pieces.transform;
		}

		GameObject firstPlatform = Platform();
		GameObject platformPrefab = Platform();
		platformPrefab.SetActive(false);
		GameObject saw = Sprite("Saw", 0, 0, 0.8f, 0.8f, LayerMask.NameToLayer("Saws"));
		saw.tag = "Saw";
		saw.AddComponent<BoxCollider2D>().isTrigger = true;
		saw.AddComponent<ClearObject>();
		saw.SetActive(false);

		GameObject controller = new GameObject("GameController");
		controller.tag = "GameController";
		controller.AddComponent<AudioSource>();
		Gui gui = controller.AddComponent<Gui>();
		gui.blackTransparentTexture = Named<Texture2D>("BlackTransparent");
		gui.titleTexture = Named<Texture2D>("Title");
		gui.buttonSound = Named<AudioClip>("Button");
		gui.gameOverGuiAppears = Named<AudioClip>("GameOverAppears");
		gui.mySkin = new GUISkin();
		GameManager gameManager = controller.AddComponent<GameManager>();
		gameManager.player = pig.transform;
		gameManager.deadSound = Named<AudioClip>("Dead");
		gameManager.sawPrefab = saw;
		gameManager.platformPrefab = platformPrefab;
		gameManager.lastPlatform = firstPlatform.transform;
	}
}
