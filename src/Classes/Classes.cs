/*
 * Declares the enums shared across the game, the small structs used for path editing and play
 * statistics, and GamePlayDataManager. The constructor reads three CSV files holding started, won
 * and lost counts into 30-slot arrays that are indexed by level number. getDataFromFile pulls
 * numbers out of each row with getNextNumber, and the three getters then turn one level's counts
 * into a 0-1 value plus a display string.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.IO;

public enum PlayerDataDisplay {NONE, STARTED, COMPLETED_RATIO, QUIT_RATIO};

public enum AdvertMode {mobClix, APP_CIRCLE, None};

enum EditMode {Drag, DeleteNode, AddNode};

public enum GameMode {Classic, Hard, Continous, Puzzle, Terminator, Easy};

public enum LetterSet {all_letters, vowels, consonants, consonantsLow, consonantsHigh};

enum LevelRecord {Completed, BonusWord, TopScore};

public enum MenuMode {None, Game, LevelSelect, Credits, Options, WaitingForAndroidMarket, PurchaseSucceeded, PurchaseCancelled,
                      purchaseLevelScreen, gameModeSelect, splashScreen, Instructions1, Instructions2, Instructions3, Instructions4,
                      Tester_Details, Remove_Adverts, Amazon_Sell_up};

public enum MusicSegment {intro, body, end};

public enum TokenType {NORMAL, BONUS1, SPAWNER};

struct DraggedNode
{
    public int pathIndex;
    public int nodeIndex;
}

/// <summary>
/// One parsed CSV row, filled in by getDataFromFile.
/// </summary>
public struct PlayerDataStruct
{ //use PlayerDataStruct nameOfVariable; .Public members Level, Quantity, Percentage
    public float level;
    public float quantity;
    public float percentage;
}

public class GamePlayDataManager
{
	const int MAX_LEVELS = 30;
	
    /// <summary>
    /// Each array is indexed by level number. The constructor replaces all three, and any level
    /// missing from a file keeps zero in every field.
    /// </summary>
    public PlayerDataStruct []levelStarted = new PlayerDataStruct[MAX_LEVELS];
    public PlayerDataStruct []levelWon = new PlayerDataStruct[MAX_LEVELS];
    public PlayerDataStruct []levelLost = new PlayerDataStruct[MAX_LEVELS];

    public GamePlayDataManager()
    {
        Debug.Log("Set Up Game PlayData Manager");

        // The paths are relative to the working directory. The StreamReader is opened before
        // getDataFromFile's try block, so an exception from opening the file leaves this
        // constructor.
        levelStarted = getDataFromFile("Assets\\gamePlayData\\Burble-LevelStarted.csv");
        levelWon = getDataFromFile("Assets\\gamePlayData\\Burble-LevelWon.csv");
        levelLost = getDataFromFile("Assets\\gamePlayData\\Burble-LevelLost.csv");
    }

    public float getNormalizedStarted(int levelNumber, out string startedString)
    {   // find maximum value
        // Normalises against the largest started count of any level. For example, with a maximum
        // of 400 and this level at 100, the ratio is 0.25 and the square root returns 0.5.
        float maxValue = 0.0f;
        foreach (PlayerDataStruct p in levelStarted)
        {
            if (p.quantity > maxValue) { maxValue = p.quantity; }
        }
        if (maxValue == 0) { startedString = "0"; return 0.0f; }
        // levelNumber must lie in 0 to 29, or the array index throws.
        float res = levelStarted[levelNumber].quantity / maxValue;
        startedString = levelStarted[levelNumber].quantity.ToString();
        return Mathf.Pow(res, 0.5f); // square root scale
    }
    public float getNormalizedSuccess(int levelNumber, out string successString)
    {   
        // The ratio is won over finished plays (won plus lost). For example, 30 won and 10 lost
        // gives 0.75, the string "75.00%" and a return of 0.5625 after squaring.
        float maxValue = levelWon[levelNumber].quantity + levelLost[levelNumber].quantity;
        if (maxValue == 0) { successString = "0%"; return 0.0f; }
       float res = levelWon[levelNumber].quantity / maxValue;
        successString = (res * 100.0f).ToString("F") + '%';
        return Mathf.Pow(res, 2.0f);
    }
    public float getNormalizedQuit(int levelNumber, out string quitString)
    {
        float maxValue = levelStarted[levelNumber].quantity;
        if (maxValue == 0) { quitString = "0%"; return 0.0f; }
        // The quit share is the fraction of starts that ended neither won nor lost. For example,
        // 50 started, 30 won and 10 lost gives 0.2, "20.00%" and a return of 0.04.
        float res = 1.0f - (levelWon[levelNumber].quantity + levelLost[levelNumber].quantity) / maxValue;
        quitString = (res * 100.0f).ToString("F") + '%';
        return Mathf.Pow(res, 2.0f);
    }
    /// <summary>
    /// Skips leading non-digits, then collects consecutive digits. Because line is passed by ref,
    /// the consumed text is removed and the next call reads the next number. A decimal point ends
    /// the digits, so "15.5" yields 15 and then 5. If no digit remains, float.Parse receives an
    /// empty string and throws.
    /// </summary>
    private float getNextNumber(ref string line)
    {   // strip out text
        string str = string.Empty;
        while (line.Length > 0 && (line[0] < '0' || line[0] > '9'))
        {
            line = line.Substring(1);
        }
        while (line.Length > 0 && (line[0] >= '0' && line[0] <= '9') && line[0] != '.')
        {
            str += line[0];
            line = line.Substring(1);
        }
        return float.Parse(str);
    }

    /// <summary>
    /// Skips the header line and reads level, quantity and percentage from each later row, so
    /// "3,120,15" fills slot 3 with quantity 120. Rows whose level lies outside 0 to 29 are
    /// dropped, and a repeated level overwrites the earlier one.
    /// </summary>
    PlayerDataStruct []getDataFromFile(string fileName)
    {
        int lineCount = 0;
		PlayerDataStruct []temp = new PlayerDataStruct[MAX_LEVELS];

        System.IO.StreamReader file = new System.IO.StreamReader(fileName);
        try
        {
            do
            {
                // On an empty file ReadLine returns null, but with lineCount at 0 that line is
                // never parsed, and Peek then ends the loop.
                string line = file.ReadLine();
                if (lineCount > 0)
                {   // ignore 1st line
                    PlayerDataStruct newStruct;
                    int level = (int)getNextNumber(ref line);
                    newStruct.level = level;
                    newStruct.quantity = getNextNumber(ref line);
                    newStruct.percentage = getNextNumber(ref line);
                    if (level >= 0 && level < MAX_LEVELS) { temp[level] = newStruct; }
                }
                lineCount++;
            } while (file.Peek() != -1);
        }
        catch (System.Exception e)
        {
            // A parse failure stops reading at that row. The rows already stored are still
            // returned. The logged line number is one-based.
            Debug.Log("Reading " + fileName + " stopped at line " + (lineCount + 1) + ": " + e.Message);
        }
        finally
        {
            file.Close();
        }
        return temp;
    }
    
    /// <summary>
    /// Logs all 30 slots of each array, including the empty ones as zeros.
    /// </summary>
    void DebugData()
    {
        foreach (PlayerDataStruct p in levelStarted)
        { Debug.Log("Started " + p.level + " " + p.quantity); }
        foreach (PlayerDataStruct p in levelWon)
        { Debug.Log("Won " + p.level + " " + p.quantity); }
        foreach (PlayerDataStruct p in levelLost)
        { Debug.Log("Lost " + p.level + " " + p.quantity); }
    }
}
