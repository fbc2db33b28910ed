/*
 * Drives one letter bubble: Start builds a shared quad mesh, then setUpLetter gives it its letter,
 * value, colour set and the Gamecontroller, and it can later become a gold (bonus) token or a
 * spawner. Each frame Update fades the finger-over popup, animates any spawn-effect ring, grows
 * the scale toward masterScale, tints the letter by selection and token type, and sets alpha from
 * trailDepth. Apart from the popup, Update does nothing until setUpLetter has supplied the
 * controller. After setAsUsed the bubble travels to exitPoint and destroys itself on arrival.
 * Spawners set spawnALetter to true on a timer; nothing in this class clears it.
 */
using UnityEngine;

public class LetterBubbleScript : MonoBehaviour {
	public float targetPosition, currentPosition;
	public GameObject letter, bubble, letterValue, multiplierValueObject, bubbleBack, starSpawn, fingerOverLetter;
	public char letterChar; //char representation of this letter: 'a' through 'z'
	public bool selected, mouseOver, inWord, isPlayerLetter;
	public Vector3 startPosition;
	public TokenType tokenType;
	public Color multiplierLeterColour; //colour to change the number to if multiplied

	public Material[] letterMaterials, numberMaterials;//materials to use for each letter
	public Material plainBubble, plainBack;
	private Mesh letterMesh;//blank mesh that holds the texture
	/// <summary>
	/// Starts at 0, so the bubble grows from nothing unless setStartingScale gives another value.
	/// </summary>
	private float currentScale = 0;
	private bool isUsed = false;

	public Vector3 exitPoint;
	public Color letterColor;
	public Color normalSelectedColor, bonusColor, bonusSelectedColor, valueColor, multiplierValueColor, bubbleBackColor, bonusBackColor, spawnerSelectedColor, spawnerColor;
	/// <summary>
	/// Once set by turnOffBubbleBack, toggleLetterVisibleOn and InGame leave the bubble hidden.
	/// </summary>
	private bool backOff = false;
	public AudioSource menuMusic, gameMusic;
	private Gamecontroller controllerScript;
	public bool spawnALetter=false;
	private ColorSetStruct currentColorSet;
	private ParticleEmitter spawnerEmitter;
	private ParticleRenderer spawnerRenderer;

	public AudioSource letterAudioSource;
	public AudioSource letterAudioSource2;
	public AudioClip selected1Sound;
	public AudioClip selected2Sound;
	public AudioClip swapBubble;

	public float spawnEffectCount;
	public GameObject spawnEffectPrefab, badSpawnEffectPrefab, spawnUsedPrefab, badSpawnUsedPrefab;
	/// <summary>
	/// Ring of effect objects around the bubble; null whenever no ring is running.
	/// </summary>
	GameObject[] spawnEffects;

	public float trailDepth;
	
	public bool isSwap = true;
	public int multiplierValue=1;
	public float scaleSpeed = 2;
	private bool visible = true;

	/// <summary>
	/// Scale that controlScale grows toward; setUpLetter replaces it with finalScale.
	/// </summary>
	private float masterScale=2;
	/// <summary>
	/// Spawner timer in seconds: spawnCount counts down and is reset to spawnCountInit.
	/// </summary>
	public float spawnCountInit=2, spawnCount=2;
	public float spawnEffectCountStart=1;
	public int numberSpawnEffectBubbles = 5,numberBadSpawnEffectBubbles=30;
	public float spawnEffectSpeed=1;
	public float spawnEffectStartDistance=.2f;

	public float depthAlpha=1;
	/// <summary>
	/// Frames left before the finger-over popup hides.
	/// </summary>
	public int mouseOverTimer=0;
	public float popUpAlpha=0;
	public float popUpDistance = .09f;
	private Renderer letterRenderer;
	private Color tempColor, backColor, bubbleColor;

	public int thisLetterIDX;
	/// <summary>
	/// Lets setDepthAlpha make one more pass after depthAlpha returns to 1, so faded parts are
	/// reset.
	/// </summary>
	private float oldDepthAlpha=1;

	// Use this for initialization
	void Start () {
		//builds the blank mesh that holds the texture.
		letterMesh = new Mesh();
		
		//sets vertices of the mesh we will be using.
		Vector3[] verts = new Vector3[4]{new Vector3(-5, 0, -5), new Vector3(5, 0, -5), new Vector3(5, 0, 5), new Vector3(-5, 0, 5)};
		int[] tris = new int[6]{2, 1, 0, 0, 3, 2};
		Vector2[] uvs = new Vector2[4]{new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1)};
		
		letterMesh.vertices = verts;
		letterMesh.uv = uvs;
		letterMesh.triangles = tris;
		letterMesh.RecalculateNormals();
		
		// All six parts share this one mesh and differ only by material.
		bubble.GetComponent<MeshFilter>().mesh=letterMesh;
		letter.GetComponent<MeshFilter>().mesh=letterMesh;
		letterValue.GetComponent<MeshFilter>().mesh=letterMesh;
		bubbleBack.GetComponent<MeshFilter>().mesh=letterMesh;
		multiplierValueObject.GetComponent<MeshFilter>().mesh=letterMesh;
		fingerOverLetter.GetComponent<MeshFilter>().mesh=letterMesh;
		multiplierValueObject.renderer.enabled=false;
		// Applies currentScale, which is 0, or the starting scale if setUpLetter ran before Start.
		setScale(currentScale);
		mouseOver = false;

		spawnCount=spawnCountInit;

		spawnerEmitter = starSpawn.GetComponent<ParticleEmitter>();
		spawnerRenderer = starSpawn.GetComponent<ParticleRenderer>();
		oldDepthAlpha=1;

	}
	public void turnOffBubbleBack(){
		bubble.renderer.enabled=false;
		bubbleBack.renderer.enabled=false;
		backOff=true;
	}
	
	/// <summary>
	/// letterIDX maps 0..25 to 'a'..'z' (2 gives 'c') and indexes letterMaterials; letterVal
	/// indexes numberMaterials, so both arrays must be long enough.
	/// </summary>
	public void setUpLetter(int letterIDX, TokenType tokenType, float startingScale, int letterVal, float finalScale, ColorSetStruct colorSet, Gamecontroller controllerScript){
		thisLetterIDX=letterIDX;
		letterColor = colorSet.lettersColor;
		if(colorSet!=null){
			currentColorSet=colorSet;
		} else {
			Debug.Log("null color set found");
		}
		letterChar = (char)(letterIDX + 'a');//the character of this letter
		this.tokenType = tokenType;
		setScale(startingScale);
		setStartingScale(startingScale);
		letter.renderer.material=letterMaterials[letterIDX];
		fingerOverLetter.renderer.material=letterMaterials[letterIDX];

		letterValue.renderer.material=numberMaterials[letterVal];
		letterValue.renderer.material.color=letterColor;
		// new Material copies plainBubble, so the alpha changes from setDepthAlpha affect only
		// this bubble.
		bubble.renderer.material=new Material(plainBubble);
			masterScale = finalScale;
		bubbleBack.renderer.material.color = bubbleBackColor;
		fingerOverLetter.renderer.material.color=new Color(1,1,1,1);
		fingerOverLetter.renderer.enabled=false;
		this.controllerScript=controllerScript;
		letterRenderer=letter.renderer;
	}
	public void setFingerOver(bool isEnabled){
		fingerOverLetter.renderer.enabled=isEnabled;
		// Update decrements this each frame, so without another call the popup hides on the fourth
		// frame.
		mouseOverTimer=4;//counts down to zero when the mouse is roving and causes this to hide
	}
	
	public void setAsGoldToken(int multiplierValue){
		tokenType = TokenType.BONUS1;
		this.multiplierValue = multiplierValue;
		multiplierValueObject.renderer.enabled=true;//reveal the number on the bubble on the back
		int divisorNumber=multiplierValue;
		// Clamps the digit material to the last entry: with 10 number materials, a multiplier of
		// 12 shows material 9.
		if(multiplierValue>=numberMaterials.Length){
			divisorNumber = numberMaterials.Length-1;
		}
		multiplierValueObject.renderer.material=numberMaterials[divisorNumber];
		multiplierValueObject.renderer.material.color = multiplierValueColor;
		bubbleBack.renderer.material.color = bonusBackColor;
		spawnEffectCount=spawnEffectCountStart;
		// Builds the ring only if none is running; each object is also destroyed after 2 seconds
		// regardless.
		if(spawnEffects==null){
			spawnEffects = new GameObject[numberSpawnEffectBubbles];
			for (int i=0;i<spawnEffects.Length;i++){
				Vector3 position = transform.position;

				spawnEffects[i] = Instantiate(spawnEffectPrefab, position, Quaternion.identity) as GameObject;
				Destroy(spawnEffects[i],2);
			}
		}
		// Places the ring at once, before the first Update.
		controlSpawnEffect();
	}
	public void setAsSpawner(){
		if(tokenType!=TokenType.SPAWNER){
			tokenType = TokenType.SPAWNER;
		}
		spawnEffectCount=spawnEffectCountStart;
		if(spawnEffects==null){
			// Same ring as the gold token, but built from the bad-spawn prefab and sized by
			// numberBadSpawnEffectBubbles.
			spawnEffects = new GameObject[numberBadSpawnEffectBubbles];
			for (int i=0;i<spawnEffects.Length;i++){
				
				Vector3 position = transform.position;
				
				spawnEffects[i] = Instantiate(badSpawnEffectPrefab, position, Quaternion.identity) as GameObject;
				Destroy(spawnEffects[i],2);
			}
		}
		controlSpawnEffect();
	}

	public void setAsUsed(){
		// The burst effect plays only on the first call and only for bonus or spawner tokens.
		if(!isUsed){
			if(tokenType==TokenType.BONUS1||tokenType==TokenType.SPAWNER){
				GameObject effect = spawnUsedPrefab;
				if(tokenType==TokenType.SPAWNER){
					effect = badSpawnUsedPrefab;
				}
				
				Destroy(Instantiate(effect, transform.position, Quaternion.identity),2);
			}
		}
		// isUsed makes every later Update call moveToExit.
		isUsed=true;
		visible=false;
		letter.renderer.enabled = true;
		bubble.renderer.enabled = false;
		letterValue.renderer.enabled = false;
		multiplierValueObject.renderer.enabled = false;
		bubbleBack.renderer.enabled=false;
	}
	
	private void setScale(float newScale){
		Vector3 temp = new Vector3(newScale, newScale, newScale);
		gameObject.transform.localScale = temp;
	}
	public void setAlpha(float alpha){

	}
	/// <summary>
	/// Grows at scaleSpeed per second and clamps: from 0 to masterScale 2 at speed 2 takes one
	/// second. A scale already above masterScale is left as is.
	/// </summary>
	private void controlScale(){
		if (currentScale<masterScale){
			currentScale += Time.deltaTime*scaleSpeed;
			if(currentScale>masterScale){
				currentScale = masterScale;
			}
		}
		setScale(currentScale);
	}
	public void setStartingScale(float startingScale){
		currentScale = startingScale;
	}


	public void toggleLetterVisible(){
		if(visible){
			toggleLetterVisibleOff();
		} else {
			toggleLetterVisibleOn();
		}
	}
	public void toggleLetterVisibleOn(){
		visible=true;
		letter.renderer.enabled=true;
		if(!backOff){
			bubble.renderer.enabled=true;
			bubbleBack.renderer.enabled=true;
		}
		letterValue.renderer.enabled=true;
		// The multiplier digit only returns for multipliers above 1.
		if(multiplierValue>1){
			multiplierValueObject.renderer.enabled=true;
		}
		// Only a spawner's particles come back; toggleLetterVisibleOff stops them for every type.
		if(tokenType==TokenType.SPAWNER){
			spawnerEmitter.emit=true;
			spawnerRenderer.enabled=true;
		}
	}
	public void playSelectedSound(){
		// A clip already playing is not restarted, so rapid calls don't stutter.
		if(letterAudioSource.isPlaying){
			return;
		}
			letterAudioSource.clip= selected1Sound;
			letterAudioSource.Play();
	}
	public void playSelected2Sound(){
		if(letterAudioSource.isPlaying){
			return;
		}
		letterAudioSource.clip= selected2Sound;
		letterAudioSource.Play();
	}
	public void playSwapSound(){
		// Swap uses the second source, so it can overlap the selection sounds.
		if(letterAudioSource2.isPlaying){
			return;
		}
		letterAudioSource2.clip= swapBubble;
		letterAudioSource2.Play();
	}
	public void toggleLetterVisibleOff(){
		visible=false;
		letter.renderer.enabled=false;
		bubble.renderer.enabled=false;
		letterValue.renderer.enabled=false;
		multiplierValueObject.renderer.enabled=false;
		bubbleBack.renderer.enabled=false;
		spawnerEmitter.emit=false;
		spawnerRenderer.enabled=false;
		multiplierValueObject.renderer.enabled=false;
	}
	private void controlSpawnEffect(){
		// spawnEffectCount falls at spawnEffectSpeed per second, shrinking the radius and raising
		// alpha as 1 - count. With distance .2: count 1 gives radius .2 and alpha 0, count .5
		// gives radius .1 and alpha .5.
		if(spawnEffectCount>0){
			Color tempColor = Color.cyan;
			float gradientAlpha = 1-spawnEffectCount ;
			tempColor.a = gradientAlpha;
			// Spaces the objects evenly: 5 objects are 72 degrees apart, and adding the count to
			// the angle spins the ring.
			float step =2*Mathf.PI/spawnEffects.Length;
			for (int i=0;i<spawnEffects.Length;i++){

				Vector3 position = transform.position;
			position.x +=spawnEffectStartDistance* spawnEffectCount*Mathf.Sin(i * step+spawnEffectCount*1);
			position.z +=spawnEffectStartDistance* spawnEffectCount*Mathf.Cos(i * step+spawnEffectCount*1);
				
				spawnEffects[i].transform.position = position;
				spawnEffects[i].renderer.material.color = tempColor;
			}

			spawnEffectCount -=Time.deltaTime*spawnEffectSpeed;
		} else {
			// At or below zero, any ring is destroyed and cleared so a later setAsGoldToken or
			// setAsSpawner can build a new one.
			if(spawnEffects!=null){
				for (int i=0;i<spawnEffects.Length;i++){
					
					Destroy(spawnEffects[i]);
					
				}
			}
			spawnEffects=null;
		}
	}

	private void controlMouseOver(){
		mouseOverTimer--;
		if(mouseOverTimer<=0){
			fingerOverLetter.renderer.enabled=false;
			return;
		}
			// The popup slides toward popUpDistance past the bubble on z while its alpha eases
			// toward 1, tinted red.
			Vector3 position=fingerOverLetter.transform.position;
		position.z = transform.position.z+popUpDistance;
		fingerOverLetter.transform.position = Vector3.Lerp(fingerOverLetter.transform.position, position, Time.deltaTime*7);
		popUpAlpha= Mathf.Lerp(popUpAlpha, 1, Time.deltaTime*3);
		// An alpha still below .01 hides the popup and clears the timer.
		if(popUpAlpha<.01f){
			mouseOverTimer=0;
			fingerOverLetter.renderer.enabled=false;
		} else {
			fingerOverLetter.renderer.material.color = new Color(1,0,0,popUpAlpha);
		}
	}

	// Update is called once per frame
	void Update () {
		// Runs before the controller check, so the popup works even before setUpLetter.
		controlMouseOver();
		if(controllerScript==null){
			return;
		}

		controlSpawnEffect();
		// Only the first audio source follows the controller's saved sound volume.
		letterAudioSource.volume = controllerScript.persistentData.soundVolume;
		controlScale();
	
		if(tokenType==TokenType.SPAWNER){
			// Spawners hide the bubble every frame, whatever visibility calls made.
			bubble.renderer.enabled=false;
			bubbleBack.renderer.material.color = spawnerColor;

			if(visible){
				spawnerEmitter.emit=true;
				spawnerRenderer.enabled=true;
			}
		}
		// Keeps the alpha that setDepthAlpha set, so the tint change doesn't undo the depth fade.
		float alpha = letterRenderer.material.color.a;
		
		if(tokenType==TokenType.BONUS1){
			if(selected||mouseOver){
				tempColor=bonusSelectedColor;
			} else {
				tempColor = bonusColor;
			}
		} else {
			if(selected||mouseOver){
				tempColor=normalSelectedColor;
			} else {
				tempColor = letterColor;
			}
		}

		tempColor.a = alpha;
		letterRenderer.material.color = tempColor;
		
		if(isUsed){
			moveToExit();
		}
		if(tokenType==TokenType.SPAWNER){
			upDateSpawnCount();
		}
		setDepthAlpha();
	}
	private void setDepthAlpha(){
		// Maps trailDepth linearly: -.06 gives 0 and -.03 gives 1. depthM is about 33.3 and depthB
		// is 2, so -.045 gives .5.
		float zoomedInDepth = -.06f;
		float zoomedOutDepth = -.03f;
		float depthM = 1.0f/(zoomedOutDepth-zoomedInDepth);
		float depthB = -1*(depthM*zoomedInDepth);//y = mx + b, so b = - (m*x)
		depthAlpha= trailDepth*depthM+depthB;
		backColor = currentColorSet.BubbleBackColor;
		bubbleColor = Color.white;
		// The front parts are rewritten only while fading, plus one pass after returning to 1.
		// Each pass clamps to 0..1 and scales by .75, so full depth gives .75 alpha.
		if(oldDepthAlpha<1||depthAlpha<1){
			oldDepthAlpha=depthAlpha;

			if(currentColorSet==null){
				backColor = Color.white;
			} else if(tokenType==TokenType.BONUS1){
				backColor = currentColorSet.bonusBackColor;
				bubbleColor = currentColorSet.bonusBubbleColor;
			} 

			bubble.renderer.material.color = bubbleColor;
			
			if(depthAlpha<0){
				depthAlpha = 0;
			}
			if(depthAlpha>1){
				depthAlpha = 1;
			}
			depthAlpha*=.75f;
			
			tempColor = bubble.renderer.material.color;
			tempColor.a=depthAlpha;
			bubble.renderer.material.color=tempColor;
			
			tempColor = letter.renderer.material.color;
			tempColor.a=depthAlpha;
			letter.renderer.material.color=tempColor;
			
			tempColor = letterValue.renderer.material.color;
			tempColor.a=depthAlpha;
			letterValue.renderer.material.color=tempColor;
			
			tempColor = multiplierValueObject.renderer.material.color;
			tempColor.a=depthAlpha;
			multiplierValueObject.renderer.material.color=tempColor;
		}
		if(depthAlpha>1){
			depthAlpha = 1;
		}
		if(currentColorSet==null){
			backColor = Color.white;
		} else if(tokenType==TokenType.BONUS1){
			backColor = currentColorSet.bonusBackColor;
			bubbleColor = currentColorSet.bonusBubbleColor;
		} 
		// A bubble in a word pulses its back between 0 and depthAlpha at 6 radians per second,
		// about one cycle a second. A bonus back follows depthAlpha; any other back is invisible.
		if(inWord){
			backColor.a= depthAlpha*(.5f+.5f*Mathf.Sin(Time.timeSinceLevelLoad*6));
		} else if(tokenType==TokenType.BONUS1){
			backColor.a=depthAlpha;
		} else {
			backColor.a=0;//make invisible
		}
		bubbleBack.renderer.material.color=backColor;
	}

	private void upDateSpawnCount(){
		// With spawnCountInit 2, spawnALetter is set to true every 2 seconds.
		spawnCount-=Time.deltaTime;
		if(spawnCount<=0){
			spawnCount=spawnCountInit;
			spawnALetter=true;
		}

	}
	private void moveToExit(){
		//start shrinking and move to exit point, then destory
		exitPoint.y = transform.position.y;
		Vector3 newPosition = exitPoint-transform.position;
		float distanceToExit = newPosition.magnitude;
		if(distanceToExit<.01f){// close enough to the exit point
			Destroy(gameObject);
		} else {

			float y =transform.position.y;
			// A fraction of .8 * deltaTime / distance moves about .8 units per second: at distance
			// 4 and a deltaTime of .02, the fraction .004 moves .016.
			Vector3 newPos = Vector3.Lerp(transform.position, exitPoint, .8f*Time.deltaTime/distanceToExit);
			newPos.y=y;
			transform.position=newPos;
			transform.RotateAround(Vector3.up, Time.deltaTime*10);
			transform.localScale = Vector3.Lerp(transform.localScale,new Vector3(0,0,0), 5*Time.deltaTime/distanceToExit);

		}
	}
	public void NotInGame(){
		letter.renderer.enabled = false;
		bubble.renderer.enabled = false;
	}
	
	public void InGame(){
		letter.renderer.enabled=true;
		if(!backOff){
			bubble.renderer.enabled=true;
		}
	}
	/// <summary>
	/// Returns the new state.
	/// </summary>
	public bool setSelected(bool set){
		selected = set;
		return selected;
	}
	public void setInWord(bool state){
		inWord=state;
	}
}
