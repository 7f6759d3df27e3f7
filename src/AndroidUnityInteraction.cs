/*
 * Loads the shared sound-effect pack and bridges calls to the Android activity. Start can wipe
 * saved preferences, keeps this object across scenes, takes the XOR key from go's tag, and then
 * starts loading the pack. The load runs in this order: the language-specific file is read from
 * StreamingAssets, XORed with that key, opened as an AssetBundle and handed to AudioManagerScript,
 * and then the "home" scene is loaded. The other public methods reach the current Unity activity
 * through AndroidJavaClass and call a Java method by name.
 */
using System.Collections;
using UnityEngine;

public class AndroidUnityInteraction : MonoBehaviour
{
	/// <summary>
	/// When set, every launch erases all PlayerPrefs before anything else runs.
	/// </summary>
	public bool			isDeleteData;
	/// <summary>
	/// When false, the three UTA methods return without calling Java; safeCall has no such check.
	/// </summary>
	public bool			isSDK;
	public GameObject	go;

	/// <summary>
	/// UTAshowTableScreen stores these before its isSDK check, so they are recorded even when no
	/// Java call is made.
	/// </summary>
	private GameObject			payCallBackGO;
	private string				payCallBackName;


	/// <summary>
	/// Initializes this instance.
	/// </summary>
	void Start()
	{
		if (isDeleteData){
			PlayerPrefs.DeleteAll();
		}

		DontDestroyOnLoad(this);
		// This has to come before loadSoundCommon, because Decryption reads Exchange.soundPackKey
		// when the download finishes.
		Exchange.soundPackKey = go.tag;
		loadSoundCommon();
		UTAshowAll (string.Empty);
	}
	public void UTAshowTableScreen (TableScreenEnum e, GameObject currentPayGO, string functionName)
	{
		payCallBackGO = currentPayGO;
		payCallBackName = functionName;

		if(!isSDK) return;
		safeCall (method: "showTableScreen", args:e.ToString());
	}
	
	public void UTAshowExitAD(string name)
	{
		if(!isSDK) return;
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo=jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("showExitAD", string.Empty);
	}

	public void UTAshowAll(string name)
	{
		if(!isSDK) return;
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo=jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("ShowAll", string.Empty);
	}

	public void loadSoundCommon()
	{
		string path = string.Empty;
		if (Application.systemLanguage.Equals(SystemLanguage.Chinese))
			if (Application.platform == RuntimePlatform.Android){
				path = Application.streamingAssetsPath + "/sytatraFiles/soundCommonB.sytatra";
			}else{
				path = "file://" + Application.streamingAssetsPath + "/sytatraFiles/soundCommonB.sytatra";
			}
		else
			if (Application.platform == RuntimePlatform.Android){
				path = Application.streamingAssetsPath + "/sytatraFiles/soundCommonENB.sytatra";
			}else{
				path = "file://" + Application.streamingAssetsPath + "/sytatraFiles/soundCommonENB.sytatra";
			}
		StartCoroutine(LoadSoundBytes(path));
	}

	IEnumerator LoadSoundBytes(string path)
	{
		WWW bundle = new WWW(path);
		
		// The coroutine yields each frame until the download completes, and only then reads
		// bundle.bytes.
		while (!bundle.isDone){
			yield return bundle;
		}
		
		byte[] data = bundle.bytes;
		
		// Decryption XORs a copy of the bytes, so dropping the reference to the raw download
		// leaves only the decoded array alive.
		byte[] decryptedData = Decryption(data);
		data = null;
		
		LoadSoundAsset(decryptedData);
	}

	void LoadSoundAsset(byte[] decryptedData)
	{
		AssetBundle bundle = AssetBundle.CreateFromMemoryImmediate(decryptedData);
		AudioManagerScript.getInstance ().setEffectCommon (bundle);
		// Unload(false) frees the bundle but keeps the clips that setEffectCommon has already
		// taken from it.
		bundle.Unload(false);
		Resources.UnloadUnusedAssets();
		// The scene changes only after the effects are set, so "home" starts with the pack in
		// place.
		Application.LoadLevel("home");
	}

	public void safeCall(string method, params object[] args)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo=jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call(method, args);
	}

	byte[] Decryption(byte[] data)
	{
		byte[] tempByte = new byte[data.Length];
		for (int i = 0; i < data.Length; i++) {
			tempByte[i] = data[i];
		}

		// XOR is its own inverse, so the same key both encodes and decodes the pack.
		packXor(tempByte, tempByte.Length, Exchange.soundPackKey);
		
		return tempByte;
	}

	void packXor(byte[] data, int length, string key)
	{
		int keyIndex = 0;
		
		for(int i = 0; i < length; i++)
		{
			// The key repeats: with a three-character key, bytes 0 to 5 use key characters 0, 1,
			// 2, 0, 1, 2.
			if(keyIndex >= key.Length){
				keyIndex = 0;
			}
			data[i] ^= (byte)key[keyIndex++];
		}
	}
	
}
