/*
 * Keeps the player's progress and settings in PlayerPrefs: a fixed array of per-level records plus
 * game-wide values such as volumes, unlocked level sets and counters. The constructor builds fresh
 * records, then overwrites them from PlayerPrefs, using the current field values as defaults when
 * a key is missing, and may reset everything when the game controller asks. Gameplay adds to a
 * running score, then records completion, score or bonus word for the current level index.
 * Completion unlocks neighbouring buttons in the set grid and saves. Set-wide checks read the
 * window of levels starting at levelButtonStartIndex, sized from the controller's button grid
 * minus its last row.
 */
using UnityEngine;
using System;

/// <summary>
/// Progress of one level; every PlayerPrefs key it writes is prefixed with its level number.
/// </summary>
public class LevelStatus 
{
	public int levelNumber = 0;
	public bool completed = false;
	public bool unlocked = false;
	public bool bonusWordWon = false;
	public bool topScoreWon = false;
	public int score = 0;
	
	public LevelStatus(int index)
	{
		levelNumber = index;
	}
	
	public void setCompleted(int score)
	{
		setScore (score);
		completed = true;
	}
	
	/// <summary>
	/// Keeps only the best score: a lower or equal score leaves the stored value unchanged, so
	/// replaying a level never lowers it.
	/// </summary>
	public void setScore(int score) {
		if (score > this.score) {
			this.score = score;
		}
	}
	
	/// <summary>
	/// For level 3 and name score this gives the key level3score.
	/// </summary>
	string key(string name)
	{
		return "level" + levelNumber + name;
	}
	
	public void saveData() 
	{
		PlayerPrefs.SetInt(key("completed"), completed ? 1 : 0);
		PlayerPrefs.SetInt(key("unlocked"), unlocked ? 1 : 0);
		PlayerPrefs.SetInt(key("bonusWordWon"), bonusWordWon ? 1 : 0);
		PlayerPrefs.SetInt(key("topScoreWon"), topScoreWon ? 1 : 0);
		PlayerPrefs.SetInt(key("score"), score);
	}
	
	/// <summary>
	/// Each current field value is passed as the default, so a key never saved leaves that field as
	/// it was.
	/// </summary>
	public void loadData() {
		completed = PlayerPrefs.GetInt(key("completed"), completed ? 1 : 0) == 1;
		unlocked = PlayerPrefs.GetInt(key("unlocked"), unlocked ? 1 : 0) == 1;
		bonusWordWon = PlayerPrefs.GetInt(key("bonusWordWon"), bonusWordWon ? 1 : 0) == 1;
		topScoreWon = PlayerPrefs.GetInt(key("topScoreWon"), topScoreWon ? 1 : 0) == 1;
		score = PlayerPrefs.GetInt(key("score"), score);
	}
}

public class PersistentData 
{
	/// <summary>
	/// Holds maximum_levels (100) records indexed by absolute level index, not by position within a
	/// set.
	/// </summary>
	public LevelStatus[] levelsStatus;
	public int score;
	public int currentLevelIDX;
	int maximum_levels = 100;
	/// <summary>
	/// Reset to 8 when the data is cleared.
	/// </summary>
	public int maxLevelUnlocked = 8;
	const int MAX_LEVEL_SETS = 10;
	public int bonusWordIndex = 0;
	/// <summary>
	/// First absolute level index of the set whose buttons are shown; the set-wide checks and
	/// unlockLevels work relative to it.
	/// </summary>
	public int levelButtonStartIndex = 0;
	public bool[] levelSetsUnlocked = new bool[MAX_LEVEL_SETS];
	public float musicVolume = 0.5f;
	public float soundVolume = 1.0f;
	public int renderDetailLevel = 0;
	public int numberTimesGameStarted = 0;
	public int levelStartedCount = 0;
	public int testerAge;
	public int testerSex;
	public int testerExperience;
	public bool advertsVisible;
	Gamecontroller gameController;

	public int nextTutorialIndex = 0;
	public int insertMode = (int)Gamecontroller.InsertMode.What_Letters_PlayerHas_From_Dictionary;
	
	// OpenFeint achievement IDs
	string OpenFeintMainleaderboard = "1123277";
	
	int OpenFeintscore = 831831;
	int OpenFeintbonusLevel1Complete = 1598982;
	int OpenFeintset1TargetScoreInAllLevels = 1598972;
	int OpenFeintset1AllBonusWordsCollected = 1598962;
	int OpenFeintset1AllLevelsComplete = 1598952;
	
	int[] OpenFeintLevelCompletes = new int[] {
		1604832,
		1604842,
		1604852,
		1604862,
		1604872,
		1604882,
		1604892,
		1604902,
		1604912 };
	
	int[] OpenFeintWordLengths = new int[] {
		1604922,
		0,
		1604942,
		0,
		1604952,
		0,
		1604962
	};
	
	
	
	/// <summary>
	/// Order matters: records must exist before loadData iterates them, and gameController must be
	/// assigned before a clear, which asks it for the starting detail level. The start count is
	/// incremented in memory only and is written on the next saveData.
	/// </summary>
	public PersistentData(int numberLevels, Gamecontroller gameController) 
	{
		levelsStatus = new LevelStatus[maximum_levels];
		bonusWordIndex = UnityEngine.Random.Range (0, 20);
		clearLevels();
		this.gameController = gameController;
		loadData();
		// A requested clear wipes the values just loaded into memory; the stored keys stay until
		// saveData runs.
		if (gameController.clearPersistentData) {
			doClearPersistentData ();
		}
		if (numberTimesGameStarted == 0) 
		{
		}
		numberTimesGameStarted++;
	}
	/// <summary>
	/// Resets progress, counters and tester answers, with -1 marking an unanswered tester field;
	/// musicVolume and soundVolume keep their current values. The new array is filled by
	/// clearLevels, which also unlocks level 0.
	/// </summary>
	public void doClearPersistentData() {
		score = 0;
		currentLevelIDX = 0;
		bonusWordIndex = 0;
		levelsStatus = new LevelStatus[maximum_levels];
		bonusWordIndex = UnityEngine.Random.Range (0, 20);
		maxLevelUnlocked = 8;
		nextTutorialIndex = 0;
		renderDetailLevel = gameController.getStartingDetailLevel ();
		clearLevels();
		numberTimesGameStarted = 0;
		levelStartedCount = 0;
		clearLevelSets();
		testerAge = -1;
		testerSex = -1;
		testerExperience = -1;
		advertsVisible = true;
	}
	
	/// <summary>
	/// Throws IndexOutOfRangeException for an index outside 0 to 9.
	/// </summary>
	public bool isLevelSetUnlocked(int levelSetIDX) {
		return levelSetsUnlocked[levelSetIDX];
	}
	
	void clearLevelSets()
	{
		for(int i = 0; i < MAX_LEVEL_SETS; i++) {
			levelSetsUnlocked[i] = false;
		}
	}
	
	/// <summary>
	/// Writes every game-wide value and all level records, then calls PlayerPrefs.Save to flush
	/// them to disk.
	/// </summary>
	public void saveData() 
	{
		for(int i = 0; i < MAX_LEVEL_SETS; i++) {
			PlayerPrefs.SetInt("levelSetsUnlocked" + i, levelSetsUnlocked[i] ? 1 : 0);
		}
		PlayerPrefs.SetInt("maxLevelUnlocked", maxLevelUnlocked);
		PlayerPrefs.SetInt("bonusWordIndex", bonusWordIndex);
		PlayerPrefs.SetFloat("musicVolume", musicVolume);
		PlayerPrefs.SetFloat("soundVolume", soundVolume);
		PlayerPrefs.SetInt("renderDetailLevel", renderDetailLevel);
		PlayerPrefs.SetInt("numberTimesGameStarted", numberTimesGameStarted);
		PlayerPrefs.SetInt("levelStartedCount", levelStartedCount);
		PlayerPrefs.SetInt("nextTutorialIndex", nextTutorialIndex);
		PlayerPrefs.SetInt("advertsVisible", advertsVisible ? 1 : 0);
		PlayerPrefs.SetInt("testerAge", testerAge);
		PlayerPrefs.SetInt("testerSex", testerSex);
		PlayerPrefs.SetInt("testerExperience", testerExperience);
		foreach (LevelStatus ls in levelsStatus) 
		{
			ls.saveData();
		}
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Level 0 is forced unlocked after loading, so a stored 0 cannot lock the first level.
	/// </summary>
	public void loadData()
	{
		for(int i = 0; i < MAX_LEVEL_SETS; i++) {
			levelSetsUnlocked[i] = PlayerPrefs.GetInt("levelSetsUnlocked" + i, levelSetsUnlocked[i] ? 1 : 0) == 1;
		}
		maxLevelUnlocked = PlayerPrefs.GetInt("maxLevelUnlocked", maxLevelUnlocked);
		bonusWordIndex = PlayerPrefs.GetInt("bonusWordIndex", bonusWordIndex);
		musicVolume = PlayerPrefs.GetFloat("musicVolume", musicVolume);
		soundVolume = PlayerPrefs.GetFloat("soundVolume", soundVolume);
		renderDetailLevel = PlayerPrefs.GetInt("renderDetailLevel", renderDetailLevel);
		numberTimesGameStarted = PlayerPrefs.GetInt("numberTimesGameStarted", numberTimesGameStarted);
		levelStartedCount = PlayerPrefs.GetInt("levelStartedCount", levelStartedCount);
		nextTutorialIndex = PlayerPrefs.GetInt("nextTutorialIndex", nextTutorialIndex);
		advertsVisible = PlayerPrefs.GetInt("advertsVisible", advertsVisible ? 1 : 0) == 1;
		testerAge = PlayerPrefs.GetInt("testerAge", testerAge);
		testerSex = PlayerPrefs.GetInt("testerSex", testerSex);
		testerExperience = PlayerPrefs.GetInt("testerExperience", testerExperience);
		foreach (LevelStatus ls in levelsStatus) 
		{
			ls.loadData();
		}
		levelsStatus[0].unlocked = true;
	}
	
	/// <summary>
	/// Maps the shown window's start index to a set number; with 10 levels per set, start index 20
	/// gives set 2.
	/// </summary>
	public bool isNextSetUnlocked() 
	{
		int nextLevelSetNum = levelButtonStartIndex / gameController.levelsInSet;
		return levelSetsUnlocked[nextLevelSetNum];
	}
	
	/// <summary>
	/// Checks only the regular levels, excluding the last button row; with a 3 by 4 grid this is 9
	/// levels from levelButtonStartIndex.
	/// </summary>
	bool allLevelsInSetHaveBonusWord() 
	{
		int totalLevels = gameController.levelButtonsAcross * (gameController.levelButtonsDown - 1);
		for (int i = 0; i < totalLevels; i++) 
		{
			LevelStatus ls = levelsStatus[i + levelButtonStartIndex];
			if (ls.bonusWordWon == false) 
			{
				return false;
			}
		}
		return true;
	}
	
	
	
	/// <summary>
	/// Same window as the bonus-word check, testing completion instead.
	/// </summary>
	bool allLevelsCompleted() 
	{
		int totalLevels = gameController.levelButtonsAcross * (gameController.levelButtonsDown - 1);
		for (int i = 0; i < totalLevels; i++) 
		{
			LevelStatus ls = levelsStatus[i + levelButtonStartIndex];
			if (ls.completed == false) 
			{
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Same window again, testing the top-score flag.
	/// </summary>
	bool allLevelsTargetScores() 
	{
		int totalLevels = gameController.levelButtonsAcross * (gameController.levelButtonsDown - 1);
		for (int i = 0; i < totalLevels; i++) 
		{
			LevelStatus ls = levelsStatus[i + levelButtonStartIndex];
			if (ls.topScoreWon == false) 
			{
				return false;
			}
		}
		return true;
	}
	
	public void setOpenFeintLevelAward() {
	}
	
	public void setOpenFeintWordAward(int wordLength) {
		Debug.Log ("setOpenFeintWordAward " + wordLength);
	}
	
	/// <summary>
	/// Reads allLevelsCompleted before and after marking the current level, so the change to a
	/// fully completed set can be detected. The score is the one built up by incrementScore.
	/// </summary>
	public void setLevelCompleted()
	{
		Debug.Log ("set level completed " + score);
		bool hadAllLevelsComplete = allLevelsCompleted();
		
		levelsStatus[currentLevelIDX].setCompleted(score);
		
		setOpenFeintLevelAward();
		if (hadAllLevelsComplete == false && allLevelsCompleted()) 
		{
		}
		bool hadAllTargetScores = allLevelsTargetScores();
		// Calling setCompleted again with the same score changes nothing, since setScore keeps the
		// maximum.
		levelsStatus[currentLevelIDX].setCompleted(score);
		if (hadAllTargetScores == false && allLevelsTargetScores()) 
		{
		}
		
		// The top score requires strictly beating the level's targetScore; equalling it does not
		// count.
		if (score > gameController.currentLevel.targetScore) 
		{
			levelsStatus[currentLevelIDX].topScoreWon = true;
		}
		unlockLevels(currentLevelIDX);
		saveData();
	}
	
	/// <summary>
	/// Records a score without marking the level completed or unlocking neighbours, then saves.
	/// </summary>
	public void setLevelCompleteScore() {
		Debug.Log ("set level completed " + score);
		levelsStatus[currentLevelIDX].setScore(score);
		
		if (score > gameController.currentLevel.targetScore) 
		{
			levelsStatus[currentLevelIDX].topScoreWon = true;
		}
		saveData();
	}

	public bool getLevelCompleted(int levelIndex)
	{
		return levelsStatus[levelIndex].completed;
	}
	
	
	/// <summary>
	/// One star each for completion, beating the target score and winning the bonus word, giving 0
	/// to 3.
	/// </summary>
	public int getStarsWonInLevel(int levelIndex) 
	{
		int starsWon = 0;
		if (levelsStatus[levelIndex].completed) 
		{
			starsWon++;
		}
		if (levelsStatus[levelIndex].topScoreWon) 
		{
			starsWon++;
		}
		if (levelsStatus[levelIndex].bonusWordWon) 
		{
			starsWon++;
		}
		return starsWon;
	}
	
	public bool getLevelUnlocked(int levelIndex) 
	{
		return levelsStatus[levelIndex].unlocked;
	}
	
	public void unlockLevel(int levelIndex)
	{
		
		levelsStatus[levelIndex].unlocked = true;
	}
	/// <summary>
	/// Unlocks the level and its up, down, left and right neighbours inside the set grid, using the
	/// position relative to levelButtonStartIndex. With 3 across and 4 down, relative index 4 is
	/// column 1, row 1, so relative levels 3, 5, 1 and 7 are unlocked.
	/// </summary>
	public void unlockLevels(int levelIndex)
	{
		int levelSetIndex = levelIndex - levelButtonStartIndex;
		// Relative index 9 is the bonus level; it returns before unlocking anything, itself
		// included.
		if (levelSetIndex == 9) {
			Debug.Log ("Don't unlock level if it's the bonus levels");
			return;
		}
		int accr = levelSetIndex % gameController.levelButtonsAcross;
		int down = levelSetIndex / gameController.levelButtonsAcross;
		
		levelsStatus[levelIndex].unlocked = true;
		//Unlock Level to left
		if (accr > 0){
			unlockLevel(levelIndex - 1);
		}
		//Unlock Level to right
		if (accr < gameController.levelButtonsAcross -1){
			unlockLevel(levelIndex + 1);
		}
		
		//Unlock Level Above
		if (down > 0){
			unlockLevel(levelIndex - gameController.levelButtonsAcross);
		}
		//Unlock Level below
		if (down < gameController.levelButtonsDown - 2 ){
			unlockLevel(levelIndex + gameController.levelButtonsAcross);
		}

		// Three stars on every regular level of the set unlocks the bonus level at offset 9.
		if (getMinStarsInThisSet() == 3) {
			unlockLevel(levelButtonStartIndex + 9);
		}
	}
	
	/// <summary>
	/// Starts at 1000 so the first level's star count replaces it; a window of zero levels returns
	/// 1000.
	/// </summary>
	public int getMinStarsInThisSet() {
		int minStars = 1000;
		int totalLevels = gameController.levelButtonsAcross * (gameController.levelButtonsDown - 1);
		for (int i = 0; i < totalLevels; i++) 
		{
			int stars = getStarsWonInLevel(i + levelButtonStartIndex);
			if (stars < minStars) {
				minStars = stars;
			}
		}
		return minStars;
	}
	
	/// <summary>
	/// Replaces every record with a fresh one, so all level progress in memory is lost; also resets
	/// nextTutorialIndex.
	/// </summary>
	public void clearLevels()
	{
		for (int i = 0; i < levelsStatus.Length; i++) 
		{
			levelsStatus[i] = new LevelStatus(i);
		}
		levelsStatus[0].unlocked = true;
		nextTutorialIndex = 0;
	}
	
	/// <summary>
	/// Adds to the running score that setLevelCompleted and setLevelCompleteScore later store.
	/// </summary>
	public void incrementScore(int scoreIncrement) 
	{
		score += scoreIncrement;
	}
	
	/// <summary>
	/// Marks the current level's bonus word won without saving; it is stored at the next saveData.
	/// </summary>
	public void setBonusWordWon() 
	{
		bool hadAllLevelInSetBonus = allLevelsInSetHaveBonusWord();
		levelsStatus[currentLevelIDX].bonusWordWon = true;
		if (hadAllLevelInSetBonus == false && allLevelsInSetHaveBonusWord()) 
		{
		}
	}
	
	/// <summary>
	/// A bonus word on an uncompleted level is cleared in memory here, so this getter can change
	/// state, although nothing is saved.
	/// </summary>
	public bool getBonusWordWon(int levelIndex) 
	{
		if (levelsStatus[levelIndex].completed == false) 
		{
			levelsStatus[levelIndex].bonusWordWon = false;
		}
		return levelsStatus[levelIndex].bonusWordWon;
	}
	
	/// <summary>
	/// Sets the flag with no score check and no save.
	/// </summary>
	public void setTopScoreWon() 
	{
		levelsStatus[currentLevelIDX].topScoreWon = true;
	}
	
	public bool getTopScoreWon(int levelIndex) 
	{
		return levelsStatus[levelIndex].topScoreWon;
	}
}
