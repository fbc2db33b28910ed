/*
 * Builds a flat 10 by 10 square mesh in the XZ plane at startup and exposes get and set for the
 * renderer's material colour, which the menu code uses to recolour the board.
 */
using UnityEngine;


public class GameBoardScript : MonoBehaviour
{

	public int colorIndex;
	// Use this for initialization
	void Start ()
	{
		Mesh mesh = new Mesh();
		
		Vector3[] verts = new Vector3[4];
			
		verts[0] = new Vector3(-5f,0f,-5f);
		verts[1] =new Vector3(5f,0f,-5f);
		verts[2] =  new Vector3(5f,0f,5f);
		verts[3] = new Vector3(-5f,0f,5f);
		
		// Both triangles list their corners in the same rotational order so they face the same
		// way; reversing the order would flip which side is culled.
		int[] tri = new int[6];
		tri[0] = 2;
		tri[1] = 1;
		tri[2] = 0;	
		tri[3] = 0;
		tri[4] = 3;
		tri[5] = 2;
		
		Vector2[] uvs = new Vector2[4];
		
		uvs[0] = new Vector2(0,0);
		uvs[1] = new Vector2(1,0);
		uvs[2] = new Vector2(1,1);
		uvs[3] = new Vector2(0,1);
		
		mesh.vertices = verts;
		mesh.uv = uvs;
		mesh.triangles = tri;
		
		mesh.RecalculateNormals();
		
		GetComponent<MeshFilter>().mesh = mesh;
		
	}
	
	public void setColor(Color boardColor)
	{
		renderer.material.color = boardColor;
	}
	
	public Color getColor()
	{
		return renderer.material.color;
	}
	
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
