// Stands in for iTween: MoveTo along a path of points at a steady speed, and the path holder.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear }

	public enum LoopType { none, loop }

	Vector3[] path;
	float speed, travelled;
	bool local, orient, loop;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	/// <summary>Reads "path", "speed", "space", "orienttopath" and "looptype"; replaces an earlier move.</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween move = target.GetComponent<iTween>();
		if (!move) move = target.AddComponent<iTween>();
		move.path = (Vector3[])args["path"];
		move.speed = Convert.ToSingle(args["speed"]);
		move.local = "local".Equals(args["space"]);
		move.orient = true.Equals(args["orienttopath"]);
		move.loop = LoopType.loop.Equals(args["looptype"]);
		move.travelled = 0;
	}

	void Update()
	{
		if (path == null || path.Length < 2) return;
		float total = 0;
		for (int i = 0; i + 1 < path.Length; i++) total += Vector3.Distance(path[i], path[i + 1]);
		travelled += speed * Time.deltaTime;
		if (travelled >= total) travelled = loop && total > 0 ? travelled % total : total;
		float left = travelled;
		int at = 0;
		for (; at + 2 < path.Length && left > Vector3.Distance(path[at], path[at + 1]); at++)
			left -= Vector3.Distance(path[at], path[at + 1]);
		Vector3 heading = path[at + 1] - path[at];
		// Moves in straight lines at constant speed between path points and ignores any ease type;
		// iTween's MoveTo with a path follows a curve through the points.
		Vector3 p = path[at] + heading * (heading.magnitude > 0 ? left / heading.magnitude : 0);
		if (local) transform.localPosition = p;
		else transform.position = p;
		if (orient) transform.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(heading.y, heading.x) * Mathf.Rad2Deg);
		if (!loop && travelled >= total) path = null;
	}
}

public class iTweenPath : MonoBehaviour
{
	public List<Vector3> nodes = new List<Vector3>();
	public int nodeCount;
}
