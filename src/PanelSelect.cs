/*
 * While enabled, subscribes onClick to the down event of the tk2dUIItem on every entry in buttons,
 * and removes it on disable. The handlers and layout method have empty bodies.
 */
using UnityEngine;

public class PanelSelect : MonoBehaviour 
{
	GameObject caller;
	public GameObject[] buttons;
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	void OnEnable()
	{
		for(int i=1;i<=buttons.Length;i++)
		{
			buttons[i-1].GetComponent<tk2dUIItem>().OnDownUIItem+=onClick;
		}
	}
	void OnDisable()
	{
		for(int i=1;i<=buttons.Length;i++)
		{
			// Removing here matches the add in OnEnable, so re-enabling never attaches the handler
			// twice.
			buttons[i-1].GetComponent<tk2dUIItem>().OnDownUIItem-=onClick;
		}
	}

	void UIAdjustment()
	{
	}

	void setCurrentGO()
	{
		caller=keyMonitor.getInstance().CurrentReceiver;
		keyMonitor.getInstance().CurrentReceiver=gameObject;
	}
	void onKeyCode(KeyCode kc)
	{
	}

	void onClick(tk2dUIItem uiitem)
	{
	}
}
