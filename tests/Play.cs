using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game, drives it through the example's commands, and reads what it printed.</summary>
static class Play
{
	static StringWriter output = new StringWriter();

	/// <summary>Saved prefs (deleted unless kept), the language, and a fresh capture of what is printed.</summary>
	public static void Prepare(bool tutorialDone = true, string lang = "en_US.UTF-8", bool keepPrefs = false)
	{
		Environment.SetEnvironmentVariable("LANG", lang);
		if (!keepPrefs) PlayerPrefs.DeleteAll();
		if (tutorialDone) PlayerPrefs.SetInt(Gui.tutorialKey, 1);
		UnityEngine.Random.seed = 1;
		output = new StringWriter();
		Console.SetOut(output);
	}

	public static void Start(bool tutorialDone = true, string lang = "en_US.UTF-8", bool keepPrefs = false)
	{
		Prepare(tutorialDone, lang, keepPrefs);
		Game.Start();
	}

	public static void Do(params string[] commands)
	{
		foreach (string command in commands) Game.Do(command);
	}

	/// <summary>What was printed since the last call.</summary>
	public static string Take()
	{
		string printed = output.ToString();
		output.GetStringBuilder().Clear();
		return printed;
	}

	public static string[] Drawn { get { return GUI.drawn.Select(i => i.kind + " " + i.text).ToArray(); } }
	public static Transform Pig { get { return GameObject.FindWithTag("Player").transform; } }
	public static GameManager Manager { get { return GameObject.FindWithTag("GameController").GetComponent<GameManager>(); } }

	/// <summary>Play from the menu, then run on until the pig hits the first saw.</summary>
	public static void Die()
	{
		Do("click Play", "wait 0.5");
		for (int i = 0; i < 600 && GameManager.currentGameState != GameState.GameOver; i++) Engine.Step();
		Assert.Equal(GameState.GameOver, GameManager.currentGameState);
	}

	public static T Private<T>(object target, string name)
	{
		return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
	}
}
