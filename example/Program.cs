// The host's part: boots the first scene, runs frames, and takes typed commands from standard input.
using System;
using System.Collections.Generic;
using UnityEngine;

static class Program
{
	static void Main(string[] args)
	{
		// The size is read as WIDTHxHEIGHT, so "--screen 800x600" sets 800 and 600. It must be set
		// before the first Load, because scene building and the camera's pixel mapping read
		// Screen.
		int at = Array.IndexOf(args, "--screen");
		if (at >= 0 && at + 1 < args.Length)
		{
			string[] size = args[at + 1].Split('x');
			Screen.width = int.Parse(size[0]);
			Screen.height = int.Parse(size[1]);
		}
		Engine.Load("boot");
		// Runs at most 300 frames (10 seconds at the default step) until boot has switched to
		// home. The extra frame then gives home's behaviours their Start.
		for (int i = 0; i < 300 && Engine.scene != "home"; i++) Engine.Step();
		Engine.Step();

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			// When input is piped, each command is echoed so that a transcript shows it ahead of
			// its output.
			if (Console.IsInputRedirected) Console.WriteLine("> " + line.Trim());
			switch (words[0])
			{
				case "click" when words.Length == 3:
					// X and Y are screen pixels counted from the bottom left. A click spends two
					// frames, one for the press and one for the release.
					Engine.Click(float.Parse(words[1]), float.Parse(words[2]));
					break;
				case "key" when words.Length == 2 && (words[1] == "escape" || words[1] == "a"):
					Engine.Key(words[1] == "a" ? KeyCode.A : KeyCode.Escape);
					break;
				case "wait" when words.Length == 2:
					// Runs round(S / step) frames, so "wait 1.5" runs 45.
					Engine.Run(float.Parse(words[1]));
					break;
				case "show":
					Console.WriteLine("scene " + Engine.scene);
					foreach (GameObject go in Engine.Roots()) Show(go, 0);
					break;
				case "quit":
					return;
				default:
					Console.WriteLine("commands: click X Y | key escape | key a | wait S | show | quit");
					break;
			}
		}
	}

	/// <summary>One line per active object: name @X,Y in screen pixels, then what it shows.</summary>
	static void Show(GameObject go, int depth)
	{
		// An inactive object hides its whole subtree, since children are only reached by the
		// recursion below.
		if (!go.activeSelf) return;
		// Positions are printed in the same pixel space that click takes, so a printed @X,Y can be
		// clicked as it stands.
		Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
		List<string> parts = new List<string> { new string(' ', 2 * depth) + go.name + " @" + Math.Round(p.x) + "," + Math.Round(p.y) };
		if (go.GetComponent<tk2dTextMesh>() != null) parts.Add("\"" + go.GetComponent<tk2dTextMesh>().text + "\"");
		if (go.GetComponent<TextMesh>() != null) parts.Add("\"" + go.GetComponent<TextMesh>().text + "\"");
		if (go.GetComponent<tk2dSprite>() != null) parts.Add("sprite " + go.GetComponent<tk2dSprite>().spriteName);
		tk2dSpriteAnimator animator = go.GetComponent<tk2dSpriteAnimator>();
		if (animator != null && animator.Playing) parts.Add("playing " + animator.CurrentClip.name);
		if (go.GetComponent<Renderer>() != null && !go.GetComponent<Renderer>().enabled) parts.Add("off");
		// Only an enabled box is listed, which marks what a click can hit.
		if (go.GetComponent<BoxCollider>() != null && go.GetComponent<BoxCollider>().enabled) parts.Add("collider");
		Console.WriteLine(string.Join(" ", parts));
		for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, depth + 1);
	}
}
