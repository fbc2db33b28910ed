/*
 * Plays the letter-spawn sound on request, and every frame copies the saved sound volume onto its
 * AudioSource so option changes apply while the sound plays.
 */
using UnityEngine;

public class GameStartObject : MonoBehaviour
{
	public AudioSource startSpawn;
	public AudioClip letterSpawnSound;
	GameObject gameManagerObject;
	Gamecontroller gameControllerScript;
	
	// Use this for initialization
	void Start ()
	{		
		// The lookup is by object name, so renaming GameManagerObject in the scene breaks it.
		gameManagerObject = GameObject.Find ("GameManagerObject");
		gameControllerScript = gameManagerObject.GetComponent<Gamecontroller> ();
	}
	
	public void spawnLetter()
	{
		startSpawn.clip = letterSpawnSound;
		startSpawn.Play();
	}
	
	// Update is called once per frame
	void Update ()
	{
		float soundVolume = gameControllerScript.persistentData.soundVolume;
		startSpawn.volume = soundVolume;
	}
}
