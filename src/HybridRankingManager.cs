/*
 * Keeps one ranking object across scene loads and passes scores and leaderboard requests to
 * PlayGameServices with the Android leaderboard id.
 */
using UnityEngine;

public class HybridRankingManager : MonoBehaviour 
{
	public static HybridRankingManager instance;
	public string AndroidLeaderboardId;
	public string iosLeaderboardId;

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
			Initialize();
		}
		else
		{
			// Later copies, such as one from a reloaded scene, remove themselves, so the first
			// instance stays.
			DestroyImmediate(gameObject); 
		}
	}
	
	private void Initialize()
	{

	}
	
	public void PostScore (int score)
	{
		if (isAuthenticated)
		{
			PlayGameServices.submitScore(AndroidLeaderboardId, score);
		}
	}
	
	public void ShowLeaderboard()
	{
		// When signed out, only sign-in is started, and the leaderboard needs another press.
		if (!isAuthenticated)
		{
			Authenticate();
		}
		else
		{
			PlayGameServices.showLeaderboard(AndroidLeaderboardId, GPGLeaderboardTimeScope.AllTime);
		}
	}

	public bool isAuthenticated
	{
		get	
		{
			return PlayGameServices.isSignedIn();
		}
	}
	
	public void Authenticate()
	{
		PlayGameServices.authenticate();
	}

	#region Event Handlers
	
	private void OnEnable()
	{

	}
	
	private void OnDisable()
	{

	}
	#endregion

}
