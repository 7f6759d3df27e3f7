using UnityEngine;




/// <summary>
/// Persists across scenes and forwards Escape or A to the current key receiver, unless the screen
/// is locked.
/// </summary>
public class ItselfKeyMonitor : MonoBehaviour {



	// Use this for initialization

	void Start () {
		DontDestroyOnLoad (this);
	}

	

	// Update is called once per frame

	void Update () {

		if (!LockScreen.getInstance ().isLocking ()) {

						if (Input.GetKeyDown (KeyCode.Escape) || Input.GetKeyDown (KeyCode.A)) {

				// A is reported as Escape, because receiveKeyCode only acts on Escape.
				keyMonitor.getInstance().receiveKeyCode(KeyCode.Escape);

						}

				}

	}

}



/// <summary>
/// Singleton that delivers back-key presses by SendMessage "onKeyCode" to whichever object last
/// registered.
/// </summary>
public class keyMonitor{

	GameObject currentReceiver;

	private keyMonitor(){

	}

	private static keyMonitor km = new keyMonitor();

	public static keyMonitor getInstance(){

		return km;

	}

	

	public void receiveKeyCode(KeyCode kc){

		if (kc == KeyCode.Escape) {

						if (currentReceiver)

								currentReceiver.SendMessage ("onKeyCode", kc);

				}

	}

	

	public GameObject CurrentReceiver{

		get{

			return currentReceiver;

		}

		set{

			currentReceiver =value;

		}

	}

}
