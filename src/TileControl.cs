/*
 * Drives one number tile. setData fills in the number and a random tilt, onClick reveals a hidden
 * number or returns the shown one, onPick plays the number's sound and may spawn a mouse, and
 * onShake wobbles the body around its stored tilt.
 */
using UnityEngine;


using DG.Tweening;




public class TileControl : MonoBehaviour {



	public tk2dSprite body;

	public GameObject nameplate;

	public GameObject down;

	

	public GameObject mouseInstantiate;

	

	public tk2dTextMesh num;

	

	

	/// <summary>
	/// Set from setData's isHidden, so it is true while the number is still hidden.
	/// </summary>
	public bool isVisible = false;

	

	

	Vector3 rotation;

	

	public int onClick(){

		onShake();



		if (isVisible) {

			AudioManagerScript.getInstance().playButton("nor");

			nameplate.transform.localScale = Vector3.zero;

			nameplate.SetActive(true);

			nameplate.transform.DOScale(Vector3.one,0.2f);

			isVisible = false;

			// -1 tells PanelTile that this tap only revealed the number.
			return -1;

		}else

			return int.Parse (num.text);



	}

	

	/// <summary>
	/// isHidden means the number starts hidden, so the nameplate is switched off.
	/// </summary>
	public void setData(int num,bool isFake = false, bool isHidden=false){

		this.num.text = num.ToString ();

		this.isVisible = isHidden;

		if(isHidden){

			nameplate.SetActive(false);

		}else{

			nameplate.SetActive(true);

		}

		if(isFake){

			// Int Random.Range excludes the upper bound, so decoys use one of five sprites, 1 to
			// 5, plus a random horizontal flip.
			int color = Random.Range(1,6);

			int direction = 1;

			if(Random.Range(1,3) == 1){

				direction = 1;

			}else{

				direction = -1;

			}



			body.SetSprite("yxrandom"+color);

			rotation = new Vector3 (0,0,Random.Range(-13f,13f) );

			body.transform.localEulerAngles = rotation;

			body.scale = new Vector3 (direction , 1 ,1);

		}

		else{

			rotation = new Vector3 (0,0,Random.Range(-13f,13f) );

			body.transform.localEulerAngles =  rotation;

		}

	}

	

	public void onPick(){

		

		AudioManagerScript.getInstance().playNumber (num.text);

	

		// Moves down to the tile's parent, so it is no longer a child of this tile.
		down.transform.parent = this.transform.parent;

		

		int ra = Random.Range (1,101);

		// Values run from 1 to 100, and 20 or under gives a 20 percent chance.
		if(ra <= 20){

			GameObject mouse = (GameObject)Instantiate(mouseInstantiate);

			

			mouse.transform.position = new Vector3(down.transform.position.x,down.transform.position.y,2);

		}

		

		onShake ();

	}

	

	public void onShake(){

		body.transform.DOKill (false);

		// Resets to the stored tilt after killing the running punch, so repeated shakes do not
		// leave the body rotated.
		body.transform.localEulerAngles = rotation;

		if (Random.Range (0, 2) == 0) {

			body.transform.DOPunchRotation (new Vector3 (0, 0, 10), 0.3f, 10, 5);

		} else {

			body.transform.DOPunchRotation (new Vector3 (0, 0, -10), 0.3f, 10, 5);

		}

	}

	

	

	public bool onTip(int currentNum){

		if (currentNum == int.Parse (num.text)) {

			return true;

		}

		return false;

	}

	

	public string Num(){

		return num.text;

	}



}
