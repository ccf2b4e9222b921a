/*
 * Checks play from the menu on: the fading menu and two-step tutorial, the metre counter, jumping,
 * the platforms and saw groups made ahead, and the camera that follows and clears what leaves the
 * view. The last two tests reach GameManager's private saw-gap logic by reflection.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PlayTests
{
	/// <summary>
	/// A single low saw sits at -3.2; a high one, 0.75 above at -2.45, is also the lower saw of a
	/// double.
	/// </summary>
	const float lowSawY = -3.2f, highSawY = lowSawY + 0.75f;

	/// <summary>
	/// Steps the given number of frames and returns the highest pig y seen; at 1/60 s a frame, 60
	/// frames are one second.
	/// </summary>
	static float Peak(int frames)
	{
		float peak = float.MinValue;
		for (int i = 0; i < frames; i++)
		{
			Engine.Step();
			peak = Math.Max(peak, Play.Pig.position.y);
		}
		return peak;
	}

	static Vector3[] Saws()
	{
		// Sorting by x then y puts a double's two saws side by side, lower first, which the group
		// walk below relies on.
		return UnityEngine.Object.FindObjectsOfType<ClearObject>().Where(c => c.gameObject.tag == "Saw").Select(c => c.transform.position).OrderBy(p => p.x).ThenBy(p => p.y).ToArray();
	}

	[Fact]
	public void PlayFadesTheMenuOutThenShowsTheTutorialUntilItIsDone()
	{
		Fresh.Run(() => {
			Play.Start(tutorialDone: false);
			Play.Do("click Play", "wait 0.3");
			Assert.Contains("button Play", Play.Drawn);
			// Partway through the fade the menu is still drawn at partial alpha.
			Assert.InRange(GUI.color.a, 0.1f, 0.9f);
			Play.Do("wait 0.2");
			Assert.Equal(new[] { "label Tap the screen to jump" }, Play.Drawn);
			// Stored in playerprefs.txt, so the next run, which keeps prefs, starts the game
			// without the tutorial.
			PlayerPrefs.SetInt(Gui.tutorialKey, 1);
		});
		Fresh.Run(() => {
			Play.Start(tutorialDone: false, keepPrefs: true);
			Play.Do("click Play", "wait 0.5");
			Assert.Equal(GameState.Game, GameManager.currentGameState);
		});
	}

	[Fact]
	public void TheTutorialsSecondTapStartsTheGameAndIsRemembered()
	{
		Fresh.Run(() => {
			Play.Start(tutorialDone: false);
			Play.Do("click Play", "wait 0.5", "tap");
			Assert.Equal(new[] { "label Hold your finger on the screen to jump higher" }, Play.Drawn);
			// After DeleteAll the key is absent and GetInt returns 0; only the second tap stores
			// 1.
			Assert.Equal(0, PlayerPrefs.GetInt(Gui.tutorialKey));
			Play.Do("tap");
			Assert.Equal(GameState.Game, GameManager.currentGameState);
			Assert.Equal(1, PlayerPrefs.GetInt(Gui.tutorialKey));
		});
	}

	[Fact]
	public void TheCounterSlidesInAndCountsMetresAndTheFirstSawIsJustOffScreen()
	{
		Fresh.Run(() => {
			Play.Start();
			Play.Do("click Play", "wait 0.5");
			GUI.Item counter = GUI.drawn.Single();
			Assert.Equal("0", counter.text);
			// The counter starts above the screen and has slid down to y 0 after 0.3 s more.
			Assert.True(counter.rect.y < 0);
			Vector3 saw = Saws().First();
			float rightEdge = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 10)).x;
			// The saw's left side, 0.4 from its centre, lies within 3 units past the right edge at
			// depth 10.
			Assert.InRange(saw.x - 0.4f, rightEdge, rightEdge + 3);
			Assert.Equal(lowSawY, saw.y, 3);
			Play.Do("wait 0.3");
			Assert.Equal(0, GUI.drawn.Single().rect.y);
			Play.Do("wait 2");
			Assert.InRange(int.Parse(GUI.drawn.Single().text), 6, 7);
		});
	}

	[Fact]
	public void ATapOnTheGroundJumpsAndHoldingJumpsHigher()
	{
		Fresh.Run(() => {
			Play.Start();
			float ground = Play.Pig.position.y;
			// Before Play, a tap leaves the pig on the ground.
			Play.Do("tap");
			Assert.Equal(ground, Play.Pig.position.y, 3);
			Play.Do("click Play", "wait 0.5");
			Assert.DoesNotContain("sound Jump", Play.Take());
			Animator animator = Play.Pig.GetComponent<Animator>();
			Play.Do("tap");
			Assert.Contains("sound Jump", Play.Take());
			Play.Do("tap");
			Assert.DoesNotContain("sound Jump", Play.Take());
			Assert.True(animator.GetBool("Jump"));
			float tap = Peak(60);
			Assert.Equal(ground, Play.Pig.position.y, 3);
			Assert.False(animator.GetBool("Jump"));
			Play.Do("hold 0.5");
			Assert.True(Peak(90) > tap + 0.5f);
		});
	}

	[Fact]
	public void PlatformsAndSawGroupsKeepComingAhead()
	{
		Fresh.Run(() => {
			Play.Start();
			// Layer 0 and the Saws layer stop meeting, stored as the key min*32+max, before a
			// 20-second run.
			Physics2D.IgnoreLayerCollision(0, LayerMask.NameToLayer("Saws"));
			Play.Do("click Play", "wait 20");
			float[] platforms = UnityEngine.Object.FindObjectsOfType<ClearObject>().Where(c => c.gameObject.name == "Platform").Select(c => c.transform.position.x).OrderBy(x => x).ToArray();
			// Zipping the list with itself shifted by one gives each gap between neighbours; every
			// gap is 24.
			Assert.All(platforms.Skip(1).Zip(platforms, (b, a) => b - a), gap => Assert.Equal(24, gap, 3));
			Assert.True(platforms.Last() + 12 > Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 10)).x);
			Vector3[] saws = Saws();
			Assert.InRange(saws.Last().x - Play.Pig.position.x, 10, 46);
			for (int i = 0; i < saws.Length; i++)
			{
				int first = i;
				// Two saws at one x make a double: lower at highSawY, upper 1.75 to 2.2 above.
				// Otherwise the walk takes a row 1 apart at one height, at most 4 low or 3 high;
				// any other height fails. For x 30, 31, 32 at -3.2, i ends 2 past first.
				if (i + 1 < saws.Length && saws[i + 1].x == saws[i].x)
				{
					Assert.Equal(highSawY, saws[i].y, 3);
					Assert.InRange(saws[++i].y - highSawY, 1.75f, 2.2f);
				}
				else
				{
					while (i + 1 < saws.Length && Math.Abs(saws[i + 1].x - saws[i].x - 1) < 1e-3f && saws[i + 1].y == saws[i].y) i++;
					Assert.True(saws[i].y == lowSawY ? i - first < 4 : saws[i].y == highSawY && i - first < 3);
				}
				// The next group starts 2.5 to 5 after this one's last saw.
				if (i + 1 < saws.Length) Assert.InRange(saws[i + 1].x - saws[i].x, 2.5f, 5);
			}
		});
	}

	[Fact]
	public void TheCameraLeadsThePigTheBackgroundScrollsAndWhatLeavesTheViewGoes()
	{
		Fresh.Run(() => {
			Play.Start();
			Transform camera = Camera.main.transform, first = Play.Manager.lastPlatform;
			Material background = UnityEngine.Object.FindObjectsOfType<BackgroundScroll>().Single().renderer.material;
			Play.Do("wait 1");
			Assert.Equal(Play.Pig.position.x + 2, camera.position.x, 3);
			Assert.Equal(0, camera.position.y);
			Assert.True(background.mainTextureOffset.x > 0);
			while (first.renderer.bounds.max.x >= Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 10)).x) Engine.Step();
			Play.Do("wait 0.9");
			Assert.True(first);
			Play.Do("wait 0.2");
			Assert.False(first);
		});
	}

	[Theory]
	[InlineData((int)SawType.Low, (int)SawType.Low, 2.5f, 4f)]
	[InlineData((int)SawType.High, (int)SawType.Low, 2.75f, 4.25f)]
	[InlineData((int)SawType.Low, (int)SawType.Double, 2.8f, 4.3f)]
	[InlineData((int)SawType.Double, (int)SawType.High, 3.5f, 5f)]
	public void TheGapBeforeASawDependsOnItsKindAndTheLastOnes(int last, int next, float min, float max)
	{
		Fresh.Run(() => {
			Play.Start();
			GameManager manager = Play.Manager;
			// A previous saw of the given kind at x 10 makes each GetX result minus 10 the gap
			// before the next kind.
			typeof(GameManager).GetField("lastSawInfo", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager, new LastSawInfo { position = new Vector2(10, 0), sawType = (SawType)last });
			MethodInfo getX = typeof(GameManager).GetMethod("GetX", BindingFlags.Instance | BindingFlags.NonPublic);
			float[] gaps = Enumerable.Range(0, 500).Select(_ => (float)getX.Invoke(manager, new object[] { (SawType)next }) - 10).ToArray();
			// Over 500 draws the extreme gaps must come within 0.1 of the row's ends; Low after
			// Low spans 2.5 to 4.
			Assert.InRange(gaps.Min(), min, min + 0.1f);
			Assert.InRange(gaps.Max(), max - 0.1f, max);
		});
	}

	[Fact]
	public void EachBatchNarrowsTheLargestGapsDownToTheirFloor()
	{
		Fresh.Run(() => {
			Play.Start();
			GameManager manager = Play.Manager;
			MethodInfo increment = typeof(GameManager).GetMethod("IncrementDifficulty", BindingFlags.Instance | BindingFlags.NonPublic);
			increment.Invoke(manager, null);
			// One step lowers the separations to 3.9 and 2.18; 31 steps leave them at 2.8 and
			// 1.85.
			Assert.Equal(3.9f, Play.Private<float>(manager, "currentSawSeparation"), 4);
			Assert.Equal(2.18f, Play.Private<float>(manager, "currentDoubleSawsSeparation"), 4);
			for (int i = 0; i < 30; i++) increment.Invoke(manager, null);
			Assert.Equal(2.8f, Play.Private<float>(manager, "currentSawSeparation"), 4);
			Assert.Equal(1.85f, Play.Private<float>(manager, "currentDoubleSawsSeparation"), 4);
		});
	}
}
