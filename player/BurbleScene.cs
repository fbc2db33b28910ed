using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Builds the game's scene as Unity's player loads it (objects, inspector values, placeholder assets)
// and drives its frames with a player's input.
public class BurbleScene
{
	/// <summary>
	/// Both tables hold 26 entries in the same order. Build hands the game clones, so nothing
	/// changed during play reaches these shared arrays.
	/// </summary>
	static readonly int[] ScrabbleValues = { 1, 3, 3, 2, 1, 4, 2, 4, 1, 8, 5, 1, 3, 1, 1, 3, 10, 1, 1, 1, 1, 4, 4, 8, 4, 10 };
	static readonly int[] ScrabbleCounts = { 9, 2, 2, 4, 12, 2, 3, 2, 9, 1, 1, 4, 2, 6, 8, 2, 1, 6, 4, 6, 4, 2, 2, 1, 2, 1 };

	public Gamecontroller game;
	public HUDScript hud;
	public MobclixAndroidAdapter banner;
	public GameObject[] tutorials;
	Vector2 mouse;

	/// <summary>
	/// Order matters: nothing is created before Reset, Build must make the controller before Set
	/// can write into it, and the first frame, with no input, runs only after every argument is
	/// applied.
	/// </summary>
	public static BurbleScene Start(string[] args, string words)
	{
		PlayerLoop.Reset();
		// The default prefs file is set before the arguments are read, so a prefs= argument
		// replaces it.
		PlayerPrefs.file = "burble.prefs";
		var scene = new BurbleScene();
		scene.Build(File.ReadAllText(Resource("levels/levelData.txt")), words, File.ReadAllText(Resource("bonusWords.txt")));
		foreach (string arg in args) scene.Set(arg);
		PlayerLoop.Frame(0, 0, false, 0, new KeyCode[0], "");
		return scene;
	}

	static string Resource(string name)
	{
		return Path.Combine(AppContext.BaseDirectory, "Resources", name);
	}

	/// <summary>
	/// Takes name=value, split at the first '=' only, so a value may itself contain '='. seed and
	/// prefs are handled here. Any other name must be a public field of Gamecontroller, parsed as
	/// an enum member name or with the invariant culture, so 0.5 means a half in every locale. A
	/// missing '=' or an unknown name throws ArgumentException, and a bad value throws from the
	/// parser.
	/// </summary>
	void Set(string arg)
	{
		string[] pair = arg.Split('=', 2);
		if (pair.Length < 2) throw new ArgumentException("unknown argument: " + arg);
		if (pair[0] == "seed") {
			UnityEngine.Random.seed = int.Parse(pair[1]);
			return;
		}
		if (pair[0] == "prefs") {
			PlayerPrefs.file = pair[1];
			return;
		}
		FieldInfo field = typeof(Gamecontroller).GetField(pair[0]);
		if (field == null) throw new ArgumentException("unknown argument: " + arg);
		Type type = field.FieldType;
		field.SetValue(game, type.IsEnum ? Enum.Parse(type, pair[1]) : Convert.ChangeType(pair[1], type, CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// Adds T, then gives every public field of type Texture2D, Material or AudioClip that is still
	/// null a placeholder named after the field, so scripts that read inspector assets find an
	/// object. Fields the component already set are kept.
	/// </summary>
	static T Add<T>(GameObject go) where T : Component, new()
	{
		T component = go.AddComponent<T>();
		foreach (FieldInfo f in typeof(T).GetFields()) {
			if (f.GetValue(component) != null) continue;
			if (f.FieldType == typeof(Texture2D)) f.SetValue(component, new Texture2D { name = f.Name });
			else if (f.FieldType == typeof(Material)) f.SetValue(component, new Material(f.Name));
			else if (f.FieldType == typeof(AudioClip)) f.SetValue(component, new AudioClip { name = f.Name });
		}
		return component;
	}

	/// <summary>
	/// Parents the new object under parent. Unless mesh is false, it also gets a MeshFilter and a
	/// Renderer whose material is named after the child.
	/// </summary>
	static GameObject Child(GameObject parent, string name, bool mesh = true)
	{
		var child = new GameObject(name);
		child.transform.parent = parent.transform;
		if (mesh) {
			Add<MeshFilter>(child);
			Add<Renderer>(child).material = new Material(name);
		}
		return child;
	}

	static GameObject Prefab(string name, Action<GameObject> build)
	{
		var prefab = new GameObject(name);
		// build runs before MakePrefab, so the prefab is registered with its components and
		// children already attached.
		build(prefab);
		PlayerLoop.MakePrefab(prefab);
		return prefab;
	}

	static GameObject Effect(string name)
	{
		return Prefab(name, go => Add<Renderer>(go).material = new Material(name));
	}

	void Build(string levelData, string words, string bonusWords)
	{
		// A fixed 320x480 screen. Every layout fraction in the scripts resolves against it, e.g.
		// 0.16 of the width is 51.2 px.
		Screen.width = 320;
		Screen.height = 480;

		var manager = new GameObject("GameManagerObject");
		game = Add<Gamecontroller>(manager);
		Add<GameManager>(manager);
		game.audioSource = Add<AudioSource>(manager);
		game.menuAudioSource = Add<AudioSource>(manager);
		// Read after Add<Gamecontroller>, so a menuMusic field that started null hands over its
		// placeholder clip.
		game.menuAudioSource.clip = game.menuMusic;
		game.gameAudioSource = Add<AudioSource>(manager);
		game.gameAudioSource.clip = game.gameMusic;
		game.randomSounds = Add<AudioSource>(manager);
		game.randomSound2 = Add<AudioSource>(manager);
		game.trailLetterContainer = Child(manager, "TrailLetters", false);
		game.menuMode = MenuMode.splashScreen;
		// 3 across by 4 down. ExtrasScript counts levels per set as across * (down - 1) = 9.
		game.levelButtonsAcross = 3;
		game.levelButtonsDown = 4;
		game.letterValue = (int[])ScrabbleValues.Clone();
		game.charCounts = (int[])ScrabbleCounts.Clone();
		game.colorSet = new[] { new ColorSetStruct(), new ColorSetStruct { boardColor = new Color(0.6f, 0.8f, 1f, 1f) } };
		game.penaltyCostColors = new[] { new Color(0, 1, 0, 1), Color.yellow, new Color(1, 0.5f, 0, 1), new Color(1, 0, 0, 1) };
		game.levelDataFile = new TextAsset(levelData);
		game.wordList = new TextAsset(words);
		game.bonusWordList = new TextAsset(bonusWords);

		game.letterBubblePrefab = Prefab("LetterBubble", go => {
			var bubble = Add<LetterBubbleScript>(go);
			bubble.letterAudioSource = Add<AudioSource>(go);
			bubble.letterAudioSource2 = Add<AudioSource>(go);
			bubble.letter = Child(go, "letter");
			bubble.bubble = Child(go, "bubble");
			bubble.letterValue = Child(go, "letterValue");
			bubble.multiplierValueObject = Child(go, "multiplierValueObject");
			bubble.bubbleBack = Child(go, "bubbleBack");
			bubble.fingerOverLetter = Child(go, "fingerOverLetter");
			bubble.starSpawn = Child(go, "starSpawn", false);
			Add<ParticleEmitter>(bubble.starSpawn);
			Add<ParticleRenderer>(bubble.starSpawn);
			bubble.letterMaterials = Enumerable.Range(0, 26).Select(i => new Material(((char)('a' + i)).ToString())).ToArray();
			bubble.numberMaterials = Enumerable.Range(0, 11).Select(i => new Material(i.ToString())).ToArray();
			bubble.spawnEffectPrefab = Effect("spawnEffect");
			bubble.badSpawnEffectPrefab = Effect("badSpawnEffect");
			bubble.spawnUsedPrefab = Effect("spawnUsed");
			bubble.badSpawnUsedPrefab = Effect("badSpawnUsed");
		});
		game.gameOverObject = Prefab("GameOver", go => Add<GameOverObject>(go));
		game.gameStartObject = Prefab("GameStart", go => Add<GameStartObject>(go).startSpawn = Add<AudioSource>(go));
		game.bubbleBurstPrefab = Effect("bubbleBurst");

		var hudObject = new GameObject("HUD");
		hud = Add<HUDScript>(hudObject);
		hud.gameManager = manager;
		// Five sizes, each with fonts named like font10 and bold10.
		hud.fonts = new[] { 10, 12, 16, 28, 40 }.Select(size => new FontData { normalFont = new Font { name = "font" + size }, boldFont = new Font { name = "bold" + size }, pointSize = size }).ToArray();
		hud.hudFrame = new Rect(0, 0, 1, 0.15f);
		hud.barFrame = new Rect(0.01f, 0.2f, 0.04f, 0.55f);
		hud.penaltyBarFrame = new Rect(0.95f, 0.2f, 0.04f, 0.55f);
		hud.scoreRect = new Rect(0.02f, 0.005f, 0.45f, 0.045f);
		hud.currentWordRect = new Rect(0.02f, 0.05f, 0.45f, 0.045f);
		hud.pointsRect = new Rect(0.5f, 0.05f, 0.3f, 0.045f);
		hud.bonusWordRect = new Rect(0.02f, 0.095f, 0.6f, 0.045f);
		hud.shuffleButtonRect = new Rect(0.68f, 0f, 0.15f, 0.09f);
		hud.pauseButtonRect = new Rect(0.84f, 0f, 0.15f, 0.09f);
		hud.levelCompletePopup = new Rect(0.1f, 0.2f, 0.8f, 0.1f);
		game.HUDObject = hudObject;

		var levelSelect = new GameObject("LevelSelect");
		Add<LevelSelectScript>(levelSelect).gameManager = manager;
		hud.levelSelect = levelSelect;

		var extrasObject = new GameObject("Extras");
		var extras = Add<ExtrasScript>(extrasObject);
		extras.gameManager = manager;
		extras.GameHUD = hudObject;
		extras.menuBackColor = new Color(0.3f, 0.3f, 0.5f, 1f);
		extras.instructionStrings1 = new[] {
			"Complete a level to unlock the levels beside it.",
			"Each level has three stars: complete it, beat its target score, and collect its bonus word.",
			"Three stars on all nine levels open the Bonus Level.",
			"Next Set moves on to the next set of levels once that set is unlocked." };
		extras.instructionStrings2 = new[] {
			"Drag a bubble onto another to swap them. A swap costs points from your next word; a longer swap costs more.",
			"Four or more letters in a row on a trail that spell a word, either way round, light up: tap to collect them.",
			"Each word fills the bar; a full bar completes the level.",
			"If a trail fills to its end, the level is lost." };
		extras.instructionStrings3 = new[] {
			"Each word turns a bubble gold, with a number that grows with every word, more for long ones: a word through it scores that many times over.",
			"A spawner bubble keeps adding letters to its trail until you collect it in a word.",
			"Tap the start of a trail to add a letter to it.",
			"Shuffle gives every trail new letters, and a few more. The level's bonus word scores big and wins a star." };
		extras.instructionString4 = new[] {
			"Classic Mode: the trails speed up as you play.",
			"Puzzle Mode (one star on the level): the trails stand still, and a swap adds letters to its trail instead of costing points.",
			"Continous Challenge (two stars): a full bar empties and the level goes on.",
			"Expert Challenge (three stars): words need five letters or more, and score double." };
		extras.creditStrings = new[] { "Created by", "Zalvitix Dog" };
		extras.purchaseNotSupportedText = "In-app purchases can't be made on this device, so level sets and advert removal can't be bought here.";

		var cameraObject = new GameObject("Main Camera");
		cameraObject.transform.position = new Vector3(0, 5, 0);
		// ToGUI projects through Camera.main, so this camera must be the one assigned to it.
		Camera.main = Add<Camera>(cameraObject);
		Add<cameraScript>(cameraObject);

		var editor = Add<LevelEditor>(new GameObject("LevelEditor"));
		editor.gameManager = manager;
		editor.camera = cameraObject;

		game.gameBoard = new GameObject("GameBoard");
		Add<MeshFilter>(game.gameBoard);
		Add<Renderer>(game.gameBoard).material = new Material("board");
		Add<GameBoardScript>(game.gameBoard);

		game.tutorialManager = new GameObject("Tutorials");
		// Named Tutorial0 to Tutorial5. Show strips the 8-character prefix to print just the
		// number.
		tutorials = Enumerable.Range(0, 6).Select(i => new GameObject("Tutorial" + i)).ToArray();
		Add<tutorialManager>(game.tutorialManager).tutorials = tutorials;

		game.lightShaftController = new GameObject("lightShafts");
		var shafts = Add<lightShaftControl>(game.lightShaftController);
		shafts.numberShafts = 3;
		shafts.lightShaftPrefab = Prefab("lightShaft", go => {
			Add<MeshFilter>(go);
			Add<lightShaft>(go);
		});

		game.mobclixBanner = new GameObject("MobclixBanner");
		banner = Add<MobclixAndroidAdapter>(game.mobclixBanner);
		game.motes = new GameObject("Motes");

		var listener = Add<IABAndroidEventListener>(new GameObject("IABAndroidEventListener"));
		listener.extrasObject = extrasObject;
		listener.gameManagerObject = manager;
	}

	void Frame(bool button = false, float wheel = 0, KeyCode[] keys = null, string typed = "")
	{
		// Always sends the last mouse position. Null keys become an empty array.
		PlayerLoop.Frame(mouse.x, mouse.y, button, wheel, keys ?? new KeyCode[0], typed);
	}

	// Runs one command of the player's input; show prints the screen to output.
	public void Run(string line, TextWriter output)
	{
		// Words are split on single spaces with empties dropped. n holds the arguments as floats,
		// with NaN for anything unparsable. numbers is true only if all of them parsed, which
		// includes the case where there are none. A command whose guard fails falls through to the
		// unknown-command line.
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		float[] n = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : float.NaN).ToArray();
		bool numbers = n.All(v => !float.IsNaN(v));
		switch (words[0]) {
			case "wait" when n.Length == 1 && numbers:
				// Fractional counts round up: wait 2.5 runs 3 frames, and zero or a negative count
				// runs none.
				for (int i = 0; i < n[0]; i++) Frame();
				return;
			case "click" when n.Length == 2 && numbers:
				mouse = new Vector2(n[0], n[1]);
				// Press on one frame, release on the next, at the same point.
				Frame(true);
				Frame();
				return;
			case "drag" when n.Length == 4 && numbers:
				mouse = new Vector2(n[0], n[1]);
				Frame(true);
				// Five held frames step evenly to the end point, e.g. drag 0 0 100 50 passes
				// (20,10), (40,20) ... (100,50). The release frame stays at the end.
				for (int i = 1; i <= 5; i++) {
					mouse = new Vector2(n[0] + (n[2] - n[0]) * i / 5, n[1] + (n[3] - n[1]) * i / 5);
					Frame(true);
				}
				Frame();
				return;
			case "scroll" when n.Length == 3 && numbers:
				mouse = new Vector2(n[0], n[1]);
				Frame(false, n[2]);
				return;
			// Enum.TryParse is case-sensitive here and also accepts a numeric KeyCode value.
			case "key" when words.Length == 2 && Enum.TryParse(words[1], out KeyCode key):
				Frame(false, 0, new[] { key });
				return;
			case "type" when words.Length > 1:
				// Everything after "type " is sent, including any further spaces: "type  ab" sends
				// " ab".
				Frame(false, 0, null, line.Trim().Substring(5));
				return;
			case "show" when words.Length == 1:
				output.Write(Show());
				return;
		}
		output.WriteLine("unknown command: " + line.Trim());
	}

	public struct Bubble
	{
		public char letter;
		public float x, y;
		public LetterBubbleScript script;
	}

	static Vector2 ToGUI(Vector3 world)
	{
		Vector3 s = Camera.main.WorldToScreenPoint(world);
		// Screen points count y from the bottom and GUI rects from the top, so y is flipped: a
		// point at 100 becomes 380 on the 480 screen. Math.Round rounds halves to even, so 2.5
		// gives 2.
		return new Vector2((float)Math.Round(s.x), (float)Math.Round(Screen.height - s.y));
	}

	// The letter bubbles shown on the board.
	public List<Bubble> Bubbles()
	{
		var list = new List<Bubble>();
		foreach (GameObject go in PlayerLoop.Objects) {
			var b = go.GetComponent<LetterBubbleScript>();
			// A bubble counts only while both its letter and value renderers are enabled.
			if (b == null || !b.letter.renderer.enabled || !b.letterValue.renderer.enabled) continue;
			Vector2 p = ToGUI(go.transform.position);
			list.Add(new Bubble { letter = b.letterChar, x = p.x, y = p.y, script = b });
		}
		return list;
	}

	// The start of each trail, where a tap adds a bubble.
	public List<Vector2> TrailStarts()
	{
		return PlayerLoop.Objects.Where(go => go.GetComponent<GameStartObject>() != null).Select(go => ToGUI(go.transform.position)).ToList();
	}

	public string Show()
	{
		var s = new StringWriter();
		foreach (GUIRecord r in GUI.drawn) {
			// One line per GUI record: kind, quoted text and rounded rect, then its value if it
			// has one, and "disabled" if it was drawn with GUI disabled.
			s.Write(r.kind + " \"" + r.text + "\" [" + string.Join(" ", new[] { r.rect.x, r.rect.y, r.rect.width, r.rect.height }.Select(v => Math.Round(v))) + "]");
			if (r.value != null) s.Write(" " + r.value);
			s.WriteLine(r.enabled ? "" : " disabled");
		}
		foreach (Bubble b in Bubbles()) {
			s.Write("bubble " + b.letter + " " + b.x + " " + b.y);
			if (b.script.selected) s.Write(" selected");
			if (b.script.inWord) s.Write(" in word");
			if (b.script.tokenType == TokenType.BONUS1) s.Write(" bonus x" + b.script.multiplierValue);
			if (b.script.tokenType == TokenType.SPAWNER) s.Write(" spawner");
			s.WriteLine();
		}
		foreach (Vector2 p in TrailStarts()) s.WriteLine("trail start " + p.x + " " + p.y);
		foreach (GameObject t in tutorials.Where(t => t.active)) s.WriteLine("tutorial " + t.name.Substring(8));
		s.WriteLine("meshes drawn: " + Graphics.drawn.Count);
		s.WriteLine("ad banner: " + (banner.bannerShown ? "shown" : "hidden"));
		if (Application.openedURL != null) s.WriteLine("opened: " + Application.openedURL);
		return s.ToString();
	}
}
