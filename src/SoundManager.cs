using UnityEngine;

/// <summary>
/// Plays the music and the sound effects of the levels, kept across scenes. Other scripts reach it
/// through singleton.
/// </summary>
public class SoundManager : PersistentSingleton<SoundManager>
{
	#region FIELDS SET THROUGH INSPECTOR
	[Tooltip("The source that loops the music.")]
	public AudioSource musicAudioSource;
	[Tooltip("The source that plays the sound effects.")]
	public AudioSource fxAudioSource;
	public AudioClip gameBackgroundMusic;
	public AudioClip shootSound;
	public AudioClip gameOverSound;
	public AudioClip gameWonSound;
	public AudioClip buttonClickSound;
	#endregion

	#region SOUND METHODS
	//loops the clip, and doesn't restart it when it is already playing
	public void PlayBackgroundMusic(AudioClip clip)
	{
		if (musicAudioSource.clip == clip && musicAudioSource.isPlaying)
		{
			return;
		}
		musicAudioSource.clip = clip;
		musicAudioSource.loop = true;
		musicAudioSource.Play();
	}

	public void PlaySoundFX(AudioClip clip)
	{
		fxAudioSource.PlayOneShot(clip);
	}
	#endregion
}
