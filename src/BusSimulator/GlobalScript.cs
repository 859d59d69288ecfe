/*
 * Holds static state shared across scenes for the session: the chosen level, the sound setting and
 * the menu state, plus the highest reached level stored in PlayerPrefs.
 */
using UnityEngine;

namespace BusSimulator
{
	public class GlobalScript
	{
		public enum GameState{MainMenu,QuitMenu,LevelSelectMenu,InGame,PauseMenu,other};
		public static int currentLevel;
		public static bool heyZapState;
		public static bool soundState=true;
		public static GameState gameState;

		public static void SetMaxLevelNo(int levelno)
		{
			PlayerPrefs.SetInt("MaxLevelNo",levelno);
		}

		public static int GetMaxLevelNo ()
		{
			// Returns 0 when nothing has been saved yet, which the splash menu treats as level 1.
			return PlayerPrefs.GetInt("MaxLevelNo");
		}


	}
}
