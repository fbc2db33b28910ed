/*
 * Draws the menu screens outside gameplay with Unity's immediate-mode GUI, picking one screen on
 * each GUI pass from the shared Gamecontroller menuMode. OnGUI dispatches to draw helpers. These
 * copy HUDScript fonts into the shared GUIStyles, mostly tint the game board with menuBackColor,
 * and place every control as a fraction of Screen.width and Screen.height so layouts scale with
 * resolution. Buttons act only by changing menuMode or calling Gamecontroller methods, so a click
 * shows its effect on the next GUI pass. Option sliders and tester answers are written straight
 * into persistentData on each pass, and the public purchase callbacks let other code move the menu
 * after a store result.
 */
using UnityEngine;


public class ExtrasScript : MonoBehaviour
{


	/// <summary>
	/// Filled in by Start; every draw method reads or writes menu and save state through it.
	/// </summary>
	Gamecontroller gamecontrollerScript;
	/// <summary>
	/// Supplies the fonts (small, medium, large, very large) that the draw methods copy into the
	/// GUIStyles before each use.
	/// </summary>
	HUDScript gameHUDScript;
	public GameObject gameManager;
	public GameObject GameHUD;
	/// <summary>
	/// Used by the navigation, purchase, tester and reset buttons; draw methods overwrite its font
	/// at run time, so a font set on it in the Inspector is replaced.
	/// </summary>
	public GUIStyle ButtonStyle;
	public GUIStyle titleStyle;
	public GUIStyle creditStyle;
	public GUIStyle optionControlStyle;
	public GUIStyle extraButtonStyle;
	public GUIStyle instructionStyle;
	public Color menuBackColor;
	
	/// <summary>
	/// Read by drawCredits as alternating entries: even indices use the medium font with extra
	/// space above, and odd indices use the large font.
	/// </summary>
	public string[] creditStrings;
	
	
	/// <summary>
	/// The four instruction arrays back the four instruction pages; drawInstructions picks one by
	/// index 0 to 3 and draws one bulleted line per string.
	/// </summary>
	public string[] instructionStrings1;
	public string[] instructionStrings2;
	public string[] instructionStrings3;
	public string[] instructionString4;
	public GUIStyle purchaseBodyStyle;
	/// <summary>
	/// drawPurchaseOptions and drawPurchaseNonAddsOptions choose between their offer text and
	/// purchaseNotSupportedText according to AndroidBillingSupported.
	/// </summary>
	public string purchaseText;
	public string purchaseNoAddsText;
	public string purchaseSuccessText;
	public string WaitingForMarketText;
	public string purchaseNotSupportedText;
	/// <summary>
	/// Full-screen button styles for the splash screen; deluxeVersion on the controller decides
	/// which one is drawn.
	/// </summary>
	public GUIStyle splashStyle;
	public GUIStyle splashStyleDeluxe;
	
	/// <summary>
	/// Increased by the NEXT button together with menuMode; BACK and MENU leave it unchanged.
	/// </summary>
	public int instructionScreenNumber;
	
	public Texture2D bulletPoint;
		
	// Use this for initialization
	void Start ()
	{
		// Both references are looked up once here; if either object lacks the component, the later
		// GUI passes throw on the null reference.
		gamecontrollerScript = gameManager.GetComponent<Gamecontroller>();
		gameHUDScript  = GameHUD.GetComponent<HUDScript>();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	
	/// <summary>
	/// Returns to the previous instruction page by decrementing menuMode, which relies on
	/// Instructions1 to Instructions4 being consecutive enum values. It is centred at a quarter of
	/// the width: on an 800 px screen the width is 128 and the left edge is 200 - 64 = 136.
	/// </summary>
	void drawBackButton()
	{
		float buttonWidth = 0.16f * Screen.width;
		float buttonHeight = 0.1f * Screen.height;
		float buttonLeft = (Screen.width *0.25f) - (buttonWidth/2);
		float buttonTop = Screen.height * 0.86f;
		
		
		Rect buttonRect = new Rect(buttonLeft,buttonTop,buttonWidth,buttonHeight);
		ButtonStyle.font = gameHUDScript.smallFont.normalFont;
		if (GUI.Button(buttonRect,"BACK",ButtonStyle))
		{
			gamecontrollerScript.menuMode--;		
		}
		
	}
	
	/// <summary>
	/// Mirror of drawBackButton, centred at three quarters of the width. OnGUI draws it only on the
	/// first three instruction pages, so the increment stays inside the instruction range.
	/// </summary>
	void drawNextButton()
	{
		float buttonWidth = 0.16f * Screen.width;
		float buttonHeight = 0.1f * Screen.height;
		float buttonLeft = (Screen.width *0.75f) - (buttonWidth/2);
		float buttonTop = Screen.height * 0.86f;
		
		
		Rect buttonRect = new Rect(buttonLeft,buttonTop,buttonWidth,buttonHeight);
		ButtonStyle.font = gameHUDScript.smallFont.normalFont;
		if (GUI.Button(buttonRect,"NEXT",ButtonStyle))
		{
			instructionScreenNumber++;	
			gamecontrollerScript.menuMode++;		
		}
		
	}
	
	/// <summary>
	/// Shares the bottom row at 86% of height with BACK and NEXT, centred at half width; from any
	/// instruction, credits or options page it jumps straight to LevelSelect.
	/// </summary>
	void drawMenuButton()
	{
		float buttonWidth = 0.16f * Screen.width;
		float buttonHeight = 0.1f * Screen.height;
		float buttonLeft = (Screen.width *0.5f) - (buttonWidth/2);
		float buttonTop = Screen.height * 0.86f;
		
		
		Rect buttonRect = new Rect(buttonLeft,buttonTop,buttonWidth,buttonHeight);
		ButtonStyle.font = gameHUDScript.smallFont.normalFont;
		if (GUI.Button(buttonRect,"MENU",ButtonStyle))
		{
			gamecontrollerScript.menuMode = MenuMode.LevelSelect;
		}
		
	}
	
	/// <summary>
	/// Same position and action as drawMenuButton but labelled Back; the purchase, waiting,
	/// game-mode, remove-adverts and sell-up screens use it.
	/// </summary>
	void drawMenuBackButton()
	{
		float buttonWidth = 0.16f * Screen.width;
		float buttonHeight = 0.1f * Screen.height;
		float buttonLeft = (Screen.width *0.5f) - (buttonWidth/2);
		float buttonTop = Screen.height * 0.86f;
		
		
		Rect buttonRect = new Rect(buttonLeft,buttonTop,buttonWidth,buttonHeight);
		ButtonStyle.font = gameHUDScript.smallFont.normalFont;
		if (GUI.Button(buttonRect,"Back",ButtonStyle))
		{
			gamecontrollerScript.menuMode = MenuMode.LevelSelect;

		}
		
	}
		
	/// <summary>
	/// Wider than the navigation buttons (23% of width) and raised to 70% of height, so it sits
	/// between the body text and the Back button row.
	/// </summary>
	void drawPurchaseNoAddsButton()
	{
		float buttonWidth = 0.23f * Screen.width;
		float buttonHeight = 0.1f * Screen.height;
		float buttonLeft = (Screen.width *0.5f) - (buttonWidth/2);
		float buttonTop = Screen.height * 0.70f;
		
		
		Rect buttonRect = new Rect(buttonLeft,buttonTop,buttonWidth,buttonHeight);
		ButtonStyle.font = gameHUDScript.smallFont.normalFont;
		if (GUI.Button(buttonRect,"Remove Adds",ButtonStyle))
		{
			buyNoAdds();
		}
		
	}
		
	/// <summary>
	/// Calls the controller's setUpAndroidMarket first, then derives the same level-set number as
	/// buyLevels but uses one fixed item name.
	/// </summary>
	void buyNoAdds()
	{
		gamecontrollerScript.setUpAndroidMarket();
		int levelsPerLevelSet= gamecontrollerScript.levelButtonsAcross * (gamecontrollerScript.levelButtonsDown - 1);
		int levelSetIndex = gamecontrollerScript.persistentData.levelButtonStartIndex;
		levelSetIndex = levelSetIndex / levelsPerLevelSet;
		levelSetIndex++;
		string itemName = "paidpack";
	}
	
	/// <summary>
	/// Same geometry as drawPurchaseNoAddsButton; a click runs buyLevels.
	/// </summary>
	void drawPurchaseButton()
	{
		float buttonWidth = 0.23f * Screen.width;
		float buttonHeight = 0.1f * Screen.height;
		float buttonLeft = (Screen.width *0.5f) - (buttonWidth/2);
		float buttonTop = Screen.height * 0.70f;
		
		
		Rect buttonRect = new Rect(buttonLeft,buttonTop,buttonWidth,buttonHeight);
		ButtonStyle.font = gameHUDScript.smallFont.normalFont;
		if (GUI.Button(buttonRect,"Purchase Levels",ButtonStyle))
		{
			buyLevels();
		}
		
	}
	
	void buyLevels()
	{
		gamecontrollerScript.setUpAndroidMarket();
		// A level set holds one level grid minus a row. With 5 across and 3 down that is 5 * 2 =
		// 10 levels, so a levelButtonStartIndex of 20 gives 20 / 10 = 2, and the increment below
		// turns it into the 1-based set 3.
		int levelsPerLevelSet= gamecontrollerScript.levelButtonsAcross * (gamecontrollerScript.levelButtonsDown - 1);
		int levelSetIndex = gamecontrollerScript.persistentData.levelButtonStartIndex;
		levelSetIndex = levelSetIndex / levelsPerLevelSet;
		levelSetIndex++;
		// Appends the 1-based set number, so set 3 gives levelpack3.
		string itemName = "levelpack" + levelSetIndex;
	}
	
	/// <summary>
	/// Switches to PurchaseSucceeded only while the menu is still waiting; if the player already
	/// left with Back, a late success leaves the current screen in place.
	/// </summary>
	public void purchaseSucceeded()
	{
		if(gamecontrollerScript.menuMode == MenuMode.WaitingForAndroidMarket)
			gamecontrollerScript.menuMode = MenuMode.PurchaseSucceeded;
	}
	
	/// <summary>
	/// Cancellation and failure both go straight to LevelSelect from whatever screen is showing,
	/// unlike purchaseSucceeded, which checks the waiting state first.
	/// </summary>
	public void purchaseCancelled()
	{
		gamecontrollerScript.menuMode = MenuMode.LevelSelect;
	}
	
	public void purchaseFailed()
	{
		gamecontrollerScript.menuMode = MenuMode.LevelSelect;
	}
	
	/// <summary>
	/// Builds the tester form top to bottom by advancing yOffset by fixed fractions of screen
	/// height. Each question helper draws its label at the y it is given and its toolbar 4% lower.
	/// The font switches from medium to small after the heading, and the small font stays set for
	/// the question labels that follow.
	/// </summary>
	void drawTesterDetailsOptions()
	{
		float yOffset = 0.18f * Screen.height;
		instructionStyle.font = gameHUDScript.mediumFont.normalFont;
		instructionStyle.fontSize = gameHUDScript.mediumFont.pointSize;
		ButtonStyle.font = gameHUDScript.smallFont.normalFont;
		gamecontrollerScript.gameBoard.GetComponent<GameBoardScript>().setColor(menuBackColor);
		
		gamecontrollerScript.DrawDropShadow(new Rect(Screen.width * 0.08f, yOffset, Screen.width * 0.85f, 200), "Thank you for testing Burble!", instructionStyle);
		
		yOffset += Screen.height * 0.1f;
		instructionStyle.font = gameHUDScript.smallFont.normalFont;
		instructionStyle.fontSize = gameHUDScript.smallFont.pointSize;
		gamecontrollerScript.DrawDropShadow(new Rect(Screen.width * 0.08f, yOffset, Screen.width * 0.85f, 200), "Please enter the following details before continuing to the game", instructionStyle);
		
		
		yOffset += Screen.height * 0.12f;
		
		getAge(yOffset);
		
		yOffset += Screen.height * 0.16f;	
		
		getSex(yOffset);
		
		
		yOffset += Screen.height * 0.16f;	
		
		getGamingExperience(yOffset);	
		
		
		yOffset += Screen.height * 0.18f;	
		
		continueToGame(yOffset);
		

	}
	
	void continueToGame(float y)
	{
		Rect buttonRect = new Rect(Screen.width * 0.35f, y, Screen.width * 0.3f, Screen.height* 0.10f);	
		
		// The button stays disabled until all three answers differ from -1, the toolbar value for
		// no selection. GUI.enabled is set back to true afterwards so later controls in the same
		// pass are not greyed out.
		if(gamecontrollerScript.persistentData.testerExperience == -1 || gamecontrollerScript.persistentData.testerSex == -1  || gamecontrollerScript.persistentData.testerAge == -1)
					GUI.enabled = false;
		
		if(GUI.Button(buttonRect,"Continue To Game",ButtonStyle))
		{
			gamecontrollerScript.saveTestingDataGoToGame();			
		}
		
		GUI.enabled = true;
	}
	
	void getGamingExperience(float y)
	{
		gamecontrollerScript.DrawDropShadow(new Rect(Screen.width * 0.08f, y, Screen.width * 0.85f, 200), "How often do you play games...", instructionStyle);
		
			
		y += Screen.height * 0.04f;
		
		Rect buttonRect = new Rect(0,y, Screen.width,Screen.height* 0.10f);		
		
		// The toolbar returns the clicked index, 0 to 4 (Casual is 2), and that index is stored as
		// testerExperience.
		string[] buttons = {"Never", "Rarely", "Casual", "Keen Gamer", "Hard core"};
		
		gamecontrollerScript.persistentData.testerExperience = GUI.Toolbar (buttonRect, gamecontrollerScript.persistentData.testerExperience, buttons,ButtonStyle);

	}
	
	void getAge(float y)
	{
		gamecontrollerScript.DrawDropShadow(new Rect(Screen.width * 0.08f, y, Screen.width * 0.85f, 200), "Your Age...", instructionStyle);
		
			
		y += Screen.height * 0.04f;
		
		Rect buttonRect = new Rect(0,y, Screen.width,Screen.height* 0.10f);		
		
		// The selected index 0 to 4 is what is saved as testerAge, not the label text.
		string[] buttons = {"under 12", "13 - 18", "19 - 25", "25 - 40", "over 40"};
		
		gamecontrollerScript.persistentData.testerAge = GUI.Toolbar (buttonRect, gamecontrollerScript.persistentData.testerAge, buttons,ButtonStyle);
	
	}
	
	void getSex(float y)
	{
		gamecontrollerScript.DrawDropShadow(new Rect(Screen.width * 0.08f, y, Screen.width * 0.85f, 200), "Your Sex...", instructionStyle);
		
			
		y += Screen.height * 0.04f;
		
		// Only 40% of the width because there are just two choices, which keeps each button a
		// sensible size.
		Rect buttonRect = new Rect(0,y, Screen.width* 0.4f ,Screen.height* 0.10f);
		
		
		string[] buttons = {"Male", "Female"};
		
		gamecontrollerScript.persistentData.testerSex = GUI.Toolbar (buttonRect, gamecontrollerScript.persistentData.testerSex, buttons,ButtonStyle);
	}

	
	/// <summary>
	/// Draws at 8% of height; drawTitle2 draws a second title line at 19%. Both also set the board
	/// colour, so every screen with a title gets the menu background.
	/// </summary>
	void drawTitle(string thisTitle)
	{
		titleStyle.font = gameHUDScript.vlargeFont.normalFont;	
		titleStyle.fontSize = gameHUDScript.vlargeFont.pointSize;
		gamecontrollerScript.gameBoard.GetComponent<GameBoardScript>().setColor(menuBackColor);
		
		gamecontrollerScript.DrawDropShadow(new Rect(0, Screen.height *0.08f, Screen.width, 100), thisTitle, titleStyle);
	}
	
	void drawTitle2(string thisTitle)
	{
		titleStyle.font = gameHUDScript.vlargeFont.normalFont;	
		titleStyle.fontSize = gameHUDScript.vlargeFont.pointSize;
		gamecontrollerScript.gameBoard.GetComponent<GameBoardScript>().setColor(menuBackColor);
		
		gamecontrollerScript.DrawDropShadow(new Rect(0, Screen.height *0.19f, Screen.width, 100), thisTitle, titleStyle);
	}
	
	/// <summary>
	/// The sliders write into persistentData and the controller on every pass, so changes apply at
	/// once with no separate save step here.
	/// </summary>
	void drawOptions()
	{
		
		optionControlStyle.font = gameHUDScript.mediumFont.normalFont;
		
		float sliderWidth = Screen.width *0.6f;
		float sliderHeight = Screen.height *0.03f;
		float sliderXPos = (Screen.width - sliderWidth)*0.5f;
		
		float yOffset = 0.24f;
		
		GUI.Label(new Rect(0,Screen.height* yOffset ,Screen.width, Screen.height* 0.08f), "Music Volume",optionControlStyle);
		GUI.Label(new Rect(0,Screen.height *(yOffset + 0.03f),Screen.width*0.2f, Screen.height* 0.08f), "Low",optionControlStyle);
		GUI.Label(new Rect(Screen.width*0.8f,Screen.height * (yOffset + 0.03f),Screen.width*0.2f, Screen.height* 0.08f), "High",optionControlStyle);
		 
		// Volumes are floats from 0 to 1 and are stored without rounding.
		gamecontrollerScript.persistentData.musicVolume = GUI.HorizontalSlider(new Rect(sliderXPos, Screen.height *(yOffset + 0.05f),sliderWidth,sliderHeight),gamecontrollerScript.persistentData.musicVolume,0f,1f); 
		
		yOffset += 0.11f;
		
		GUI.Label(new Rect(0,Screen.height* yOffset ,Screen.width, Screen.height* 0.08f), "Sound Volume",optionControlStyle);				
		gamecontrollerScript.persistentData.soundVolume = GUI.HorizontalSlider(new Rect(sliderXPos, Screen.height *(yOffset + 0.05f),sliderWidth,sliderHeight),gamecontrollerScript.persistentData.soundVolume,0f,1f); 
		
		yOffset +=0.11f;
		
		GUI.Label(new Rect(0,Screen.height* yOffset ,Screen.width, Screen.height* 0.08f), "Trail Speed",optionControlStyle);				
		// The int cast truncates, so the stored value is 0 to 3 and reaches 3 only at the far
		// right end; a raw 2.9 stores 2. Because the stored int is fed back in, the knob snaps to
		// whole steps.
		gamecontrollerScript.difficultyLevel = (int)GUI.HorizontalSlider(new Rect(sliderXPos, Screen.height *(yOffset + 0.05f),sliderWidth,sliderHeight),gamecontrollerScript.difficultyLevel,0f,3f); 
		
		yOffset +=0.11f;
		
		GUI.Label(new Rect(0,Screen.height* yOffset ,Screen.width, Screen.height* 0.08f), "Graphic Quality",optionControlStyle);
		int currentRenderDetail = gamecontrollerScript.persistentData.renderDetailLevel;
		
		// With 2 as the left value and 0 as the right value the slider runs backwards. Truncation
		// means 2 is reached only at the far left edge; a raw 1.7 stores 1.
		gamecontrollerScript.persistentData.renderDetailLevel = (int)GUI.HorizontalSlider(new Rect(sliderXPos, Screen.height *(yOffset + 0.05f),sliderWidth,sliderHeight),gamecontrollerScript.persistentData.renderDetailLevel,2f,0f);
		
		// setUpRenderDetailLevel runs only on a pass where the stored value changed, not on every
		// GUI pass.
		if(currentRenderDetail != gamecontrollerScript.persistentData.renderDetailLevel)
			gamecontrollerScript.setUpRenderDetailLevel();		
		
		// The Reset Game button appears only when testingMode is set, one row below the quality
		// slider.
		if(gamecontrollerScript.testingMode)
		{
			yOffset +=0.11f;
			
			Rect buttonRect = new Rect(Screen.width * 0.35f, Screen.height * yOffset, Screen.width * 0.3f, Screen.height* 0.1f);				
			
			if(GUI.Button(buttonRect,"Reset Game",ButtonStyle))
			{
				gamecontrollerScript.resetGame();			
			}			
		}
		
	}
	
	/// <summary>
	/// Lays entries out in pairs. On a 600 px screen the start is 96; the first entry gets +24 and
	/// is drawn at 120, then +36 places the second at 156. The last entry gets a further 6% gap
	/// above it.
	/// </summary>
	void drawCredits()
	{				
		int count = 0;
		float yOffset = Screen.height * 0.16f;
				
		foreach(string creditString in creditStrings)
		{
			if(count == (creditStrings.Length)-1)
				yOffset += Screen.height * 0.06f;
			
			if(count % 2 == 0)
			{
				yOffset += Screen.height * 0.04f;
				creditStyle.font = gameHUDScript.mediumFont.normalFont;	
				creditStyle.fontSize = gameHUDScript.mediumFont.pointSize;
			}
			else
			{
				creditStyle.font = gameHUDScript.largeFont.normalFont;	
				creditStyle.fontSize = gameHUDScript.largeFont.pointSize;
			}
				
			gamecontrollerScript.gameBoard.GetComponent<GameBoardScript>().setColor(menuBackColor);	
			gamecontrollerScript.DrawDropShadow(new Rect(0,yOffset,Screen.width,100),creditString,creditStyle);
			
		
			
			yOffset += Screen.height * 0.06f;			
			count++;		
		}		
	}
	
	/// <summary>
	/// instructionSet must be 0 to 3, or indexing throws IndexOutOfRangeException. Lines start at
	/// 19% of height and step by 17%, so four lines fit above the bottom button row; a fifth would
	/// start at 87%, level with the buttons at 86%.
	/// </summary>
	void drawInstructions(int instructionSet)
	{
		string[][] instructions = {instructionStrings1,instructionStrings2,instructionStrings3,instructionString4};
		
		float yOffset = Screen.height * 0.19f;
		
		string[] strings = instructions[instructionSet];
		foreach(string credString in strings)
		{
			instructionStyle.font = gameHUDScript.smallFont.normalFont;	
			instructionStyle.fontSize = gameHUDScript.smallFont.pointSize;
						
			GUI.DrawTexture(new Rect(Screen.width * 0.025f,yOffset,Screen.width *0.04f,Screen.height*0.03f),bulletPoint);
			
			gamecontrollerScript.DrawDropShadow(new Rect(Screen.width * 0.08f,yOffset,Screen.width *0.88f,400),credString,instructionStyle);
			
			float instructionHeight  = 0.17f;
			
			yOffset += instructionHeight * Screen.height;
			
			
		}
	}
	
	/// <summary>
	/// Draws three paragraphs 15% of height apart, starting at 20%, then a button at 65% that opens
	/// a store page through Application.OpenURL.
	/// </summary>
	void drawBurbleDeluxeScreen()
	{
		instructionStyle.font = gameHUDScript.smallFont.normalFont;	
		instructionStyle.fontSize = gameHUDScript.smallFont.pointSize;
		float yOffset= Screen.height * 0.2f;
		
		gamecontrollerScript.DrawDropShadow(new Rect(Screen.width * 0.08f,yOffset,Screen.width *0.88f,400),"Zalvitix Dog hopes you enjoyed playing Burble.  Burble is free but only includes the first ten levels of the game",instructionStyle);
		
		yOffset += 0.15f * Screen.height;
		
		gamecontrollerScript.DrawDropShadow(new Rect(Screen.width * 0.08f,yOffset,Screen.width *0.88f,400),"An additional ten levels are available in Burble Deluxe.  Burble Deluxe is also advert free",instructionStyle);	
		
		yOffset += 0.15f * Screen.height;
	
		gamecontrollerScript.DrawDropShadow(new Rect(Screen.width * 0.08f,yOffset,Screen.width *0.88f,400),"Burble Deluxe can be purchased from the Amazon Store by clicking on the button below",instructionStyle);
		
		
		yOffset += 0.15f * Screen.height;
	
	
		Rect buttonRect = new Rect(Screen.width * 0.2f, yOffset, Screen.width * 0.6f, Screen.height* 0.10f);	
		
		if(GUI.Button(buttonRect,"Goto Burble Deluxe Page",ButtonStyle))
		{
			Application.OpenURL ("http://www.amazon.com/gp/mas/dl/android?p=com.pelvetix.BurbleDeluxe");
		}			
	}
	
	/// <summary>
	/// A zero minimum shows the locked message; in either state the click result is ignored.
	/// </summary>
	void oneStarButton(int minStarsInLevel, Rect buttonRect)
	{
		if(minStarsInLevel == 0)
		{
			GUI.Button(buttonRect, "Collect one star on all nine levels to unlock this bonus level",extraButtonStyle);
		}
		else
		{
			GUI.Button(buttonRect, "play bonus level",extraButtonStyle);
		}
	}
	
	/// <summary>
	/// When unlocked, a click calls startExtraLevel; the locked message does nothing on click.
	/// </summary>
	void twoStarButton(int minStarsInLevel, Rect buttonRect)
	{
		if(minStarsInLevel == 0)
		{
			GUI.Button(buttonRect, "Collect two stars on all nine levels to unlock expert mode",extraButtonStyle);
		}
		else
		{
			if(GUI.Button(buttonRect, "Nice one!  You have two stars on all nine levels so you can play expert mode",extraButtonStyle))
				gamecontrollerScript.startExtraLevel();
		}
	}
	
	/// <summary>
	/// When unlocked, a click calls startChallengeMode; the locked message does nothing on click.
	/// </summary>
	void threeStarButton(int minStarsInLevel, Rect buttonRect)
	{
		if(minStarsInLevel == 0)
		{
			GUI.Button(buttonRect, "Collect three stars on all nine levels to play 'To The Death' mode!",extraButtonStyle);
		}
		else
		{
			if(GUI.Button(buttonRect, "Select 'To The Death' mode",extraButtonStyle))
				gamecontrollerScript.startChallengeMode();
		}
	}
	
	
	/// <summary>
	/// The purchase button is drawn only when AndroidBillingSupported is true; otherwise only the
	/// not-supported text shows and no purchase can start from this screen.
	/// </summary>
	void drawPurchaseOptions()
	{
		purchaseBodyStyle.font = gameHUDScript.smallFont.normalFont;	
		gamecontrollerScript.gameBoard.GetComponent<GameBoardScript>().setColor(menuBackColor);	
		bool canMakePurchases = gamecontrollerScript.AndroidBillingSupported;
			
		if(canMakePurchases)
		{
			GUI.Label(new Rect(Screen.width * 0.1f, Screen.height * 0.4f,Screen.width *0.8f,400),purchaseText,purchaseBodyStyle);
			drawPurchaseButton();
		}
		else
		{
			GUI.Label(new Rect(Screen.width * 0.1f, Screen.height * 0.4f,Screen.width *0.8f,400),purchaseNotSupportedText,purchaseBodyStyle);
		}
		
	}
	
	/// <summary>
	/// Same layout as drawPurchaseOptions, with the remove-adverts text and button.
	/// </summary>
	void drawPurchaseNonAddsOptions()
	{
		purchaseBodyStyle.font = gameHUDScript.smallFont.normalFont;	
		gamecontrollerScript.gameBoard.GetComponent<GameBoardScript>().setColor(menuBackColor);	
		bool canMakePurchases = gamecontrollerScript.AndroidBillingSupported;
			
		if(canMakePurchases)
		{
			GUI.Label(new Rect(Screen.width * 0.1f, Screen.height * 0.4f,Screen.width *0.8f,400),purchaseNoAddsText,purchaseBodyStyle);
			drawPurchaseNoAddsButton();
		}
		else
		{
			GUI.Label(new Rect(Screen.width * 0.1f, Screen.height * 0.4f,Screen.width *0.8f,400),purchaseNotSupportedText,purchaseBodyStyle);
		}
		
	}
	

	
	/// <summary>
	/// A full-screen button with empty text, so the style's own look is the whole splash and a tap
	/// anywhere calls startGame.
	/// </summary>
	void drawSpashScreenOptions()
	{
		Rect buttonRect = new Rect(0,0, Screen.width,Screen.height);		
		
		if(gamecontrollerScript.deluxeVersion)
		{
			if(GUI.Button(buttonRect,"",splashStyleDeluxe))
			{
				gamecontrollerScript.startGame();
			}			
		}
		else
		{
			if(GUI.Button(buttonRect,"",splashStyle))
			{
				gamecontrollerScript.startGame();
			}
		}
		
	}
	
	/// <summary>
	/// Stacks four buttons 13% of height apart, starting at 30%. Each later mode needs more stars
	/// on nextLevelNumber: Puzzle at least 1, Continous at least 2, Expert at least 3. A level with
	/// 2 stars enables the first three buttons. Classic is drawn before any GUI.enabled change in
	/// this method.
	/// </summary>
	void drawGameModeOptions()
	{
		
		float buttonWidth = 0.4f * Screen.width;
		float buttonHeight = 0.1f * Screen.height;
		float buttonLeft = (Screen.width *0.5f) - (buttonWidth/2);
		float buttonTop = Screen.height * 0.3f;
		
		extraButtonStyle.font = gameHUDScript.smallFont.normalFont;
		
		Rect buttonRect = new Rect(buttonLeft,buttonTop,buttonWidth,buttonHeight);
		if(GUI.Button(buttonRect,"Classic Mode",extraButtonStyle))
		{
			// gameMode is set before startLevel so that startLevel sees the chosen mode.
			gamecontrollerScript.gameMode = GameMode.Classic;
			gamecontrollerScript.startLevel();
		}	
		
		
		buttonRect.y += 0.13f * Screen.height;	
		if(gamecontrollerScript.persistentData.getStarsWonInLevel(gamecontrollerScript.nextLevelNumber)>0)
		{
			GUI.enabled = true;
		}
		else
		{
			GUI.enabled = false;
		}
		
		if(GUI.Button(buttonRect,"Puzzle Mode",extraButtonStyle))
		{
			gamecontrollerScript.gameMode = GameMode.Puzzle;
			gamecontrollerScript.startLevel();
		}
		
		
		
		buttonRect.y += 0.13f * Screen.height;	
		if(gamecontrollerScript.persistentData.getStarsWonInLevel(gamecontrollerScript.nextLevelNumber)>1)
		{
			GUI.enabled = true;
		}
		else
		{
			GUI.enabled = false;
		}
		
		if(GUI.Button(buttonRect,"Continous Challenge",extraButtonStyle))
		{
			gamecontrollerScript.gameMode = GameMode.Continous;
			gamecontrollerScript.startLevel();
		}
		
		
		buttonRect.y += 0.13f * Screen.height;	
		if(gamecontrollerScript.persistentData.getStarsWonInLevel(gamecontrollerScript.nextLevelNumber)>2)
		{
			GUI.enabled = true;
		}
		else
		{
			GUI.enabled = false;
		}
		
		if(GUI.Button(buttonRect,"Expert Challenge",extraButtonStyle))
		{
			gamecontrollerScript.gameMode = GameMode.Hard;
			gamecontrollerScript.startLevel();
		}
		
		

		// Restores GUI.enabled so a disabled Expert button does not leave later GUI drawing
		// disabled.
		GUI.enabled = true;	
		
	}
	
	/// <summary>
	/// Shows the success text in the same box as the other purchase screens.
	/// </summary>
	void drawPurchaseSuccess()
	{
		purchaseBodyStyle.font = gameHUDScript.smallFont.normalFont;	
		gamecontrollerScript.gameBoard.GetComponent<GameBoardScript>().setColor(menuBackColor);	
		GUI.Label(new Rect(Screen.width * 0.1f, Screen.height * 0.4f,Screen.width *0.8f,400),purchaseSuccessText,purchaseBodyStyle);
	}
	
	
	void drawWaitingOptions()
	{
		purchaseBodyStyle.font = gameHUDScript.smallFont.normalFont;	
		gamecontrollerScript.gameBoard.GetComponent<GameBoardScript>().setColor(menuBackColor);	
		GUI.Label(new Rect(Screen.width * 0.1f, Screen.height * 0.4f,Screen.width *0.8f,400),WaitingForMarketText,purchaseBodyStyle);
	}
	
	/// <summary>
	/// GUI.depth 10 draws these controls behind GUI that uses lower depth values. Only one case
	/// runs per pass, and menu modes not listed, such as LevelSelect, draw nothing here.
	/// </summary>
	void OnGUI()
	{
		GUI.depth = 10;
		switch (gamecontrollerScript.menuMode)
		{
			case MenuMode.Instructions1:
				drawTitle("Level Selection");
				drawMenuButton();
				drawNextButton();
				drawInstructions(0);
				break;
			case MenuMode.Instructions2:
				drawTitle("Game Play");
				drawMenuButton();
				drawNextButton();
				drawBackButton();
				drawInstructions(1);
				break;
			case MenuMode.Instructions3:
				drawTitle("Extra Features");
				drawMenuButton();
				drawNextButton();
				drawBackButton();
				drawInstructions(2);
				break;
			case MenuMode.Instructions4:
				drawTitle("Game Modes");
				drawMenuButton();
				drawBackButton();
				drawInstructions(3);
				break;
			case MenuMode.Credits:
				drawTitle("Credits");
				drawMenuButton();
				drawCredits();
				break;
			case MenuMode.Options:
				drawTitle("Options");
				drawMenuButton();
				drawOptions();
				break;
			case MenuMode.purchaseLevelScreen:
				drawTitle("Purchase");
				drawTitle2("Level Set");
				drawMenuBackButton();
				drawPurchaseOptions();
				break;
			case MenuMode.PurchaseSucceeded:
				drawTitle("Purchase Complete");
				drawMenuBackButton();
				drawPurchaseSuccess();
				break;
			case MenuMode.WaitingForAndroidMarket:
				drawTitle("Waiting For");
				drawTitle2("Android Market");
				drawMenuBackButton();
				drawWaitingOptions();
				break;
			case MenuMode.gameModeSelect:
				drawTitle("Select");
				drawTitle2("Game Mode");
				drawMenuBackButton();
				drawGameModeOptions();
				break;
			case MenuMode.splashScreen:			
				drawSpashScreenOptions();
				break;
			case MenuMode.Tester_Details:
				drawTitle("WELCOME!");
				drawTesterDetailsOptions();
				break;
			case MenuMode.Remove_Adverts:
				drawTitle("REMOVE");
				drawTitle2("ADVERTS");
				drawMenuBackButton();
				drawPurchaseNonAddsOptions();
				break;
			case MenuMode.Amazon_Sell_up:
				drawTitle("Burble Deluxe");
				drawBurbleDeluxeScreen();
				drawMenuBackButton();
				break;
		}
		
	}
}
