/*
 * Drives the game to its first death and checks what follows: the pig breaks into pieces, one
 * falling free and bleeding for a while, the run and camera stop, the best score is kept or
 * raised, and after a delay the ad, the game-over screen and the banner appear. Each body runs
 * through Fresh.Run, so statics start anew and saved prefs are deleted unless kept.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DeathTests
{
	/// <summary>
	/// Start of the line printed when the leaderboard opens; the tests append the best score they
	/// expect.
	/// </summary>
	const string leaderboard = "leaderboard placeholder-android-leaderboard best ";

	static Transform[] Pieces()
	{
		return Object.FindObjectsOfType<Renderer>().Where(r => r.gameObject.name.StartsWith("Piece")).Select(r => r.transform).ToArray();
	}

	static bool Bleeds(Transform piece)
	{
		// A piece bleeds while any particle system under it loops; by the end of the death test
		// none may still loop.
		return piece.GetComponentsInChildren<ParticleSystem>().Any(p => p.loop);
	}

	[Fact]
	public void ASawCutsThePigToPiecesAndStopsTheRun()
	{
		Fresh.Run(() => {
			Play.Start();
			Play.Die();
			Assert.Contains("sound Dead", Play.Take());
			Transform pig = Play.Pig, camera = Camera.main.transform;
			Assert.False(pig.renderer.enabled);
			Assert.All(Pieces(), p => Assert.True(p.renderer.enabled));
			// Only the cut piece has lost its parent, and it must be Piece3 with its own
			// Rigidbody2D so it falls on its own.
			Transform cut = Pieces().Single(p => p.parent == null);
			Assert.Equal("Piece3", cut.gameObject.name);
			Assert.NotNull(cut.rigidbody2D);
			Assert.Single(cut.GetComponentsInChildren<ParticleSystem>());
			Assert.Single(Pieces(), p => p.parent != null && Bleeds(p));
			// Read at death: the pig slides on past x + 0.5 within a second, then stands still by
			// 2.1 s, while camera x and the metre count never move.
			float cameraX = camera.position.x, x = pig.position.x;
			int meters = GameManager.meters;
			Play.Do("wait 1");
			Assert.True(pig.position.x > x + 0.5f);
			Play.Do("wait 1.1");
			x = pig.position.x;
			Play.Do("wait 0.5");
			Assert.Equal(x, pig.position.x);
			Assert.Equal(cameraX, camera.position.x);
			Assert.Equal(meters, GameManager.meters);
			Assert.InRange(Pieces().Count(p => p.parent != null), 0, 2);
			Assert.DoesNotContain(Pieces(), Bleeds);
			Play.Take();
			// A second GameOver call must not play the death sound again.
			Play.Manager.GameOver();
			Assert.DoesNotContain("sound Dead", Play.Take());
		});
	}

	[Fact]
	public void GameOverKeepsTheBestThenShowsTheAdTheScoresAndTheBanner()
	{
		Fresh.Run(() => {
			Play.Start();
			// A saved best of 1000 is more than this short run reaches, so the best stays and no
			// score is posted.
			PlayerPrefs.SetInt(GameManager.bestKey, 1000);
			Play.Die();
			Assert.Equal(1000, GameManager.best);
			Assert.DoesNotContain("Play Game Services score", Play.Take());
			// The ad waits about two seconds: absent at 1.9 s, shown by 3.1 s.
			Play.Do("wait 1.9");
			Assert.DoesNotContain("Chartboost show GameOver", Play.Take());
			Play.Do("wait 0.2", "wait 1");
			Assert.Contains("Chartboost show GameOver", Play.Take());
			Assert.Equal(new[] { "texture BlackTransparent", "label <color=red>Game Over</color>", "label Score:", "label Best:", "button Play",
				"label " + GameManager.meters, "label 1000", "button Ranking", "button Rate", "button More games" }, Play.Drawn);
			Assert.True(AdMob.bannerShowing);
			Assert.Equal(1000, PlayerPrefs.GetInt(GameManager.bestKey));
		});
		Fresh.Run(() => {
			Play.Start();
			Play.Die();
			Assert.NotEqual(0, GameManager.meters);
			Assert.Equal(GameManager.meters, GameManager.best);
		});
		Fresh.Run(() => {
			// keepPrefs leaves the playerprefs.txt written by the run before, which the reloaded
			// PlayerPrefs reads back; both runs seed Random with 1, and the saved best must equal
			// this run's metres.
			Play.Start(keepPrefs: true);
			Play.Die();
			Assert.Equal(GameManager.meters, PlayerPrefs.GetInt(GameManager.bestKey));
		});
	}

	[Fact]
	public void PlayOnTheGameOverScreenRestartsTheGameAtOnce()
	{
		Fresh.Run(() => {
			Play.Start();
			Play.Die();
			Play.Do("wait 4");
			Play.Take();
			Play.Do("click Play");
			Assert.False(AdMob.bannerShowing);
			Play.Do("wait 0.3");
			Assert.DoesNotContain("Chartboost", Play.Take());
			Assert.Equal(GameState.Game, GameManager.currentGameState);
			Assert.Equal(new[] { "label 0" }, Play.Drawn);
			Assert.Single(Object.FindObjectsOfType<UniversalChartboostManager>());
			Assert.Single(Object.FindObjectsOfType<UniversalAdMobManager>());
			Assert.Single(Object.FindObjectsOfType<HybridRankingManager>());
		});
	}

	[Fact]
	public void RankingSignsInFirstThenShowsTheBestPosted()
	{
		Fresh.Run(() => {
			Play.Start();
			Play.Do("click Ranking", "wait 0.3");
			Assert.Contains("Play Game Services signed in", Play.Take());
			Play.Do("click Ranking", "wait 0.3");
			Assert.Contains(leaderboard + 0, Play.Take());
			Play.Die();
			Assert.Contains("Play Game Services score " + GameManager.meters, Play.Take());
			Play.Do("wait 4", "click Ranking", "wait 0.3");
			Assert.Contains(leaderboard + GameManager.meters, Play.Take());
		});
	}
}
