using UnityEngine;

/// <summary>
/// The game's preferences, set in the SplashScene and kept across scenes. Other scripts reach it
/// through singleton.
/// </summary>
public class GamePreferences : PersistentSingleton<GamePreferences>
{
	#region FIELDS SET THROUGH INSPECTOR
	[Tooltip("Show ads. Off: the project holds no ads service.")]
	public bool ENABLE_UNITY_ADS = false;
	[Tooltip("An ad is shown every this many games.")]
	public int SHOW_ADS_AFTER_NUMBER_OF_GAMES = GameSettings.SHOW_ADS_AFTER_NUMBER_OF_GAMES;
	[Tooltip("Show the rate button on the game over panel.")]
	public bool ENABLE_RATE_BUTTON = true;
	[Tooltip("The store address that the rate button opens.")]
	public string URL_ANDROID_GAME = GameSettings.URL_ANDROID_GAME;
	#endregion
}
