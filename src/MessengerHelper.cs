using UnityEngine;

/// <summary>
/// Mono message receiver, handling the lifetime of the Messenger class, a static
/// C#-side message transport, during out-of-mono events. Kinda gross, but until
/// Unity gives us proper static server-side message passing...
/// </summary>
public sealed class MessengerHelper : MonoBehaviour
{
	/// <summary>
	/// Call DontDestroyOnLoad to keep alive until game shutdown.
	/// </summary>
	void Awake()
	{
		// Survives scene loads so OnLevelWasLoaded keeps firing and the static Messenger is
		// cleaned after every load.
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Called on level load to clean up the Messenger list of all nulled entries.
	/// </summary>
	public void OnLevelWasLoaded(int unused)
	{
		Messenger.Cleanup();
	}
}
