using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Fades the screen between scenes, kept across scenes. Other scripts reach it through singleton.
/// </summary>
public class FadeScreenManager : PersistentSingleton<FadeScreenManager>
{
	#region FIELDS SET THROUGH INSPECTOR
	[Tooltip("The full-screen group that covers the scene change.")]
	public CanvasGroup fadeCanvasGroup;
	[Tooltip("Seconds of each fade, in and out.")]
	public float fadeDuration = 0.5f;
	#endregion

	//fades in, loads the scene, then fades out
	public void FadeIntoScene(string sceneName)
	{
		fadeCanvasGroup.DOFade(1, fadeDuration).OnComplete(() =>
		{
			SceneManager.LoadScene(sceneName);
			fadeCanvasGroup.DOFade(0, fadeDuration);
		});
	}
}
