using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game once for the whole run, as the device does (the engine, the audio and key
/// singletons and Messenger are process-wide), and drives it as the host does.
/// </summary>
public static class Play
{
	public static readonly List<string> lines = new List<string>();
	public static readonly string[] boot;

	static Play()
	{
		Engine.Print = lines.Add;
		PlayerPrefs.DeleteAll();
		Engine.Load("boot");
		for (int i = 0; i < 100 && Engine.scene != "home"; i++) Engine.Step();
		Engine.Step();
		boot = lines.ToArray();
	}

	/// <summary>Loads a scene on a fresh save and runs its first frame.</summary>
	public static void Open(string scene, int width = 1152, int height = 768)
	{
		Screen.width = width;
		Screen.height = height;
		PlayerPrefs.DeleteAll();
		Exchange.isEffect = true;
		Exchange.levelUnlock = -1;
		Exchange.maxTime = 60;
		LockScreen.getInstance().unlockAll();
		AudioManagerScript.getInstance().stopHaha();
		lines.Clear();
		Application.LoadLevel(scene);
		Engine.Step();
		Engine.Step();
	}

	/// <summary>Opens the level from the map, as a player does.</summary>
	public static void Round(int level, int seconds = 60, int width = 1152, int height = 768)
	{
		Open("map", width, height);
		PlayerPrefs.SetInt("K_Number" + level, 0);
		Exchange.maxTime = seconds;
		Tap(Find(level.ToString()));
		Engine.Step();
	}

	public static IEnumerable<GameObject> All(string name)
	{
		return Engine.Roots().SelectMany(Tree).Where(g => g.name == name);
	}

	static IEnumerable<GameObject> Tree(GameObject g)
	{
		return new[] { g }.Concat(Enumerable.Range(0, g.transform.childCount).SelectMany(i => Tree(g.transform.GetChild(i).gameObject)));
	}

	public static GameObject Find(string name) { return All(name).FirstOrDefault(); }

	public static T Get<T>() where T : Component
	{
		return Engine.Roots().SelectMany(Tree).Select(g => g.GetComponent<T>()).First(c => c != null);
	}

	public static void Tap(GameObject go)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
		Engine.Click(p.x, p.y);
	}

	public static string Number(GameObject tile)
	{
		return tile.transform.FindChild("nameplate").FindChild("num").GetComponent<tk2dTextMesh>().text;
	}

	public static List<GameObject> Tiles(string kind = "target") { return All(kind).ToList(); }

	/// <summary>Puts the rabbit where a tap on the tile sends it, so the tap picks at once.</summary>
	public static void Beside(GameObject tile)
	{
		Rabbit rabbit = Get<Rabbit>();
		Vector3 side = tile.transform.position.x >= rabbit.transform.position.x ? new Vector3(-0.7f, -0.35f, 0) : new Vector3(0.7f, -0.35f, 0);
		rabbit.transform.parent.position = tile.transform.position + side;
	}

	/// <summary>Taps the first target tile showing the number from beside it, and waits out the pick.</summary>
	public static void Pick(string number)
	{
		GameObject tile = Tiles().First(t => Number(t) == number);
		Beside(tile);
		Tap(tile);
		Engine.Run(0.9f);
	}

	/// <summary>Ends the round as PanelTile does, with the seconds left (-1: timed out), and waits out the slide-in.</summary>
	public static GameObject Result(int leftTime)
	{
		GameObject result = (GameObject)Object.Instantiate(Get<PanelTile>().panelResultInstantiate);
		result.SendMessage("init", leftTime);
		Engine.Run(1.5f);
		return result;
	}

	public static bool Heard(string line) { return lines.Contains("sound: play " + line); }

	public static string Voice(string number)
	{
		return (Application.systemLanguage == SystemLanguage.Chinese ? "KNumber/CN/" : "KNumber/EN/") + number;
	}
}
