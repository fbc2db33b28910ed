/*
 * Each frame draws the queued line segments through the Gamecontroller found by the name
 * GameManagerObject; linePoints holds two endpoints per line, matched by index with lineMaterials
 * and lineThickness, and resetLines empties all three.
 */
using UnityEngine;
using System.Collections.Generic;

public class cameraScript : MonoBehaviour {

	public List<Vector3> linePoints = new List<Vector3>();
	public List<Material> lineMaterials = new List<Material>();
	public List<float> lineThickness = new List<float>();

	private Gamecontroller gamecontrollerScript;

	// Use this for initialization
	void Start () {
		gamecontrollerScript = GameObject.Find("GameManagerObject").GetComponent<Gamecontroller>();
	}

	public void resetLines()
	{
		linePoints.Clear();
		lineMaterials.Clear();
		lineThickness.Clear();
	}

	// Update is called once per frame
	void Update () {
		// The count comes from lineMaterials, so linePoints needs twice as many entries.
		for (int i = 0; i < lineMaterials.Count; i++)
		{
			Mesh line = gamecontrollerScript.createLineMesh(linePoints[i * 2], linePoints[i * 2 + 1], lineThickness[i]);
			gamecontrollerScript.renderMesh(line, lineMaterials[i]);
		}
	}
}
