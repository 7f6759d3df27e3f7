/*
 * Runs the home screen. Start shows the home table screen through the object tagged Android, then
 * loads the sound toggles from PlayerPrefs into Exchange. It then makes this panel the key
 * receiver, lowers it in landscape and starts the map music. A or Escape sends the exit-ad
 * message, and the start button sets Exchange.maxTime to 60 before loading the map scene.
 */
using UnityEngine;

public class PanelHome : MonoBehaviour 
{
	public GameObject pLeftTop;
	bool isHtml=false;
	int left=0;
	int top=0;
	void Start () 
	{
		init();
		setCurrentGO();
		UIAdjustment();
		initSound();
	}

	void UIAdjustment()
	{
		// When width is at least height, the panel drops by 2×(1−getOnly()). For example, 0.75
		// gives y = −0.5, and 1 leaves it at 0.
		if(UIadaptation.getXY().x>=UIadaptation.getXY().y){
			transform.localPosition=new Vector3(0,-2.0f*(1-UIadaptation.getOnly()),0);
		}
	}

	void setCurrentGO()
	{
		keyMonitor.getInstance().CurrentReceiver=gameObject;
	}
	void onKeyCode(KeyCode kc)
	{
		if(kc==KeyCode.A || kc==KeyCode.Escape)
		{
			onQuit();
		}
	}

	void onButtonDown()
	{
		AudioManagerScript.getInstance().playButton("nor");
	}
	void onButtonStart()
	{
		Exchange.maxTime=60;
		Application.LoadLevel("map");
	}
	
	void init()
	{
		GameObject.FindGameObjectWithTag("Android").GetComponent<AndroidUnityInteraction>().UTAshowTableScreen(TableScreenEnum.HOME,gameObject,"onPayResult");
		// Toggles are stored as strings and default to "true" when missing. bool.Parse throws on
		// any other stored text.
		Exchange.isBGSound=bool.Parse(PlayerPrefs.GetString("bgSound","true"));
		Exchange.isEffect=bool.Parse(PlayerPrefs.GetString("effectSound","true"));
	}

	void initSound()
	{
		AudioManagerScript.getInstance().setBGmusic(true,"map");
		AudioManagerScript.getInstance().playEffect(2);
	}

	void onQuit()
	{
		GameObject.FindGameObjectWithTag("Android").SendMessage("UTAshowExitAD",string.Empty);
	}

	void onWebview(){
		AndroidJavaObject aj = new AndroidJavaObject ("com.sytatra.unitycontrol.Control",new object[]{});
		aj.Call ("startIQIYIWebview",new object[]{string.Empty});
	}
}
