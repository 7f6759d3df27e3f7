/*
 * Shows the end-of-level result. init takes the remaining time, where a negative value means
 * failure, and sets the title, rabbit animation and buttons. It then takes key input and slides
 * the panel in. When the slide ends, setFlower stores a 1 to 3 rating under "K_Number" plus the
 * level, unlocks the next level and grows that many flowers. onNext builds the next level's number
 * sequence and flags into Exchange.obs before loading the game scene.
 */
using UnityEngine;
using DG.Tweening;

public class PanelResult : MonoBehaviour 
{
	GameObject caller;
	public tk2dSprite flower1;
	public tk2dSprite flower2;
	public tk2dSprite flower3;
	public tk2dSprite title;
	public GameObject buttonHome;
	public GameObject bgDown;
	public GameObject role;
	public GameObject rabbit;
	public tk2dSprite title2;
	public GameObject anSnake;
	public GameObject buttonNext;
	public GameObject buttonRetry;
	// Use this for initialization
	void Start () 
	{
		// A yoyo loop to zero rotation rocks the role back and forth without end.
		role.transform.DOLocalRotate(new Vector3(0, 0, 0f),0.7f,RotateMode.Fast).SetLoops(-1, LoopType.Yoyo);
	}
	
	void UIAdjustment(int leftTime)
	{
		// Input stays locked until the slide ends, and both completion callbacks unlock it.
		LockScreen.getInstance().lockAll();
		buttonHome.GetComponent<tk2dCameraAnchor>().AnchorCamera=Camera.main;
		buttonHome.GetComponent<tk2dCameraAnchor>().ForceUpdateTransform();
		// Disabling the anchor after one forced update fixes it at the main-camera position.
		buttonHome.GetComponent<tk2dCameraAnchor>().enabled=false;
		float n=bgDown.transform.localPosition.y;		
		bgDown.GetComponent<tk2dCameraAnchor>().AnchorCamera=Camera.main;
		bgDown.GetComponent<tk2dCameraAnchor>().ForceUpdateTransform();
		bgDown.GetComponent<tk2dCameraAnchor>().enabled=false;
		// n is how far bgDown moved when re-anchored. For example, −3 to −3.5 gives n = −0.5,
		// which is sent as the path offset.
		n=bgDown.transform.localPosition.y-n;

		// The panel starts at y 7.68 and tweens to 0 in 0.6 s. Both orientation branches do the
		// same thing.
		transform.localPosition=new Vector3(0,7.68f,-3);
		anSnake.SendMessage("initGame",n);
		if(UIadaptation.getXY().x<=UIadaptation.getXY().y)
		{
			transform.DOLocalMoveY(0,0.6f).SetEase(Ease.OutCubic).OnComplete(
				()=>{
					LockScreen.getInstance().unlockAll();
					setFlower(leftTime);
				}
			);
		}else{
			transform.DOLocalMoveY(0,0.6f).SetEase(Ease.OutCubic).OnComplete(
				()=>{
					LockScreen.getInstance().unlockAll();
					setFlower(leftTime);
				}
			);
		}
	}

	void setCurrentGO()
	{
		// The previous receiver is kept in caller before this panel takes over.
		caller=keyMonitor.getInstance().CurrentReceiver;
		keyMonitor.getInstance().CurrentReceiver=gameObject;
	}
	void onKeyCode(KeyCode kc)
	{
		if(kc==KeyCode.A || kc==KeyCode.Escape)
		{
			onHome();
		}
	}

	void setFlower(int leftTime){
		if(leftTime<0){
			AudioManagerScript.getInstance().playEffect(3);
		}else{
			AudioManagerScript.getInstance().playEffect(4);
			// Levels up to 23 unlock the next one only when its entry is missing (−1). It is set
			// to 0 and recorded in levelUnlock, so an existing score is kept.
			if(Exchange.levelNum<=23){
				if(PlayerPrefs.GetInt("K_Number"+(Exchange.levelNum+1).ToString(),-1)<0){
					PlayerPrefs.SetInt("K_Number"+(Exchange.levelNum+1).ToString(),0);
					Exchange.levelUnlock=(Exchange.levelNum+1);
				}
			}
			// At 20 or more the score is always set to 3. Lower brackets only raise a stored
			// score, so 12 left gives 2 but keeps an earlier 3.
			if(leftTime>=20){
				PlayerPrefs.SetInt("K_Number"+Exchange.levelNum,3);
				// Each flower starts growing when the one before it finishes.
				flower1.gameObject.transform.DOScale(Vector3.one,0.15f).OnComplete(()=>{
					flower2.gameObject.transform.DOScale(Vector3.one,0.15f).OnComplete(()=>{
						flower3.gameObject.transform.DOScale(Vector3.one,0.15f);
					});
				});
			}else if(leftTime<20 && leftTime>=5){
				if(PlayerPrefs.GetInt("K_Number"+Exchange.levelNum,-1)<2){
					PlayerPrefs.SetInt("K_Number"+Exchange.levelNum,2);
				}
				flower1.gameObject.transform.DOScale(Vector3.one,0.15f).OnComplete(()=>{
						flower2.gameObject.transform.DOScale(Vector3.one,0.15f);
				});
			}else if(leftTime<5){
				if(PlayerPrefs.GetInt("K_Number"+Exchange.levelNum,-1)<1){
					PlayerPrefs.SetInt("K_Number"+Exchange.levelNum,1);
				}
				flower1.gameObject.transform.DOScale(Vector3.one,0.2f);
			}
		}
	}
	

	void init(int leftTime)
	{
		AudioManagerScript.getInstance().setLessTime(false);
		AudioManagerScript.getInstance().stopHaha();
		if(leftTime<0){
			title2.SetSprite("luobodui-05");
			rabbit.GetComponent<tk2dSpriteAnimator>().PlayFromFrame("FAIL",1);
			// On failure with the next level still locked, Next is hidden and Retry moves to x 0.
			if(PlayerPrefs.GetInt("K_Number"+(Exchange.levelNum+1).ToString(),-1)<0)
			{
				buttonNext.SetActive(false);
				buttonRetry.transform.localPosition=new Vector3(0,buttonRetry.transform.localPosition.y,0);
			}
		}else{
			rabbit.GetComponent<tk2dSpriteAnimator>().PlayFromFrame("SUCCESS",1);
			AudioManagerScript.getInstance().playSuccess();
			title2.SetSprite("luobodui04");
		}
		// Key input is taken before UIAdjustment locks the screen and starts the slide.
		setCurrentGO();
		UIAdjustment(leftTime);
	}

	void onHome()
	{
		AudioManagerScript.getInstance().playEffect(1);
		AudioManagerScript.getInstance().playButton("nor");
		Application.LoadLevel("map");
	}
	void onNext()
	{
		AudioManagerScript.getInstance().playButton("nor");
		// Level 24 has no next level, so Next returns to the map.
		if(Exchange.levelNum>=24){
			Application.LoadLevel("map");
		}else{
			bool isHidden=false;
			bool hasFakes=false;
			Exchange.levelNum+=1;
			Exchange.obs=null;
			string numStr=string.Empty;
			// Bands of six levels choose the number set and sound: 1–6 are digits, 7–12 evens,
			// 13–18 odds and 19 up tens.
			if(Exchange.levelNum<=6)
			{
				numStr="0|1|2|3|4|5|6|7|8|9";
				AudioManagerScript.getInstance().playEffect(5);
			}
			else if(Exchange.levelNum>=7 && Exchange.levelNum<=12)
			{
				numStr="0|2|4|6|8|10|12|14|16|18";
				AudioManagerScript.getInstance().playEffect(6);
			}
			else if(Exchange.levelNum>=13 && Exchange.levelNum<=18)
			{
				numStr="1|3|5|7|9|11|13|15|17|19";
				AudioManagerScript.getInstance().playEffect(7);
			}
			else if(Exchange.levelNum>=19)
			{
				numStr="10|20|30|40|50|60|70|80|90|100";
				AudioManagerScript.getInstance().playEffect(8);
			}
			// levelNum % 6 picks the layout. Remainders 3 and 4 double the sequence, for example
			// "0|1|…|9|0|1|…|9" gives 20 entries. Remainders 5 and 0 set isHidden, and the even
			// remainders set hasFakes.
			if(Exchange.levelNum%6==1)
			{
				isHidden=false;
				hasFakes=false;
			}else if(Exchange.levelNum%6==2)
			{
				isHidden=false;
				hasFakes=true;
			}else if(Exchange.levelNum%6==3)
			{
				isHidden=false;
				hasFakes=false;
				numStr+="|"+numStr;
			}else if(Exchange.levelNum%6==4)
			{
				isHidden=false;
				hasFakes=true;
				numStr+="|"+numStr;
			}else if(Exchange.levelNum%6==5)
			{
				isHidden=true;
				hasFakes=false;
			}else if(Exchange.levelNum%6==0)
			{
				isHidden=true;
				hasFakes=true;
			}
			// The game scene reads this as the sequence array, isHidden and hasFakes.
			Exchange.obs=new object[]{numStr.Split('|'),isHidden,hasFakes};

			Application.LoadLevel("game");
		}
	}
	void onRetry()
	{
		AudioManagerScript.getInstance().playButton("nor");
		// levelNum and Exchange.obs are left untouched before the game scene reloads.
		Application.LoadLevel("game");
	}
}
