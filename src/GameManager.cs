/*
 * Generates an endless run: platforms and saws ahead of the player, distance tracking and game
 * over. Awake measures the visible world area to place the first platform, the player and two saw
 * heights. StartGame places a first saw beyond the right edge and builds a batch of saws. Update
 * builds the next batch once the player passes the batch's midpoint, and tiles a platform whenever
 * the player passes the last one's center. Saw gaps narrow after every batch, and Gui reads the
 * static state and scores.
 */
using UnityEngine;

public class GameManager : MonoBehaviour 
{
	public const string bestKey = "Best";
	public Transform player;
	public AudioClip deadSound;
	
	/// <summary>
	/// Static so it survives the scene reload on restart; Gui sets it to Game first, which makes
	/// Awake skip the menu.
	/// </summary>
	public static GameState currentGameState = GameState.Main;
	
	public static int meters { get; private set; }
	public static int best { get; private set; }
	
	private int beginXPosition;
	
	//---------sierras-------
	
	public GameObject sawPrefab;
	private float lowSawY;
	private float highSawY;
	private float sawsSpawnLength = 20;
	private float lastSawPosition;
	private float sawsSpawnPoint;
	
	private float minSawsSeparation = 2.5f;
	private float lowToHighVariation = 0.3f;
	private float highToLowVariation = 0.25f;
	private float highToHighVariation = 1;
	
	private float minDoubleSawsSeparation = 1.75f;
	
	/// <summary>
	/// Upper bound of a double saw's extra height; falls 0.02 per batch from 2.2 to 1.85.
	/// </summary>
	private float currentDoubleSawsSeparation = 2.2f;
	private float doubleSawsSeparationLimit = 1.85f;
	
	/// <summary>
	/// Upper bound of the random gap between saws; falls 0.1 per batch from 4 to 2.8, reached after
	/// 12 batches.
	/// </summary>
	private float currentSawSeparation = 4;
	private float sawSeparationLimit = 2.8f;
	/// <summary>
	/// Rightmost saw placed so far; GetX measures every new gap from its x and its type.
	/// </summary>
	private LastSawInfo lastSawInfo;
	
	//--------plataformas----
	private float lastSeparation;
	
	public Transform lastPlatform;
	
	public GameObject platformPrefab;
	
	private float platformYPosition;
	private float platformHalfWidth;
	
	private float screenWidthInMeters;
	
	public bool maxDifficulty;
	
	private bool canCountMeters = true; 
	
	void Awake()
	{
		Camera mainCamera = Camera.main;
		// Distance from the camera to the z = 0 plane, so viewport corners map to world points on
		// that plane.
		float distance = -mainCamera.transform.position.z;
		
		float bottomY = mainCamera.ViewportToWorldPoint(new Vector3(0,0,distance)).y;
		float minPosition = mainCamera.ViewportToWorldPoint(new Vector3(0,0,distance)).x;
		float maxPosition = mainCamera.ViewportToWorldPoint(new Vector3(1,1,distance)).x;
		
		screenWidthInMeters = maxPosition - minPosition;
		
		
		//primera plataforma
		Renderer platformRenderer = lastPlatform.renderer;
		BoxCollider2D platformCollider = lastPlatform.GetComponent<BoxCollider2D>();	
		Vector3 position = lastPlatform.position;

		platformHalfWidth = platformRenderer.bounds.extents.x;
		float platformHalfHeight = platformRenderer.bounds.extents.y;
		
		// Puts the platform's center half its height above the screen's bottom, so its bottom edge
		// rests there; its left edge goes at the screen's left plus the camera's lead.
		position.y = platformYPosition = bottomY + platformHalfHeight;
		position.x = minPosition + platformHalfWidth + FollowerCamera.offset;
		lastPlatform.position = position;
		
		float platformColliderHalfHeight = platformCollider.size.y * 0.5f;
		Vector2 playerPosition = player.position;
		// Stands the player on top of the platform's collider rather than on its sprite.
		playerPosition.y = lastPlatform.position.y + platformColliderHalfHeight + player.collider2D.bounds.size.y * 0.5f;
		player.position = playerPosition;
		
		// Part of the sprite's height not covered by the collider; lowSawY lies that far below the
		// platform sprite's top.
		float sawSpriteHeight = platformRenderer.bounds.size.y - platformCollider.size.y;
		lowSawY = lastPlatform.position.y + platformHalfHeight - sawSpriteHeight;
		highSawY = lowSawY + 0.75f;
		
		// Game here means the restart button reloaded the scene, so play starts without the menu;
		// otherwise an interstitial is shown at startup.
		if (currentGameState == GameState.Game)
		{
			StartGame();
		}
		else
		{
			UniversalChartboostManager.ShowInterstitial(CBLocation.Startup);
		}
	}
	
	public void StartGame()
	{
		currentGameState = GameState.Game;
		
		Gui gui = GetComponent<Gui>();
		gui.StartCoroutine(gui.AnimateGameGui());
		
		player.GetComponent<PigController>().canMove = true;
		
		beginXPosition = (int)player.position.x;
		
		// Right screen edge in world x; the first saw goes its half width plus the camera offset
		// beyond it.
		float position = Camera.main.transform.position.x + screenWidthInMeters * 0.5f;
		float positionOffset = sawPrefab.renderer.bounds.extents.x + FollowerCamera.offset;
		float spawnPosition =  position + positionOffset;
		Transform saw = (Instantiate(sawPrefab, new Vector2(spawnPosition,lowSawY), Quaternion.identity) as GameObject).transform;
		lastSawInfo = new LastSawInfo{position = saw.position, sawType = SawType.Low};

		CreateSaws();
	}
	
	private void Update()
	{
		if (currentGameState == GameState.Game)
		{
			
			// Cleared by GameOver, so the score freezes at the death position.
			if (canCountMeters)
			{
				meters = (int)player.position.x - beginXPosition;
			}
			
			if (player.position.x >= sawsSpawnPoint)
			{
				CreateSaws();
			}
		}
		
		if (player.position.x >= lastPlatform.position.x)
		{
			CreatePlatform();
		}
		
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
	
	private void CreatePlatform()
	{
		Transform newPlatform = (Instantiate(platformPrefab) as GameObject).transform;
		Vector3 newPosition = newPlatform.position;
		// One full width right of the last platform, so platforms tile without gaps.
		newPosition.x = lastPlatform.position.x + platformHalfWidth * 2;
		newPosition.y = platformYPosition;
		newPlatform.position = newPosition;
		lastPlatform = newPlatform;
	}
	
	private void CreateSaws()
	{
		float newSawPositionX = lastSawInfo.position.x + sawsSpawnLength;
		// Half way through the batch. Example: last saw at 30 gives an end of 50 and a trigger at 40.
		sawsSpawnPoint = newSawPositionX - sawsSpawnLength * 0.5f;

		// Each CreateSaw moves the last saw at least 2.5 to the right, so the loop ends, and a
		// batch may overrun its end by one group.
		while (lastSawInfo.position.x <= newSawPositionX)
		{
			CreateSaw();
		}

		IncrementDifficulty();
	}
	
	private void IncrementDifficulty()
	{
		currentSawSeparation = Mathf.Max(sawSeparationLimit, currentSawSeparation - 0.1f);
		currentDoubleSawsSeparation = Mathf.Max(doubleSawsSeparationLimit, currentDoubleSawsSeparation - 0.02f);
	}
	
	private void CreateSaw()
	{
		Transform saw = null;
		// The int overload of Random.Range excludes its maximum, so the +1 lets Double be picked.
		SawType sawType = (SawType)Random.Range((int)SawType.Low,(int)SawType.Double+1);
		float x = GetX(sawType);
		
		if (sawType == SawType.Low)
		{
			// One to four saws, since the maximum is excluded, each one unit right of the
			// previous.
			int sawsToCreate = Random.Range(1,5);
			for (int i = 0; i < sawsToCreate; i++)
			{
				saw = (Instantiate(sawPrefab, new Vector2(x,lowSawY), Quaternion.identity) as GameObject).transform;
				x = saw.position.x + 1;
			}

			lastSawInfo = new LastSawInfo{position = saw.position, sawType = SawType.Low}; 
		}
		else if(sawType == SawType.High)
		{
			// One to three saws at the upper height.
			int sawsToCreate = Random.Range(1,3+1);
			for (int i = 0; i < sawsToCreate; i++)
			{
				saw = (Instantiate(sawPrefab, new Vector2(x,highSawY), Quaternion.identity) as GameObject).transform;
				x = saw.position.x + 1;
			}
			
			lastSawInfo = new LastSawInfo{position = saw.position, sawType = SawType.High};  
		}
		else
		{
			// A double is two saws at the same x, the second raised by a random amount up to the
			// current double limit.
			saw = (Instantiate(sawPrefab, new Vector2(x,highSawY), Quaternion.identity) as GameObject).transform;
			saw = (Instantiate(sawPrefab, new Vector2(x,highSawY + Random.Range(minDoubleSawsSeparation, currentDoubleSawsSeparation)), Quaternion.identity) as GameObject).transform;
			lastSawInfo = new LastSawInfo{position = saw.position, sawType = SawType.Double};
		}
	}
	
	/// <summary>
	/// Gap from the last saw, wider on a height change or after a high or double saw: with the
	/// upper bound at 4, low after low gives 2.5 to 4 and high after high gives 3.5 to 5.
	/// </summary>
	private float GetX(SawType sawType)
	{
		if (sawType == SawType.Low)
		{
			if (lastSawInfo.sawType == SawType.Low)
			{
				return lastSawInfo.position.x + Random.Range(minSawsSeparation, currentSawSeparation);
			}
			
			return lastSawInfo.position.x + Random.Range(minSawsSeparation + highToLowVariation, currentSawSeparation + highToLowVariation);
		}  

		if (lastSawInfo.sawType == SawType.Low)
		{
			return lastSawInfo.position.x + Random.Range(minSawsSeparation + lowToHighVariation, currentSawSeparation + lowToHighVariation);
		}

		return lastSawInfo.position.x + Random.Range(minSawsSeparation + highToHighVariation, currentSawSeparation + highToHighVariation);

	}
	
	public void GameOver()
	{
		// Repeat calls return at once, so the death effects, saving and score posting happen only
		// once.
		if (currentGameState == GameState.GameOver)
		{
			return;	
		}
		
		currentGameState = GameState.GameOver;
		
		player.GetComponent<PigPiecesManager>().Die();
		Camera.main.GetComponent<FollowerCamera>().enabled = false;

		Gui gui = GetComponent<Gui>();
		audio.PlayOneShot(deadSound);
		
		//cargamos la mejor puntuación
		best = PlayerPrefs.GetInt(bestKey, 0);
		// Saved only when beaten, and kept in best for Gui's game over screen.
		if (meters > best)
		{
			best = meters;
			PlayerPrefs.SetInt(bestKey, best);
		}
		
		gui.StartCoroutine(gui.AnimateGameOverGui());
		
		//Publicar resultado en Hybrid Ranking
		HybridRankingManager.instance.PostScore(meters);

		canCountMeters = false;

	}
}

public class LastSawInfo
{
	public Vector2 position { get; set; }
	public SawType sawType { get; set; }
}
