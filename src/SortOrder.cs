/*
 * Sets the TextMesh renderer's sorting order from sortOrder at Start and whenever onDraw runs.
 */
using UnityEngine;

public class SortOrder:MonoBehaviour {
	//得到上一个物体顺序 +1
	public int sortOrder=1;
	// Use this for initialization
	private void Start () {
        onDraw();
	}
    public void onDraw()
    {
        this.GetComponent<TextMesh>().renderer.sortingOrder = sortOrder;
    }
}
