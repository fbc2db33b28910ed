/*
 * Draws the in-game HUD and the level-won, level-lost and pause overlays with Unity's
 * immediate-mode GUI, reading and writing game state on the Gamecontroller component that Start
 * fetches from gameManager. Each frame, Update re-picks font sizes when the screen width changes,
 * then eases the displayed bar levels and score toward their real values. OnGUI then draws exactly
 * one screen, chosen from the controller's flags. Every Rect field holds fractions of the screen
 * and is scaled by Screen.width and Screen.height at draw time. Buttons act on the controller
 * directly: pausing, shuffling, restarting, advancing levels or returning to level select.
 */
using UnityEngine;

public class HUDScript : MonoBehaviour {
	
	/// <summary>
	/// setupFonts takes the first entry whose pointSize reaches each target size, so entries are
	/// scanned in array order. When none reaches a target, it falls back to the last entry
	/// (fonts[0] for vsmallfont). The array must hold at least one entry, or the fallback index
	/// throws.
	/// </summary>
	public FontData[] fonts;
	public FontData vsmallfont;
	public FontData smallFont;
	public FontData mediumFont;
	public FontData largeFont;
	public FontData vlargeFont;


	/// <summary>
	/// Like the other Rect fields, x, y, width and height are fractions of the screen, so 0.5 means
	/// half the width or height.
	/// </summary>
	public Rect barFrame;
	public Rect penaltyBarFrame;
	public Rect hudFrame;
	/// <summary>
	/// The true fill of the letter bar, from 0 to 1. incrementBarLevel clamps it, but setBarLevel
	/// stores any value unchanged.
	/// </summary>
	public float barLevel;
	/// <summary>
	/// The level actually drawn over the bar; updateCosmeticBarLevel moves it toward barLevel a
	/// little each frame so changes animate.
	/// </summary>
	public float cosmeticBarLevel;
	public Texture2D barEmpy;
	public Texture2D barFull;
	public Texture2D comseticBar;

	public Texture2D hudFrameTexture;	
	public Texture2D hudFrameWordFoundTexture;
	public Texture2D hudFrameBonusWordFoundTexture;
	public Texture2D gameOverTexture;
	public Texture2D gamePlayTexture;
	public Texture2D gameStopTexture;
	public Texture2D gameRestartTexture;
	public Texture2D gameNextTexture;
	public Texture2D pauseButtonTexture;
	public Texture2D shuffleButtonTexture;

	public GUIStyle scoreText;
	public GUIStyle bonusWordText;
	public GUIStyle currentWordText;
	
	
	public GUIStyle acceptWordStyle;
	public GUIStyle pointsStyle;
	public GUIStyle comboStyle;
	public GUIStyle bonusStyle;

	public GUIStyle gameLinkStyle;
	
	
	public string score = "Score: ";
	public string lives = "Lives: ";
	private string currentWord = "Current Word:\ngrace";

	public Color barEmptyColor;
	public Color barFullColor;
	public Color barCosmeticFillColor;


	public Rect scoreRect;

	
	
	public Rect currentWordRect;
	public Rect bonusWordRect;
	
	public Rect pointsRect;
	
	public Rect pauseButtonRect;
	public Rect shuffleButtonRect;

	public GameObject gameManager;
	private Gamecontroller gamecontrollerScript;
	
	public string levelCompleteString = "Level Complete!";
	public string levelLostString = "Level Lost!";
	public string gameOverString = "Game Over!";
	public string gamePausedString = "Game Paused";
	
	public Rect levelCompletePopup;
	
	public GUIStyle levelCompleteStyle;
	public GUIStyle levelLostStyle;
	public GUIStyle gameOverStyle;
	public GUIStyle bestWordStyle;
	public GUIStyle gamePausedStyle;
	
	/// <summary>
	/// Starts at 0, so the first Update with a nonzero screen width runs the full font setup.
	/// </summary>
	private int oldScreenWidth;
	
	
	public float shadowX = 0.005f;
	public float shadowY = 0.005f;
	
	public GameObject levelSelect;
	
	
	
	
	/// <summary>
	/// The displayed score, which upDateCosmeticScore moves toward persistentData.score; drawScore
	/// shows it truncated to an int.
	/// </summary>
	public float cosmeticScore;
	public float cosmeticPenaltyBarLevel;
	 

	
	// Use this for initialization
	void Start () {
		
		// Update and OnGUI dereference this on every call, so gameManager must carry a
		// Gamecontroller.
		gamecontrollerScript = gameManager.GetComponent<Gamecontroller>();
	}
	
	/// <summary>
	/// Sizes are scaled from a 320-pixel-wide baseline. For example, a 640-wide screen gives ratio
	/// 2 and targets of 20, 24, 32, 56 and 80 points.
	/// </summary>
	private void setupFonts(){
		
		// Only width is compared, so a change in height alone never triggers a re-pick.
		if(oldScreenWidth == Screen.width){
			//no nothing
		} else {
			oldScreenWidth = Screen.width;
			float ratio = Screen.width/320f;
			
			int vsfps =(int) (10.0 * ratio);
			int sfps = (int) (12.0 * ratio);
			int mfps = (int) (16.0 * ratio);
			int lfps = (int) (28.0 * ratio);
			int vlfps = (int) (40.0 * ratio);
			
			// The picks are cleared so the "== null" tests below take the first matching font
			// again, rather than keeping the picks from the previous width.
			vsmallfont = null;
			smallFont = null;
			mediumFont = null;
			largeFont = null;
			vlargeFont = null;
			foreach(FontData fd in fonts){
				if(fd.pointSize >= vsfps && vsmallfont == null){
					vsmallfont = fd;
				}
				if(fd.pointSize >= sfps && smallFont == null){
					smallFont = fd;
				}
				
				
				if(fd.pointSize >= mfps && mediumFont == null){
					mediumFont = fd;
				}
				
				
				if(fd.pointSize >= lfps && largeFont == null){
					largeFont = fd;
				}
				
				if(fd.pointSize >= vlfps && vlargeFont == null){
					vlargeFont = fd;
				}
				
				
			}
			// Fallbacks for targets that no font reached.
			FontData smallestFontData = fonts[fonts.Length - 1];
			if(vsmallfont == null){
					vsmallfont = fonts[0];
				}
			if(smallFont == null){
				smallFont = smallestFontData;
			} 
			if(mediumFont == null){
				mediumFont = smallestFontData;
			}
			if(largeFont == null){
				largeFont =smallestFontData;
			}
			if(vlargeFont == null){
				vlargeFont = smallestFontData;
			}
			// Styles receive both font and size here; the level-select styles below get only the
			// font, except gameModeStyle.
			scoreText.font = mediumFont.boldFont;
			scoreText.fontSize = mediumFont.pointSize;
			
			bonusWordText.font = mediumFont.boldFont;
			bonusWordText.fontSize = mediumFont.pointSize;
			
			currentWordText.font = mediumFont.boldFont;
			currentWordText.fontSize = mediumFont.pointSize;
			
			acceptWordStyle.font = mediumFont.boldFont;
			acceptWordStyle.fontSize = mediumFont.pointSize;
			
			pointsStyle.font = smallFont.boldFont;
			pointsStyle.fontSize = smallFont.pointSize;
			
			gamePausedStyle.font = vlargeFont.boldFont;
			gamePausedStyle.fontSize = vlargeFont.pointSize;
			
			levelLostStyle.font = vlargeFont.boldFont;
			levelLostStyle.fontSize = vlargeFont.pointSize;
			
			levelCompleteStyle.font = vlargeFont.boldFont;
			levelCompleteStyle.fontSize = vlargeFont.pointSize;
			
			bestWordStyle.font = mediumFont.boldFont;
			bestWordStyle.fontSize = mediumFont.pointSize;
			
			gameLinkStyle.font = mediumFont.boldFont;
			gameLinkStyle.fontSize = mediumFont.pointSize;
			
			
			// levelSelect must have a LevelSelectScript, or these lines throw.
			levelSelect.GetComponent<LevelSelectScript>().levelScoreStyle.font = smallFont.boldFont;
			levelSelect.GetComponent<LevelSelectScript>().levelButtonStyle.font = smallFont.boldFont;
			levelSelect.GetComponent<LevelSelectScript>().bonusButtonStyle.font = smallFont.boldFont;
			levelSelect.GetComponent<LevelSelectScript>().extraButtonStyle.font = smallFont.boldFont;
			levelSelect.GetComponent<LevelSelectScript>().gameModeStyle.font = largeFont.boldFont;
			levelSelect.GetComponent<LevelSelectScript>().gameModeStyle.fontSize = largeFont.pointSize;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Fonts are set up before any drawing; in Unity, OnGUI runs after Update, so the styles
		// are ready for the first OnGUI call.
		setupFonts();
		
		updateCosmeticBarLevel();
		upDateCosmeticScore();
		
		
	}
	
	public void setBarLevel(float newValue){
		barLevel = newValue;
	}
	
	/// <summary>
	/// Returns true only when the sum goes past 1, and clamps the level to 1. For example, 0.9 +
	/// 0.2 gives 1 and true, while 0.8 + 0.2 reaches exactly 1 and returns false. Going below 0
	/// clamps to 0 and returns false.
	/// </summary>
	public bool incrementBarLevel(float increment){
		barLevel += increment;
		if(barLevel > 1){
			barLevel = 1;
			
			return true;
		} else if(barLevel < 0){
			barLevel = 0;
			return false;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// The displayed bar rises at 0.25 per second and falls at 0.5 per second, clamped so it never
	/// overshoots. Going from 0 to a barLevel of 0.5 takes 2 seconds. The penalty display rises at
	/// 0.6 per second and falls at 0.4 per second toward pointsPenalty.
	/// </summary>
	public void updateCosmeticBarLevel(){
		
		if(cosmeticBarLevel < barLevel){
			cosmeticBarLevel += Time.deltaTime * 0.25f;
			if(cosmeticBarLevel > barLevel){
				cosmeticBarLevel = barLevel;
			}
		}
		if(cosmeticBarLevel > barLevel){
			cosmeticBarLevel -= Time.deltaTime * 0.5f;
			if(cosmeticBarLevel < barLevel){
				cosmeticBarLevel = barLevel;
			}
		}
		
		
		if(cosmeticPenaltyBarLevel < gamecontrollerScript.pointsPenalty){
			cosmeticPenaltyBarLevel += Time.deltaTime * 0.6f;
			if(cosmeticPenaltyBarLevel > gamecontrollerScript.pointsPenalty){
				cosmeticPenaltyBarLevel = gamecontrollerScript.pointsPenalty;
			}
		}
		if(cosmeticPenaltyBarLevel > gamecontrollerScript.pointsPenalty){
			cosmeticPenaltyBarLevel -= Time.deltaTime * 0.4f;
			if(cosmeticPenaltyBarLevel < gamecontrollerScript.pointsPenalty){
				cosmeticPenaltyBarLevel = gamecontrollerScript.pointsPenalty;
			}
		}
		
	}
	 
	/// <summary>
	/// Only in Game menu mode. The checks run in priority order: a lost level wins over a completed
	/// one, which wins over pause. Pause is shown only when tutorialActive is -1; otherwise the
	/// normal HUD is drawn.
	/// </summary>
	void OnGUI(){
		if(gamecontrollerScript.menuMode == MenuMode.Game){
			
			
			
			if(gamecontrollerScript.levelLost ){
				levelLost();
			} else if( gamecontrollerScript.levelComplete){
				levelWon();
			} else if(gamecontrollerScript.gamePaused == true && gamecontrollerScript.tutorialActive == -1){
				pauseMenu();
			} else {
				drawHUD();
			}
			
			
		}
		
		
	}
	
	 
	/// <summary>
	/// Pausing also calls toggleLetterVisible; the play button in pauseMenu makes the matching
	/// second call when the game resumes.
	/// </summary>
	private void drawPauseButton(){
		Rect buttonRect = new Rect(
			pauseButtonRect.x * Screen.width, pauseButtonRect.y * Screen.height,
			pauseButtonRect.width * Screen.width, pauseButtonRect.height * Screen.height);
		if(GUI.Button(buttonRect,pauseButtonTexture)){
			gamecontrollerScript.gamePaused = true;
			gamecontrollerScript.toggleLetterVisible();
		}
	}
	
	private void drawShuffleButton(){
		// The shuffle button is greyed out while the controller reports trailFullWarning.
		if(gamecontrollerScript.trailFullWarning){
			GUI.enabled = false;
		}
		
		Rect buttonRect = new Rect(
			shuffleButtonRect.x *Screen.width, shuffleButtonRect.y * Screen.height,
			shuffleButtonRect.width * Screen.width, shuffleButtonRect.height * Screen.height);
		if(GUI.Button(buttonRect,shuffleButtonTexture)){
			gamecontrollerScript.shuffleTrails();
		}
		
		// Re-enabled so that controls drawn after this one are not left disabled.
		GUI.enabled = true;
		
	}
	
	/// <summary>
	/// Fills from the bottom: offset = (1 - level) * height. For example, a 200-pixel bar with
	/// pointsPenalty 0.25 gives offset 150, so the fill rect starts 150 pixels down and is 50 tall.
	/// The empty bar, the real fill and the eased fill are drawn in that order, each over the last.
	/// </summary>
	private void drawPointsPenaltyBar(){
		Rect penaltyBar = new Rect(
			penaltyBarFrame.x * Screen.width, penaltyBarFrame.y * Screen.height,
			penaltyBarFrame.width * Screen.width, penaltyBarFrame.height * Screen.height);
		GUI.color = barEmptyColor;
		GUI.DrawTexture(penaltyBar,barEmpy);
		float offset = (1 - gamecontrollerScript.pointsPenalty ) * penaltyBar.height;
		
		Rect r = penaltyBar;
		r.y += offset;
		r.height -= offset;
		GUI.color= barFullColor;
		
		GUI.DrawTexture(r,barFull);
		
		
		offset = (1 - cosmeticPenaltyBarLevel ) * penaltyBar.height;
		
		r = penaltyBar;
		r.y += offset;
		r.height -= offset;
		GUI.color= barCosmeticFillColor;
		
		GUI.DrawTexture(r,comseticBar);
		
		//reset to defaults at end of each method
		GUI.color = Color.white;
	}
	
	/// <summary>
	/// Same bottom-up fill as the penalty bar, using barLevel for the real fill and
	/// cosmeticBarLevel for the eased one.
	/// </summary>
	private void drawLetterBar(){
		Rect letterBar = new Rect(
			barFrame.x * Screen.width, barFrame.y * Screen.height,
			barFrame.width * Screen.width, barFrame.height * Screen.height);
		GUI.color = barEmptyColor;
		GUI.DrawTexture(letterBar,barEmpy);
		float offset = (1 - barLevel ) * letterBar.height;
		
		Rect r = letterBar;
		r.y += offset;
		r.height -= offset;
		GUI.color= barFullColor;
		
		GUI.DrawTexture(r,barFull);
		
		
		offset = (1 - cosmeticBarLevel ) * letterBar.height;
		
		r = letterBar;
		r.y += offset;
		r.height -= offset;
		GUI.color= barCosmeticFillColor;
		
		GUI.DrawTexture(r,comseticBar);
		
		//reset to defaults at end of each method
		GUI.color = Color.white;
	}
	
	private void drawHUDFrame(){
		GUI.color = gamecontrollerScript.currentColorSet.hudFrameColor;
		Rect hf = new Rect(hudFrame.x *Screen.width, hudFrame.y * Screen.height,
							hudFrame.width * Screen.width, hudFrame.height * Screen.height);
		
		// The bonus-word test comes first, so a found word equal to the bonus word gets the bonus
		// frame rather than the plain found frame.
		if(gamecontrollerScript.wordFound == gamecontrollerScript.bonusWord){
			GUI.DrawTexture(hf,hudFrameBonusWordFoundTexture);
		} else if( gamecontrollerScript.wordFound != null){
			GUI.DrawTexture(hf,hudFrameWordFoundTexture);
		} else {
			GUI.DrawTexture(hf,hudFrameTexture);
		}
		
		GUI.color = Color.white;
		
	}
	
	/// <summary>
	/// A gap under 4 snaps straight to the real score; because a negative gap is also under 4, a
	/// score that drops snaps down at once. Otherwise the catch-up speed is sqrt(gap) * 30 per
	/// second. For example, a gap of 100 moves at 300 points per second, slowing as the gap closes.
	/// </summary>
	private void upDateCosmeticScore(){
		
		if(gamecontrollerScript.persistentData.score - cosmeticScore < 4f){
			cosmeticScore = gamecontrollerScript.persistentData.score;
		}
		else {
			float diff = Mathf.Sqrt( gamecontrollerScript.persistentData.score - cosmeticScore ) * 30f;
			cosmeticScore += diff * Time.deltaTime;
		}
		
	}
	
	private void drawScore(){
		GUI.color = gamecontrollerScript.currentColorSet.scoreTextColor;
		string scoreString = "Score: " + ((int)cosmeticScore).ToString();
		Rect r = new Rect(
			scoreRect.x * Screen.width, scoreRect.y * Screen.height,
			scoreRect.width * Screen.width, scoreRect.height * Screen.height);
		
		
		
		GUI.Box(r,scoreString,scoreText);
		
		GUI.color = Color.white;
		
	}
	
	/// <summary>
	/// Subtracts sin(count * 50) from all four channels, alpha included, then clamps each to [0,
	/// 1]. A count of 0 leaves the colour unchanged; a negative sine brightens it instead.
	/// </summary>
	private void flashColor(ref Color letterColor){
		letterColor = letterColor-  Color.white*Mathf.Sin( gamecontrollerScript.wordCollectedCosmeticCount*50f ) ;
		letterColor.a = Mathf.Clamp(letterColor.a,0f,1f);
		letterColor.r = Mathf.Clamp(letterColor.r,0f,1f);
		letterColor.g = Mathf.Clamp(letterColor.g,0f,1f);
		letterColor.b = Mathf.Clamp(letterColor.b,0f,1f);
	}
	
	private void drawCurrentWord(){

		
		// Nothing is drawn until at least one letter has been collected.
		if(gamecontrollerScript.wordFoundO.Count > 0)
		{
			Color c = gamecontrollerScript.currentColorSet.wordTextColor;
			flashColor(ref c);
			GUI.color = c;
			
			string wordString = "Word: ";
			
			foreach(GameObject go in gamecontrollerScript.wordFoundO){
				if(go != null){
					LetterBubbleScript lbs = go.GetComponent<LetterBubbleScript>();
					// Uppercases by shifting the code from 'a' to 'A', so letterChar is expected
					// to be a lowercase letter. Null entries in the list are skipped.
					wordString += (char)(lbs.letterChar -'a'+'A'); 
				}
			}
				
			
			Rect cwr = new Rect(currentWordRect.x * Screen.width, currentWordRect.y * Screen.height,
								currentWordRect.width * Screen.width, currentWordRect.height * Screen.height);
			
			
			GUI.Box(cwr,wordString,currentWordText);
			
			
			string wordScore = "Value: ";
			wordScore += gamecontrollerScript.getWordValue(gamecontrollerScript.wordFoundO,true).ToString();
			
			
			Rect pr = new Rect(pointsRect.x * Screen.width, pointsRect.y * Screen.height,
								pointsRect.width * Screen.width, pointsRect.height * Screen.height);
			c = gamecontrollerScript.currentColorSet.wordValueTextColor;
			flashColor(ref c);
			GUI.color = c;
			GUI.Box(pr,wordScore,pointsStyle);
			
			GUI.color = Color.white;
		}
		
		
	}
	
	private void drawBonusWord(){
		// An empty bonus word hides the whole bonus-word line.
		if(gamecontrollerScript.bonusWord != string.Empty){
			
			GUI.color = gamecontrollerScript.currentColorSet.bonusWordTextColor;
			string bonusWordString = "Bonus Word: ";
			
			bonusWordString += gamecontrollerScript.bonusWord.ToUpper();
			
			Rect r = new Rect(bonusWordRect.x * Screen.width, bonusWordRect.y * Screen.height,
								bonusWordRect.width * Screen.width, bonusWordRect.height * Screen.height);
			
			
			GUI.Box(r,bonusWordString,bonusWordText);
			
			GUI.color = Color.white;
		}
		
	}
	
	/// <summary>
	/// The frame is drawn first so it sits behind the other elements. The penalty bar is skipped in
	/// Puzzle mode, and the level counter appears only in Continous mode.
	/// </summary>
	private void drawHUD(){
		
		drawHUDFrame();
		drawLetterBar();
		if(gamecontrollerScript.gameMode != GameMode.Puzzle){
			drawPointsPenaltyBar();
		}
		drawScore();
		drawCurrentWord();
		drawBonusWord();
		drawPauseButton();
		drawShuffleButton();
		
		drawComboMessage();
		drawBonusWordMessage();
		if(gamecontrollerScript.gameMode == GameMode.Continous){
			drawContinousLevel();
		}
		
		
	}
	
	private void drawComboMessage(){
		// Both alpha and height follow comboDisplayCount. At 1.0 the alpha is 0.5 and y is 50; at
		// 0.5 the alpha is 0 and y is 0. So as the count shrinks, the message rises and fades.
		if(gamecontrollerScript.comboDisplayCount > 0f){
			float alpha = gamecontrollerScript.comboDisplayCount - 0.5f;
			alpha = Mathf.Clamp(alpha,0f,1f);
			float ycord = gamecontrollerScript.comboDisplayCount * 100f - 50f;
			Color color = new Color(1f,1f,1f,alpha);
			GUI.color = color;
			
			Rect r = new Rect(0,ycord,Screen.width,100);
			string s = "Combo";
			// The number shown is one less than consecutiveWordBonus.
			s += " * " + (gamecontrollerScript.consecutiveWordBonus - 1).ToString();
			s +="!";
			
			// Only the font is set here; the point size stays whatever comboStyle already holds.
			comboStyle.font = vlargeFont.boldFont;
			
			gamecontrollerScript.DrawDropShadow(r,s, comboStyle);
			GUI.color = Color.white;
			
		}
	}
	
	private void drawContinousLevel(){
		float alpha = 1f;
		// Shares the bonus-word row, in a box 15% of the screen width wide at the left edge.
		float ycord = bonusWordRect.y * Screen.height;
		Color color = new Color(1f,1f,1f,alpha);
		GUI.color = color;
		
		Rect r = new Rect(0,ycord, Screen.width * 0.15f,100);
		string s = gamecontrollerScript.continousLevel.ToString();
		
		bonusStyle.font = mediumFont.boldFont;
		
		gamecontrollerScript.DrawDropShadow(r,s, bonusStyle);
		
		
		GUI.color = Color.white;
		
	}
	
	private void drawBonusWordMessage(){
		if(gamecontrollerScript.bonusDisplayCount > 0f){
			// The offset grows as bonusDisplayCount falls below bonusDisplayCountSeed. For
			// example, seed 2 and count 1.5 give 50 pixels, so the text sits 70 pixels above the
			// bonus-word row once the extra 20 is added. Alpha stays at 1 until the count drops
			// below 1.
			float yoffset = (gamecontrollerScript.bonusDisplayCountSeed - gamecontrollerScript.bonusDisplayCount) * 100f;
			float alpha = gamecontrollerScript.bonusDisplayCount;
			alpha = Mathf.Clamp(alpha,0f,1f);
			float ycord = bonusWordRect.y * Screen.height - yoffset;
			ycord -= 20f;
			Color color = new Color(1f,1f,1f,alpha);
			GUI.color = color;
			
			Rect r = new Rect(0,ycord,Screen.width,100);
			string s = "Bonus: " + gamecontrollerScript.bonusWordStore;
			bonusStyle.font = largeFont.boldFont;
			
			gamecontrollerScript.DrawDropShadow(r,s, bonusStyle);
			GUI.color = Color.white;
			
		}
	}
	
	/// <summary>
	/// Shows three lines stacked 15% of the screen height apart: the completion text, the final
	/// score and the best word. Below them sit restart, next and stop buttons.
	/// </summary>
	private void levelWon(){
		Rect r = new Rect(
			levelCompletePopup.x * Screen.width, levelCompletePopup.y * Screen.height,
			levelCompletePopup.width * Screen.width, levelCompletePopup.height * Screen.height);
		
		
		gamecontrollerScript.DrawDropShadow(r,levelCompleteString,levelCompleteStyle);
		r.y += Screen.height * 0.15f;
		//second line
		string scoreString = "Score: ";
		scoreString += gamecontrollerScript.persistentData.score.ToString();
		gamecontrollerScript.DrawDropShadow(r,scoreString,levelCompleteStyle);
		
		//third line
		r.y += Screen.height * 0.15f;
		string bestWordString = "Best Word: ";
		bestWordString += gamecontrollerScript.bestWord.ToUpper();
		
		gamecontrollerScript.DrawDropShadow(r,bestWordString,bestWordStyle);
		
		
		
		//buttons
		Rect[] buttonRects = new Rect[3];
		// The popup width is split into equal columns, with a button centred in each. For example,
		// a popup 0.9 of an 800-pixel screen gives 720 pixels, 240-pixel columns and buttons at x
		// = 0, 240 and 480. The x and y passed to the Rect constructor are overwritten, so the
		// buttons sit at the bottom of the screen and start from x = 0 rather than from the
		// popup's x.
		float columnWidth = levelCompletePopup.width * Screen.width / (buttonRects.Length);
		float offset = columnWidth * 1 / 2;
		float buttonWidth = levelCompletePopup.width * Screen.width / (buttonRects.Length);
		
		float buttonHeight = 0.2f * Screen.height;
		for(int i = 0; i < buttonRects.Length; i++){
			buttonRects[i] = new Rect(
				levelCompletePopup.x * Screen.width,  levelCompletePopup.y * Screen.height,
				buttonWidth, buttonHeight);
			buttonRects[i].y = Screen.height - buttonHeight;
			buttonRects[i].x = offset - buttonWidth/2;
			offset += columnWidth;
		}
		
		if(GUI.Button(buttonRects[0],gameRestartTexture)){
			gamecontrollerScript.setUpLevel();
			
		}
		
		
		// Next is disabled when currentLevelIDX modulo levelsInSet is 8; GUI.enabled is restored
		// before the stop button is drawn.
		if(gamecontrollerScript.persistentData.currentLevelIDX % gamecontrollerScript.levelsInSet == 8){
			GUI.enabled = false;
		}
		
		if(GUI.Button(buttonRects[1],gameNextTexture)){
			
			// At a remainder of 9, moving on enters the next set: the level advances only if that
			// set is unlocked; otherwise the purchase menu opens instead.
			if(gamecontrollerScript.persistentData.currentLevelIDX % gamecontrollerScript.levelsInSet == 9){
				bool isNextSetUnlocked = gamecontrollerScript.persistentData.isNextSetUnlocked();
				if(isNextSetUnlocked){
					gamecontrollerScript.persistentData.currentLevelIDX = (gamecontrollerScript.persistentData.currentLevelIDX + 1);
					gamecontrollerScript.setUpLevel();
				} else {
					levelSelect.GetComponent<LevelSelectScript>().purchaseLevelSetMenu();
				}
				
			} else{
				
				gamecontrollerScript.persistentData.currentLevelIDX = (gamecontrollerScript.persistentData.currentLevelIDX + 1);
				gamecontrollerScript.setUpLevel();
				
			}
		}
		
		GUI.enabled = true;
		
		// Leaving hides the letters before switching to level select.
		if(GUI.Button(buttonRects[2],gameStopTexture)){
			gamecontrollerScript.hideAllLetters();
			gamecontrollerScript.menuMode = MenuMode.LevelSelect;
		}
		
	}
	
	
	
	/// <summary>
	/// Uses the same bottom-row button layout as levelWon, with two columns: restart and stop.
	/// </summary>
	private void levelLost(){
		
		Rect r = new Rect(
			levelCompletePopup.x * Screen.width, levelCompletePopup.y * Screen.height,
			levelCompletePopup.width * Screen.width, levelCompletePopup.height * Screen.height);
		
		
		gamecontrollerScript.DrawDropShadow(r,levelLostString,levelLostStyle);
		
		
		
		//buttons
		Rect[] buttonRects = new Rect[2];
		float columnWidth = levelCompletePopup.width * Screen.width / buttonRects.Length;
		float offset = columnWidth * 1 / 2;
		float buttonWidth = levelCompletePopup.width * Screen.width / buttonRects.Length;
		
		float buttonHeight = 0.2f * Screen.height;
		for(int i = 0; i < buttonRects.Length; i++){
			buttonRects[i] = new Rect(
				levelCompletePopup.x * Screen.width,  levelCompletePopup.y * Screen.height,
				buttonWidth, buttonHeight);
			buttonRects[i].y = Screen.height - buttonHeight;
			buttonRects[i].x = offset - buttonWidth/2;
			offset += columnWidth;
		}
		
		if(GUI.Button(buttonRects[0],gameRestartTexture)){
			gamecontrollerScript.setUpLevel();
			
		}
		
		if(GUI.Button(buttonRects[1],gameStopTexture)){
			gamecontrollerScript.hideAllLetters();
			gamecontrollerScript.menuMode = MenuMode.LevelSelect;
		}
		
		
		
	}
	
	/// <summary>
	/// The buttons run left to right as stop, restart and play. Restart and stop both log the quit
	/// and store the level score before they act.
	/// </summary>
	private void pauseMenu(){
		
		Rect r = new Rect(
			levelCompletePopup.x * Screen.width, levelCompletePopup.y * Screen.height,
			levelCompletePopup.width * Screen.width, levelCompletePopup.height * Screen.height);
		
		gameLinkStyle.fontSize = mediumFont.pointSize;
		gameLinkStyle.font = mediumFont.boldFont;
		
		
		gamecontrollerScript.DrawDropShadow(r,gamePausedString,gamePausedStyle);
		
		
		
		//buttons
		Rect[] buttonRects = new Rect[3];
		float columnWidth = levelCompletePopup.width * Screen.width / buttonRects.Length;
		float offset = columnWidth * 1 / 2;
		float buttonWidth = levelCompletePopup.width * Screen.width / buttonRects.Length;
		
		float buttonHeight = 0.2f * Screen.height;
		for(int i = 0; i < buttonRects.Length; i++){
			buttonRects[i] = new Rect(
				levelCompletePopup.x * Screen.width,  levelCompletePopup.y * Screen.height,
				buttonWidth, buttonHeight);
			buttonRects[i].y = Screen.height - buttonHeight;
			buttonRects[i].x = offset - buttonWidth/2;
			offset += columnWidth;
		}
		
		if(GUI.Button(buttonRects[1],gameRestartTexture)){
			gamecontrollerScript.logLevelQuitEvent();
			gamecontrollerScript.persistentData.setLevelCompleteScore();
			gamecontrollerScript.setUpLevel();
			
		}
		
		if(GUI.Button(buttonRects[2],gamePlayTexture)){
			gamecontrollerScript.gamePaused = false;
			gamecontrollerScript.toggleLetterVisible();
		}
		
		if(GUI.Button(buttonRects[0],gameStopTexture)){
			gamecontrollerScript.logLevelQuitEvent();
			gamecontrollerScript.persistentData.setLevelCompleteScore();
			gamecontrollerScript.menuMode = MenuMode.LevelSelect;
			gamecontrollerScript.persistentData.nextTutorialIndex = 10;
		}
		
		// The Menu key does what the stop button does. Once menuMode leaves Game, OnGUI stops
		// calling this method, so holding the key does not repeat the action.
		if(Input.GetKey(KeyCode.Menu)){
			gamecontrollerScript.persistentData.setLevelCompleteScore();
			gamecontrollerScript.menuMode = MenuMode.LevelSelect;
			gamecontrollerScript.persistentData.nextTutorialIndex = 10;
			gamecontrollerScript.logLevelQuitEvent();
		}
		
	}
	 
}
