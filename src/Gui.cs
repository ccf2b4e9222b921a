/*
 * Draws the immediate-mode menus and HUD and sequences the screen changes around play. Awake
 * computes every rectangle, font size and translated label once, and OnGUI then draws whichever of
 * the four screens is current. The Play button fades the menu out and either shows the tutorial or
 * calls GameManager.StartGame, which in turn runs AnimateGameGui; GameManager.GameOver runs
 * AnimateGameOverGui. Every button goes through ButtonPressed, which plays a click and delays the
 * action. The animations work by changing the shared rectangles and alpha that OnGUI reads each
 * pass.
 */
using UnityEngine;
using System.Collections;
using MivaTia;
using MivaTia.GuiTools;

public class Gui : MonoBehaviour {

	#region UI

	/// <summary>
	/// Chooses which Show method OnGUI calls.
	/// </summary>
	public enum GUIScreen
	{
		Main,
		Game,
		Tutorial,
		GameOver
	}

	public const string tutorialKey = "TutorialCompleted";
	public Texture2D blackTransparentTexture;

	private Rect screenArea;
	public AudioClip buttonSound;
	public AudioClip gameOverGuiAppears;

	//Botones
	protected Rect playButtonArea;
	protected Rect rankingButtonArea;
	protected Rect boostsButtonArea;
	protected Rect moreGamesArea;
	protected Rect rateArea;

	//tamaño de la fuente
	private int secondaryButtonsFontSize;
	private int mainButtonsFontSize;
	private Color guiColor;

	//menú main
	public Texture2D titleTexture;
	private Rect titleArea;
	private Rect metersArea;

	//game over
	//valores de game over
	private Rect gameOverTitleArea;
	private Rect scoreTextArea;
	private Rect scoreArea;
	private Rect bestTextArea;
	private Rect bestArea;
	private Rect gameOverArea;
	private Rect restartButtonArea;
	private Rect gameOverRankingArea;
	private int gameOverFontSize;

	//tutorial
	private Rect tutorialArea;
	private string[] messages;
	private int messageIndex;
	/// <summary>
	/// Screen-scaled margin that spaces the buttons from each other and from the screen edges.
	/// </summary>
	private float offset;

	public GUISkin mySkin;
	private int metersFontSize;

	private string playText;
	private string moreGamesText;
	private string rateText;
	private string rankingText;
	private string scoreText;
	private string bestText;

	private GUIScreen currentGuiScreen = GUIScreen.Main;

	/// <summary>
	/// Set while a press's delay runs, so further presses are ignored until its action has run.
	/// </summary>
	private bool buttonIsPressed;

	#endregion
	//--------------------------------------------------------

	private void Awake()
	{
		screenArea = new Rect(0,0,Screen.width, Screen.height);
		offset = GuiHelper.GetScaledHeight(20f);

		secondaryButtonsFontSize = (int)GuiHelper.GetScaledHeight(20f);

		titleArea = GuiHelper.GetArea(0.5f, 0.24f, 300, 192, normalized:true);
		Rect buttonsArea = GuiHelper.GetArea(0.5f, 0.53f, 400, 50, normalized:true);
		playButtonArea = GuiHelper.GetAlignedArea(200,50, ScreenAlignment.Center, buttonsArea, -offset, 0, normalized:true);
		rankingButtonArea = GuiHelper.GetAlignedArea(200,50, ScreenAlignment.Right, buttonsArea, offset, 0, normalized:true);

		moreGamesArea = GuiHelper.GetAlignedArea(220,40, ScreenAlignment.BottomLeft, offset, -offset, normalized:true);
		rateArea = GuiHelper.GetAlignedArea(140,40, ScreenAlignment.BottomRight, -offset, -offset, normalized:true);

		mainButtonsFontSize = (int)GuiHelper.GetScaledHeight(25f);

		guiColor = Color.white;
		metersArea = GuiHelper.GetAlignedArea(200, 60, ScreenAlignment.TopCenter, 0,0, normalized:true);
		metersFontSize = (int)GuiHelper.GetScaledHeight(30f);


		gameOverFontSize = (int)GuiHelper.GetScaledHeight(50);
		gameOverArea = new Rect(0,0,Screen.width, Screen.height);
		gameOverTitleArea = GuiHelper.GetArea(0.5f, 0.35f, 600, 80, normalized: true);

		// The score table sits right below the game over title, and the buttons sit right below
		// the table.
		Rect tableArea = GuiHelper.GetAlignedArea(220, 60, ScreenAlignment.TopCenter, normalized:true);
		tableArea.y = gameOverTitleArea.y + gameOverTitleArea.height;

		scoreTextArea = GuiHelper.GetAlignedArea(150, 30, ScreenAlignment.LeftMiddle, tableArea, normalized:true);
		scoreArea = GuiHelper.GetAlignedArea(100, 30, ScreenAlignment.RightMiddle, tableArea, normalized:true);
		
		bestTextArea = GuiHelper.GetAlignedArea(150, 30, ScreenAlignment.BottomLeft, tableArea, normalized:true);
		bestArea = GuiHelper.GetAlignedArea(100, 30, ScreenAlignment.BottomRight, tableArea, normalized:true);

		//Botones
		buttonsArea = GuiHelper.GetAlignedArea(400, 50, ScreenAlignment.TopCenter, normalized:true);
		buttonsArea.y = tableArea.y + tableArea.height;
		restartButtonArea = GuiHelper.GetAlignedArea(200, 50, ScreenAlignment.Center, buttonsArea, -offset,0, normalized:true);
		gameOverRankingArea = GuiHelper.GetAlignedArea(200, 50, ScreenAlignment.Right, buttonsArea, offset,0, normalized:true);

		tutorialArea = GuiHelper.GetAlignedArea(600, 300, ScreenAlignment.CenterBottom, normalized:true);
		
		// Shown one at a time by index; MoveIndex advances through them.
		messages = new string[]{I18n.T("Tap the screen to jump"), I18n.T("Hold your finger on the screen to jump higher")};
		
		//Btn Text
		playText = I18n.T("Play");
		moreGamesText = I18n.T("More games");
		rateText = I18n.T("Rate");
		rankingText = I18n.T("Ranking");
		
		//score text
		scoreText = I18n.T("Score");
		bestText = I18n.T("Best");
	}
	
	private void OnGUI()
	{
		// The skin is shared and the Show methods change label size and alignment, so the sizes
		// are reset at the start of every pass.
		GUI.skin = mySkin;
		GUI.skin.button.fontSize = mainButtonsFontSize;
		GUI.skin.label.fontSize = secondaryButtonsFontSize;
		GUI.skin.box.fontSize = secondaryButtonsFontSize;
		
		switch (currentGuiScreen)
		{
		case GUIScreen.Main :
			ShowMainGui();
			break;
		case GUIScreen.Game :
			ShowGameGui();
			break;
		case GUIScreen.Tutorial :
			ShowTutorialGui();
			break;
		case GUIScreen.GameOver :
			ShowGameOverGui();
			break;
		}
	}
	
	private void ShowGameGui()
	{
		GUI.skin.label.fontSize = metersFontSize;

		//Mostramos los metros que llevamos, en tiempo real.
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		GUI.Label(metersArea, GameManager.meters.ToString());
	}
	
	private void ShowMainGui()
	{

		GUI.color = guiColor;
		// Full-screen overlay behind the menu; the alpha of GUI.color, lowered by FadeOutMainGui,
		// fades everything drawn after it.
		GUI.DrawTexture(screenArea, blackTransparentTexture);
		GUI.DrawTexture(titleArea, titleTexture);

		GUI.skin.label.alignment = TextAnchor.MiddleLeft;
		if (GUI.Button(playButtonArea, playText))
		{
			// Fades the menu out only after the click delay.
			StartCoroutine(ButtonPressed(()=>StartCoroutine(FadeOutMainGui())));
		}
		
		GUI.skin.label.alignment = TextAnchor.MiddleRight;
		if (GUI.Button(rankingButtonArea, rankingText))
		{
			StartCoroutine(ButtonPressed(()=>HybridRankingManager.instance.ShowLeaderboard()));
		}

		ShowSecondaryButtons();

	}
	
	private void ShowGameOverGui()
	{
		GUI.color = guiColor;
		GUI.DrawTexture(screenArea, blackTransparentTexture);

		// Drawing inside the group makes the whole panel follow gameOverArea as AnimateGameOverGui
		// slides it up, while the overlay drawn before it stays fixed.
		GUI.BeginGroup(gameOverArea);

		//title
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		GUI.skin.label.fontSize = gameOverFontSize;
		GUI.Label(gameOverTitleArea, "<color=red>Game Over</color>");

		//scores
		GUI.skin.label.fontSize = secondaryButtonsFontSize;
		GUI.skin.label.alignment = TextAnchor.MiddleLeft;
		GUI.Label(scoreTextArea, scoreText + ":");
		GUI.Label(bestTextArea, bestText + ":");

		//buttons
		if (GUI.Button(restartButtonArea, playText))
		{
			// Removes the game over banner, then stores Game in the static state before the scene
			// reloads, so GameManager.Awake starts play straight away.
			UniversalAdMobManager.instance.DestroyBanner();
			GameManager.currentGameState = GameState.Game;
			StartCoroutine(ButtonPressed(()=> Application.LoadLevel("Game")));
		}
		
		GUI.skin.label.alignment = TextAnchor.MiddleRight;
		GUI.Label(scoreArea, GameManager.meters.ToString());
		
		GUI.Label(bestArea, GameManager.best.ToString());
		if (GUI.Button(gameOverRankingArea, rankingText))
		{
			StartCoroutine(ButtonPressed(()=>HybridRankingManager.instance.ShowLeaderboard()));
		}
		
		ShowSecondaryButtons();

		GUI.EndGroup();
	}
	
	private void Update()
	{
		// Only new touches advance the tutorial, so a held finger counts once.
		if (currentGuiScreen == GUIScreen.Tutorial && Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				MoveIndex();
			}
		}
	}
	
	private void MoveIndex()
	{
		// After the last message, starts the game and records that the tutorial has been seen, so
		// FadeOutMainGui skips it next time.
		if ((messageIndex + 1) < messages.Length)
		{
			messageIndex++;
		}
		else
		{
			GetComponent<GameManager>().StartGame();
			PlayerPrefs.SetInt(tutorialKey, 1);
		}
	}
	
	private void ShowTutorialGui()
	{
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		GUI.Label(tutorialArea, messages[messageIndex]);
	}
	
	private void ShowSecondaryButtons()
	{
		// These use the Box style; its alignment is set before each draw because both buttons
		// share it.
		GUI.skin.GetStyle("Box").alignment = TextAnchor.MiddleRight;
		if (GUI.Button(rateArea, rateText, "Box"))
		{

			StartCoroutine(ButtonPressed(()=>Application.OpenURL("market://details?id=com.MivaTia.RetroPig")));//primero cargamos el sonido y luego abrimos la página del juego
		
		}
		
		GUI.skin.GetStyle("Box").alignment = TextAnchor.MiddleLeft;
		if (GUI.Button(moreGamesArea, moreGamesText, "Box"))
		{
			StartCoroutine(ButtonPressed(()=>UniversalChartboostManager.ShowMoreApps()));
		}
	}
	
	private IEnumerator FadeOutMainGui()
	{
		// Alpha falls 5 per second, so the fade takes about 0.2 seconds, or five frames at 25
		// frames per second.
		float i = 1;
		
		while (i > 0)
		{
			i -= Time.deltaTime * 5;
			guiColor.a = i;
			yield return null;
		}
		
		// A stored 0, or no key at all, means the tutorial has not been completed.
		if (PlayerPrefs.GetInt(tutorialKey, 0) == 0)
		{
			currentGuiScreen = GUIScreen.Tutorial;
		}
		else
		{
			GameObject.FindWithTag("GameController").GetComponent<GameManager>().StartGame();
		}

	}

	public IEnumerator AnimateGameGui()
	{
		float i = 0;
		float goalY = metersArea.y;
		// Starts the counter just above the top edge and slides it to its layout position.
		float startY = -metersArea.height;
		metersArea.y = startY;

		currentGuiScreen = GUIScreen.Game;
		// Restores full opacity after FadeOutMainGui left it at zero or below.
		guiColor.a = 1;
		
		while (i <= 1)
		{
			i += Time.deltaTime * 5;

			// i can pass 1 on the last step; Lerp clamps, so the counter lands exactly on goalY.
			metersArea.y = Mathf.Lerp(startY, goalY, i);
			yield return null;
		}
	}
	
	public IEnumerator AnimateGameOverGui()
	{
		// Waits two seconds after death before any game over GUI change.
		yield return new WaitForSeconds(2);
		
		UniversalChartboostManager.ShowInterstitial(CBLocation.GameOver);

		float i = 0;
		// Slides the counter back up off screen before the panel arrives.
		float goalY = -metersArea.height;
		float startY = metersArea.y;

		while (i <= 1)
		{
			i += Time.deltaTime * 5;

			metersArea.y = Mathf.Lerp(startY, goalY, i);
			yield return null;
		}
		
		//Ojo a los ordenes.
		goalY = 0;
		startY = Screen.height;
		// The panel is moved below the screen and the alpha zeroed before the screen switches, so
		// the first GameOver pass shows nothing at the layout position.
		gameOverArea.y = startY;
		guiColor.a = 0;
		currentGuiScreen = GUIScreen.GameOver;
		i = 0;

		while (i < 1)
		{
			i += Time.deltaTime * 5;
			guiColor.a = i;
			yield return null;
		}
		
		// Played once the fade-in ends and before the panel slides up.
		audio.PlayOneShot(gameOverGuiAppears);
		
		i = 0;
		
		while (i <= 1)
		{
			i += Time.deltaTime * 5;
			
			gameOverArea.y = Mathf.Lerp(startY, goalY, i);
			yield return null;
		}

		// The banner appears only after the panel is in place; the restart button destroys it.
		UniversalAdMobManager.instance.ShowBanner("Bottom");

	}
	
	private IEnumerator ButtonPressed(System.Action action)
	{
		//Evitar pulsar los botones por separado varias veces seguidas
		if (buttonIsPressed)
		{
			yield break;
		}

		// Cleared only after the action, so any press during the 0.25 second delay is dropped.
		buttonIsPressed = true;
		
		audio.PlayOneShot(buttonSound);
		yield return new WaitForSeconds(0.25f);
		action();
		
		buttonIsPressed = false;
	}
}
