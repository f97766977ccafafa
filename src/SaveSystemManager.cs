using UnityEngine;

/// <summary>
/// The player's saved data, on PlayerPrefs.
/// </summary>
public static class SaveSystemManager
{
	public static int GetNumberOfGamesPlayed()
	{
		return PlayerPrefs.GetInt("GAMES_PLAYED", 0);
	}

	public static void AddGamesPlayedPlayerData(int numberOfGames)
	{
		PlayerPrefs.SetInt("GAMES_PLAYED", GetNumberOfGamesPlayed() + numberOfGames);
		PlayerPrefs.Save();
	}

	//nothing in the project sets this flag, so the answer is unpaid
	public static bool GetPaidForRemoveAds()
	{
		return PlayerPrefs.GetInt("PAID_FOR_REMOVE_ADS", 0) == 1;
	}
}
