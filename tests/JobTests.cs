/*
 * Drives each player-facing job of the game end to end. A test opens a scene or a round through
 * Play, taps objects at their screen positions or sends keys, and advances the engine. It then
 * checks the scene, the android and sound lines printed, PlayerPrefs and Exchange fields. Play's
 * static constructor boots the game once, so the boot test only reads the captured lines. Apart
 * from the boot and text tests, each test starts with Open or Round, which reset the shared screen
 * size, save, Exchange fields, lock and printed lines.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>One short test a job of ../shared/jobs.md, through the game as the host runs it.</summary>
public class JobTests
{
	[Fact]
	public void BootReadsTheSoundPackTellsAndroidAndOpensHome()
	{
		Assert.Contains("android: ShowAll()", boot);
		Assert.Contains("scene: home", boot);
		Assert.Equal(Scenes.PackKey, Exchange.soundPackKey);
		AudioClip[] effects = GameObject.FindGameObjectWithTag("audio").GetComponent<ItselfAudio>().effects;
		// The names must be exactly 1 to 11 in order, so a missing, extra or reordered clip fails.
		Assert.Equal(Enumerable.Range(1, 11).Select(i => i.ToString()), effects.Select(c => c.name));
		Assert.All(effects, c => Assert.True(c.length > 0));
	}

	[Fact]
	public void HomeTellsAndroidPlaysItsSoundsAndStartsTheMap()
	{
		Open("home");
		Assert.Contains("android: showTableScreen(HOME)", lines);
		Assert.True(Heard("2"));
		Tap(Find("webview"));
		Assert.Contains("android: startIQIYIWebview()", lines);
		Engine.Key(KeyCode.Escape);
		Assert.Contains("android: showExitAD()", lines);
		// Zeroed first because Open already set maxTime to 60, so the 60 checked below can only
		// come from tapping start.
		Exchange.maxTime = 0;
		Tap(Find("start"));
		Assert.True(Heard("button"));
		Assert.Equal("map", Engine.scene);
		Assert.Equal(60, Exchange.maxTime);
	}

	[Fact]
	public void MapOpensTheFirstLevelAndKeepsTheRestLocked()
	{
		Open("map");
		Assert.Equal(24, Find("levels").transform.childCount);
		Assert.False(Find("1").transform.FindChild("lock").gameObject.activeSelf);
		Assert.True(Find("2").transform.FindChild("lock").gameObject.activeSelf);
		Tap(Find("2"));
		Assert.Equal("map", Engine.scene);
		Tap(Find("1"));
		Assert.Equal("game", Engine.scene);
		Assert.Equal(new[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" }, (string[])Exchange.obs[0]);
	}

	[Fact]
	public void ARoundIsWonByPickingTheNumbersInOrder()
	{
		Round(1);
		// Sorting by integer value compares the set of numbers on the board, whatever the tiles'
		// placement.
		Assert.Equal(Enumerable.Range(0, 10).Select(i => i.ToString()), Tiles().Select(Number).OrderBy(int.Parse));
		Engine.Run(1);
		Assert.Equal("00:59", Find("time").GetComponent<tk2dTextMesh>().text);
		for (int n = 0; n < 10; n++)
			for (int tries = 0; tries < 20 && Tiles().Any(t => Number(t) == n.ToString()); tries++)
			{
				Tap(Tiles().First(t => Number(t) == n.ToString()));
				Engine.Run(0.5f);
			}
		Engine.Run(1);
		Assert.Empty(Tiles());
		Assert.Equal("SUCCESS", Find("result").transform.FindChild("rabbit").GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
	}

	[Fact]
	public void ARightPickRemovesTheTileAndLeavesItsHole()
	{
		Round(1);
		GameObject tile = Tiles().First(t => Number(t) == "0");
		GameObject hole = tile.transform.FindChild("hole").gameObject;
		Pick("0");
		Assert.True(Heard("out"));
		Assert.True(Heard(Voice("0")));
		// Object's == counts a destroyed object as null, so this passes once the tile is
		// destroyed, though the C# reference remains; Assert.Null checks the reference and would
		// fail.
		Assert.True(tile == null);
		Assert.True(hole != null);
		Assert.Equal("board", hole.transform.parent.name);
		Assert.Equal("spit", Find("spit").GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
	}

	[Fact]
	public void AWonRoundGivesFlowersAndUnlocksTheNextLevel()
	{
		Round(1);
		GameObject result = Result(30);
		Assert.Equal(Vector3.one, result.transform.FindChild("flower3").localScale);
		// The -1 default tells a missing key from a stored 0: the win saves 3 for level 1 and
		// opens level 2 at 0.
		Assert.Equal(3, PlayerPrefs.GetInt("K_Number1", -1));
		Assert.Equal(0, PlayerPrefs.GetInt("K_Number2", -1));
		Tap(result.transform.FindChild("next").gameObject);
		Assert.Equal("game", Engine.scene);
		Assert.Equal(2, Exchange.levelNum);
	}

	[Fact]
	public void AMolePopsUpAndLeavesForGoodWhenTapped()
	{
		// 600 seconds keeps the clock from ending the round while the loop below waits for the
		// mole.
		Round(1, 600);
		GameObject mole = Find("mole");
		Engine.Run(0.5f);
		Assert.False(mole.activeSelf);
		for (int i = 0; i < 11 * 30 && !mole.activeSelf; i++) Engine.Step();
		GameObject animal = mole.transform.FindChild("animal").gameObject;
		Assert.Equal("mouse", animal.GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
		Tap(animal);
		Assert.Equal("surprise", animal.GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
		Assert.True(Find("treat").activeSelf);
		Engine.Run(3);
		// The same destroyed-object equality makes the mole compare equal to null.
		Assert.True(mole == null);
		Assert.Null(Find("treat"));
	}

	[Fact]
	public void SoundSwitchesMusicAndPlaysButtonsAndVoices()
	{
		Open("home");
		Tap(Find("start"));
		Assert.True(Heard("button"));
		Round(1);
		Assert.Contains("sound: stop map music", lines);
		Assert.True(Heard("game music"));
		AudioManagerScript.getInstance().playNumber("3");
		Assert.True(Heard(Voice("3")));
	}

	[Fact]
	public void TheBackKeyLeavesTheRoundForTheMap()
	{
		Round(1);
		Engine.Key(KeyCode.Escape);
		Assert.Equal("map", Engine.scene);
	}

	[Fact]
	public void AWideScreenFitsTheDesignView()
	{
		Open("home");
		Screen.width = 1920;
		Screen.height = 1080;
		// 1152:768 is 1.5 and 1920:1080 is about 1.778; 1.5 / 1.778 gives 0.84375 for the height,
		// while the width keeps 1.
		Assert.Equal(new Vector2(1, 0.84375f), UIadaptation.getXY());
		Assert.Equal(0.84375f, UIadaptation.getOnly());
	}

	[Fact]
	public void DecorIsLaidOutAndTheLockerIsKept()
	{
		Round(1);
		Land land = Get<Land>();
		Assert.InRange(land.water3.transform.localPosition.x, -4.2f, 4.2f);
		Assert.InRange(land.water3.transform.localPosition.y, 1.1f, 5f);
		Assert.All(Tiles("item"), i => Assert.StartsWith("dmzs", i.transform.GetChild(0).GetComponent<tk2dSprite>().spriteName));
		Assert.NotNull(GameObject.FindGameObjectWithTag("locker"));
		Open("home");
		Assert.Equal(1, Find("title").GetComponent<MeshRenderer>().sortingOrder);
		Assert.Equal(2, Find("sparkle").GetComponent<ParticleRenderer>().sortingOrder);
	}

	[Fact]
	public void TextToolsReadXmlAndFilterText()
	{
		// The input holds the escaped text \r\n, which must become one real newline.
		Assert.Equal("a\nb", MyTool.getJsonStringFromXml("<string>a\\r\\nb</string>"));
		Assert.Equal("1122", MyTool.getNumberByRegex("as1sdf,.-12//ssd2ss"));
		Assert.Equal("a%20b", MyTool.getDataEncode("a b"));
		Assert.Equal("abc\ndef", MyTool.getWrapByRegex("abcdef", 3));
	}

	[Fact]
	public void MessengerReachesLiveListenersAndDropsDestroyedOnes()
	{
		Round(1);
		// These are nine of the ten finds level 1 needs. The tenth comes after home has replaced
		// the round, so it must open no result; the next round needs all ten of its own.
		for (int i = 0; i < 9; i++) Messenger.Broadcast("onFindOne", string.Empty);
		Open("home");
		Messenger.Broadcast("onFindOne", string.Empty);
		Assert.Null(Find("result"));
		Round(1);
		for (int i = 0; i < 10; i++) Messenger.Broadcast("onFindOne", string.Empty);
		Assert.NotNull(Find("result"));
	}
}
