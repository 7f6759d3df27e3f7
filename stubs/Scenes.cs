// Stands in for the engine's scene and prefab files: builds, by scene name, the objects that the
// scripts' fields and look-ups need, on the 1152x768 design view (11.52 x 7.68 units around 0,0).
// The art is blank (a sprite is its name) and the sound silent (clips with a name and a length).
using System;
using UnityEngine;

public static class Scenes
{
	/// <summary>The tag of the boot scene's key object: the sound pack's XOR key.</summary>
	public const string PackKey = "k3y-R4bb1t";

	public static void Build(string name)
	{
		Make("camera", null, 0, 0, -10).AddComponent<Camera>();
		// An unlisted name builds only the camera, after Load has already removed the old scene.
		// Unity logs an error for an unknown level and keeps the current scene.
		switch (name)
		{
			case "boot": Boot(); break;
			case "home": Home(); break;
			case "map": Map(); break;
			case "game": Game(); break;
		}
	}

	static void Boot()
	{
		GameObject key = Make("key", null, 0, 0);
		key.tag = PackKey;
		GameObject android = Make("android", null, 0, 0);
		android.tag = "Android";
		AndroidUnityInteraction device = android.AddComponent<AndroidUnityInteraction>();
		device.isSDK = true;
		device.go = key;

		GameObject audio = Make("audio", null, 0, 0);
		audio.tag = "audio";
		ItselfAudio sound = audio.AddComponent<ItselfAudio>();
		sound.m_AudioBG = Make("music", audio, 0, 0).AddComponent<AudioSource>();
		sound.m_AudioBG.loop = true;
		sound.m_AudioEffect = Make("effect", audio, 0, 0).AddComponent<AudioSource>();
		sound.acButtonNormal = new AudioClip("button", 0.3f);
		sound.acBGMap = new AudioClip("map music", 30);
		sound.acBGGame = new AudioClip("game music", 30);
		sound.acSuccess = new AudioClip("success", 2);
		sound.acOut = new AudioClip("out", 0.5f);
		sound.acWalk = new AudioClip("walk", 0.5f);
		sound.effects = new AudioClip[11];

		Make("keys", null, 0, 0).AddComponent<ItselfKeyMonitor>();
		Make("messenger", null, 0, 0).AddComponent<MessengerHelper>();
		GameObject locker = Make("locker", null, 0, 0, -10);
		locker.tag = "locker";
		BoxCollider cover = locker.AddComponent<BoxCollider>();
		cover.size = new Vector3(1000, 1000, 1);
		cover.enabled = false;
		locker.AddComponent<Itself>();
	}

	static void Home()
	{
		GameObject panel = Make("home", null, 0, 0);
		PanelHome home = panel.AddComponent<PanelHome>();
		home.pLeftTop = Make("pLeftTop", panel, -5.76f, 3.84f);
		Button(panel, "start", 0, -1.5f, 1.6f, panel, "onButtonDown", "onButtonStart");
		Button(panel, "quit", -4.9f, 3, 1, panel, "", "onQuit");
		Button(panel, "webview", 4.9f, 3, 1, panel, "", "onWebview");
		GameObject label = Make("title", panel, 0, 1.5f);
		label.AddComponent<MeshRenderer>();
		label.AddComponent<TextMesh>().text = "1 2 3";
		label.AddComponent<SortOrder>();
		GameObject sparkle = Make("sparkle", panel, 0, 0.5f);
		sparkle.AddComponent<ParticleRenderer>();
		sparkle.AddComponent<ParSortOrder>().sortingOrder = 2;
	}

	static void Map()
	{
		GameObject panel = Make("map", null, 0, 0);
		PanelMap map = panel.AddComponent<PanelMap>();
		map.buttonTram = Make("levels", panel, 0, 0.5f);
		for (int i = 1; i <= 24; i++)
		{
			GameObject cell = Button(map.buttonTram, i.ToString(), -4 + 1.6f * ((i - 1) % 6), 2.3f - 1.4f * ((i - 1) / 6), 1.2f, null, "", "");
			Make("num", cell, 0, 0).AddComponent<tk2dTextMesh>();
			for (int s = 1; s <= 3; s++)
				Make("s" + s, cell, -0.8f + 0.4f * s, -0.45f).AddComponent<MeshRenderer>().enabled = false;
			Sprite(cell, "lock", 0, 0, "lock");
		}
		map.lockFont = new tk2dFontData();
		map.unlockInstantiate = Prefab(() =>
		{
			tk2dSpriteAnimator unlock = Animator(Make("unlock", null, 0, 0, -1), 0, Clip("unlock", false));
			unlock.playAutomatically = true;
			return unlock.gameObject;
		});
		Snakes(Make("snakes", null, 0, 0), "map", -3.3f);
	}

	static void Game()
	{
		GameObject board = Make("board", null, 0, 0);
		PanelTile tiles = board.AddComponent<PanelTile>();
		tiles.numberInstantiate = Prefab(Tile);
		tiles.fakeInstantiate = Prefab(Tile);
		tiles.item1Instantiate = Prefab(() => ItemPrefab("item1"));
		tiles.item2Instantiate = Prefab(() => ItemPrefab("item2"));
		tiles.panelResultInstantiate = Prefab(Result);

		tiles.land = Make("land", null, 0, 0, 5);
		tiles.land.AddComponent<BoxCollider>().size = new Vector3(11.52f, 7.68f, 1);
		Land land = tiles.land.AddComponent<Land>();
		land.item1 = Sprite(tiles.land, "item1", 0, 0, "dmzs1").gameObject;
		land.item2 = Sprite(tiles.land, "item2", 0, 0, "dmzs2").gameObject;
		land.item3 = Sprite(tiles.land, "item3", 0, 0, "dmzs3").gameObject;
		land.item4 = Sprite(tiles.land, "item4", 0, 0, "dmzs4").gameObject;
		land.water1 = Sprite(tiles.land, "water1", 0, 0, "water").gameObject;
		land.water2 = Sprite(tiles.land, "water2", 0, 0, "water").gameObject;
		land.water3 = Sprite(tiles.land, "water3", 0, 0, "water").gameObject;

		float bottom = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).y;
		GameObject body = Make("body", Make("rabbit", null, 0, bottom + 0.54f, -1), 0, 0);
		tiles.rabbit = body.AddComponent<Rabbit>();
		tiles.rabbit.animator = Animator(body, 7, Clip("STOP", true), Clip("UP", true), Clip("DOWN", true), Clip("RIGHT", true),
			Clip("TOP_RIGHT", true), Clip("BOTTOM_RIGHT", true), Clip("PICK", false, 3), Clip("JUMP", false));
		tiles.rabbit.spit = Animator(Make("spit", null, 0, 0, -1), 0, Clip("spit", false));
		tiles.rabbit.luoboInstantiate = Prefab(() =>
		{
			GameObject carrot = Sprite(null, "carrot", 0, 0, "luobo").gameObject;
			Animator(carrot, 0, Clip("pick1", false), Clip("pick2", false), Clip("pick3", false));
			return carrot;
		});

		tiles.time = Make("time", null, 0, 0, -1);
		tiles.time.AddComponent<tk2dTextMesh>();
		tiles.time.AddComponent<tk2dCameraAnchor>().AnchorPoint = tk2dCameraAnchor.Anchor.UpperRight;
		Vector3 corner = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 0));
		tiles.pLeftTop = Make("pLeftTop", board, corner.x, corner.y);
		tiles.hand = Make("hand", board, 0, 0, -2);
		tiles.hand.AddComponent<MeshRenderer>().enabled = false;
		tiles.tileLeftLine1 = 0.5f;
		tiles.tileRightLine1 = 0.9f;
		tiles.tileLeftLine2 = 0.9f;
		tiles.tileRightLine2 = 0.5f;
		tiles.tiletop = 1.4f;
		tiles.tilebottom = 1.5f;
		tiles.tileSize = 0.7f;

		Mole().transform.localPosition = new Vector3(-4.8f, bottom + 0.2f, 1);
	}

	static GameObject Tile()
	{
		GameObject tile = Make("tile", null, 0, 0);
		tile.AddComponent<BoxCollider>().size = new Vector3(0.7f, 0.7f, 1);
		TileControl control = tile.AddComponent<TileControl>();
		control.down = Sprite(tile, "hole", 0, -0.2f, "hole").gameObject;
		control.body = Sprite(tile, "body", 0, 0, "yx");
		control.nameplate = Make("nameplate", tile, 0, 0.05f, -0.1f);
		control.num = Make("num", control.nameplate, 0, 0).AddComponent<tk2dTextMesh>();
		control.mouseInstantiate = Prefab(Mole);
		return tile;
	}

	static GameObject ItemPrefab(string name)
	{
		GameObject go = Make(name, null, 0, 0);
		Item item = go.AddComponent<Item>();
		item.item1 = Sprite(go, "a", -0.15f, 0, "dmzs13").gameObject;
		item.item2 = Sprite(go, "b", 0.15f, 0, "dmzs14").gameObject;
		return go;
	}

	/// <summary>The mole; its tappable part is "animal", which tells the Dishu onDown on press.</summary>
	static GameObject Mole()
	{
		GameObject mole = Make("mole", null, 0, 0);
		Dishu dishu = mole.AddComponent<Dishu>();
		dishu.yumi = Sprite(mole, "treat", 0, 0.4f, "yumi").gameObject;
		dishu.yumi.SetActive(false);
		dishu.body = Sprite(mole, "body", 0, 0.579f, "ts1").gameObject;
		dishu.an = Button(mole, "animal", 0, 0.323f, 0.6f, mole, "onDown", "");
		Animator(dishu.an, 0, Clip("mouse", true), Clip("surprise", false));
		return mole;
	}

	static GameObject Result()
	{
		GameObject root = Make("result", null, 0, 0, -3);
		PanelResult result = root.AddComponent<PanelResult>();
		result.flower1 = Sprite(root, "flower1", -1.2f, 1.3f, "flower");
		result.flower2 = Sprite(root, "flower2", 0, 1.5f, "flower");
		result.flower3 = Sprite(root, "flower3", 1.2f, 1.3f, "flower");
		result.flower1.transform.localScale = result.flower2.transform.localScale = result.flower3.transform.localScale = Vector3.zero;
		result.title = Sprite(root, "title", 0, 2.6f, "title");
		result.title2 = Sprite(root, "title2", 0, 0.3f, "");
		result.buttonHome = Button(root, "home", 0, 0, 0.9f, root, "", "onHome");
		Anchor(result.buttonHome, tk2dCameraAnchor.Anchor.UpperLeft, 60, -60);
		result.bgDown = Make("bgDown", root, 0, -3.84f);
		Anchor(result.bgDown, tk2dCameraAnchor.Anchor.LowerCenter, 0, 0);
		result.role = Sprite(root, "role", 2.6f, 0.3f, "role").gameObject;
		result.role.transform.localEulerAngles = new Vector3(0, 0, 8);
		result.rabbit = Animator(Make("rabbit", root, -2.6f, 0.3f), 0, Clip("SUCCESS", false), Clip("FAIL", false)).gameObject;
		result.anSnake = Snakes(Make("snakes", root, 0, 0), "game", -3.3f).gameObject;
		result.buttonNext = Button(root, "next", 1.6f, -1.4f, 1.1f, root, "", "onNext");
		result.buttonRetry = Button(root, "retry", -1.6f, -1.4f, 1.1f, root, "", "onRetry");
		return root;
	}

	static PanelMapAN Snakes(GameObject go, string type, float y)
	{
		PanelMapAN snakes = go.AddComponent<PanelMapAN>();
		snakes.type = type;
		snakes.snake1 = Sprite(go, "snake1", -5, y, "snake").gameObject;
		snakes.snake2 = Sprite(go, "snake2", 5, y, "snake").gameObject;
		snakes.snakePath = Make("path", go, 0, 0).AddComponent<iTweenPath>();
		snakes.snakePath.nodes.AddRange(new[] { new Vector3(-5, y), new Vector3(-2, y - 0.3f), new Vector3(1.5f, y + 0.2f), new Vector3(5, y) });
		snakes.snakePath.nodeCount = 4;
		return snakes;
	}

	static GameObject Make(string name, GameObject parent, float x, float y, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static GameObject Prefab(Func<GameObject> recipe) { return new GameObject("prefab", recipe); }

	static tk2dSprite Sprite(GameObject parent, string name, float x, float y, string sprite)
	{
		tk2dSprite s = Make(name, parent, x, y).AddComponent<tk2dSprite>();
		s.SetSprite(sprite);
		return s;
	}

	static GameObject Button(GameObject parent, string name, float x, float y, float size, GameObject target, string press, string click)
	{
		GameObject button = Make(name, parent, x, y);
		button.AddComponent<BoxCollider>().size = new Vector3(size, size, 1);
		tk2dUIItem item = button.AddComponent<tk2dUIItem>();
		item.sendMessageTarget = target;
		item.SendMessageOnDownMethodName = press;
		item.SendMessageOnClickMethodName = click;
		return button;
	}

	static void Anchor(GameObject go, tk2dCameraAnchor.Anchor point, float x, float y)
	{
		tk2dCameraAnchor anchor = go.AddComponent<tk2dCameraAnchor>();
		anchor.AnchorPoint = point;
		anchor.AnchorOffsetPixels = new Vector2(x, y);
	}

	static tk2dSpriteAnimator Animator(GameObject go, int defaultClip, params tk2dSpriteAnimationClip[] clips)
	{
		tk2dSpriteAnimator animator = go.AddComponent<tk2dSpriteAnimator>();
		animator.clips = clips;
		animator.defaultClip = defaultClip;
		return animator;
	}

	static tk2dSpriteAnimationClip Clip(string name, bool loop, params int[] eventFrames)
	{
		return new tk2dSpriteAnimationClip { name = name, loop = loop, eventFrames = eventFrames };
	}
}
