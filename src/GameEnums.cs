/*
 * Declares the game's four play phases and three saw variants.
 */
using UnityEngine;

public enum GameState {
	Main,
	Tutorial,
	Game,
	GameOver
}

public enum SawType {
	Low,
	High,
	Double
}
