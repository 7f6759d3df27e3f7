/*
 * Start places the decorations once at random local positions inside fixed rectangles. item1 and
 * item3 share one range, item2 and item4 share a narrower one, water1 and water2 share a third,
 * and water3 has its own.
 */
using DG.Tweening;
using UnityEngine;

public class Land : MonoBehaviour
{
	public GameObject item1;
	public GameObject item2;
	public GameObject item3;
	public GameObject item4;

	public GameObject water1;
	public GameObject water2;
	public GameObject water3;

	void Start ()
	{
		init ();
	}
	
	void init(){
		// The float Random.Range includes both ends, so x lies within -3.7 to 3.7 and y within
		// 1.19 to 4.89.
		item1.transform.localPosition = new Vector3 (Random.Range (-3.7f, 3.7f), Random.Range (1.19f, 4.89f), 0);
		item3.transform.localPosition = new Vector3 (Random.Range (-3.7f, 3.7f), Random.Range (1.19f, 4.89f), 0);

		item2.transform.localPosition = new Vector3 (Random.Range (-3.14f, 3.14f), Random.Range (1.46f, 4.53f), 0);
		item4.transform.localPosition = new Vector3 (Random.Range (-3.14f, 3.14f), Random.Range (1.46f, 4.53f), 0);

		water1.transform.localPosition = new Vector3 (Random.Range (-4.52f,4.52f), Random.Range (0.99f, 5.18f), 0);
		water2.transform.localPosition = new Vector3 (Random.Range (-4.52f,4.52f), Random.Range (0.99f, 5.18f), 0);

		water3.transform.localPosition = new Vector3 (Random.Range (-4.2f, 4.2f), Random.Range (1.1f, 5f), 0);
	}
}
