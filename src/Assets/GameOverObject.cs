/*
 * Makes an object swell and jitter on frames where growing is set, then shrinks it back to its
 * starting size, or down to nothing after doBurst.
 */
using UnityEngine;

public class GameOverObject : MonoBehaviour
{
	
	Vector3 startingScale;
	Vector3 startingPos;
	public bool growing;
	bool burst;
	float currentScale;
	
	public float growthRate = 0.1f;
	public float shringRate = 10.0f;
	public float burstRate = 30.0f;
	Random random = new Random();
	
	// Use this for initialization
	void Start ()
	{
		startingScale = transform.localScale;
		startingPos = transform.position;
		currentScale = 1;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Jitter amplitude grows with scale: at currentScale 3 the random offset is up to 0.02 in
		// X and Z, and at the resting scale 1 it is zero. Position restarts from startingPos each
		// frame, so the offsets never accumulate.
		float currentScaleF = 0.01f*(currentScale-1);
		Vector3 currentPos = startingPos;
			
		
		
		
		if(growing == true)
		{
			currentScale += Time.deltaTime * growthRate;
			
			currentPos += new Vector3(Random.value*currentScaleF,0,Random.value*currentScaleF);
			
			// Clearing the flag limits growth to one frame per set; callers must set growing every
			// frame to keep the object swelling, or it shrinks at shringRate back to scale 1.
			growing = false;
		}
		else
		{
			if(burst == true)
			{
				currentScale -= Time.deltaTime * burstRate;
			}
			else
			{
				currentScale -= Time.deltaTime * shringRate;
			}
			
			if(burst == true)
			{
				if(currentScale < 0)
					currentScale = 0;
			}
			else
			{
				if(currentScale < 1)
					currentScale = 1;	
			}
		}
				
		transform.position = currentPos;
		transform.localScale = startingScale * currentScale;
	}
	
	public void doBurst()
	{
		growing = false;
		burst = true;
	}
}
