/*
 * Runs a word game in which letter bubbles slide along one or more paths, and the player drags
 * letters to swap or insert them so that runs of adjacent letters spell dictionary words. Start
 * loads levels, saved data and the dictionaries, then builds the first level through setUpLevel.
 * Each frame, Update drives music, menu transitions and, in game mode, the trail movement,
 * new-letter spawning, pointer input and word detection. Three parallel per-path lists hold the
 * letters' objects, scripts and characters, and every method that changes one list changes the
 * other two at the same indexes. Collecting a word fills the HUD bar; the level is won when the
 * bar fills, and lost when a trail stays full past a timer.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class Gamecontroller : MonoBehaviour {
	
	/// <summary>
	/// setUpLevel writes this single value, 0, into persistentData.insertMode, so code comparing
	/// insertMode with 1 takes its other branch until something else changes that value.
	/// </summary>
	public enum InsertMode {What_Letters_PlayerHas_From_Dictionary};
	
	/// <summary>
	/// Spawner token deltas. The row is the collected word's length minus 4, clamped to 0..6; the
	/// column is the level index minus 4, clamped to 0..5. Long words on early levels add tokens;
	/// short words on later levels remove them.
	/// </summary>
	private int[][] spawnTokenChance = new int[][]
						{new int[]{ 0,-1,-1,-1,-2,-2},
						new int[]{ 0,1,1,-1,-1,-1},
						new int[]{ 0,2,2,1,1,0},
						new int[]{ 0,3,3,2,2,1},
						new int[]{ 0,4,4,3,3,2},
						new int[]{ 0,5,5,4,4,3},
						new int[]{ 0,6,6,5,5,4}};

	/// <summary>
	/// Filled by createBonusWordList; chooseBonusWord picks from it once a level's own bonus word
	/// has been won.
	/// </summary>
	public List <string> bonusWords = new List <string>();

	public bool testingMode = false;
	public int SetUpLevelIDX = 0;
	public LevelClass currentLevel;
	public Material trailMaterial;
	public Material trailMaterialAlpha;
	public Vector3 trailCentre;
	public TextAsset wordList;
	public TextAsset bonusWordList;
	public Levels levels;
	public GameObject letterBubblePrefab;
	/// <summary>
	/// Alphabet size. Letter indexes 0..25 stand for 'a'..'z' throughout, and the vowel and
	/// consonant arrays below split those 26 into 5 and 21.
	/// </summary>
	private const int maximumLetters = 26;
	/// <summary>
	/// World-space length of one letter slot. Dividing it by a path's length gives the fraction of
	/// that path a letter covers.
	/// </summary>
	private float originaLetterSize = 0.093f;
	/*These lists hold all scripts and game objects that are alive on all the levels*/
	private List <GameObject>[] allLetterTrails;
	/// <summary>
	/// Kept index-aligned with allLetterTrails and allLetterTrailChars; each insert, removal, swap
	/// and shuffle edits all three at the same positions.
	/// </summary>
	private List <LetterBubbleScript>[] allLetterTrailScripts;
	/*This one holds the characters*/
	private List <char>[] allLetterTrailChars;
	/// <summary>
	/// A single clock used only to place freshly spawned letters. Per-path spacing comes from
	/// trailtimers instead.
	/// </summary>
	private float trailtimer;
	/// <summary>
	/// Per-path scroll offsets in path-fraction units. The offset modulo a path's slot size shifts
	/// every letter on that path forward, and each time it wraps, a new letter spawns.
	/// </summary>
	private float[] trailtimers;
	public GameObject trailLetterContainer;
	/// <summary>
	/// Slot size per path as a fraction of the path, 0.093 divided by pathLength. For example, a
	/// path 2.79 long gives 0.0333, about 30 slots.
	/// </summary>
	private float[] letterSizeArray;
	public GameObject selectedLetter = null;
	private LetterBubbleScript selectedLetterScript;
	/// <summary>
	/// Dictionary lookup used by checkForWord and getLetterwordFound; createDictionary fills it
	/// from wordList split on newlines.
	/// </summary>
	private HashSet <string> wordSet = new HashSet <string>();
	private float gameSpeed;
	public float removeWordTimer = 0f;
	public float removeWordSeed = 3f;
	public float baseGameSpeed = 0.005f;
	public int consonantCountTotal = 0;
	public int[] compensatedCharCount;
	public int charCountTotal = 0;
	public int vowelCountTotal = 0;
	/// <summary>
	/// Added to every letter's base count in createDictionary. This keeps every count at least this
	/// value, so charCounts never divides by zero in removeWordCheck and even rare letters keep
	/// some chance.
	/// </summary>
	public int letterDifficulty = 10;
	public int[] letterValue = new int[maximumLetters];
	/// <summary>
	/// Base letter weights, indexed 0..25. createDictionary adds letterDifficulty to each, which
	/// also makes them the divisor for the HUD bar gain of a collected letter.
	/// </summary>
	public int[] charCounts = new int[maximumLetters];
	/// <summary>
	/// Maps a letter index to its position inside the vowel or the consonant arrays. For example,
	/// 'e' maps to 1 among vowels and 'f' to 3 among consonants, after b, c and d.
	/// </summary>
	public int[] vc2LetMap = new int[maximumLetters];
	/// <summary>
	/// Reverse of vc2LetMap for the five vowels; c2LetMap below does the same for the 21
	/// consonants.
	/// </summary>
	public int[] v2LetMap = new int[5];
	public int[] c2LetMap = new int[21];
	public int[] vowelCounts = new int[5];
	public int[] consonantCounts = new int[21];
	public int[] compensatedVowelCounts = new int[5];
	public int[] compensatedConsonantCounts = new int[21];
	public Vector3 playerLetterStartPosition;
	public GameObject HUDObject;
	private HUDScript hudScript;
	private GameObject playerLetterObject;
	public string wordFound;
	public List <GameObject> wordFoundO = new List <GameObject>();
	private int numberTrails; 
	private int spawnCount;	
	public int startLetterCount = 20;
	/// <summary>
	/// Per-path queue of letters still to spawn. Update releases at most one per path every 0.25 s,
	/// and puzzle-mode swap penalties add to it.
	/// </summary>
	private int[] spawnLetterCount;
	private float spawnLetterTimer = 0;
	public PersistentData persistentData;
	private UnityEngine.Random randomLetter = new UnityEngine.Random();
	public bool levelComplete = false;
	public bool levelLost = false;
	public bool gamePaused = false;
	/// <summary>
	/// Inclusive start and exclusive end of the current best word on trail wordPathIndex; -1 means
	/// no collectable word.
	/// </summary>
	private int wordStartIDX = -1;
	private int wordEndIDX = -1;
	private int pathIndex;
	public int multiplierWordLengthThreshold = 4;
	public float baseLetterBarFillRate = 2f;
	private List <GameObject> wordTrail;
	private int wordPathIndex;	
	public float levelLetterBarFillRate;
	public int bonusWordLetterValue = 500;
	public string bonusWord;
	public string bonusWordStore;
	public float letterSize = 1f;
	/// <summary>
	/// Set whenever letters are added or moved. Update runs checkForWord only once this flag and
	/// trailSettled are both true, so words are read after letters stop moving.
	/// </summary>
	private bool check4WordWhenSettled;
	private bool trailSettled = false;
	private Vector2 oldScreenSize = new Vector2();
	public TextAsset levelDataFile;
	
	public MenuMode menuMode;
	private MenuMode oldMenuMode;
	public bool levelEditorMode = false;
	public int levelButtonsAcross = 3;
	public int levelButtonsDown = 3;
	public GameObject gameOverObject;
	private Vector3[] gameOverPositions;
	public GameObject[] gameOverObjects;
	public GameObject gameStartObject;
	private Vector3[] gameStartPositions;
	public GameObject[] gameStartObjects;
	/// <summary>
	/// Path and index of the held letter. spawnLetter and checkForSpawners adjust
	/// selectedLetterIndex so it keeps pointing at the same object after insertions.
	/// </summary>
	private int selectedpathIndex = 0;
	private int selectedLetterIndex;
	public GameObject gameBoard;
	private cameraScript cameraControl;
	private GameObject mouseOverLetter = null;
	public Material mouseOverMaterial;
	public Color[] penaltyCostColors;
	public float levelOverTimerSeed = 5;
	/// <summary>
	/// Seconds a trail may stay full before the level is lost. updateLettertrails resets it to
	/// levelOverTimerSeed whenever no trail is full.
	/// </summary>
	private float levelOverTimer;
	public bool trailFullWarning = false;
	public int tutorialActive = -1;
	public GameObject tutorialManager;
	public float levelStartTime;
	private float levelTimer;
	private int bestWordValue;
	/// <summary>
	/// Grows with long collected words and is passed to the gold token that randomPickMultiplier
	/// creates; words shorter than the threshold reset it to 1.
	/// </summary>
	public int accumulator = 1;
	public float lineWidth = 0.02f;
	public float trailWarp = 0.05f;
	public float warpSpeed = 2f;
	public string bestWord = string.Empty;
	public List <GameObject> bestWordO = new List<GameObject>();
	public bool clearPersistentData = true;
	public float maxSwapDistance = 0.75f;
	public GameObject bubbleBurstPrefab;
	public ColorSetStruct[] colorSet;
	public ColorSetStruct currentColorSet;
	public float spawnTokenStartValue = 4;
	public float spawnerTokenCount;
	public bool wordCollected = false;
	public int difficultyLevel = 1;
	private string flurryLevelEventName = string.Empty;
	
	public AudioClip menuMusic;
	public AudioClip gameMusic;
	private AudioClip nextMusic;
	public AudioSource audioSource;
	public AudioSource menuAudioSource;
	public AudioSource gameAudioSource;
	public AudioSource randomSounds;
	public AudioSource randomSound2;
	public AudioClip wordFoundSound;
	public AudioClip wordCollectedSound;
	public AudioClip comboSound;
	
	public Color trailColor;
	public float wordCollectedCosmeticCount = 0f;
	/// <summary>
	/// Combo factor applied in getWordValue. It starts at 1, rises by one per collected word, and
	/// drops back to 1 on any swap or insert, so chained collections without a move score higher.
	/// </summary>
	public float consecutiveWordBonus = 1f;
	public float bonusDisplayCountSeed = 2f;
	public float comboDisplayCountSeed = 2f;
	public float comboDisplayCount;
	public float bonusDisplayCount;
	private float maxTrailPosition;
	/// <summary>
	/// Multiplies trail speed in Update. In modes other than Puzzle, Easy and Hard it keeps growing
	/// while trails move.
	/// </summary>
	private float speedMultiplier = 1f;
	
	public int maxWordLength = 9;
	public int levelsInSet = 10;
	
	public GameMode gameMode;
	private bool bonusWonThisLevel;
	private int spawnersLaunchedThisLevel;
	
	public GameObject mobclixBanner;
	public int nextLevelNumber;
	private GameObject oldMouseOver = null;
	private MusicSegment musicSegment = MusicSegment.intro;
	private float timeSinceLoad;
	
	public float shadowX = 0.005f;
	public float shadowY = 0.005f;
	/// <summary>
	/// Score factor that shrinks with each long drag in updatePointsPenalty and returns to 1 after
	/// a word is collected.
	/// </summary>
	public float pointsPenalty = 1f;
	
	private float tutorialVisibleCount = 0f;
	/// <summary>
	/// Consecutive non-vowel and non-consonant picks. getLetterIDX forces the missing kind once a
	/// count exceeds maxNoVowels or maxNoConsonants.
	/// </summary>
	private int noVowelCount = 0;
	private int noConsonantCount = 0;
	public int maxNoVowels = 3;
	public int maxNoConsonants = 3;
	
	private AdvertMode advertMode = AdvertMode.mobClix;
	private LetterBubbleScript adjacentMouseOverLetterScript;
	private int adjacentMouseOverindex;
	private Mesh selectingLine;
	
	public GamePlayDataManager gamePlayDataManager;
	
	public GameObject motes;
	public bool deluxeVersion;
	public GameObject lightShaftController;
	public int continousLevel = 1;
	
	private MobclixAndroidAdapter bannerObjectScript;
	public bool AmazonVersion = true;
	
	public void resetGame(){
		persistentData.doClearPersistentData();
		menuMode = MenuMode.Tester_Details;
	}
	
	public void startGame(){
		menuMode = MenuMode.LevelSelect;
	}
	
	/// <summary>
	/// Hard mode rejects four-letter words; the scan in checkForWord still builds three-letter
	/// candidates, but this floor filters them.
	/// </summary>
	int getMinWordLength(){
		if (gameMode == GameMode.Hard) return 5;
		return 4;
	}
	
	/// <summary>
	/// Picks a render detail tier from the longer screen side. For example, 1280x720 gives 0 (full
	/// detail), 800x480 gives 1, and 640x480 gives 2, which setUpRenderDetailLevel treats as low.
	/// </summary>
	public int getStartingDetailLevel(){
		int maxwidth;
		maxwidth = (Screen.height > Screen.width) ? Screen.height : Screen.width;
		
		if(maxwidth >900) return 0;
		if(maxwidth >=700) return 1;
		return 2;
	}
	
	public void toggleLetterVisible(){
		trailLetterContainer.BroadcastMessage("toggleLetterVisible");
	}
	
	public void toggleLetterVisibleOn(){
		trailLetterContainer.BroadcastMessage("toggleLetterVisibleOn");
	}
	
	/// <summary>
	/// Destroys the letter objects of the current level. It walks currentLevel's paths against
	/// allLetterTrails, so it must run before either is replaced for a new level; the length check
	/// guards a level with more paths than the lists hold.
	/// </summary>
	public void clearTrails(){
		if (currentLevel != null ){
			int pathIndex = 0;
			foreach (PathClass thisPath in currentLevel.pathTypes)
			{
				if (pathIndex < allLetterTrails.Length){	
					foreach (GameObject go in allLetterTrails[pathIndex]){
						Destroy (go);
					}
				}			  		
				pathIndex ++;	
			}
		}
	}
	
	/// <summary>
	/// Pausing here stops trail movement and input in Update until clearTutorial runs.
	/// tutorialVisibleCount keeps a key press from dismissing the tutorial during its first second.
	/// </summary>
	public void setTutorial(int tutIndex){
		gamePaused = true;
		tutorialActive = tutIndex;
		tutorialManager.GetComponent<tutorialManager> ().showTutorial (tutIndex);
		tutorialVisibleCount = 1f;
	}
	
	public void clearTutorial(){
		gamePaused = false;
		tutorialActive = -1;
		tutorialManager.GetComponent<tutorialManager> ().showTutorial (-1);
	}
	
	/// <summary>
	/// Advances the saved tutorial step only when a tutorial was actually showing, so repeated
	/// calls do not skip steps.
	/// </summary>
	void clearAndIncrementTutorial(){
		if (tutorialActive != -1) {
			clearTutorial ();
			persistentData.nextTutorialIndex ++;
		}
	}
	
	/// <summary>
	/// Rebuilds all state for the level at persistentData.currentLevelIDX. The old markers and
	/// letters are destroyed first, while the old level is still referenced, then the per-path
	/// arrays are sized to the new path count before any letter spawns. Colours cycle through
	/// colorSet by the level number from levelOrder.
	/// </summary>
	public void setUpLevel(){
		clearOldLevelData();
		clearTrails();
		clearTutorial();
		
		spawnCount = 0;
		int thisLevel = levels.levelOrder[persistentData.currentLevelIDX];
		currentLevel = levels.levelList [thisLevel];
		currentColorSet = colorSet[thisLevel % colorSet.Length];
		gameBoard.GetComponent<GameBoardScript>().setColor(currentColorSet.boardColor);
		currentLevel.buildLevelData(lineWidth);
		
		trailMaterialAlpha.color = currentColorSet.trailColor;
		
		
		// All per-path arrays must have pathTypes.Length entries; later loops index them by path
		// without further bounds checks.
		allLetterTrails = new List <GameObject>[currentLevel.pathTypes.Length];
		allLetterTrailScripts = new List <LetterBubbleScript>[currentLevel.pathTypes.Length];	
		allLetterTrailChars = new List <char>[currentLevel.pathTypes.Length];	
		
		int loopindex = 0;
		letterSizeArray = new float[currentLevel.pathTypes.Length];
		trailtimers = new float[currentLevel.pathTypes.Length];
		foreach (PathClass thisPath in currentLevel.pathTypes)
		{
			allLetterTrails[loopindex] = new List <GameObject>();	
			allLetterTrailScripts[loopindex] = new List <LetterBubbleScript>();	
			allLetterTrailChars[loopindex] = new List <char>();	
			letterSizeArray[loopindex] = originaLetterSize/thisPath.pathLength;
			// Staggers each path's starting offset by a share of one slot. For example, with 2
			// paths the second starts half a slot ahead, so the paths do not spawn letters on the
			// same frame.
			trailtimers [loopindex] = (originaLetterSize /  thisPath.pathLength) * ((float) loopindex / (float) currentLevel.pathTypes.Length) ;
		 	loopindex++;	
		}	
		
		trailtimer = 0;
		selectedLetter = null;
		hudScript.barLevel = 0;
		hudScript.cosmeticBarLevel = 0;
		hudScript.cosmeticPenaltyBarLevel = 1;
		spawnLetterCount = new int[currentLevel.pathTypes.Length];
		spawnLetterTimer = 0;
	
		numberTrails = currentLevel.pathTypes.Length;
		gameOverPositions = new Vector3[currentLevel.pathTypes.Length];
		gameOverObjects = new GameObject[currentLevel.pathTypes.Length];
	
		gameStartPositions = new Vector3[currentLevel.pathTypes.Length];
		gameStartObjects = new GameObject[currentLevel.pathTypes.Length];
		loopindex = 0;
		while (loopindex < numberTrails)
		{
			if (gameMode == GameMode.Puzzle){
				// Initial fill covers about a third of the slots in Puzzle and about 1/3.5
				// otherwise. For example, 30 slots give 10 letters in Puzzle and 8 in other modes.
				startLetterCount = (int) ( currentLevel.pathTypes[loopindex].pathLength / originaLetterSize / 3f);
			}else{
				startLetterCount = (int) ( currentLevel.pathTypes[loopindex].pathLength / originaLetterSize / 3.5f);
			}
			for (int j=0; j< startLetterCount ; j++)
			{
				// The game start markers are not created yet at this point, so spawnLetter finds
				// null entries and skips their spawn effect.
				spawnLetter (getLetterIDX (), loopindex, letterSize);
			}
			loopindex ++;
			
		}
		
		levelComplete = false;
		gamePaused = false;
		levelLost = false;
		chooseBonusWord();
		persistentData.score = 0 ;
		setStartAndEndIcons();
		levelOverTimer = levelOverTimerSeed;
		trailFullWarning = false;

		
		float[] speedMult = new float[]{0.7f, 1f, 1.5f, 2f};
		
		// difficultyLevel indexes speedMult and so must be 0..3. For example, difficulty 1 at
		// level index 10 with 2 paths gives 0.005 × 1 × 1.2 / 2 = 0.003 per second.
		gameSpeed = baseGameSpeed * speedMult [difficultyLevel] * (1f + persistentData.currentLevelIDX * 0.02f); 
		gameSpeed = gameSpeed / currentLevel.pathTypes.Length;
		
		// Later levels fill the HUD bar more slowly. For example, index 10 gives 2 / 1.5 ≈ 1.33.
		levelLetterBarFillRate = baseLetterBarFillRate /  (1 + persistentData.currentLevelIDX * 0.05f);
		
		
		
		levelStartTime = Time.time;
		levelTimer = 0;
		
		wordFound = null;
		accumulator = 1;
		bestWord = string.Empty;
		bestWordO = new List <GameObject>();
		bestWordValue = 0;
		
		spawnerTokenCount = spawnTokenStartValue;
		wordCollected = false;
		
		bonusWonThisLevel= false;
		spawnersLaunchedThisLevel = 0;
		
		consecutiveWordBonus = 1f;
		speedMultiplier = 1f;
		
		bonusWordStore = bonusWord;
		oldMouseOver = null;
		
		musicSegment = MusicSegment.intro;
		timeSinceLoad = 0;
		
		pointsPenalty = 1f;
		
		selectedpathIndex = 0;
		persistentData.insertMode = (int)InsertMode.What_Letters_PlayerHas_From_Dictionary;
		continousLevel=1;
	}
	
	public void startLevel( ){
		
		persistentData.currentLevelIDX = nextLevelNumber;	
		setUpLevel();
		menuMode = MenuMode.Game;	
	}
	
	public void startExtraLevel(){
		
	}
	
	public void startChallengeMode(){
		
	}
	
	/// <summary>
	/// Places an end marker at each path's last node and a start marker at its first, both turned
	/// by yaw to follow the end segment. Each path needs at least two nodes; any markers already
	/// there are destroyed first.
	/// </summary>
	public void setStartAndEndIcons(){
		int numpath = currentLevel.pathTypes.Length;
		
		for (int pathControl = 0; pathControl < numpath; pathControl++){
			DestroyImmediate(gameOverObjects[pathControl]);
			DestroyImmediate(gameStartObjects[pathControl]);
			
			int endPointIndex = currentLevel.pathTypes[pathControl].nodeList3.Length -1;
			Vector3 ep1 = currentLevel.pathTypes[pathControl].nodeList3[endPointIndex];
			Vector3 ep2 = currentLevel.pathTypes[pathControl].nodeList3[endPointIndex - 1];
			Vector3 delta = ep1 - ep2;
			// Atan2 of x over z gives the heading about the Y axis, measured from +Z, which is the
			// convention Unity's euler Y rotation uses.
			float angle = Mathf.Atan2(delta.x, delta.z);
			ep1 += trailCentre;
			ep1.y = 0f;
			gameOverPositions[pathControl] = ep1;
			
			gameOverObjects[pathControl] = (GameObject) Instantiate (gameOverObject,
				gameOverPositions[pathControl], new Quaternion());
			
			Vector3 localEuler = gameOverObjects[pathControl].transform.eulerAngles;
			localEuler.y = angle * Mathf.Rad2Deg;
			gameOverObjects[pathControl].transform.eulerAngles = localEuler;
			
			//START POINT
			
			Vector3 sp1 = currentLevel.pathTypes[pathControl].nodeList3[0];
			Vector3 sp2 = currentLevel.pathTypes[pathControl].nodeList3[1];
			// Subtracting the second node from the first points the start marker away from the
			// trail, outward along the first segment.
			delta = sp1 - sp2;
			float angleStart = Mathf.Atan2(delta.x, delta.z);
			sp1 += trailCentre;
			sp1.y = 0.15f;
			gameStartPositions[pathControl] = sp1;
			
			gameStartObjects[pathControl] = (GameObject) Instantiate (gameStartObject,
				gameStartPositions[pathControl], new Quaternion());
			
			localEuler = gameStartObjects[pathControl].transform.eulerAngles;
			localEuler.y = angleStart * Mathf.Rad2Deg;
			gameStartObjects[pathControl].transform.eulerAngles = localEuler;
		}
	}
	
	public void saveTestingDataGoToGame(){
		menuMode = MenuMode.splashScreen;
	}
		
	void startFlurrySession(){
		
	}
	
	void endFlurrySession(){
		
	}
	
	public void logLevelQuitEvent(){
		
	}
	
	/// <summary>
	/// Setup order matters here: levels must exist before PersistentData, which takes the level
	/// count. hudScript must be fetched before SetUpGame writes its bar fields. createDictionary
	/// must fill the letter counts and word set before the first letters spawn.
	/// </summary>
	void Start () {
		bannerObjectScript = mobclixBanner.GetComponent<MobclixAndroidAdapter>();
		if (bannerObjectScript && deluxeVersion){
			bannerObjectScript.hideBanner(true);
		}
		
		Debug.Log("Start Called");
		
		lightShaftController.GetComponent<lightShaftControl>().createLightShafts();
		
		if (menuMode == MenuMode.splashScreen){
			if (testingMode){
				menuMode = MenuMode.Tester_Details;
			}else{
				menuMode = MenuMode.splashScreen;

			}
		
		}
		
		if (menuMode == MenuMode.Tester_Details){
			clearPersistentData = true;
		}
		

		AndroidBillingSupported = false;

			
		setUpAndroidMarket();
		
		cameraControl = Camera.mainCamera.GetComponent<cameraScript>();
		levels = new Levels(levelDataFile);
		persistentData = new PersistentData(levels.levelList.Length, this);
		
		if (!persistentData.advertsVisible || deluxeVersion){
			advertMode = AdvertMode.None;
		}
		
		hudScript = HUDObject.GetComponent <HUDScript>();
	
		createDictionary ();	
		SetUpGame ();	
		setUpRenderDetailLevel();
		
		startFlurrySession();
	}
	
	void OnDestroy(){
		Debug.Log("calling to end flurry session");
		endFlurrySession();
	}
	
	void OnApplicationFocus(bool focus){
		Debug.Log("focus " + focus.ToString() );
		if (!focus){
			endFlurrySession();
		}else{
			startFlurrySession();
		}
	}
	
	void OnApplicationPause(bool paused){
		timeSinceLoad = 0;
		if(paused){

		}
	}
	
	void OnApplicationQuit(){
		timeSinceLoad = 0;
		endFlurrySession();
	}
	
	private bool AndroidMarketSetup;
	public bool AndroidBillingSupported;
	public void setUpAndroidMarket(){
		
		
		if (!AndroidMarketSetup){
			AndroidMarketSetup = true;
		}
	}
	
	public void setUpRenderDetailLevel(){
		GameObject lightShaftGameObject;
		bool lightShaftState;
		// Detail level 2 switches the light shafts and motes off; levels 0 and 1 switch them on.
		// GameObject.Find needs an active object named lightShafts, or the loop that follows has
		// nothing to iterate.
		if (persistentData.renderDetailLevel == 2){
			lightShaftState = false;
		}else{
			lightShaftState= true;
			
		}
		lightShaftGameObject= GameObject.Find ("lightShafts");
		foreach(Transform childTransform in lightShaftGameObject.transform)
		{
			childTransform.gameObject.active= lightShaftState;
		}
		if (motes){
			motes.active= lightShaftState;
		}
	}
	
	public void SetUpGame( ){
		persistentData.currentLevelIDX = SetUpLevelIDX;
		setUpLevel();
	}
	
	/// <summary>
	/// Uses the level's own bonus word until it has been won, then moves a shared index forward by
	/// 0 to 9 through bonusWords. The index wraps back by a third of the list while it runs past
	/// the end; for example, 305 in a list of 300 becomes 206.
	/// </summary>
	void chooseBonusWord(){
		bonusWord = currentLevel.bonusWord;
		if (persistentData.getBonusWordWon(persistentData.currentLevelIDX)){
			persistentData.bonusWordIndex = persistentData.bonusWordIndex + Random.Range(0, 10);
		
			while (persistentData.bonusWordIndex >= bonusWords.Count){
				persistentData.bonusWordIndex -= (int)(bonusWords.Count * 0.33f);
			}
			bonusWord = bonusWords[persistentData.bonusWordIndex];
		}
	}

	/// <summary>
	/// Besides loading the word set, this splits the 26 weights into vowel and consonant tables
	/// with index maps in both directions. Because it adds letterDifficulty with +=, running it a
	/// second time would add the bonus again.
	/// </summary>
	void createDictionary() {
		char[] delimiter = new char[]{'\n'};
		string[] words = wordList.text.Split(delimiter);
		wordSet = new HashSet <string>(words);
		
		charCountTotal = 0;
		vowelCountTotal = 0;
		consonantCountTotal = 0;
		int vowelIndex = 0;
		int consonantIndex = 0;
		
		for (int i = 0; i < charCounts.Length; i++)
		{
			charCounts[i] += letterDifficulty;
			charCountTotal += charCounts[i];
			
			// isVowel takes a letter offset from 0, not a character, which is why the loop index
			// is cast directly.
			if (isVowel ((char) i)){
				vc2LetMap[i] = vowelIndex;
				v2LetMap[vowelIndex] = i;
				vowelCounts[vowelIndex] = charCounts[i];
				vowelCountTotal += vowelCounts[vowelIndex];
				vowelIndex ++;
			} else {
				vc2LetMap[i] = consonantIndex;
				c2LetMap[consonantIndex] = i;
				consonantCounts[consonantIndex] = charCounts[i];
				consonantCountTotal += consonantCounts[consonantIndex];
				consonantIndex ++;
			}
		}
		
		createBonusWordList();
	}
	
	/// <summary>
	/// Splits on carriage returns and strips the newline left at the start of each piece. The
	/// length test of more than two characters is applied before that strip.
	/// </summary>
	void createBonusWordList(){
		char[] delimiter = new char[]{'\r'};
		char[] delimiter2 = new char[]{'\n'};
		string[] words = bonusWordList.text.Split(delimiter);
		foreach(string thisWord in words){
			if (thisWord.Length > 2){
				bonusWords.Add (thisWord.TrimStart(delimiter2));	
			}
		}
	}
	
	/// <summary>
	/// Scores a run of letter objects. Letter values are summed, then scaled by 20 for each letter
	/// beyond two, so four letters worth 2 each give 8 × 40 = 320. With useMultiplier, gold token
	/// multipliers, the combo factor and Hard doubling follow; a bonus word replaces all of that
	/// with 500 per letter before the drag penalty and Hard's level factor apply.
	/// </summary>
	public int getWordValue (List <GameObject> word, bool useMultiplier){
		int newWordValue = 0;
		int wordMultiplier = 1;
		string thisWord =string.Empty;
		
		foreach (GameObject thisGameObject in word){
			if (thisGameObject != null ){
				LetterBubbleScript	tempScriptPointer = thisGameObject.GetComponent <LetterBubbleScript>();
				int tempLetterIndex = tempScriptPointer.letterChar - 'a';
				thisWord = thisWord + tempScriptPointer.letterChar;
				newWordValue += letterValue[tempLetterIndex];
				wordMultiplier *= tempScriptPointer.multiplierValue;
			}
		}
		// Uses the list's full count, null entries included, while the sum above skips nulls. An
		// empty list yields 0.
		int wordTotalLengthBonus = (word.Count - 2) * 20;
		newWordValue *= wordTotalLengthBonus;
		if (!useMultiplier) return newWordValue;
		
		newWordValue *= wordMultiplier; //apply accumulator multiplier
		newWordValue = (int) (newWordValue * consecutiveWordBonus);
		if (gameMode == GameMode.Hard) {
			newWordValue *= 2; //double points on difficult	
		}
		// Replaces the earlier multipliers rather than adding to them, so a five-letter bonus word
		// scores 2500 before pointsPenalty.
		if (thisWord == bonusWord){
			newWordValue = bonusWordLetterValue * bonusWord.Length;
		}
		
		newWordValue = (int) (newWordValue * pointsPenalty );
		if (gameMode == GameMode.Hard) {
			newWordValue *= continousLevel;
		}
		
		return newWordValue;
		
	}
	
	/// <summary>
	/// Scores a word's letters twice each, adds 1000 for each doubled 'a', then multiplies by
	/// length × 5. For example, with c = 3, a = 1 and t = 1, "cat" gives (6 + 2 + 2) × 3 × 5 = 150.
	/// Characters must be lowercase a–z to index letterValue.
	/// </summary>
	public int getBonusWordDifficulty(string word ){
		int bonusValue = 0;
		char last = 'z';
		
		foreach (char c in word){
			if (last == c && last == 'a') {
				bonusValue += 1000;
			}
			last = c;
			int thisLetterIndex = c - 'a';
			bonusValue += letterValue[thisLetterIndex];
			bonusValue += letterValue[thisLetterIndex];
		}
		return bonusValue * word.Length * 5;
	}
	
	/// <summary>
	/// Creates one bubble on a path at startPosition (a path fraction) and inserts it at
	/// insertPosition, 0 by default, which is the front of the trail. updateLettertrails then
	/// slides it from its start position to its slot.
	/// </summary>
	void spawnLetter (int letterIDX, int trailIDX, float startingScale, float startPosition = 0, int insertPosition = 0){
		
		// Inserting ahead of the held letter shifts its index up by one. checkForSpawners undoes
		// this when its insertion lands after the held letter.
		if (trailIDX == selectedpathIndex){
			selectedLetterIndex ++;
		}
		spawnCount++;
		
		PathClass selectedPath = currentLevel.pathTypes[trailIDX];
		
		GameObject letterObject	= (GameObject) Instantiate (letterBubblePrefab, 
			selectedPath.getNormalizedCoord(trailtimer % letterSizeArray[trailIDX]) + trailCentre, 
			Quaternion.identity);
		Vector3 localScale = new Vector3(letterSize, 1, letterSize);
		letterObject.transform.localScale = localScale;
		if (allLetterTrails.Length == 0){
			allLetterTrails[trailIDX].Add (letterObject);
			allLetterTrailScripts [trailIDX].Add(letterObject.GetComponent <LetterBubbleScript>()); 
			allLetterTrailChars [trailIDX].Add ((char)(letterIDX + 'a'));
		}else{
			allLetterTrails[trailIDX].Insert(insertPosition, letterObject);
			allLetterTrailScripts [trailIDX].Insert(insertPosition, letterObject.GetComponent <LetterBubbleScript>()); 
			allLetterTrailChars [trailIDX].Insert(insertPosition, (char)(letterIDX + 'a'));
		}
		
		// The script's current and target positions start equal, so the letter does not jump
		// before updateLettertrails assigns its slot.
		LetterBubbleScript letterBubbleScript = letterObject.GetComponent <LetterBubbleScript>();
		letterBubbleScript.setUpLetter(letterIDX, TokenType.NORMAL, startingScale, letterValue[letterIDX], letterSize, currentColorSet, this);
		letterBubbleScript.currentPosition = startPosition;
		letterBubbleScript.targetPosition = startPosition;
		
		letterObject.transform.parent = trailLetterContainer.transform;
		
		GameObject goe = gameStartObjects[trailIDX];
		if (goe != null){
			GameStartObject gso = goe.GetComponent <GameStartObject>();
			gso.spawnLetter();
		}
		
		// Any new letter can complete a word, so a scan is requested for when the trail settles.
		check4WordWhenSettled = true;
	}
	
	/// <summary>
	/// Only normal tokens may become gold or spawner tokens. Returning false lets the random
	/// pickers retry on another letter.
	/// </summary>
	bool setLetterAsBonus(GameObject letter){
		LetterBubbleScript lbs = letter.GetComponent <LetterBubbleScript> ();
		
		if (lbs.tokenType != TokenType.NORMAL) {
			return false;	
		}
		
		lbs.setAsGoldToken(accumulator);
		return true;
	}
	
	
	bool setLetterAsSpawner(GameObject letter){
		LetterBubbleScript lbs = letter.GetComponent <LetterBubbleScript> ();
		if (lbs.tokenType != TokenType.NORMAL) {
			return false;	
		}
		lbs.setAsSpawner();
		spawnersLaunchedThisLevel ++;
		return true;
	}
	
	/// <summary>
	/// Makes up to 100 random picks over all trails until one normal letter turns gold; if none is
	/// found in 100 tries, nothing changes.
	/// </summary>
	void randomPickMultiplier(int wordLength){
		
		int maxtries = 100;
		bool succeded = false;
		
		while (maxtries > 0 && !succeded){
			maxtries--;
			int randomTrail = Random.Range(0,allLetterTrails.Length);
			List <GameObject> trailToPick = allLetterTrails[randomTrail];
			int randomLetter = Random.Range(0, trailToPick.Count);
			GameObject randomGameObject = trailToPick[randomLetter];
			succeded = setLetterAsBonus(randomGameObject);
		}
	}
	
	/// <summary>
	/// With leterIndex given, the same index is tried on a random trail each attempt; with -1, the
	/// index is random as well.
	/// </summary>
	void randomPickSpawner( int leterIndex = -1){
		
		int maxtries = 100;
		bool succeded = false;
		
		while (maxtries > 0 && !succeded){
			maxtries--;
			int randomTrail = Random.Range(0,allLetterTrails.Length);
			List <GameObject> trailToPick = allLetterTrails[randomTrail];
			int pickIndex = leterIndex;
			if (pickIndex == -1){
				pickIndex = Random.Range(0, trailToPick.Count);
			}
			GameObject randomGameObject = trailToPick[pickIndex];
			succeded = setLetterAsSpawner(randomGameObject);
		}
		
	}
	
	public void hideAllLetters(){
		int loopindex = 0;
		foreach (PathClass thisPath in currentLevel.pathTypes)
		{
			foreach (GameObject thisGameObject in allLetterTrails[loopindex]){
				thisGameObject.GetComponent <LetterBubbleScript> ().toggleLetterVisibleOff();
			}	
			loopindex++;	
		}
		
	}
	
	/// <summary>
	/// Level-lost animation: every letter advances 0.25 path units per second toward the exit and
	/// hides once past 1.01. Each frame, objects move 15% of the way to their target and snap when
	/// within 0.002.
	/// </summary>
	void runTrails(){
		if (currentLevel != null ){
			
			pathIndex = 0;
			foreach (PathClass thisPath in currentLevel.pathTypes)
			{
				letterSizeArray[pathIndex] = originaLetterSize / thisPath.pathLength;
				
				int letterIndex = 0;
				foreach (GameObject lb in allLetterTrails[pathIndex] ){
				
					LetterBubbleScript letterBubbleScript = lb.GetComponent <LetterBubbleScript>();
					letterBubbleScript.targetPosition += Time.deltaTime * 0.25f;
					if (letterBubbleScript.targetPosition > 1.01f){
						letterBubbleScript.toggleLetterVisibleOff();
					}
					
					Vector3 targetCoord = thisPath.getNormalizedCoord(letterBubbleScript.targetPosition) + trailCentre;
					letterBubbleScript.trailDepth = targetCoord.y;
					// Height rises by 0.01 per index, so later letters draw above earlier ones
					// where paths overlap.
					targetCoord.y = 0.1f + transform.position.y + letterIndex * 0.01f;
					Vector3 newPosition = Vector3.Lerp(lb.transform.position, targetCoord, 0.15f);
					
					if (Vector3.Distance(newPosition, targetCoord) < 0.002f){
						newPosition = targetCoord;
						letterBubbleScript.currentPosition = letterBubbleScript.targetPosition;
					}	
					
					lb.transform.position = newPosition;
					letterIndex++;	
				}
				
				
				pathIndex++;
			}
		}	
		
	}
	
	/// <summary>
	/// Level-won animation: letters move back toward the path start at 0.2 units per second and
	/// hide below -0.01. Unlike runTrails, the path's own height is kept and the index offset is
	/// added to it.
	/// </summary>
	void retractTrails(){
		if (currentLevel != null ){
			
			pathIndex = 0;
			foreach (PathClass thisPath in currentLevel.pathTypes)
			{
				letterSizeArray[pathIndex] = originaLetterSize / thisPath.pathLength;
				
				int letterIndex = 0;
				foreach (GameObject lb in allLetterTrails[pathIndex] ){
					
					LetterBubbleScript letterBubbleScript = lb.GetComponent <LetterBubbleScript>();
					
					
					letterBubbleScript.targetPosition -= Time.deltaTime * 0.2f;
					if (letterBubbleScript.targetPosition < -0.01f){
						letterBubbleScript.toggleLetterVisibleOff();
					}
					Vector3 targetCoord = thisPath.getNormalizedCoord(letterBubbleScript.targetPosition) + trailCentre;
					targetCoord.y += letterIndex * 0.01f;
					Vector3 newPosition = Vector3.Lerp(lb.transform.position, targetCoord, 0.15f);
					
					if (Vector3.Distance(newPosition, targetCoord) < 0.002f){
						newPosition = targetCoord;
						letterBubbleScript.currentPosition = letterBubbleScript.targetPosition;
					}	
					
					lb.transform.position = newPosition;
					letterIndex++;	
				}
				
				
				pathIndex++;
			}
		}	
		
	}
	/// <summary>
	/// Looks for the first letter flagged to spawn, inserts a new letter just after it at its
	/// current position, and returns. At most one spawner fires per frame. The settled and full
	/// flags reset here are recomputed by updateLettertrails, which follows in the same frame.
	/// </summary>
	void checkForSpawners(){
		
		trailSettled = true;
		trailFullWarning = false;
		int loopindex = 0;
		
		if (currentLevel != null ){
			foreach (PathClass thisPath in currentLevel.pathTypes)
			{
				gameOverObjects[loopindex].GetComponent <GameOverObject>().growing = false;
				letterSizeArray[loopindex] = originaLetterSize / thisPath.pathLength;
				int letterIndex = 0;
				foreach (GameObject lb in allLetterTrails[loopindex] ){
					LetterBubbleScript letterBubbleScript = lb.GetComponent <LetterBubbleScript>();
					
					if (letterBubbleScript.spawnALetter){
						
						letterBubbleScript.spawnALetter = false;
						spawnLetter (getLetterIDX(), loopindex, 0, letterBubbleScript.currentPosition, letterIndex +1);
						
						/// tidy up if player has selected a letter that has moved offset by a sapwning letter
						if (letterIndex + 1 >= selectedLetterIndex && selectedpathIndex == loopindex){

							// For example, with letter 3 held and a spawner at index 5, the new
							// letter goes to 6; spawnLetter had raised the held index to 4, and
							// since 6 ≥ 4 it returns to 3.
							selectedLetterIndex--;
						}
						return;
					}	
					letterIndex ++;
				}
				loopindex ++;
			}
		}	
		
	}
	
	/// <summary>
	/// Lays out every trail each frame from its slot index and scroll offset, animates swaps and
	/// slides, and tracks whether anything is still moving. It also runs the full-trail countdown
	/// that ends the level.
	/// </summary>
	void updateLettertrails() {
		
		trailSettled = true;
		trailFullWarning = false;
		int loopindex = 0;
		maxTrailPosition = 0f;
		if (currentLevel != null ){
		
		
			foreach (PathClass thisPath in currentLevel.pathTypes)
			{
				gameOverObjects[loopindex].GetComponent <GameOverObject>().growing = false;
				letterSizeArray[loopindex] = originaLetterSize / thisPath.pathLength;
				int letterIndex = 0;
				foreach (GameObject lb in allLetterTrails[loopindex] ){
					LetterBubbleScript letterBubbleScript = lb.GetComponent <LetterBubbleScript>();
					
					//set target position
					letterBubbleScript.targetPosition = (letterIndex * letterSizeArray[loopindex] + trailtimers[loopindex]  % letterSizeArray[loopindex]) * letterSize;
					// Slot formula: for example, a slot of 0.0333 and an offset of 0.05 give 0.05
					// mod 0.0333 = 0.0167, so letter 5 targets 0.1667 + 0.0167 = 0.1833, scaled by
					// letterSize.
					float localDisp;
					Vector3 targetCoord;
					
					Vector3 newPosition;
					
					
					
					// Swapped letters move in world space, since they may cross between paths;
					// they lerp at 10 × deltaTime and drop the swap flag once within 0.002.
					if (letterBubbleScript.isSwap){
						///swap letters 
						

						targetCoord = thisPath.getNormalizedCoord(letterBubbleScript.targetPosition) + trailCentre;
						targetCoord.y = 0.1f + transform.position.y + letterIndex * 0.01f;
						
						newPosition = Vector3.Lerp(lb.transform.position, targetCoord, Time.deltaTime * 10);
						
						if (Vector3.Distance(newPosition, targetCoord) < 0.002f){
							newPosition = targetCoord;
							letterBubbleScript.isSwap = false;
							letterBubbleScript.currentPosition = letterBubbleScript.targetPosition;
						}	
						
						// The trail counts as settled while a swap is still under 0.1 away, so the
						// word scan can run slightly before a swap lands.
						if (Vector3.Distance(newPosition, targetCoord) > 0.1f){
							trailSettled = false;
						}
						
						lb.transform.position = newPosition;
						
					}else{
						///sliding into position after a pickup
						localDisp = letterBubbleScript.currentPosition - letterBubbleScript.targetPosition;
						// Other letters ease along the path: the gap to the target shrinks by 4 ×
						// deltaTime of itself each frame, and the trail stays unsettled while any
						// gap exceeds 0.01.
						if (Mathf.Abs(localDisp)> 0.01f){
							trailSettled = false;
						}
						
						letterBubbleScript.currentPosition -= localDisp * Time.deltaTime * 4f;
						
						targetCoord = thisPath.getNormalizedCoord(letterBubbleScript.currentPosition) + trailCentre;
						
						letterBubbleScript.trailDepth = targetCoord.y;
						
						targetCoord.y = transform.position.y + (letterIndex +1) * 0.01f;
						
						lb.transform.position = targetCoord;	
						letterBubbleScript.setAlpha(1f);
					}
					
					
					// maxTrailPosition is the furthest target across all paths; animateTrail
					// scales its warp by it.
					if (letterBubbleScript.targetPosition > maxTrailPosition){
						maxTrailPosition = letterBubbleScript.targetPosition;
					}
					// Any letter whose slot reaches the end of its path marks the trail full and
					// grows that path's end marker.
					if (letterBubbleScript.targetPosition >= 1){
						trailFullWarning = true;
						gameOverObjects[loopindex].GetComponent <GameOverObject>().growing = true;
					}
					
					letterIndex ++;
				}
				loopindex ++;
			}
		}	
		if (trailFullWarning){
			levelOverTimer -= Time.deltaTime;
			if (levelOverTimer < 0){
				// Records the score only on the frame the loss begins, since levelLost stays set
				// afterward.
				if (!levelLost){
					persistentData.setLevelCompleteScore();
				}
				
				levelLost = true;
				for (loopindex = 0; loopindex < currentLevel.pathTypes.Length; loopindex++){
					gameOverObjects[loopindex].GetComponent <GameOverObject>().doBurst();
					wordFoundO.Clear ();
				}
			}
		}else{
			levelOverTimer = levelOverTimerSeed;	
		}
		
	}

	/// <summary>
	/// Tests whether placing a letter at the front of any trail would spell a word, forward or
	/// reversed, reading from index 0. For example, 'c' before "at…" matches "cat". getLetterIDX
	/// uses it to avoid spawning free words.
	/// </summary>
	bool getLetterwordFound(int newLetter){
		
		for (int i=0; i< currentLevel.pathTypes.Length; i++)
		{
			List <char> trail = allLetterTrailChars[i];
			string testWord = string.Empty;
			testWord = (char) newLetter + testWord;
			
			int size = trail.Count;
			for (int j = 0; j < size; j++)
			{
				testWord = testWord + trail[j];
				if (wordSet.Contains (testWord)){
					return true;
				}
				if (wordSet.Contains(reverse(testWord))){
					return true;	
				}
			}
			
		}
		return false;
	}
	
	/// <summary>
	/// Replaces every letter with freshly chosen ones. Single-path levels get 3 extra letters and
	/// multi-path levels 1. Each path keeps its spawner count, since the same number of spawners is
	/// placed at random afterward.
	/// </summary>
	public void shuffleTrails(){
		
		int extraLetters;
		if (currentLevel.pathTypes.Length == 1){
			extraLetters = 3;
		}else{
			extraLetters = 1;
		}
		
		
		if (currentLevel != null ){
			
			int trailLetters;
			
			int numberSpawners = 0;
			
			int loopindex = 0;
			foreach (PathClass thisPath in currentLevel.pathTypes)
			{
				trailLetters = allLetterTrails[loopindex].Count;
				
				foreach (GameObject lb in allLetterTrails[loopindex]){
					if (lb.GetComponent <LetterBubbleScript>().tokenType == TokenType.SPAWNER){
						numberSpawners ++;
					}
					// The burst effect is destroyed after 3 seconds; the letter itself is
					// destroyed at once.
					Destroy (Instantiate (bubbleBurstPrefab, lb.transform.position, Quaternion.identity), 3f);
					Destroy (lb);
				}	
 
				allLetterTrails[loopindex] = new List <GameObject>();	
				allLetterTrailScripts[loopindex] = new List <LetterBubbleScript>();	
				allLetterTrailChars[loopindex] = new List <char>();	
				
				// Each spawn inserts at index 0, so positions are assigned from the back. For
				// example, with 10 letters plus 1 extra, the first spawn gets slot 10 and the last
				// gets slot 0 at the front.
				for (int j=0; j<trailLetters + extraLetters; j++)
				{
					
					float localDisp = trailLetters + extraLetters - 1  - j;
					localDisp = (localDisp * letterSizeArray[loopindex] + trailtimers[loopindex]  % letterSizeArray[loopindex]) * letterSize;
					spawnLetter (getLetterIDX(), loopindex, 0, localDisp);
				}
				
				loopindex ++;
				
			}
			
			for (int i =0; i < numberSpawners; i++){
				randomPickSpawner();	
			}
		}	
		
		wordFoundO =  new List <GameObject>();	
		wordFound = string.Empty;
	}
	
	/// <summary>
	/// Swaps characters from both ends toward the middle; lengths 0 and 1 return the word
	/// unchanged.
	/// </summary>
	string reverse(string word){
		int l = 0;
		int h = word.Length - 1;
		char[] letters = word.ToCharArray();
		
		for (; l < h; l++, h--){
			letters[l] = word[h];
			letters[h] = word[l];
		}
		return new string(letters);
	}
	
	/// <summary>
	/// Finds the highest-scoring word on any trail, reading each contiguous run of 3 to 11 letters
	/// forward and backward. It records the word's range, path and objects and highlights those
	/// letters. A word that differs from the last scan plays the found sound and restarts
	/// removeWordTimer.
	/// </summary>
	void checkForWord() {
		string testWord;
		List <GameObject> tempTrailObject = new List <GameObject>();
		string oldWord = wordFound;
		
		wordFound = null;
		wordFoundO = new List <GameObject>();
		int maxToCheck = 12;
		
		
		wordStartIDX = -1;
		wordEndIDX = -1;
		pathIndex = 0;
		
		while (pathIndex < currentLevel.pathTypes.Length){
			int numChars = allLetterTrailChars[pathIndex].Count;
			List <char> charTrail = allLetterTrailChars [pathIndex];
			List <GameObject> objectTrail = allLetterTrails [pathIndex];
			int i = 0;
			
			List <LetterBubbleScript> trailScripts = allLetterTrailScripts[pathIndex]; 
			for (int w =0; w< numChars; w++) {
				trailScripts[w].setInWord(false);
			}
			// Candidate runs start at i and end before j; j − i < 12 caps the length at 11
			// letters.
			while (i + 3 <= numChars){
				for (int j = i + 3; j <= numChars && j - i < maxToCheck; j++){ 
					testWord = string.Empty;
					tempTrailObject = new List <GameObject>();
					// The value to beat is taken once per end index, from the best word as it
					// stood before this inner loop.
					int currentWordValue = getWordValue (wordFoundO, true);
					for (int k = i; k < j; k++){
						testWord = testWord + charTrail[k];
						tempTrailObject.Add (objectTrail[k]);
//Check against main dictionary					
						if (wordSet.Contains (testWord)) {
							int thisWordVal = getWordValue (tempTrailObject, true);
							if (wordFound == null || thisWordVal > currentWordValue) {
								// Shorter matches are dictionary words but are not offered; for
								// example, "cat" is skipped even though it is found.
								if (testWord.Length >= getMinWordLength()){
									wordFound = testWord;
									wordFoundO = tempTrailObject;
									wordStartIDX = i;
									wordEndIDX = j;
									wordTrail = objectTrail;	
									wordPathIndex = pathIndex;
								}
							}
						}
						
						string testWord2 = reverse(testWord);
						if (wordSet.Contains (testWord2)){	
							
							int thisWordVal = getWordValue (tempTrailObject, true);
							if (wordFound == null || thisWordVal > currentWordValue) {
								if (testWord2.Length >= getMinWordLength()){
									wordFound = testWord2;
									// A reversed match copies and reverses the object list, so
									// wordFoundO reads in word order while the start and end
									// indexes stay in trail order.
									wordFoundO = new List <GameObject>(tempTrailObject);
									wordFoundO.Reverse();
									wordStartIDX = i;
									wordEndIDX = j;
									wordTrail = objectTrail;
									wordPathIndex = pathIndex;
								}	
							}
						}								
						
						
					}
					
				}
				i ++;
				
				// Highlights are cleared on every trail before marking the current best word, so
				// only one word is lit at a time.
				if (wordStartIDX != -1){
				
					foreach (List <LetterBubbleScript> lb in allLetterTrailScripts){
						foreach (LetterBubbleScript lbs in lb){
							lbs.setInWord(false);	
						}					
					}

					trailScripts = allLetterTrailScripts[wordPathIndex];
					for (int w =wordStartIDX; w< wordEndIDX; w++) {
						trailScripts[w].setInWord(true);
					}
				
				}
				
			}
			pathIndex++;
		}
		
		if (wordFound != null && wordFound != oldWord){
			wordCollectedCosmeticCount = 0.5f;	
			
			int wordValue = getWordValue (wordFoundO, true);
			playWordFoundSound(wordValue);
			
		}
		
		// Clearing the start index here means removeWordCheck can collect only when this scan
		// finds the same word as the previous scan.
		if (wordFound == null || wordFound != oldWord) {
			removeWordTimer = removeWordSeed;
			wordStartIDX = -1;
		}else{
			removeWordTimer -= Time.deltaTime;
		}
		
	}
	
	/// <summary>
	/// Adds the table value for this word and level to spawnerTokenCount. Going above start + 2
	/// resets the count to the start value; dropping to 0 or below places a spawner and restarts at
	/// a random 1..start. For example, a 4-letter word at level index 6 gives −1, taking 4 to 3.
	/// </summary>
	void checkForSpawnerCreation(){
		
		int wordDifficulty = wordFound.Length - 4;
		if (wordDifficulty < 0) wordDifficulty = 0;
		if (wordDifficulty >= spawnTokenChance.Length) {
			wordDifficulty = spawnTokenChance.Length - 1;
		}
		
		int[] difficultyArray = spawnTokenChance[wordDifficulty];
		
		int gameDifficulty = persistentData.currentLevelIDX - 4;
		if (gameDifficulty < 0) gameDifficulty = 0;
		if (gameDifficulty >= difficultyArray.Length) {
			gameDifficulty = difficultyArray.Length - 1;
		}
		
		int deltaSpawnValue = difficultyArray [gameDifficulty];
		spawnerTokenCount += deltaSpawnValue;
		if (spawnerTokenCount > spawnTokenStartValue + 2){
			spawnerTokenCount = spawnTokenStartValue;	
		}
		
		if (spawnerTokenCount <= 0){
			randomPickSpawner(-1);
			spawnerTokenCount = Random.Range(1f, spawnTokenStartValue);
		}
	}
	
	/// <summary>
	/// Rescans, then collects the best word if it still matches the previous scan. It removes the
	/// word's range from all three parallel lists, scores the word, fills the HUD bar, and updates
	/// combo, accumulator, best word and bonus word state.
	/// </summary>
	public void removeWordCheck(){
		
		checkForWord();
		if (wordFound == null) {
			return;
		}
		float hudChange = 0f;
		
		int wrdLength = wordFound.Length;
		
		if (wordStartIDX >= 0) {
			clearAndIncrementTutorial();
			
			for (int i =wordStartIDX; i< wordEndIDX; i++ ){
				GameObject newBubbleObject = wordTrail[i];
				LetterBubbleScript newBubble = newBubbleObject.GetComponent <LetterBubbleScript>();
				
				// Rare letters fill the bar more, since the gain is 0.1 divided by the letter's
				// weight. For example, five letters of weight 20 give 0.025; a normal-mode rate of
				// 2 with (5 − 2) then makes 0.15.
				float tileValue = 0.1f / charCounts[newBubble.letterChar - 'a'];
				hudChange += tileValue;
				
				Destroy (Instantiate (bubbleBurstPrefab, newBubbleObject.transform.position, Quaternion.identity), 3f);
				newBubble.setAsUsed();
			}
			if (gameMode ==GameMode.Hard){
				hudChange *= (wordFound.Length - 3) * levelLetterBarFillRate;
			}else{
				hudChange *= (wordFound.Length - 2) * levelLetterBarFillRate;
				
				if (gameMode == GameMode.Puzzle){
					hudChange *= 0.25f;
				}
				
			}
			// wordTrail is the object list of wordPathIndex, so these three RemoveRange calls cut
			// the same range from each parallel list.
			wordTrail.RemoveRange(wordStartIDX,wordEndIDX - wordStartIDX);
			persistentData.setOpenFeintWordAward(wordFound.Length);

			allLetterTrailChars[wordPathIndex].RemoveRange(wordStartIDX,wordEndIDX - wordStartIDX);
			allLetterTrailScripts[wordPathIndex].RemoveRange(wordStartIDX,wordEndIDX - wordStartIDX);
			
			// wordFoundO still holds the removed letters here, so scoring works after removal.
			persistentData.incrementScore(getWordValue(wordFoundO, true));
			pointsPenalty = 1f;
			//playwordcollectedsound
			
			playWordCollectedSound(getWordValue(wordFoundO, true));
			
			
			// A spawner check runs only on the first collection after a move; chained collections
			// play the combo sound instead.
			if (consecutiveWordBonus > 1){
				comboDisplayCount = comboDisplayCountSeed;
				playComboSound();
			}else{
				checkForSpawnerCreation();
			}
				
			wordCollected = true;
			consecutiveWordBonus ++;	
			// Best word is ranked by base value without multipliers, so combos and gold tokens do
			// not affect it.
			int wordvalue = getWordValue(wordFoundO, false);
			
			if(wordvalue > bestWordValue){
				bestWord =  wordFound;
				bestWordO =  wordFoundO;
				bestWordValue = wordvalue;
			}
			
			// Clearing bonusWord ends the bonus for this level; chooseBonusWord then selects from
			// bonusWords on later plays, since the win is saved.
			if (bonusWord == wordFound){
				BroadcastMessage("bonusWordCollected", SendMessageOptions.DontRequireReceiver);
				bonusWord = string.Empty;
				persistentData.setBonusWordWon();
				bonusWonThisLevel = true;
				
			}
				
			wordFound = null;
			wordFoundO =  new List <GameObject>();	
			selectedLetter = null;
			removeWordTimer = removeWordSeed;
			wordStartIDX = -1;
			wordEndIDX = -1;
			
			
			// A full bar in Continous mode empties the bar and raises continousLevel, which
			// multiplies later Hard scores; other modes mark the level complete once.
			if (hudScript.incrementBarLevel(hudChange)){
				
				if (gameMode == GameMode.Continous){
					hudScript.setBarLevel(0);
					continousLevel ++;	
				}else{
					if (!levelComplete){	
						persistentData.setLevelCompleted();
					}
					levelComplete = true;
				}
			}
			
			// For example, with threshold 4, a 6-letter word adds 3 to the accumulator and creates
			// a gold token.
			if (wrdLength >= multiplierWordLengthThreshold){
				accumulator += wrdLength - multiplierWordLengthThreshold + 1;
				randomPickMultiplier(wrdLength);
			}else{
				accumulator = 1;
			}
				
			check4WordWhenSettled = true;
			trailSettled = false;
		}
	}
	
	/// <summary>
	/// The bonus word is collected as soon as it is the best word found. A click also collects,
	/// when its height measured from the top of the screen lies more than 0.05 below the HUD
	/// frame's top edge.
	/// </summary>
	void checkWordAccept(){
		
		if (wordFound == bonusWord){
			bonusDisplayCount = bonusDisplayCountSeed;
			removeWordCheck();
		}
		
		if (Input.GetButtonDown("Fire1")){
			float tempY = 1f - Input.mousePosition.y / Screen.height;
			if (tempY > ( hudScript.hudFrame.y + 0.05f )){
				removeWordCheck();
			}
		}
	}
	
	/// <summary>
	/// Finds the letter on pathIndex closest to point among the immediate neighbours of
	/// thisLetterIndex, skipping ignoreObject and faded letters. If none qualifies, the output
	/// index stays at thisLetterIndex.
	/// </summary>
	GameObject doLetterCollision(Vector3 point, int pathIndex, out int adjacentMouseOverindex, int thisLetterIndex, GameObject ignoreObject){
	
		GameObject closestObject = null;
		int loopindex = thisLetterIndex;
	
		thisLetterIndex = 0;
		adjacentMouseOverindex = loopindex;
		
		List <GameObject> loopPath = allLetterTrails[pathIndex];
		float thisClosestTest = float.PositiveInfinity;
		foreach (GameObject thisBall in loopPath){
			int displacement = Mathf.Abs(loopindex - thisLetterIndex);
			// Comparison is flattened onto each bubble's height, so only horizontal distance
			// counts.
			point.y = thisBall.transform.position.y;
			float thisDistance = Vector3.Distance(point, thisBall.transform.position);
			if (thisDistance < thisClosestTest && thisBall != ignoreObject && displacement == 1){
				LetterBubbleScript letterBubbleScript = thisBall.GetComponent <LetterBubbleScript>();
				
				if (letterBubbleScript.depthAlpha > 0.5f){
					thisClosestTest = thisDistance;
					closestObject = thisBall;
					adjacentMouseOverindex = thisLetterIndex;				
				}
				
			}
			thisLetterIndex ++;
		}
		
		return closestObject;
	}
	
	/// <summary>
	/// Returns the letter under point across all trails within 0.1, with its path and index. A
	/// nearer candidate replaces the current pick only if it also sits higher, which favours the
	/// later, upper letter where bubbles overlap.
	/// </summary>
	GameObject doLetterCollision(Vector3 point, out int thisPathIndex, out int thisLetterIndex){
	
		GameObject closestObject = null;
		int letterCounter = 0;
		thisPathIndex = 0;
		thisLetterIndex = 0;
		
		float thisClosestTest = float.PositiveInfinity;
		
		for (int pathIndex = 0; pathIndex < allLetterTrails.Length; pathIndex ++){
			letterCounter = 0;
			List <GameObject> loopPath = allLetterTrails[pathIndex];
			foreach (GameObject thisBall in loopPath){
				point.y = thisBall.transform.position.y;
				float thisDistance = Vector3.Distance(point, thisBall.transform.position);
				if (thisDistance < thisClosestTest && thisDistance < 0.1f){
					if (closestObject == null || closestObject.transform.position.y < thisBall.transform.position.y ){
						LetterBubbleScript letterBubbleScript = thisBall.GetComponent <LetterBubbleScript>();
						
						if (letterBubbleScript.depthAlpha > 0.5f){
							closestObject = thisBall;
							thisPathIndex = pathIndex;
							thisLetterIndex = letterCounter;
							thisClosestTest = thisDistance;	
						}
					}
				}
				letterCounter ++;
			}
		}
		return closestObject;
	}
	
	
	/// <summary>
	/// Returns the path index whose start marker lies within 0.08 of the pointer, or -1. Marker
	/// order matches path order.
	/// </summary>
	int checkSpawnLetterClick(){
		
		Vector3 point = Camera.main.ScreenPointToRay(Input.mousePosition).origin;
		int index = 0;
		float distance;
		foreach (GameObject thisSpawner in gameStartObjects){
			point.y = thisSpawner.transform.position.y;
			distance = Vector3.Distance(point, thisSpawner.transform.position);
			if (distance < 0.08f){
				return index;
			}
			index ++;
		}
		
		return -1;
	}
	
	void playerspawnLetter(int spawnIndex){
		spawnLetter (getLetterIDX (), spawnIndex, 0);
	}
	
	/// <summary>
	/// Draws a quad from the held letter to the pointer or hovered letter, coloured by the drag
	/// penalty that a drop there would cost. The previous frame's mesh is destroyed first, since a
	/// new one is built every frame.
	/// </summary>
	void drawSelectingLine(){
		
		Vector3 p1;
		Vector3 p2 = selectedLetter.transform.position;
		
		if (mouseOverLetter == null ){
			p1 = Camera.main.ScreenPointToRay(Input.mousePosition).origin;
			p2 = selectedLetter.transform.position;
			p1.y = p2.y;
		}else{
			p2 = selectedLetter.transform.position;
			// In insert mode the line ends between the hovered letter and its neighbour, marking
			// the insertion gap.
			if (persistentData.insertMode == 1 && adjacentMouseOverLetterScript){
				p1 = (mouseOverLetter.transform.position + adjacentMouseOverLetterScript.transform.position) * 0.5f;
			}else{
				p1 = mouseOverLetter.transform.position;
			}
		}
		
		float dist =  Vector3.Distance(p1, p2);
		
		// Costs beyond the colour table use its last colour.
		int penaltyCost = getPenaltyCost(dist);
		penaltyCost = penaltyCost >= penaltyCostColors.Length ? penaltyCostColors.Length -1 : penaltyCost;
		Color thisCol = penaltyCostColors[penaltyCost];
		thisCol.a = 0.5f;
		mouseOverMaterial.color = thisCol; 
		Destroy (selectingLine);
		selectingLine = createLineMesh(p1 + new Vector3(0f, 0.1f, 0f), p2  + new Vector3(0f, 0.1f, 0f) , 0.05f);
		renderMesh (selectingLine, mouseOverMaterial);
		
	}
	
	float checkSwapDistance(){
		
		
		Vector3 p1 = Camera.main.ScreenPointToRay(Input.mousePosition).origin;
		p1.y = selectedLetter.transform.position.y;
		
		float distance = Vector3.Distance(selectedLetter.transform.position, p1);
		
		return distance;
		
	}
	
	void mouseOverCheck(){
		int thisPathIndex;
		int thisLetterIndex;
		
		Vector3 point =  Camera.main.ScreenPointToRay(Input.mousePosition).origin;
		
		GameObject test = doLetterCollision(point, out thisPathIndex, out thisLetterIndex);
		if (oldMouseOver != null){
			oldMouseOver.GetComponent <LetterBubbleScript>().setFingerOver(false);
		}
			
		oldMouseOver = test;
		
		if (test != null){
				test.GetComponent <LetterBubbleScript>().setFingerOver(true);
		}
		
	}
	
	
	/// <summary>
	/// Exchanges the held letter and the target at their indexes in all three lists, which can be
	/// across paths, and flags both for the swap animation. Puzzle mode queues 1 to 5 extra letters
	/// on the held letter's path; other modes shrink pointsPenalty. Any swap resets the combo
	/// factor.
	/// </summary>
	void doLetterSwap(GameObject swapLetter, int swapPathIndex, int swapLetterIndex){
		LetterBubbleScript swapLetterScript = swapLetter.GetComponent <LetterBubbleScript>();
		swapLetterScript.setSelected(true);
		if (selectedLetter){
			List <GameObject> topTrail = allLetterTrails[selectedpathIndex];
			List <char> topTrailChars = allLetterTrailChars[selectedpathIndex];
			List <LetterBubbleScript>topTrailBubbles = allLetterTrailScripts[selectedpathIndex];
		
			float distance =  Vector3.Distance(selectedLetter.transform.position, swapLetter.transform.position);
			
			swapLetterScript.setSelected(false);
			
			swapLetterScript.isSwap = true;
		
			
			selectedLetterScript.setSelected(false);
			selectedLetterScript.isSwap = true;
			
			if (gameMode == GameMode.Puzzle){
				spawnLetterCount[selectedpathIndex] += getPuzzlePenaltyCost(distance );
			}else{
				updatePointsPenalty(getPenaltyCost(distance ));
			}
			
			
			// The held path is written first; if both letters share a path, the second write then
			// fills the other index in the same lists.
			topTrail[selectedLetterIndex] = swapLetter;
			topTrailChars[selectedLetterIndex] = swapLetterScript.letterChar;
			topTrailBubbles[selectedLetterIndex] = swapLetterScript;	
			
			topTrail = allLetterTrails[swapPathIndex];
			topTrailChars = allLetterTrailChars[swapPathIndex];
			topTrailBubbles = allLetterTrailScripts[swapPathIndex];
			topTrail[swapLetterIndex] = selectedLetter;
			topTrailChars[swapLetterIndex] = selectedLetterScript.letterChar;
			topTrailBubbles[swapLetterIndex] = selectedLetterScript;
			
		
			selectedLetterScript.playSwapSound();
			check4WordWhenSettled = true;
			trailSettled = false;
			
			consecutiveWordBonus = 1f;
			
		}
	}
	
	/// <summary>
	/// Moves the held letter to a new index on its own path and shifts the letters between them by
	/// one. For example, holding 2 with target 5 and neighbour 4 places it at 4, moving 3 and 4
	/// down to 2 and 3. Holding 6 with target 3 and neighbour 4 shifts 3–5 up one and places it at
	/// 4.
	/// </summary>
	void doLetterInsert(GameObject swapLetter, int swapPathIndex, int swapLetterIndex){
		
		LetterBubbleScript swapLetterScript = swapLetter.GetComponent <LetterBubbleScript>();
		swapLetterScript.setSelected(true);
		if (selectedLetter){
		
			List <char> topTrailChars;
			List <LetterBubbleScript>topTrailBubbles;
			float distance =  Vector3.Distance(selectedLetter.transform.position, swapLetter.transform.position);
			
		
			swapLetterScript.setSelected(false);
			selectedLetterScript.setSelected(false);
			List <GameObject> tempTrail = allLetterTrails[selectedpathIndex];
			topTrailChars = allLetterTrailChars[selectedpathIndex];
			topTrailBubbles = allLetterTrailScripts[selectedpathIndex];
			updatePointsPenalty(getPenaltyCost(distance));
			
			int position;
			// The insertion index is the nearer of the hovered letter and its neighbour, on the
			// side facing the held letter.
			if (selectedLetterIndex < swapLetterIndex){
				if (adjacentMouseOverindex < swapLetterIndex){
					position = adjacentMouseOverindex;
				}else{
					position = swapLetterIndex;	
				}
				
				for (int i = selectedLetterIndex; i<position; i++){			
					tempTrail[i] = tempTrail[i+1];
					topTrailChars[i] = topTrailChars[i + 1];
					topTrailBubbles[i] = topTrailBubbles[i +1];
				}
			}else{
				if (adjacentMouseOverindex > swapLetterIndex){
					position = adjacentMouseOverindex;
				}else{
					position = swapLetterIndex;	
				}
				
				for (int i = selectedLetterIndex; i>swapLetterIndex ;i--){			
					tempTrail[i] = tempTrail[i-1];
					topTrailChars[i] = topTrailChars[i - 1];
					topTrailBubbles[i] = topTrailBubbles[i - 1];
				}
			}
			tempTrail[position] = selectedLetter;
			topTrailChars[position] = selectedLetterScript.letterChar;
			topTrailBubbles[position]= selectedLetterScript;
			
			selectedLetterScript.playSwapSound();
			
			check4WordWhenSettled = true;
			trailSettled = false;
			
			consecutiveWordBonus = 1f;
			
		}
		
	}
	
	/// <summary>
	/// Handles one frame of pointer input. While a letter is held, it tracks hover, the insert
	/// neighbour, and the drag line. A press on a start marker spawns a letter there; otherwise it
	/// picks up a letter. On release, dropping onto the held letter inside the lit word collects
	/// it, and dropping onto another letter swaps or inserts.
	/// </summary>
	void Swap_MouseCheck (){
	
		GameObject relevantGameObject;
		int pathIndex = 0;
		int letterindex = 0;
		List <GameObject> loopPath = allLetterTrails[selectedpathIndex];
		
		LetterBubbleScript lBubbleScript;
		
		// Hover flags from the last frame are cleared before being set again below.
		if (mouseOverLetter){
			lBubbleScript = mouseOverLetter.GetComponent <LetterBubbleScript>();
			lBubbleScript.mouseOver = false;
		}
		
		if ( adjacentMouseOverLetterScript ){
			adjacentMouseOverLetterScript.mouseOver = false;
		}
			
		if (selectedLetter)
		{
			mouseOverCheck();
			
			Ray mouseToscreen = Camera.main.ScreenPointToRay(Input.mousePosition);
			Vector3 mousePosition = mouseToscreen.origin;
			GameObject mouseOverGameObject = doLetterCollision (mousePosition, out pathIndex, out letterindex);
			
			if (mouseOverGameObject && mouseOverGameObject != selectedLetter){
				LetterBubbleScript lBubbleScript2 = mouseOverGameObject.GetComponent <LetterBubbleScript>();
				if (lBubbleScript2.depthAlpha > 0.5f){
					if (persistentData.insertMode == 1 && mouseOverGameObject){
						GameObject	mouseOverGameObject2 = doLetterCollision (mousePosition, pathIndex, out adjacentMouseOverindex, letterindex, mouseOverGameObject);
						adjacentMouseOverLetterScript = mouseOverGameObject2 ? mouseOverGameObject2.GetComponent <LetterBubbleScript>() : null;
						if (adjacentMouseOverLetterScript) adjacentMouseOverLetterScript.mouseOver = true;
					}
					
					lBubbleScript2.mouseOver = true;
					
					
					// The hover sound plays only when the hovered letter changes, not on every
					// frame.
					if (mouseOverLetter != mouseOverGameObject){
						selectedLetterScript.playSelected2Sound();
					
					}
					
					mouseOverLetter = mouseOverGameObject;	
				}
			}else{
				mouseOverLetter = null;
			}
			drawSelectingLine();
		}
		
		
		if (Input.GetButtonDown("Fire1")){
			
			int spawnIndex = checkSpawnLetterClick();
			if (spawnIndex >= 0){
				playerspawnLetter (spawnIndex);
				
			}else{
				
				Ray mouseToscreen = Camera.main.ScreenPointToRay(Input.mousePosition);
				Vector3 mousePosition = mouseToscreen.origin;
				
				relevantGameObject = doLetterCollision (mousePosition, out pathIndex, out letterindex);
					
				if (relevantGameObject != null){
					selectedLetterScript = relevantGameObject.GetComponent <LetterBubbleScript> ();
					selectedLetterScript.setSelected(true);
					selectedLetterScript.playSelectedSound();
					selectedLetter = relevantGameObject;
					selectedpathIndex = pathIndex;
					selectedLetterIndex = letterindex;
				}
			}
		}
		
		if (Input.GetButtonUp("Fire1")){	
			
			if (oldMouseOver != null){
				oldMouseOver.GetComponent <LetterBubbleScript>().setFingerOver(false);
			}
				
			int thisPathIndex = 0;
			int thisLetterIndex = -1;
			
			Ray mouseToscreen = Camera.main.ScreenPointToRay(Input.mousePosition);
			Vector3 mousePosition = mouseToscreen.origin;
		
			GameObject test = doLetterCollision(mousePosition, out thisPathIndex, out thisLetterIndex);
	
			// Releasing on the held letter collects only if it lies in the highlighted word;
			// otherwise it just drops the letter.
			if (selectedLetter != null && test == selectedLetter && selectedLetterScript.inWord){
				removeWordCheck();
			}else if (test != null && test != selectedLetter ){
				// Insert applies only within the held letter's path; drops on another path always
				// swap.
				if (persistentData.insertMode == 1 && thisPathIndex == selectedpathIndex){
					doLetterInsert(test, thisPathIndex, thisLetterIndex);	
				}else{
					doLetterSwap(test, thisPathIndex, thisLetterIndex);	
				}
			}
				
			selectedLetter = null;
		
			clearSelectedLetters ();
		}
	}
	
	void clearSelectedLetters(){
		foreach (List <LetterBubbleScript> thisList in allLetterTrailScripts){
			foreach (LetterBubbleScript lbs in thisList){
				lbs.selected = false;
				lbs.mouseOver = false;
			}	
		}
	}

	/// <summary>
	/// A drag costs nothing up to 0.25 world units. For example, 0.3 gives (0.25 × 5) = 1.25,
	/// truncated to 1.
	/// </summary>
	int getPenaltyCost(float distance){
		int distanceCost = (int) ((distance - 0.05f) * 5 );
		if (distanceCost < 0){
			return 0;	
		}
		return distanceCost;
	}
	
	/// <summary>
	/// Puzzle penalty is distance × 6 clamped to 1..5. For example, 0.1 gives 1 and 1.0 gives 5.
	/// </summary>
	int getPuzzlePenaltyCost(float distance){
		int distanceCost = (int) (distance * 6);
		if (distanceCost < 1){
			distanceCost = 1;
		}else if (distanceCost > 5){
			distanceCost = 5;	
		}
		return distanceCost;
	}
	
	/// <summary>
	/// Each cost point takes 5% off the factor, compounding. For example, two swaps costing 2 give
	/// 0.9 × 0.9 = 0.81; a cost of 0 leaves it unchanged.
	/// </summary>
	void updatePointsPenalty(float distancePenalty){
				pointsPenalty = (pointsPenalty * (20f - distancePenalty)) / 20f;
	}
	
	/// <summary>
	/// Linear search by reference; returns -1 when the letter is not in the list.
	/// </summary>
	int findIndex ( List <GameObject> trail, GameObject letter){
		
		for (int i =0; i < trail.Count; i++){
			if (trail[i] == letter){
				return i;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Shows in-game tutorials 1 to 5 in order, each after a delay. levelTimer is zeroed whenever
	/// no step's condition holds, so each delay counts from when its condition first holds. Because
	/// setTutorial pauses the game, the timer stops while a tutorial is visible.
	/// </summary>
	void controlGameTuts(){
		
		if (menuMode == MenuMode.Game ){
			if (persistentData.nextTutorialIndex == 0 ){
				if (levelTimer > 2f){
					setTutorial(1);
				}	
			}else if (wordFound != null && persistentData.nextTutorialIndex == 1 ){
					
					if (levelTimer > 1f){
						setTutorial(2);
					}	
					
			}else if (wordCollected && persistentData.nextTutorialIndex == 2){
				if (levelTimer > 1f){
					wordCollected = false;
					setTutorial(3);
					}
			}else if (persistentData.nextTutorialIndex == 3){
				if (levelTimer > 2f){
					setTutorial(4);
				}
			}else if (persistentData.nextTutorialIndex == 4){
				if (levelTimer > 5f){
					setTutorial(5);
				}
			}else{
				levelTimer = 0f;
			}
		}
	}
	
	/// <summary>
	/// Called every frame, so tutorial 0 is shown again in menus until the saved step moves past 0.
	/// </summary>
	void controlMenuTuts(){
		if (menuMode != MenuMode.Game && menuMode != MenuMode.splashScreen && menuMode != MenuMode.Tester_Details){
			if (persistentData.nextTutorialIndex == 0 ){
				setTutorial(0);
			}
		}
	}
	
	/// <summary>
	/// Crossfades toward nextMusic: the matching source starts from silence and rises at 2 per
	/// second, the other falls at 0.3 per second and stops at zero. Each source's clip must be the
	/// menu or game clip for the comparison to match.
	/// </summary>
	void controlMusicFades(){
		if (nextMusic == menuAudioSource.clip ){
			if (menuAudioSource.isPlaying){
				if (menuAudioSource.volume < persistentData.musicVolume){
					menuAudioSource.volume += Time.deltaTime * 2f;	
				}
			}else{
				menuAudioSource.volume = 0f;
				menuAudioSource.Play();
			}
			
			if (gameAudioSource.volume > 0){
				gameAudioSource.volume -= Time.deltaTime * 0.3f;	
			}
			
			if (gameAudioSource.volume <=0) {
				gameAudioSource.Stop();
			}
		}
		
		if (nextMusic == gameAudioSource.clip ){
			if (gameAudioSource.isPlaying){
				if (gameAudioSource.volume < persistentData.musicVolume){
					gameAudioSource.volume += Time.deltaTime * 2f;	
				}
			}else{
				gameAudioSource.volume = 0;
				gameAudioSource.time = 0;
				gameAudioSource.Play();
			}
			
			if (menuAudioSource.volume > 0){
				menuAudioSource.volume -= Time.deltaTime * 0.3f;	
			}
			
			if (menuAudioSource.volume <= 0){
				menuAudioSource.Stop();
			}
		}
	}
	
	/// <summary>
	/// timeSinceLoad wraps after an hour to keep the animation phase small. Warp amplitude and
	/// speed grow with maxTrailPosition, so trails wobble more as they fill.
	/// </summary>
	void animateTrail(){
		timeSinceLoad += Time.deltaTime;
		if (timeSinceLoad > 3600){
			timeSinceLoad = 0;	
		}
		currentLevel.animatePoints(lineWidth, -0.5f * timeSinceLoad, trailWarp * maxTrailPosition * 1f, warpSpeed * maxTrailPosition * 2f);	 
	}
	
	/// <summary>
	/// Loops the game track's intro (0–159.4 s) until the HUD bar reaches 0.66, then lets it play
	/// on and loops at 248 s back to 0. Volumes are clamped to the saved music volume after the
	/// fade step.
	/// </summary>
	void controlMusic(){
		
		float introEndTime = 159.4f;
		float loopArea = 248f;
		float loopReset = 0f;
		
		if (gameAudioSource.isPlaying){
			switch (musicSegment) {
				case MusicSegment.intro:{
					if (gameAudioSource.time > introEndTime){
						if (hudScript.barLevel < 0.66f){
							gameAudioSource.time = 0;
						}else{
							musicSegment = MusicSegment.body;
						}
					}
					break;
				}
			
				case MusicSegment.body:{
					if (gameAudioSource.time > loopArea){
						gameAudioSource.time = loopReset;
					}
					break;	
				}
			}
		}
		controlMusicFades();
		menuAudioSource.volume = Mathf.Clamp (menuAudioSource.volume, 0, persistentData.musicVolume);
		gameAudioSource.volume = Mathf.Clamp (gameAudioSource.volume, 0, persistentData.musicVolume);
		
	}
	// Update is called once per frame
	void Update () {
		
		randomSounds.volume = persistentData.soundVolume;
		
		controlMusic();
		
		controlMenuTuts();
		
		
		// Menu transitions are handled once per change. Leaving the game destroys the level
		// markers and switches the music target; entering the game restarts the game track from 0.
		if (oldMenuMode != menuMode){
			oldMenuMode = menuMode;
			
			if (menuMode != MenuMode.Game){
				
				BroadcastMessage("NotInGame", SendMessageOptions.DontRequireReceiver);
				clearOldLevelData();
				nextMusic = menuMusic;
				
			}else{
				BroadcastMessage("InGame", SendMessageOptions.DontRequireReceiver);
				nextMusic = gameMusic;
				
				gameAudioSource.time = 0;
			}
			
			
			switch (menuMode) {
				case MenuMode.Game:{
					BroadcastMessage("MenuModeGame", SendMessageOptions.DontRequireReceiver);
					break;
				}
				case MenuMode.LevelSelect:{
					BroadcastMessage("MenuModeLevelSelect", SendMessageOptions.DontRequireReceiver);
					break;
				}
				default:{
					break;	
				}	
			}

		}
		
		switch (menuMode) {
			
			
			
			case MenuMode.Game: {
				
				if (gamePaused && tutorialActive == -1){
					
					switch (advertMode) {
						case AdvertMode.mobClix: {
							bannerObjectScript.hideBanner(false);
							
							break;
						}
						
						case AdvertMode.APP_CIRCLE: {
							break;
						}
						
						case AdvertMode.None: {
							
							break;
						}
						
					}
				}
				mobclixBanner.active = false;
				
				if (persistentData.renderDetailLevel == 0){
					animateTrail();	
				}
				
				wordCollectedCosmeticCount -= Time.deltaTime;
				
				comboDisplayCount -= Time.deltaTime;
				bonusDisplayCount -= Time.deltaTime;
			
				
				wordCollectedCosmeticCount = wordCollectedCosmeticCount <0 ? 0 : wordCollectedCosmeticCount;
			
				if (tutorialActive != -1){
				tutorialVisibleCount -= Time.deltaTime;	
					if (Input.anyKeyDown){
						if ( tutorialVisibleCount <= 0){
							clearAndIncrementTutorial();	
						}
					}
				}
				
				// Won and lost levels only animate; a paused game still settles, checks words and
				// renders below, but does not move or take input.
				if (levelComplete){
					retractTrails();	
				}else if (levelLost){
					runTrails();	
				}else{
					if (gamePaused){
					}else{
						if (levelEditorMode ){
							checkForSpawners();		
							updateLettertrails();
						}else{
							if (currentLevel != null ){
								
								controlGameTuts();
								levelTimer += Time.deltaTime;
								
								// The queue timer restarts at 0.25 s, so each path releases at
								// most one queued letter per interval.
								if (spawnLetterTimer <= 0){
									for (int i =0; i < allLetterTrails.Length; i ++ ){
										if (spawnLetterCount[i] > 0){
											spawnLetter (getLetterIDX (), i, 0);
											spawnLetterCount[i]--;
										}
										spawnLetterTimer = 0.25f;
									}
								}
								spawnLetterTimer -= Time.deltaTime;
								checkForSpawners();		
								updateLettertrails();
								
								float distanceToMove = Time.deltaTime * gameSpeed;
								
								// A full trail stops scrolling, so letters hold still while the
								// loss countdown runs.
								if (!trailFullWarning){
									for (int i =0; i < trailtimers.Length; i++){
										float lastTrailTimerValue = trailtimers [i];	
										if (i < currentLevel.pathTypes.Length){
											
											// The accumulating branch runs once per path per
											// frame, so with several paths speedMultiplier grows
											// faster.
											if (gameMode == GameMode.Puzzle){
												speedMultiplier = 0f;
											}else if (gameMode ==GameMode.Easy){
												speedMultiplier = 1f;
											}else if (gameMode ==GameMode.Hard){
												speedMultiplier = 1.25f;	
											}else {
												speedMultiplier += distanceToMove * 0.25f;
											}
											
											trailtimers [i] += distanceToMove * speedMultiplier / currentLevel.pathTypes[i].pathLength;
										
											// A wrap of the offset modulo the slot size means a
											// whole slot has scrolled in. For example, with slot
											// 0.0333, going from 0.0330 to 0.0336 wraps to 0.0003
											// and spawns a letter.
											if ((trailtimers [i] % letterSizeArray[i])  < (lastTrailTimerValue  % letterSizeArray[i])){
												spawnLetter (getLetterIDX (), i, 0);
											}
										}
									}
								}
								trailtimer += Time.deltaTime * gameSpeed;
								Swap_MouseCheck();
								checkWordAccept();
							}	
						}
					}
				}
				
				// The scan waits until movement has settled, so words are judged on final letter
				// order.
				if (check4WordWhenSettled && trailSettled) {
					checkForWord();
					check4WordWhenSettled = false;
				}
				renderTrail();
				break;
			}
			
			default: {
				
				break;
			}
		}
	}
	
	void debugScreenSize(){
		if (oldScreenSize.x != Screen.width || oldScreenSize.y	!= Screen.height){
			Debug.Log(Screen.width + "," + Screen.height	);
			
			oldScreenSize.x = Screen.width;
			oldScreenSize.y = Screen.height;
		
		}
	}
	
	/// <summary>
	/// Queues letters so each path holds at least a quarter of its slots, counting letters already
	/// queued. For example, 30 slots need 7; 5 placed plus 1 queued adds 1 more. It overwrites
	/// startLetterCount as a side effect.
	/// </summary>
	void checkTrailMinimumLengths(){
		
		numberTrails = currentLevel.pathTypes.Length;
		for (int counter = 0; counter < numberTrails; counter++) {
			startLetterCount = (int) ( currentLevel.pathTypes[counter].pathLength/ originaLetterSize / 4f);
			int currentTrueSize = allLetterTrails[counter].Count + spawnLetterCount[counter];
			for (int j = currentTrueSize; j < startLetterCount ; j++)
			{
				spawnLetterCount[counter]++;
			}
		}
	}
	
	/// <summary>
	/// Takes a letter offset from 0 to 25; adding 'A' turns it into an uppercase character for the
	/// switch.
	/// </summary>
	bool isVowel(char index){
		switch (index + 'A'){
			case ('A'):{
				return true;	
			}
			case ('E'):{
				return true;	
			}
			case ('I'):{
				return true;	
			}
			case ('O'):{
				return true;	
			}
			case ('U'):{
				return true;	
			}
			default:{
				return false;	
			}	
		}
	}
	
	/// <summary>
	/// Copies the base weights and subtracts one for each unselected letter on any trail, with a
	/// floor of 0, so letters already in play become less likely. For example, weight 22 with 3
	/// such 'e's becomes 19.
	/// </summary>
	void buildLetterChanceTable(){
		charCountTotal = 0;
		compensatedCharCount = (int[]) charCounts.Clone();
		
		for(int al = 0; al < allLetterTrailScripts.Length; al++)
		{
			List <LetterBubbleScript> thisList = allLetterTrailScripts[al];
			foreach (LetterBubbleScript lbs in thisList)
			{
				if (!lbs.selected){
					compensatedCharCount[lbs.thisLetterIDX]--;
					if (compensatedCharCount[lbs.thisLetterIDX] < 0 ){
						compensatedCharCount[lbs.thisLetterIDX] = 0;	
					}
				}
			}	
		}
		
		
		for (int i = 0; i < maximumLetters; i++)
		{
			charCountTotal += compensatedCharCount[i];
		}
	} 
	
	/// <summary>
	/// Same compensation as buildLetterChanceTable, restricted to vowels through vc2LetMap.
	/// </summary>
	void buildVowelChanceTable(){
		vowelCountTotal = 0;
		compensatedVowelCounts = (int[]) vowelCounts.Clone();
		
		for(int al = 0; al < allLetterTrailScripts.Length; al++)
		{
			List <LetterBubbleScript> thisList = allLetterTrailScripts[al];
			foreach (LetterBubbleScript lbs in thisList)
			{
				if (!lbs.selected && isVowel ((char)lbs.thisLetterIDX)){
					compensatedVowelCounts[vc2LetMap[lbs.thisLetterIDX]]--;
				
					if (compensatedVowelCounts[vc2LetMap[lbs.thisLetterIDX]] < 0 ){
						compensatedVowelCounts[vc2LetMap[lbs.thisLetterIDX]] = 0;	
					}
				}
			}	
		}
		
		
		for (int i = 0; i < 5; i++)
		{
			vowelCountTotal += compensatedVowelCounts[i];
		}
	} 
	
	/// <summary>
	/// Same compensation again, restricted to the 21 consonants.
	/// </summary>
	void buildConsonantChanceTable(){
		consonantCountTotal = 0;
		compensatedConsonantCounts = (int[]) consonantCounts.Clone();
		
		for(int al = 0; al < allLetterTrailScripts.Length; al++)
		{
			List <LetterBubbleScript> thisList = allLetterTrailScripts[al];
			foreach (LetterBubbleScript lbs in thisList)
			{
				if (!lbs.selected && !isVowel ((char)lbs.thisLetterIDX)){
					compensatedConsonantCounts[vc2LetMap[lbs.thisLetterIDX]]--;
				
					if (compensatedConsonantCounts[vc2LetMap[lbs.thisLetterIDX]] < 0 ){
						compensatedConsonantCounts[vc2LetMap[lbs.thisLetterIDX]] = 0;	
					}
				}
			}	
		}
		
		
		for (int i = 0; i < 21; i++)
		{
			consonantCountTotal += compensatedConsonantCounts[i];
		}		
		
	}
	
	/// <summary>
	/// Chooses the next letter by weighted random pick: from vowels only after more than
	/// maxNoVowels consonants in a row, from consonants only after a vowel streak, and otherwise
	/// from all letters. It then skips forward, up to 26 times, past letters that would form a word
	/// at a trail's front. The streak counters are updated from the final choice.
	/// </summary>
	int getLetterIDX(){
		int decision = 0;
		
		if (noVowelCount > maxNoVowels){
			buildVowelChanceTable();
			decision = 0;
			
			int aNumber = Random.Range(0, vowelCountTotal);
			// Weighted walk: for example, with weights 5 and 3 and a roll of 6, 6 > 5 leaves 1 at
			// index 1, and 1 ≤ 3 stops there.
			while (aNumber > compensatedVowelCounts[decision] && decision < 5){
				aNumber -= compensatedVowelCounts[decision];
				decision ++;
			}
			
			decision = v2LetMap[decision];
			
		}else if (noConsonantCount > maxNoConsonants){
			
			buildConsonantChanceTable();
			decision = 0;
			
			int aNumber = Random.Range(0, consonantCountTotal);
			while (aNumber > compensatedConsonantCounts[decision] && decision < 21){
				aNumber -= compensatedConsonantCounts[decision];
				decision ++;
			}
			
			decision = c2LetMap[decision];
			
		}else{
			buildLetterChanceTable();
			decision = 0;
			
			int aNumber = Random.Range(0, charCountTotal);
			while (aNumber > compensatedCharCount[decision] && decision < maximumLetters){
				aNumber -= compensatedCharCount[decision];
				decision ++;
			}
		}
		
		// Steps alphabetically, wrapping with modulo 26; the safe counter stops it after 26 tries,
		// even if every letter would form a word.
		for (int safe=0; safe < maximumLetters && getLetterwordFound(decision + 'a'); decision ++, decision %= maximumLetters, safe ++);
		
		if (isVowel((char)decision)){
			noVowelCount = 0;
			noConsonantCount ++;
		}else{
			noVowelCount ++;
			noConsonantCount = 0;
		}
		
		return decision;
	}

	/// <summary>
	/// Draws each path's trail mesh again each frame, since Graphics.DrawMesh shows a mesh for one
	/// frame only.
	/// </summary>
	public void renderTrail(){
		Material matRender = trailMaterialAlpha;
		if (currentLevel != null ){
			foreach (PathClass thisPath in currentLevel.pathTypes)
			{
				renderMesh(thisPath.trailMesh, matRender);
			}
		}
	}


	/// <summary>
	/// Draws the mesh offset by trailCentre, with no rotation, on layer 0, for every camera, using
	/// submesh 0, with no shadows cast or received.
	/// </summary>
	public void renderMesh(Mesh mesh, Material material){
    	int shadowType = 0;
    	Vector3 position = trailCentre;
    	
    	bool castShadow = false;
    	bool recieveShadow = false;
    	int shadowCastingMode = 0;
		
	    Quaternion q = Quaternion.identity ;
	    Graphics.DrawMesh (mesh, position, q, material, shadowType, null, shadowCastingMode, null, castShadow, recieveShadow);	
	}
	
	/// <summary>
	/// Builds a flat quad between two points, in coordinates relative to trailCentre, to match
	/// renderMesh's offset. width is a half-width, so 0.05 gives a 0.1-wide line. Equal points give
	/// a zero-width quad.
	/// </summary>
	public Mesh createLineMesh(Vector3 p1, Vector3 p2, float width)
	{
	    Mesh mesh = new Mesh();
	    p1 -= trailCentre;
	    p2 -= trailCentre;
	    
	    Vector3 [] vertices = new Vector3[4];
	    Vector3 normal = (p2-p1).normalized;
	    // Rotating the direction by 90° in the XZ plane gives the sideways offset for the quad's
	    // edges.
	    Vector3 oNormal = new Vector3(normal.z, 0, -normal.x);
	    vertices[0] = p1-(oNormal*width);
	    vertices[1] = p2-(oNormal*width);
	    vertices[2] = p2+(oNormal*width);
	    vertices[3] = p1+(oNormal*width);
	
	    int[] tri = new int[] {0, 1, 2, 0, 2, 3};
	
	    Vector2[]uv = new Vector2[]{new Vector2(1,0), new Vector2(1,1), new Vector2(0, 1), new Vector2(0, 0)};
	
	    mesh.vertices = vertices;
	    mesh.triangles = tri;
	    mesh.uv = uv;
	
	    mesh.RecalculateNormals();
	    return mesh;
	}
	
	/// <summary>
	/// DestroyImmediate removes the markers at once, so setStartAndEndIcons can recreate them in
	/// the same frame.
	/// </summary>
	void clearOldLevelData(){
		
	if (gameOverObjects != null ){
		for (int counter = 0; counter < gameOverObjects.Length; counter++) { 
			if(gameOverObjects[counter]){
				DestroyImmediate(gameOverObjects[counter]);
			}	
		}
	}
	

		if (gameStartObjects != null ){
			for (int counter = 0; counter < gameStartObjects.Length; counter++) { 
				if(gameStartObjects[counter]){
					DestroyImmediate(gameStartObjects[counter]);
				}	
			}
		}
	}
	
	/// <summary>
	/// Pitch grows with the square root of the score. For example, 400 gives 1.0 and 1600 gives
	/// 2.0.
	/// </summary>
	float getPitchAdustment(int wordValue){
			return Mathf.Sqrt(wordValue) / 20f;
	}
	
	void playWordFoundSound(int wordValue){
		
		randomSounds.clip = wordFoundSound;
		randomSounds.pitch = getPitchAdustment(wordValue);
		randomSounds.Play();
		
	}
	
	void playWordCollectedSound(int wordValue){
		
		randomSounds.clip = wordCollectedSound;
		randomSounds.pitch = getPitchAdustment(wordValue);
		randomSounds.Play();
		
	}
	
	/// <summary>
	/// Pitch follows the combo factor. For example, the second chained word, with a bonus of 2,
	/// plays at 1.0.
	/// </summary>
	void playComboSound(){
		
		randomSound2.clip = comboSound;
		randomSound2.pitch = consecutiveWordBonus / 2f;
		randomSound2.Play();
		
	}
	
	/// <summary>
	/// Item names containing "levelpack" carry a set number after their ninth character. For
	/// example, "levelpack3" unlocks entry 2, and only numbers from 1 to the array length minus one
	/// are accepted. A name containing "paidpack" turns adverts off and hides the banner.
	/// </summary>
	public void AndroidItemPurchased(string itemName){
		
		Debug.Log("Confirmation of purchase: " + itemName);
		
		if (itemName.Contains("levelpack") && itemName.Length > 9){
			
			// Int32.Parse throws a FormatException if the characters after the ninth are not
			// digits.
			int val = (int) System.Int32.Parse(itemName.Substring(9));
			
			if (val > 0 && val < persistentData.levelSetsUnlocked.Length){
				persistentData.levelSetsUnlocked[val - 1] = true;
				persistentData.saveData();
				Debug.Log("Unlocked level set:" + val);
			}
		}
		
		if (itemName.Contains("paidpack")){
				persistentData.advertsVisible = false;
				persistentData.saveData();
				mobclixBanner.active = false;
		}
	}
	
	/// <summary>
	/// Reverses a purchase using the same name rules: relocks the level set or shows adverts again.
	/// </summary>
	public void AndroidItemCancelled(string itemName){
	Debug.Log("Confirmation of cancellation: " + itemName);
			
		if (itemName.Contains("levelpack") && itemName.Length > 9){
			int val = (int) System.Int32.Parse(itemName.Substring(9));
			if (val > 0 && val < persistentData.levelSetsUnlocked.Length){
				persistentData.levelSetsUnlocked[val - 1] = false;
				persistentData.saveData();
				Debug.Log("locked level set:" + val + 1);
			}
		}
		
		if (itemName.Contains("paidpack")){
				persistentData.advertsVisible = true;
				persistentData.saveData();
		}
	}
	
	/// <summary>
	/// A refund changes only the advert setting; level sets stay unlocked.
	/// </summary>
	public void AndroidItemRefunded(string itemName){
		
		if (itemName.Contains("paidpack")){
				persistentData.advertsVisible = true;
				persistentData.saveData();
		}
		
	}
	/// <summary>
	/// Draws text twice, first a 60%-black shadow offset in proportion to font size, then white
	/// text on top. For example, a 40-point font shifts the shadow by 0.2 pixels. Like any GUI.Box
	/// call, it must run inside OnGUI.
	/// </summary>
	public void DrawDropShadow(Rect frame, string thisString, GUIStyle thisStyle){
				
		// Working on a copy keeps the caller's style colours unchanged.
		GUIStyle textStyle2 = new GUIStyle(thisStyle);
		
		Rect shadowFrame = frame;
		
		shadowFrame.x += thisStyle.fontSize * shadowX;
		shadowFrame.y += thisStyle.fontSize * shadowY;
		
		textStyle2.normal.textColor = new Color (0,0,0,0.6f);
		GUI.Box(shadowFrame, thisString, textStyle2);
		
		textStyle2.normal.textColor = new Color (1,1,1,1);
		GUI.Box(frame, thisString, textStyle2);
	}
	
}
