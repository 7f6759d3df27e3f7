/*
 * Runs one round of the number-finding game. Start reads the round settings from Exchange, init
 * fills up to 35 slots with target tiles, decoys, items and gaps, and tileUI places them in four
 * rows of nine and starts a countdown that ticks once a second. Taps are raycast and passed to the
 * Rabbit, which broadcasts onFindOne after a correct pick. onFindOne then drops the first entry of
 * target, so the targets must be found in list order. The round ends when target is empty or the
 * clock passes zero; both paths open the result panel and set isOver, which stops input.
 */
using UnityEngine;


using System.Collections.Generic;

using DG.Tweening;




public class PanelTile: MonoBehaviour {



	/// <summary>
	/// Receiver that keyMonitor held before this panel took over, saved by setCurrentGO.
	/// </summary>
	private GameObject caller;

	

	public GameObject numberInstantiate;

	public GameObject fakeInstantiate;

	public GameObject animalInstantiate;

	public GameObject item1Instantiate;

	public GameObject item2Instantiate;

	public GameObject panelResultInstantiate;

	public GameObject land;

	public Rabbit rabbit;

	public GameObject time;

	public GameObject pLeftTop;

	public GameObject hand;

	

	private float screenScale;

	

	public float tileLeftLine1;

	public float tileRightLine1;

	public float tileLeftLine2;

	public float tileRightLine2;

	

	private float tilespaceLine1;

	private float tilespaceLine2;

	private float linespace;

	

	public float tiletop;

	public float tilebottom;

	

	public float tileSize;

	

	/// <summary>
	/// Numbers still to find, in the order they must be picked; index 0 is always the current one.
	/// </summary>
	private List<int> target = new List<int> ();

	/// <summary>
	/// Maps a slot number (1 to maxTile) to the object placed there; a null value marks a blank
	/// slot, and slots drawn as skips get no entry at all.
	/// </summary>
	private Dictionary<int,GameObject> tileDic = new Dictionary<int,GameObject> ();

	private int maxTile = 35;

	private int column = 9;

	private int maxTime = 60;

	private bool isOver = false;

	/// <summary>
	/// True while the hint hand is shown; taps then cannot restart the idle timer until the next
	/// target is found.
	/// </summary>
	private bool isShowHand;

	// Use this for initialization

	void Start () {

		startTip ();

		

		Messenger.AddListener<string> ("onFindOne", onFindOne);

		AudioManagerScript.getInstance ().playHaha ();

		setCurrentGO ();

		AudioManagerScript.getInstance ().setBGmusic (true,"game");

		

		// Replaces the default 60 before setTime starts the countdown.
		maxTime = Exchange.maxTime;

		

		// Exchange.obs must hold a string[] of numbers, then the hidden flag, then the decoy flag,
		// in that order.
		init (Exchange.obs);

		

		

		GameObject.FindGameObjectWithTag ("Android").GetComponent<AndroidUnityInteraction> ().UTAshowTableScreen (TableScreenEnum.GAME,this.gameObject,"onPayResult");

		

	}

	

	// Update is called once per frame

	void Update () {

		if (!isOver) {

			inputListener ();

		}

	}

	

	

	void inputListener(){

		// The name init gave a tile decides which action the rabbit gets; hits on objects with any
		// other name are ignored.
		if (Input.GetMouseButtonDown (0)) {

			Vector3 mousePos = Input.mousePosition;

			Ray ray = Camera.main.ScreenPointToRay (mousePos);

			RaycastHit hitInfo;

			if(Physics.Raycast(ray, out hitInfo)){

				GameObject newobj = hitInfo.collider.gameObject;

				if(newobj.name.Equals("target")) {

					startTip();

					// -1 means the tap only revealed a hidden number, so the rabbit does not move.
					int number = newobj.GetComponent<TileControl>().onClick();

					if(number == -1)

					return;

					// Only the first remaining number counts as right; a tile that shows a later
					// target is treated as wrong.
					if(number == target[0])

					rabbit.receiveInput(mousePos,"right",newobj); 

					else 

					rabbit.receiveInput(mousePos,"wrong",newobj);

				} 

				else if(newobj.name.Equals("fake")) {

					startTip();

					int number = newobj.GetComponent<TileControl>().onClick();

					if(number == -1) 

					return;

					rabbit.receiveInput(mousePos,"wrong",newobj);

				} 

				else if(newobj.name.Equals("animal")){

					startTip();

					rabbit.receiveInput(mousePos,"animal",newobj);

				} 

				else if(newobj.name.Equals("land")){

					// Land taps pass no tile, because the rabbit walks to the tapped point itself.
					rabbit.receiveInput(mousePos,"land",null);

				}

			}

		}

	}

	

	

	/// <summary>
	/// Sets screenScale, and stretches the land along whichever axis is shorter relative to the
	/// design aspect.
	/// </summary>
	void UIAdjustment(){

		// Both branches set the same screenScale; they differ only in which axis of the land and
		// of the timer's pixel offset gets the factor.
		if (UIadaptation.getXY ().x >= UIadaptation.getXY ().y) {

			screenScale = UIadaptation.getOnly();

			land.transform.localScale = new Vector3(1, UIadaptation.getOnly(), 1);

			time.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2(-200 , -80f * UIadaptation.getOnly());

			time.GetComponent<tk2dCameraAnchor>().ForceUpdateTransform();

		} else {

			screenScale = UIadaptation.getOnly();

			land.transform.localScale = new Vector3(UIadaptation.getOnly(), 1, 1);

			time.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2(-200 * UIadaptation.getOnly(), -80f);

			time.GetComponent<tk2dCameraAnchor>().ForceUpdateTransform();

		}

	}

	

	

	void setCurrentGO(){

		// Takes over Escape handling from keyMonitor, so its onKeyCode message reaches this panel.
		caller = keyMonitor.getInstance ().CurrentReceiver;

		keyMonitor.getInstance ().CurrentReceiver = this.gameObject;

	}

	

	void onKeyCode(KeyCode kc){

		if (kc == KeyCode.Escape || kc == KeyCode.A) {

			onBack();

		} 

	}

	

	

	void init(object[] obs){

		

		UIAdjustment ();

		

		

		string[] numbers = obs [0] as string[];

		bool isHidden = (bool)obs [1];

		bool hasFakes = (bool)obs [2];

		

		

		// Each string must parse as an int, or int.Parse throws and no tiles are built.
		for (int i = 1; i <= numbers.Length; i++) {

			target.Add (int.Parse (numbers [i - 1]));

		}

		

		

		

		List<int> freeSlots = new List<int> ();

		List<int> fillers = new List<int> ();

		

		for (int i = 1; i <= maxTile; i++) {

			freeSlots.Add (i);

		}

		

		// Each target takes a random free slot; Random.Range with int bounds excludes the upper
		// bound, so k runs from 1 to freeSlots.Count.
		for (int j = 1; j <= target.Count; j++) {

			int k = Random.Range (1, freeSlots.Count+1);

			GameObject newNum = (GameObject)Instantiate (numberInstantiate);

			newNum.GetComponent<TileControl>().setData (target [j-1], false, isHidden);

			newNum.name  = "target";

			tileDic.Add (freeSlots [k-1], newNum);

			freeSlots.RemoveAt(k-1);

		}

		

		// Without decoys the pool holds one blank for each remaining slot plus five items, so it
		// cannot run out before every slot is filled.
		if (!hasFakes) {

			

			for (int j = 1; j <= maxTile-target.Count; j++) {

				fillers.Add(0);

			}

			

			for (int j = 1; j <= 5; j++) {

				fillers.Add (-3);

			}

		} else {

			

			int slotsLeft = maxTile - target.Count;

			

			// Four equal groups of blanks, decoys, skips and items, each of size slotsLeft/4 + 1.
			// For example, 5 targets give 30 free slots and groups of 8, so the pool of 32 always
			// has enough entries.
			int groupSize = slotsLeft/4 + 1;

			

			for(int j = 1; j <= groupSize; j++){

				fillers.Add(0);

			}

			

			for (int j = 1; j <= groupSize; j++) {

				fillers.Add (-1);

			}

			

			for (int j = 1; j <= groupSize; j++) {

				fillers.Add (-2);

			}

			

			for (int j = 1; j <= groupSize; j++) {

				fillers.Add (-3);}

			

		}

		

		

		// Fills every slot that no target took with a random entry from the pool, removing each
		// used entry, so the group sizes cap how many of each kind appear.
		for (int j = 1; j <= maxTile; j++) {

			if(tileDic.ContainsKey(j)) continue;

			

			int k = Random.Range (1, fillers.Count+1);

			

			if(fillers[k-1] == 0){

				tileDic.Add(j,null);

				fillers.RemoveAt(k-1);

			}

			else if(fillers[k-1] == -1){

				GameObject newFake = (GameObject)Instantiate(fakeInstantiate);

				// A decoy copies a random target number, so it shows a valid-looking number but is
				// named fake.
				newFake.GetComponent<TileControl>().setData(target[Random.Range(0,target.Count)],true,isHidden);

				newFake.name = "fake";

				tileDic.Add(j,newFake);

				fillers.RemoveAt(k-1);

			}

			else if(fillers[k-1] == -2){

				// A skip gives the slot no entry and keeps its pool entry, so that entry can be
				// drawn again for a later slot.
				continue;

			}

			else if(fillers[k-1] == -3){

				GameObject newItem;

				if(Random.Range(1,3) == 1){

					newItem = (GameObject)Instantiate (item1Instantiate);

				}

				else{

					newItem = (GameObject)Instantiate(item2Instantiate);

				}

				newItem.GetComponent<Item>().setData();

				newItem.name = "item";

				tileDic.Add(j,newItem);

				fillers.RemoveAt(k-1);

			}

			

		}

		

		freeSlots.Clear ();

		fillers.Clear ();

		

		tileUI ();

	}

	

	

	void tileUI(){

		Vector2 line1Start = Vector2.zero;

		Vector2 line2Start = Vector2.zero;

		

		// The top and bottom margins are scaled by screenScale squared, and this is done in place.
		// Calling tileUI twice would compound the scaling.
		tiletop *= screenScale * screenScale;

		tilebottom *= screenScale * screenScale;

		

		

		// The rows span 11.52 times the x factor, centred on zero, so -5.76 times it is their left
		// edge; each start point is the centre of the first tile.
		line1Start.x = -5.76f * UIadaptation.getXY ().x + tileLeftLine1 + tileSize / 2;

		line1Start.y = this.transform.InverseTransformPoint(pLeftTop.transform.position).y - tiletop - tileSize / 2;

		

		line2Start.x = -5.76f * UIadaptation.getXY ().x + tileLeftLine2 + tileSize / 2;

		line2Start.y = this.transform.InverseTransformPoint(pLeftTop.transform.position).y - tiletop - tileSize / 2;

		

		// Gap between columns: the row width minus both margins and nine tile widths, shared over
		// eight gaps.
		tilespaceLine1 = (11.52f * UIadaptation.getXY ().x - tileLeftLine1 - tileRightLine1 - column * tileSize) / (column - 1);

		tilespaceLine2 = (11.52f * UIadaptation.getXY ().x - tileLeftLine2 - tileRightLine2 - column * tileSize) / (column - 1);

		// Vertical gap: the height from pLeftTop down to -3.84 times the y factor, minus both
		// margins and four tile heights, shared over three gaps.
		linespace = (this.transform.InverseTransformPoint(pLeftTop.transform.position).y - -3.84f * UIadaptation.getXY ().y - tiletop - tilebottom - 4 * tileSize) / 3;

		

		

		foreach (KeyValuePair<int,GameObject> tile in tileDic) {

			if(tile.Value != null){

				tile.Value.transform.parent = this.transform;

				int slot = tile.Key;

				int line = 0;

				int slotColumn = 0;

				// Maps a slot to a 1-based row and column. Slot 18 gives 18 % 9 == 0, so row 2,
				// column 9; slot 35 gives row 35/9+1 = 4, column 8.
				if(slot%column == 0){

					line = slot/column;

					slotColumn = column;

				}else{

					line = slot/column+1;

					slotColumn = slot%column;

				}

				

				// Rows 1 and 3 use the first row's margins and spacing, rows 2 and 4 the second's.
				// A maxTile above 36 would produce row 5, which no branch places.
				if(line == 1){

					tile.Value.transform.localPosition = new Vector3(line1Start.x + (slotColumn-1) * (tilespaceLine1 + tileSize),line1Start.y - (line-1) * (linespace + tileSize),0);

				}else if(line == 2){

					tile.Value.transform.localPosition = new Vector3(line2Start.x + (slotColumn-1) * (tilespaceLine2 + tileSize),line2Start.y - (line-1) * (linespace + tileSize),0);

				}else if(line == 3){

					tile.Value.transform.localPosition = new Vector3(line1Start.x + (slotColumn-1) * (tilespaceLine1 + tileSize),line1Start.y - (line-1) * (linespace + tileSize),0);

				}else if(line == 4){

					tile.Value.transform.localPosition = new Vector3(line2Start.x + (slotColumn-1) * (tilespaceLine2 + tileSize),line2Start.y - (line-1) * (linespace + tileSize),0);

				}

				

				// Adds a random offset of up to 0.2 units on each axis to every placed tile.
				tile.Value.transform.localPosition += new Vector3(Random.Range(-0.2f,0.2f),Random.Range(-0.2f,0.2f),0);

			}

		}

		

		setTime ();

	}

	

	void setTime(){

		// The text starts at 01:00 whatever maxTime is; the first onTime tick, half a second
		// later, shows the real value.
		time.GetComponent<tk2dTextMesh> ().text = "01:00";

		InvokeRepeating ("onTime", 0.5f, 1.0f);

	}

	

	

	void onTime(){

		// Example: with maxTime 60 the first tick shows 00:59. The low-time music switches on at
		// 15, and the round is lost on the tick that takes the value to -1.
		maxTime--;

		

		if (maxTime <= 15) {

			AudioManagerScript.getInstance ().setLessTime (true);

		}

		if (maxTime < 0) {

			isOver = true;

			CancelInvoke ("onTime");

			GameObject panelResult = (GameObject)Instantiate (panelResultInstantiate);

			// -1 tells the result panel that time ran out; a win sends the seconds left instead.
			panelResult.SendMessage ("init", -1);

		} else {

			int minute = maxTime / 60;

			int second = maxTime % 60;

			time.GetComponent<tk2dTextMesh> ().text = minute.ToString ("d2") + ":" + second.ToString ("d2");

		}

	}

	

	

	void onFindOne(string str){

		// Ignores picks that land after the round has ended.
		if(isOver) return;

		

		

		// The picked tile holds target[0], because PanelTile only reports right for that number.
		target.RemoveAt (0);

		

		if (target.Count <= 0) {

			

			isOver = true;

			

			GameObject panelResult = (GameObject)Instantiate (panelResultInstantiate);

			

			panelResult.SendMessage("init",maxTime);

			

			CancelInvoke("onTime");

		} else {

			hand.GetComponent<MeshRenderer>().enabled = fakeInstantiate;

			hand.transform.DOKill();

			// Clearing isShowHand lets startTip restart the idle timer for the next target.
			isShowHand = false;

			startTip();

		}

	}

	

	void onBack(){

		// Removes the listener that Start added, before the map scene loads.
		Messenger.RemoveListener<string> ("onFindOne", onFindOne);

		AudioManagerScript.getInstance ().setLessTime (false);

		AudioManagerScript.getInstance ().stopHaha ();

		AudioManagerScript.getInstance ().playButton ("nor");

		AudioManagerScript.getInstance ().playEffect (1);

		Application.LoadLevel ("map");

	}

	void startTip(){

		// While the hand is shown, taps leave it where it is.
		if (isShowHand)

			return;

		hand.transform.DOKill();

		hand.GetComponent<MeshRenderer> ().enabled = false;

		// Tweens the hand's z scale over four seconds only to get a delay. DOKill above cancels
		// any earlier delay or bobbing, so each tap restarts the four-second count.
		hand.transform.DOScaleZ (1, 4).OnComplete (
			
			delegate() {
				onTip ();
			});

		

	}

	void onTip(){

		// The delay tween is not cancelled when the round ends, so this check keeps the hand
		// hidden after that.
		if(isOver) return;

		isShowHand = true;

		int currentTarget = target[0];

		foreach(KeyValuePair<int,GameObject> obj in tileDic){

			// Points at the first matching target tile found; if none matches, the hand stays
			// hidden and isShowHand stays true until the next find.
			if(obj.Value != null && obj.Value.name.Equals("target") && obj.Value.GetComponent<TileControl>().onTip(currentTarget)){

				hand.GetComponent<MeshRenderer>().enabled = true;

				hand.transform.DOKill();

				hand.transform.position = obj.Value.transform.position + new Vector3(0,0.4f,0);

				// Bobs 0.3 units up and back without end, starting 0.4 above the tile.
				hand.transform.DOLocalMoveY(0.3f,0.3f).SetRelative(true).SetLoops(-1,LoopType.Yoyo);

				break;

			}

		}

	}

	



}
