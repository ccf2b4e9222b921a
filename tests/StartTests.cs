/*
 * Checks the start: ads cached and the startup ad shown in order, the menu in the system language
 * while the pig walks, the delayed Rate and More games presses, and Escape quitting before later
 * input is acted on.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartCachesAdsShowsTheStartupAdAndTheMenuWhileThePigWalks()
	{
		Fresh.Run(() => {
			Play.Start();
			// The printed lines must come in exactly this order.
			Assert.Equal(new[] { "Chartboost init", "Chartboost cache Startup", "Chartboost cache GameOver", "Chartboost cache more apps", "AdMob init", "Chartboost show Startup" },
				Play.Take().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
			Assert.Equal(new[] { "texture BlackTransparent", "texture Title", "button Play", "button Ranking", "button Rate", "button More games" }, Play.Drawn);
			float pig = Play.Pig.position.x, platform = Play.Manager.lastPlatform.position.x;
			Play.Do("wait 5");
			// Behind the menu the pig covers 15 in 5 s, about 3 a second, and newer platforms
			// appear ahead.
			Assert.Equal(pig + 15, Play.Pig.position.x, 1);
			Assert.True(Play.Manager.lastPlatform.position.x > Play.Pig.position.x);
			Assert.True(Play.Manager.lastPlatform.position.x > platform);
		});
	}

	[Theory]
	[InlineData("es_ES.UTF-8", "Jugar", "Ranking", "Puntua", "Mas juegos")]
	[InlineData("ca_ES.UTF-8", "Jugar", "Ranking", "Puntua", "Mes jocs")]
	[InlineData("fr_FR.UTF-8", "Play", "Ranking", "Rate", "More games")]
	public void TheMenuSpeaksTheSystemLanguage(string lang, params string[] buttons)
	{
		Fresh.Run(() => {
			Play.Start(lang: lang);
			// LANG starting es or ca picks Spanish or Catalan; fr falls back to English.
			Assert.Equal(buttons, GUI.drawn.Where(i => i.kind == "button").Select(i => i.text));
		});
	}

	[Fact]
	public void RatePlaysTheButtonSoundThenOpensTheMarketAQuarterSecondLater()
	{
		Fresh.Run(() => {
			Play.Start();
			Play.Do("click Rate");
			Assert.Contains("sound Button", Play.Take());
			// The market opens between 0.2 and 0.3 s after the press.
			Play.Do("wait 0.2");
			Assert.DoesNotContain("open", Play.Take());
			Play.Do("wait 0.1");
			Assert.Contains("open market://details?id=com.MivaTia.RetroPig", Play.Take());
		});
	}

	[Fact]
	public void ClosingAnAdCachesItAgain()
	{
		Fresh.Run(() => {
			Play.Start();
			// Closing a shown ad caches it again.
			Play.Do("close");
			Assert.Contains("Chartboost cache Startup", Play.Take());
			Play.Do("click More games", "wait 0.3");
			Assert.Contains("Chartboost show more apps", Play.Take());
			Play.Do("close");
			Assert.Contains("Chartboost cache more apps", Play.Take());
		});
	}

	[Fact]
	public void EscapeQuitsAndTheExampleEnds()
	{
		Fresh.Run(() => {
			Play.Prepare();
			// escape comes first, so the quit flag is set and the later click Rate plays no sound.
			Console.SetIn(new StringReader("escape\nclick Rate\n"));
			Game.Main();
			Assert.True(Application.quit);
			Assert.DoesNotContain("sound Button", Play.Take());
		});
	}

	[Fact]
	public void ASecondPressWhileTheFirstWaitsDoesNothing()
	{
		Fresh.Run(() => {
			Play.Start();
			// While Rate's delay runs, the More games press is ignored.
			Play.Do("click Rate", "click More games", "wait 0.5");
			string printed = Play.Take();
			Assert.Single(printed.Split(Environment.NewLine), l => l == "sound Button");
			Assert.Contains("open market://", printed);
			Assert.DoesNotContain("show more apps", printed);
		});
	}
}
