/*
 * Sends two objects looping along one iTween path in opposite directions at random speeds. Start
 * does this only when type is "map". initGame first lifts every node by a vertical offset and uses
 * faster speeds.
 */
using UnityEngine;

public class PanelMapAN : MonoBehaviour 
{
	public GameObject snake1;
	public GameObject snake2;
	public iTweenPath snakePath;
	public string type;
	void Update(){
	}
	void Start () 
	{
		if (type.Equals ("map")) {
			init ();
		}
	}

	void init()
	{
		if(type.Equals("map")){
			iTween.MoveTo(snake1,iTween.Hash("space","local","path",snakePath.nodes.ToArray(),"speed",UnityEngine.Random.Range(1.0f,2.0f),"easeType",iTween.EaseType.linear,"orienttopath",true,"looptype",iTween.LoopType.loop));
			// Reverse flips the shared path in place. snake1 already received its own array copy.
			snakePath.nodes.Reverse();
			iTween.MoveTo(snake2,iTween.Hash("space","local","path",snakePath.nodes.ToArray(),"speed",UnityEngine.Random.Range(1.0f,2.0f),"easeType",iTween.EaseType.linear,"orienttopath",true,"looptype",iTween.LoopType.loop));
		}
	}

	void initGame(float t)
	{
		// Nodes are changed in place, so repeated calls add their offsets together.
		for(int i=0;i<=snakePath.nodeCount-1;i++)
		{
			snakePath.nodes[i]+=new Vector3(0,t,0);
		}
		iTween.MoveTo(snake1,iTween.Hash("space","local","path",snakePath.nodes.ToArray(),"speed",UnityEngine.Random.Range(2.0f,3f),"easeType",iTween.EaseType.linear,"orienttopath",true,"looptype",iTween.LoopType.loop));
		// The list stays reversed after this call. A later call therefore starts snake1 in the
		// other direction.
		snakePath.nodes.Reverse();
		iTween.MoveTo(snake2,iTween.Hash("space","local","path",snakePath.nodes.ToArray(),"speed",UnityEngine.Random.Range(2.0f,3f),"easeType",iTween.EaseType.linear,"orienttopath",true,"looptype",iTween.LoopType.loop));
	}

	void onSnake()
	{
	}
}
