/*
 * Translates English UI strings for Spanish and Catalan system languages, and returns the given
 * text unchanged for any other language.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class I18n
{
	#region TRANSLATIONS

	/// <summary>
	/// Keys are the English strings Gui passes to T; for example, Play maps to Jugar.
	/// </summary>
	private static IDictionary<string, string> spanishTranslations = new Dictionary<string, string>()
	{
		{"Score", "Metros"},
		{"More games", "Mas juegos"},
		{"Play", "Jugar"},
		{"Rate", "Puntua"},
		{"Ranking", "Ranking"},
		{"Best", "Record"},

		{"Tap the screen to jump", "Toca la pantalla para saltar"},
		{"Hold your finger on the screen to jump higher", "Manten el dedo en la pantalla para saltar mas"}
        
		
	};
		
	private static IDictionary<string, string> catalanTranslations = new Dictionary<string, string>()
	{
		{"Score", "Metres"},
		{"More games", "Mes jocs"},
		{"Play", "Jugar"},
		{"Rate", "Puntua"},
		{"Ranking", "Ranking"},
		{"Best", "Record"},

		{"Tap the screen to jump", "Toca la pantalla per saltar"},
		{"Hold your finger on the screen to jump higher", "Mante el dit a la pantalla per saltar mes"}
		
	};
	
	private static IDictionary<string, string> frenchTranslations;
	
	private static IDictionary<string, string> germanTranslations;
	
	private static IDictionary<string, string> italianTranslations;
	
	private static IDictionary<string, string> chineseTranslations;
	
	private static IDictionary<string, string> japaneseTranslations;
	
	private static IDictionary<string, string> portugueseTranslations;
	
	private static IDictionary<string, string> russianTranslations;

	#endregion
	
	public static string T(string text)
	{
		// A key missing from the table throws KeyNotFoundException, which is caught here, so the
		// English text is shown instead.
		try
		{
			// The system language is checked on every call, not cached.
			if (Application.systemLanguage == SystemLanguage.Spanish)
			{
				return spanishTranslations[text];
			}

			if (Application.systemLanguage == SystemLanguage.Catalan)
			{
				return catalanTranslations[text];
			}
		}
		catch (Exception)
		{
			
		}

		// Reached for every other language, including French, German and the other languages with
		// declared tables.
		return text;
	}
}
