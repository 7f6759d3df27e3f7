/*
 * setData gives both decorations a random tilt of up to 15 degrees and a random sprite from
 * "dmzs13" to "dmzs16". It mirrors one of them depending on the sprite and moves the whole item by
 * up to 0.2 units.
 */
using DG.Tweening;
using UnityEngine;

public class Item : MonoBehaviour
{				
	public GameObject item1;
	public GameObject item2;

	/// <summary>
	/// Sets the data.
	/// </summary>
	public void setData(){
		item1.transform.localEulerAngles = new Vector3 (Random.Range (-15, 15), Random.Range (-15, 15), 0);
		item2.transform.localEulerAngles = new Vector3 (Random.Range (-15, 15), Random.Range (-15, 15), 0);

		// The integer Random.Range excludes its upper bound, so ri is 13, 14, 15 or 16.
		int ri = Random.Range (13, 17);
		item1.GetComponent<tk2dSprite> ().SetSprite ("dmzs" + ri);
		if (ri == 13 | ri == 14) {
			item1.transform.localScale = new Vector3 (-1f, 1f, 1f);
		}

		ri = Random.Range (13, 17);
		// item2 is mirrored for 15 and 16, while item1 is mirrored for 13 and 14.
		if (ri == 15 | ri == 16) {
			item2.transform.localScale = new Vector3 (-1f, 1f, 1f);
		}
		item2.GetComponent<tk2dSprite> ().SetSprite ("dmzs" + ri);

		transform.localPosition += new Vector3 (Random.Range (-0.2f, 0.2f), Random.Range (-0.2f, 0.2f), 0);
	}
}
