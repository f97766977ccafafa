using UnityEngine;

/// <summary>
/// A manager kept across scenes. The first one becomes singleton; a later one destroys itself.
/// </summary>
public class PersistentSingleton<T> : MonoBehaviour where T : PersistentSingleton<T>
{
	#region INTERNAL FIELDS
	public static T singleton {get; private set;}
	#endregion

	#region MONOBEHAVIOUR METHODS
	protected void Awake()
	{
		if (singleton == null)											//Initialize our singleton the first time and keep it across scenes
		{
			singleton = (T)this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
	#endregion
}
