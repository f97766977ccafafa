using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Knows the levels, the one being played and which are finished, kept across scenes. Other
/// scripts reach it through singleton.
/// </summary>
public class LevelManager : PersistentSingleton<LevelManager>
{
	#region FIELDS SET THROUGH INSPECTOR
	[Tooltip("The scene names of the levels, in playing order.")]
	public string[] levels;
	[Tooltip("The scene name of the menu.")]
	public string MENU_SCENE_NAME = GameSettings.MENU_SCENE;
	#endregion

	#region INTERNAL FIELDS
	public int currentLevelIndex = 0;
	#endregion

	#region LEVEL METHODS
	//counts a game played, as RetryGame does, so the first level started shows the tutorial
	public void SelectLevel(int levelIndex)
	{
		currentLevelIndex = levelIndex;
		SaveSystemManager.AddGamesPlayedPlayerData(1);
		if (FadeScreenManager.singleton != null)
		{
			FadeScreenManager.singleton.FadeIntoScene(levels[levelIndex]);
		}
		else
		{
			SceneManager.LoadScene(levels[levelIndex]);
		}
	}

	//saves the stars and marks the level finished, only the first time it is finished
	public void FinishNewLevel(int numberOfStars)
	{
		if (CheckIfCurrentLevelIsFinished())
		{
			return;
		}
		PlayerPrefs.SetInt("LEVEL_STARS_" + levels[currentLevelIndex], numberOfStars);
		PlayerPrefs.SetInt("LEVEL_FINISHED_" + levels[currentLevelIndex], 1);
		PlayerPrefs.Save();
	}

	public bool CheckIfCurrentLevelIsFinished()
	{
		return PlayerPrefs.GetInt("LEVEL_FINISHED_" + levels[currentLevelIndex], 0) == 1;
	}

	public bool CheckIfCurrentLevelIsLastLevel()
	{
		return currentLevelIndex == levels.Length - 1;
	}
	#endregion
}
