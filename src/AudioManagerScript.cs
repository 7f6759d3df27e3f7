using DG.Tweening;
using UnityEngine;

/// <summary>
/// Audio manager script.
/// </summary>
public class AudioManagerScript
{
 	
	public int  num;
	public ItselfAudio mainAudioScript;

	private AudioManagerScript()
	{
		mainAudioScript = GameObject.FindGameObjectWithTag("audio").GetComponent<ItselfAudio>();
	}
	/// <summary>
	/// Built once when the class is initialized, so an active object tagged "audio" with
	/// ItselfAudio must exist by then.
	/// </summary>
	static AudioManagerScript am= new AudioManagerScript();
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <returns>The instance.</returns>
	public static AudioManagerScript getInstance()
	{
		return am;	
	}

	/// <summary>
	/// Background music and the sound pack's clips ignore Exchange.isEffect; every other method here
	/// is gated by it.
	/// </summary>
	public void setBGmusic(bool isOn, string type){
		mainAudioScript.receiveBG (isOn, type);
	}

	public void playButton(string type){
		if (Exchange.isEffect)
			mainAudioScript.receiveButton (type);
	}

	public void playNumber(string str){
		if (Exchange.isEffect)
			mainAudioScript.receiveNumber (str);
	}

	public void playSuccess(){
		if (Exchange.isEffect)
			mainAudioScript.receiveSuccess ();
	}

	/// <summary>
	/// The bundle's clips are stored whatever Exchange.isEffect is, so effects switched on later play.
	/// </summary>
	public void setEffectCommon(AssetBundle bundle){
		mainAudioScript.setEffectCommon (bundle);
	}

	public void setLessTime(bool isLessTime){
		if (Exchange.isEffect)
			mainAudioScript.setLessTime (isLessTime);
	}

	public void playEffect(int i){
		if (Exchange.isEffect)
			mainAudioScript.playEffect (i);
	}

	public void playOut(){
		if (Exchange.isEffect)
			mainAudioScript.playOut();
	}
	
	public void playWalk(){
		if (Exchange.isEffect)
			mainAudioScript.playWalk();
	}

	public void muteEffect(){
		if (Exchange.isEffect)
			mainAudioScript.muteEffect();
	}

	public void playHaha(){
		if (Exchange.isEffect){
			mainAudioScript.playHaha();
		}
	}

	public void stopHaha(){
		if (Exchange.isEffect){
			mainAudioScript.stopHaha();
		}
	}
}
