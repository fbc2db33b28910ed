/*
 * Draws the level-select menu with the immediate-mode GUI only while the shared Gamecontroller's
 * menuMode is LevelSelect, and leaves it by setting that menuMode, plus nextLevelNumber when a
 * level is picked. The grid shows one set of levels starting at
 * persistentData.levelButtonStartIndex, each button showing its 1-based number, stars and score,
 * plus a bonus button for the set's last level. The set buttons move that start index by
 * levelsInSet. Start must run before OnGUI, since every method reads gamecontrollerScript.
 */
using UnityEngine;

public class LevelSelectScript : MonoBehaviour
{
	public GameObject gameManager;
	public GUIStyle levelScoreStyle;
	public GUIStyle levelButtonStyle;
	public GUIStyle bonusButtonStyle;
	public GUIStyle extraButtonStyle;
	public GUIStyle gameModeStyle;

	Gamecontroller gamecontrollerScript;

	// Use this for initialization
	void Start ()
	{
		gamecontrollerScript = gameManager.GetComponent<Gamecontroller>();
	}

	public void purchaseLevelSetMenu()
	{
		// Builds flagged AmazonVersion that are not deluxe go to an upsell screen rather than the
		// purchase screen.
		if (gamecontrollerScript.AmazonVersion && !gamecontrollerScript.deluxeVersion)
		{
			gamecontrollerScript.menuMode = MenuMode.Amazon_Sell_up;
		}
		else
		{
			gamecontrollerScript.menuMode = MenuMode.purchaseLevelScreen;
		}
	}

	bool drawButton(Rect buttonRect, string text, GUIStyle style, bool enabled)
	{
		// GUI.enabled is global: a disabled button draws greyed and reports no click, and
		// restoring true keeps later controls active.
		GUI.enabled = enabled;
		bool clicked = GUI.Button(buttonRect, text, style);
		GUI.enabled = true;
		return clicked;
	}

	void selectLevel(int levelIndex)
	{
		gamecontrollerScript.nextLevelNumber = levelIndex;
		gamecontrollerScript.menuMode = MenuMode.gameModeSelect;
	}

	void drawLevelButtons()
	{
		PersistentData persistentData = gamecontrollerScript.persistentData;
		int across = gamecontrollerScript.levelButtonsAcross;
		float buttonWidth = 0.2f * Screen.width;
		float buttonHeight = 0.08f * Screen.height;

		// Covers every row but the last of the levelButtonsDown grid; with 4 across and 3 down
		// that is 8 buttons.
		for (int i = 0; i < across * (gamecontrollerScript.levelButtonsDown - 1); i++)
		{
			int levelIndex = persistentData.levelButtonStartIndex + i;
			// The multiply and divide are integer arithmetic, so column centres sit at
			// width*(c+1)/(across+1), truncated: 320 pixels and 4 across give centres 64, 128, 192
			// and 256, and a 64-pixel button that starts at 32.
			float buttonLeft = Screen.width * (i % across + 1) / (across + 1) - buttonWidth / 2;
			float buttonTop = Screen.height * (0.14f + (i / across) * 0.15f);

			if (drawButton(new Rect(buttonLeft, buttonTop, buttonWidth, buttonHeight), (levelIndex + 1).ToString(), levelButtonStyle, persistentData.getLevelUnlocked(levelIndex)))
			{
				selectLevel(levelIndex);
			}
			string stars = new string('*', persistentData.getStarsWonInLevel(levelIndex));
			GUI.Label(new Rect(buttonLeft, buttonTop + buttonHeight, buttonWidth, 0.05f * Screen.height), stars + " " + persistentData.levelsStatus[levelIndex].score, levelScoreStyle);
		}

		// The set's last index: with a start of 0 and levelsInSet of 10 it is index 9, labelled
		// nowhere by number.
		int bonusLevelIndex = persistentData.levelButtonStartIndex + gamecontrollerScript.levelsInSet - 1;
		Rect bonusRect = new Rect(Screen.width * 0.25f, Screen.height * 0.59f, Screen.width * 0.5f, Screen.height * 0.07f);
		if (drawButton(bonusRect, "Bonus Level", bonusButtonStyle, persistentData.getLevelUnlocked(bonusLevelIndex)))
		{
			selectLevel(bonusLevelIndex);
		}
	}

	void drawExtraButtons()
	{
		PersistentData persistentData = gamecontrollerScript.persistentData;
		float buttonWidth = 0.3f * Screen.width;
		float buttonHeight = 0.07f * Screen.height;

		string[] names = {"Instructions", "Options", "Credits"};
		MenuMode[] modes = {MenuMode.Instructions1, MenuMode.Options, MenuMode.Credits};
		for (int i = 0; i < names.Length; i++)
		{
			if (GUI.Button(new Rect(Screen.width * (0.02f + i * 0.33f), Screen.height * 0.7f, buttonWidth, buttonHeight), names[i], extraButtonStyle))
			{
				gamecontrollerScript.menuMode = modes[i];
			}
		}

		if (persistentData.advertsVisible && !gamecontrollerScript.deluxeVersion)
		{
			if (GUI.Button(new Rect(Screen.width * 0.35f, Screen.height * 0.79f, buttonWidth, buttonHeight), "Remove Adverts", extraButtonStyle))
			{
				gamecontrollerScript.menuMode = MenuMode.Remove_Adverts;
			}
		}

		// Hidden on the first set; the button steps the start back one whole set.
		if (persistentData.levelButtonStartIndex > 0)
		{
			if (GUI.Button(new Rect(Screen.width * 0.02f, Screen.height * 0.88f, buttonWidth, buttonHeight), "Previous Set", extraButtonStyle))
			{
				persistentData.levelButtonStartIndex -= gamecontrollerScript.levelsInSet;
			}
		}

		if (GUI.Button(new Rect(Screen.width * 0.68f, Screen.height * 0.88f, buttonWidth, buttonHeight), "Next Set", extraButtonStyle))
		{
			// Entering a set unlocks its first level; a locked set sends the player to a purchase
			// screen instead.
			if (persistentData.isNextSetUnlocked())
			{
				persistentData.levelButtonStartIndex += gamecontrollerScript.levelsInSet;
				persistentData.unlockLevel(persistentData.levelButtonStartIndex);
			}
			else
			{
				purchaseLevelSetMenu();
			}
		}
	}

	void OnGUI()
	{
		if (gamecontrollerScript.menuMode == MenuMode.LevelSelect)
		{
			gamecontrollerScript.DrawDropShadow(new Rect(0, Screen.height * 0.02f, Screen.width, 100), "Select Level", gameModeStyle);
			drawLevelButtons();
			drawExtraButtons();
		}
	}
}
