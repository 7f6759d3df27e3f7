/*
 * Checks the rules under the jobs case by case: level data built by the map and by Next, flowers
 * and best counts, unlocking, grid layout, hidden and decoy tiles, pick order, the timer, rabbit
 * walking, audio, the locked back key and MyTool's text helpers. Most tests enter a level through
 * Round, then call components directly with Get, Find or SendMessage to reach a branch a tap could
 * not easily reach.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
	const string Digits = "0|1|2|3|4|5|6|7|8|9";

	[Theory]
	[InlineData(1, Digits, false, false)]
	[InlineData(2, Digits, false, true)]
	[InlineData(3, Digits + "|" + Digits, false, false)]
	[InlineData(4, Digits + "|" + Digits, false, true)]
	[InlineData(5, Digits, true, false)]
	[InlineData(6, Digits, true, true)]
	[InlineData(7, "0|2|4|6|8|10|12|14|16|18", false, false)]
	[InlineData(13, "1|3|5|7|9|11|13|15|17|19", false, false)]
	[InlineData(19, "10|20|30|40|50|60|70|80|90|100", false, false)]
	public void TheMapAndNextBuildTheSameNumbersAndLayout(int level, string numbers, bool hidden, bool decoys)
	{
		Round(level);
		// The map's data is kept. levelNum is then set one below, and the result panel's onNext
		// builds the level as Next after the previous level would, so both paths must agree and
		// leave levelNum at the level.
		object[] fromMap = Exchange.obs;
		Exchange.levelNum = level - 1;
		Object.Instantiate(Get<PanelTile>().panelResultInstantiate);
		Find("result").SendMessage("onNext");
		foreach (object[] obs in new[] { fromMap, Exchange.obs })
		{
			Assert.Equal(numbers, string.Join("|", (string[])obs[0]));
			Assert.Equal(new object[] { hidden, decoys }, obs.Skip(1));
		}
		Assert.Equal(level, Exchange.levelNum);
	}

	[Fact]
	public void NextAfterTheLastLevelGoesToTheMap()
	{
		Round(24);
		Result(30).SendMessage("onNext");
		Engine.Step();
		Assert.Equal("map", Engine.scene);
	}

	[Theory]
	[InlineData(25, -1, 3, 3)]
	[InlineData(20, -1, 3, 3)]
	[InlineData(10, -1, 2, 2)]
	[InlineData(5, -1, 2, 2)]
	[InlineData(2, -1, 1, 1)]
	[InlineData(2, 3, 1, 3)]
	public void FlowersFollowTheTimeLeftAndTheBestCountIsKept(int leftTime, int saved, int flowers, int kept)
	{
		Round(5);
		PlayerPrefs.SetInt("K_Number5", saved);
		GameObject result = Result(leftTime);
		Assert.Equal(flowers, Enumerable.Range(1, 3).Count(i => result.transform.FindChild("flower" + i).localScale.x == 1));
		Assert.Equal(kept, PlayerPrefs.GetInt("K_Number5", -1));
		// Any win, whatever the flowers, opens level 6 at 0 and records 6 in levelUnlock for the
		// map's unlock animation.
		Assert.Equal(0, PlayerPrefs.GetInt("K_Number6", -1));
		Assert.Equal(6, Exchange.levelUnlock);
	}

	[Fact]
	public void TheLastLevelUnlocksNothing()
	{
		Round(24);
		Result(30);
		// Level 24 is the last: no key for 25 is written, and levelUnlock keeps the -1 that Open
		// set.
		Assert.Equal(-1, PlayerPrefs.GetInt("K_Number25", -1));
		Assert.Equal(-1, Exchange.levelUnlock);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AFailedRoundSavesNothingAndHidesALockedNext(bool nextOpen)
	{
		Round(5);
		// With level 6 already open, Next stays visible; otherwise level 6 stays missing and Next
		// is hidden.
		if (nextOpen) PlayerPrefs.SetInt("K_Number6", 0);
		GameObject result = Result(-1);
		Assert.Equal("FAIL", result.transform.FindChild("rabbit").GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
		Assert.Equal(0, PlayerPrefs.GetInt("K_Number5", -1));
		Assert.Equal(nextOpen ? 0 : -1, PlayerPrefs.GetInt("K_Number6", -1));
		Assert.Equal(nextOpen, result.transform.FindChild("next").gameObject.activeSelf);
		Assert.Equal(0, result.transform.FindChild("flower1").localScale.x);
	}

	[Fact]
	public void TheMapShowsStarsAndPlaysAnUnlockOnce()
	{
		Open("home");
		// The stars and levelUnlock are set, then the map is loaded with LoadLevel and two Steps
		// as Open does, because Open itself would wipe both.
		PlayerPrefs.SetInt("K_Number3", 2);
		Exchange.levelUnlock = 3;
		Application.LoadLevel("map");
		Engine.Step();
		Engine.Step();
		Transform cell = Find("3").transform;
		Assert.Equal(new[] { true, true, false }, new[] { "s1", "s2", "s3" }.Select(s => cell.FindChild(s).GetComponent<MeshRenderer>().enabled));
		// The map clears levelUnlock on load, so the reload below must not play the unlock again.
		Assert.Equal(-1, Exchange.levelUnlock);
		Engine.Run(0.6f);
		Assert.Equal("unlock", Find("unlock").GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
		Assert.False(cell.FindChild("lock").gameObject.activeSelf);
		Engine.Run(1);
		Assert.Null(Find("unlock"));
		Application.LoadLevel("map");
		Engine.Run(1);
		Assert.Null(Find("unlock"));
	}

	[Fact]
	public void TheGridHoldsEveryTargetAndOneTileASlot()
	{
		Round(4);
		List<GameObject> placed = Tiles().Concat(Tiles("fake")).Concat(Tiles("item")).ToList();
		// Level 4 doubles the digits: i / 2 for i from 0 to 19 gives 0, 0, 1, 1 up to 9, 9.
		Assert.Equal(Enumerable.Range(0, 20).Select(i => (i / 2).ToString()), Tiles().Select(Number).OrderBy(int.Parse));
		foreach (GameObject a in placed)
			Assert.All(placed.Where(b => b != a), b => Assert.True(Vector3.Distance(a.transform.position, b.transform.position) > 0.5f));
		Assert.All(Tiles("fake"), f => Assert.Contains(Number(f), Tiles().Select(Number)));
		// Level 2 is replayed up to five times until a fake appears, so one round without fakes
		// does not fail the check.
		for (int i = 0; i < 5 && Tiles("fake").Count == 0; i++) Round(2);
		Assert.NotEmpty(Tiles("fake"));
		Round(1);
		Assert.Empty(Tiles("fake"));
	}

	[Fact]
	public void AHiddenNumbersFirstTapOnlyRevealsIt()
	{
		Round(5);
		GameObject tile = Tiles().First();
		GameObject plate = tile.transform.FindChild("nameplate").gameObject;
		Assert.False(plate.activeSelf);
		// Beside makes the tap a pick at once, so hearing no walk shows that the first tap only
		// revealed the number; the second tap then walks.
		Beside(tile);
		Tap(tile);
		Engine.Run(1);
		Assert.True(plate.activeSelf);
		Assert.False(Heard("walk"));
		Tap(tile);
		Assert.True(Heard("walk"));
	}

	[Fact]
	public void APickOutOfOrderIsWrongAndKeepsTheOrder()
	{
		Round(1);
		// A wrong pick still says its number but keeps the tile, and 0 stays the next number
		// wanted.
		Pick("5");
		Assert.True(Heard(Voice("5")));
		Assert.False(Heard("out"));
		Assert.Single(Tiles(), t => Number(t) == "5");
		Pick("0");
		Assert.True(Heard("out"));
		Assert.DoesNotContain(Tiles(), t => Number(t) == "0");
	}

	[Fact]
	public void ADoubledLevelNeedsBothCopiesAndTheHandSkipsPickedTiles()
	{
		Round(3, 600);
		// One pick per number takes only one copy of each, so the round must not end yet.
		for (int n = 0; n < 10; n++) Pick(n.ToString());
		Assert.Null(Find("result"));
		// After Run(4.5f), the hint hand must show over the remaining 0 tile, not over the picked
		// copy, at the same x to three places and 0.39 to 0.71 above it.
		Engine.Run(4.5f);
		GameObject hand = Find("hand"), zero = Tiles().Single(t => Number(t) == "0");
		Assert.True(hand.GetComponent<MeshRenderer>().enabled);
		Assert.Equal(zero.transform.position.x, hand.transform.position.x, 3);
		Assert.InRange(hand.transform.position.y - zero.transform.position.y, 0.39f, 0.71f);
		for (int n = 0; n < 10; n++) Pick(n.ToString());
		Assert.NotNull(Find("result"));
	}

	[Fact]
	public void TimeOutEndsTheRoundOneTickAfterZero()
	{
		Round(1);
		// At 60.2 seconds the clock reads 00:00, but the round has not ended yet; it ends with
		// FAIL within the next half second.
		Engine.Run(60.2f);
		Assert.Equal("00:00", Find("time").GetComponent<tk2dTextMesh>().text);
		Assert.Null(Find("result"));
		Engine.Run(0.5f);
		Assert.Equal("FAIL", Find("result").transform.FindChild("rabbit").GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
	}

	[Theory]
	[InlineData(1, 0, "RIGHT", 1)]
	[InlineData(1, 1, "TOP_RIGHT", 1)]
	[InlineData(0, 1, "UP", 1)]
	[InlineData(-1, 1, "TOP_RIGHT", -1)]
	[InlineData(-1, 0, "RIGHT", -1)]
	[InlineData(-1, -1, "BOTTOM_RIGHT", -1)]
	[InlineData(0, -1, "DOWN", 1)]
	[InlineData(1, -1, "BOTTOM_RIGHT", 1)]
	[InlineData(0, 0, "STOP", 1)]
	public void TheRabbitWalksTheWayOfTheTap(int x, int y, string clip, int facing)
	{
		Round(1, 600);
		Rabbit rabbit = Get<Rabbit>();
		rabbit.transform.parent.position = new Vector3(0, -3, -1);
		rabbit.receiveInput(Camera.main.WorldToScreenPoint(new Vector3(x, y - 3, 0)), "land", null);
		Engine.Step();
		Assert.Equal(clip, rabbit.animator.CurrentClip.name);
		Assert.Equal(facing, rabbit.animator.transform.localScale.x);
	}

	[Fact]
	public void AFarTapStepsOneUnitAndABusyRabbitIgnoresTaps()
	{
		Round(1, 600);
		Transform rabbit = Get<Rabbit>().transform.parent;
		GameObject far = Tiles().OrderBy(t => Vector3.Distance(t.transform.position, rabbit.position)).Last();
		Vector3 start = rabbit.position;
		Tap(far);
		Engine.Run(1);
		// Vector2.Distance takes the positions through the implicit conversion, which drops z, so
		// only the step across the screen is measured: exactly one unit.
		Assert.Equal(1, Vector2.Distance(start, rabbit.position), 3);
		Assert.True(far != null);
		Assert.False(Heard("out"));
		GameObject near = Tiles().First();
		Beside(near);
		Tap(near);
		// The near tap started a pick. Clearing the lines means a walk heard now could only come
		// from the direct receiveInput, which a busy rabbit must ignore.
		lines.Clear();
		Get<Rabbit>().receiveInput(new Vector3(0, 0, 0), "land", null);
		Assert.False(Heard("walk"));
	}

	[Fact]
	public void SavedEffectsOffSilenceEffectsButNotMusic()
	{
		Round(1);
		// Saved as the text "false"; home is loaded with LoadLevel because Open would delete this
		// save.
		PlayerPrefs.SetString("effectSound", "false");
		lines.Clear();
		Application.LoadLevel("home");
		Engine.Step();
		Engine.Step();
		Assert.True(Heard("map music"));
		Assert.False(Heard("2"));
		Tap(Find("start"));
		Assert.False(Heard("button"));
		ItselfAudio audio = AudioManagerScript.getInstance().mainAudioScript;
		AudioClip[] loaded = audio.effects;
		// Eleven empty slots that loadSoundCommon must fill, even with effects saved off. The
		// loaded clips go back before asserting, because later tests share the audio object.
		audio.effects = new AudioClip[11];
		Get<AndroidUnityInteraction>().loadSoundCommon();
		Engine.Run(1);
		AudioClip[] reloaded = audio.effects;
		audio.effects = loaded;
		Assert.All(reloaded, Assert.NotNull);
	}

	[Fact]
	public void MusicRestartsOnlyForAnotherClip()
	{
		Open("home");
		AudioManagerScript.getInstance().setBGmusic(true, "map");
		lines.Clear();
		AudioManagerScript.getInstance().setBGmusic(true, "map");
		Assert.Empty(lines);
		AudioManagerScript.getInstance().setBGmusic(true, "game");
		Assert.Equal(new[] { "sound: stop map music", "sound: play game music" }, lines);
	}

	[Theory]
	[InlineData(true, "9 10 11")]
	[InlineData(false, "10 11")]
	public void TheLaughLoopAddsAThirdClipWhenTimeIsLow(bool low, string clips)
	{
		Open("home");
		ItselfAudio audio = GameObject.FindGameObjectWithTag("audio").GetComponent<ItselfAudio>();
		audio.setLessTime(low);
		// Sixty calls collect the clip numbers heard, taken from the last word of the last printed
		// line; low time must add clip 9 to 10 and 11.
		SortedSet<int> heard = new SortedSet<int>();
		for (int i = 0; i < 60; i++)
		{
			audio.muteEffect();
			lines.Clear();
			audio.hahaLoop();
			heard.Add(int.Parse(lines.Last().Split(' ').Last()));
		}
		audio.setLessTime(false);
		Assert.Equal(clips, string.Join(" ", heard));
	}

	[Theory]
	[InlineData(KeyCode.Escape, false, "home")]
	[InlineData(KeyCode.A, false, "home")]
	[InlineData(KeyCode.Escape, true, "map")]
	public void TheBackKeyReachesTheScreenUnlessLocked(KeyCode key, bool locked, string scene)
	{
		Open("map");
		if (locked) LockScreen.getInstance().lockAll();
		Engine.Key(key);
		LockScreen.getInstance().unlockAll();
		Assert.Equal(scene, Engine.scene);
	}

	[Theory]
	[InlineData("<string>a</string>", "a")]
	[InlineData("<other><string>a</string></other>", "")]
	[InlineData("<string>a", "error")]
	public void XmlGivesTheTopLevelStringOrError(string xml, string text)
	{
		Assert.Equal(text, MyTool.getJsonStringFromXml(xml));
	}

	[Fact]
	public void FiltersEncodingsAndWrapping()
	{
		const string mixed = "ab1你2C,.";
		Assert.Equal("12", MyTool.getNumberByRegex(mixed));
		Assert.Equal("你", MyTool.getChineseByRegex(mixed));
		Assert.Equal("abC", MyTool.getLetterByRegex(mixed));
		Assert.Equal("ab12C", MyTool.getLetterAndNumberByRegex(mixed));
		Assert.Equal("a%20b?x=1", MyTool.getUrlEncode("a b?x=1"));
		Assert.Equal("a%20b%3Fx%3D1", MyTool.getDataEncode("a b?x=1"));
		Assert.Equal("a b?x=1", MyTool.getDataDecode("a%20b%3Fx%3D1"));
		// Lines are cut every 3 characters. CRLF becomes a plain newline, lines already within the
		// width stay whole, and empty text stays empty.
		Assert.Equal("abc\ndef\ng", MyTool.getWrapByRegex("abcdefg", 3));
		Assert.Equal("corn\nab\ncde", MyTool.getWrapByRegex("corn\r\nab\r\ncde", 5));
		Assert.Equal("ab\ncd", MyTool.getWrapByRegex("ab\ncd", 5));
		Assert.Equal("", MyTool.getWrapByRegex("", 3));
	}

	[Theory]
	[InlineData(1920, 1080, 1, 0.84375f, -0.3125f)]
	[InlineData(1024, 768, 0.8888889f, 1, 0)]
	public void PanelsFitWideAndNarrowScreens(int width, int height, float x, float y, float homeY)
	{
		Open("home", width, height);
		Assert.Equal(new Vector2(x, y), UIadaptation.getXY());
		Assert.Equal(homeY, Find("home").transform.localPosition.y, 4);
		Round(1, 60, width, height);
		Assert.Equal(new Vector3(x, y, 1), Find("land").transform.localScale);
		Assert.All(Tiles(), t => Assert.InRange(Camera.main.WorldToScreenPoint(t.transform.position).y, 0, height));
	}
}
