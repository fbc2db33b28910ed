/*
 * Builds a unit quad in the XZ plane at Start and picks a random phase and base length. Each frame
 * it resizes the shaft with sine waves and turns it by rotation degrees about Y. It also places
 * the shaft so one end stays near (startX, zPosition) while it sways in x.
 */
using System;
using UnityEngine;

public class lightShaft : MonoBehaviour
{
    public float timeOffset;
    public float startX;
    public float xVelocity;
    public float zPosition;
    public float width = 0.02f;
    public float minWidth = 0.1f;
    public float maxWidth = 0.2f;
    public float minLength = 1.0f;
    public float maxLength = 2.0f;
    public float length = 0.15f;
    public float maxAlpha = 0.5f;
    public float rotation = 25.0f;
    public float speed = 0.1f;
    Vector3 position;
    // Use this for initialization
    void Start()
    {
        Mesh newMesh = new Mesh();
        Vector3[] newVertices;
        Vector2[] newUV;
        int[] newTriangles;

        // A unit square centred on the origin; transform.localScale sets its real size each frame.
        newVertices = new Vector3[]
		{   
			new Vector3(-0.5f, 0.0f, -0.5f), 
			new Vector3(0.5f, 0.0f, -0.5f),
			new Vector3(0.5f, 0.0f, 0.5f), 
			new Vector3(-0.5f, 0.0f, 0.5f)
		};

        newTriangles = new int[] { 2, 1, 0, 0, 3, 2 };

         newUV = new Vector2[]
        {	new Vector2(0, 0),
            new Vector2(1, 0),
            new Vector2(1, 1),
            new Vector2(0, 1)
        };

        newMesh.vertices = newVertices;
        newMesh.uv    = newUV;
        newMesh.triangles = newTriangles;
        newMesh.RecalculateNormals();
        GetComponent<MeshFilter>().mesh = newMesh;

        position = new Vector3(startX, 0, 0);
        // The integer Range returns 0 to 999, so the phase lies in 0 to 1.998.
        timeOffset = UnityEngine.Random.Range(0, 1000) / 500.0f;
        length = UnityEngine.Random.Range(minLength, maxLength);
    }

    // Update is called once per frame
    void Update()
    {
        // Width swings between minWidth and maxWidth.
        float newWidth = minWidth + (Mathf.Sin(Time.timeSinceLevelLoad + timeOffset) + 1.0f) * (maxWidth - minWidth) * 0.5f;
        // Length swings between length and twice length.
        float newLength = length + (Mathf.Sin(Time.timeSinceLevelLoad + timeOffset * 0.5f) + 1.0f) * length * 0.5f;
        Vector3 scale = new Vector3 (newWidth, 1, newLength);
        transform.localScale = scale;
        Vector3 newRotation = new Vector3 (0, rotation, 0);
        // rotation * PI * 0.5 / 90 is rotation in radians. Shifting the centre by half the length
        // along the turned axis keeps one end fixed.
        float offsetZ = Mathf.Cos(rotation * Mathf.PI *0.5f/90.0f) * newLength *0.5f;
        float offsetX = Mathf.Sin(rotation * Mathf.PI *0.5f/90.0f) * newLength *0.5f;
        // The sway term runs from -0.8 to 0, so the shaft only drifts one way from startX.
        offsetX += Mathf.Sin(Time.timeSinceLevelLoad*timeOffset/20.0f+timeOffset)*0.4f - 0.4f;
        Vector3 newPos = new Vector3 (0,0,0);
        newPos.z = zPosition - offsetZ;
        newPos.x = position.x - offsetX;
        newPos.y = 0.8f;
        transform.position = newPos;
        transform.eulerAngles = newRotation;

    }
}
