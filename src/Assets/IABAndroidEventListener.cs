/*
 * Looks up and caches the ExtrasScript and Gamecontroller components of the two assigned
 * GameObjects once, in Start.
 */
using UnityEngine;

public class IABAndroidEventListener : MonoBehaviour{
	public GameObject extrasObject;
	public GameObject gameManagerObject;
	
	
	private ExtrasScript extrasScript;
	private Gamecontroller gameControllerScript;
	
	
	void Start(){
		extrasScript = extrasObject.GetComponent<ExtrasScript>();
		gameControllerScript = gameManagerObject.GetComponent<Gamecontroller>();
	}
}
