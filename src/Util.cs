using UnityEngine;
using UnityEngine.SceneManagement;

public static class Util
{
    public static int GetBestScore()
    {
        return PlayerPrefs.GetInt("BEST_SCORE", 0);
    }

    /// <summary>
    /// Saves the score of the run that ended, and raises the best score when it is beaten.
    /// </summary>
    public static void SetLastScore(int score)
    {
        PlayerPrefs.SetInt("LAST_SCORE", score);
        if (score > GetBestScore())
        {
            PlayerPrefs.SetInt("BEST_SCORE", score);
        }
        PlayerPrefs.Save();
    }

    public static Color GetRandomColor()
    {
        return new Color(Random.value, Random.value, Random.value);
    }

    /// <summary>
    /// An int from min up to max excluded, so callers can index arrays with it. Gives min when
    /// they are equal.
    /// </summary>
    public static int GetRandomNumber(int min, int max)
    {
        return Random.Range(min, max);
    }

    public static void ReloadLevel()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
