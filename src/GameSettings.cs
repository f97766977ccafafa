/// <summary>
/// The static defaults, used when GamePreferences is not in the scene.
/// </summary>
public static class GameSettings
{
	public const string MENU_SCENE = "Menu";
	public const int SHOW_ADS_AFTER_NUMBER_OF_GAMES = 3;				//above 0: games played are divided by it
	public const string URL_ANDROID_GAME = "https://store.example/apps/details?id=com.example.levels";	//placeholder store address
}
