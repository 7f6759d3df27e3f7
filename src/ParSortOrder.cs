/*
 * Each time it is enabled, copies sortingOrder onto the attached ParticleRenderer.
 */
using UnityEngine;

public class ParSortOrder : MonoBehaviour {

	public int sortingOrder = 0;// default = 0,
	void OnEnable ()
	{
		this.GetComponent<ParticleRenderer>().sortingOrder = sortingOrder;
	}
	

	void Start () {
	
	}
}
