/*
 * An in-game level editor built on Unity's immediate-mode GUI, driven entirely from OnGUI while
 * the game controller's levelEditorMode flag is set. Each pass draws the HUD, mode buttons and
 * node icons, and queues line segments for the camera script: path edges, guide lines and a snap
 * grid. Segments go into the camera script's linePoints as pairs of points, each with one entry in
 * lineMaterials and one in lineThickness. The current edit mode picks a handler that reads
 * Event.current and changes the nodeList3 arrays of currentLevel.pathTypes, then asks the
 * controller to rebuild level data and icons. Leaving editor mode writes the levels to file.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelEditor : MonoBehaviour {

	public GameObject gameManager ;
	public Texture2D nodeIconTexture;
	public Texture2D nodeBelowIconTexture;
	public GameObject camera;

	public Material lineMaterial;
	public Material lineMaterial1;
	public Material lineMaterial2;
	public Material guidelineMaterial;
	
	public Texture2D EditorHUD;

	private bool editorEnabled;
	/// <summary>
	/// Decided once in Start; when false, the "Editor Mode" toggle button is never drawn.
	/// </summary>
	private bool editorModeEnabled;
	private Vector2 currentDrag;
	/// <summary>
	/// Path index and node index of the node picked on mouse down, used by controlDrag until mouse
	/// up.
	/// </summary>
	private DraggedNode draggedNode;
	private bool dragging;
	private Gamecontroller gamecontrollerScript;
	private cameraScript cameraControl;

	private EditMode editMode;
	private int nodeSize = 20;
	/// <summary>
	/// Reset to -1 whenever Add mode is entered or the editor is switched on.
	/// </summary>
	private int addFirstNodeIDX = -1;
	
	// snap value
	public bool snapOn = true;
	/// <summary>
	/// X positions of the two vertical guide lines drawn by renderGuideLines.
	/// </summary>
	public float leftGuideLine = 0.3f;
	public float rightGuideLine = 0.8f;
	/// <summary>
	/// Starts at 5, but the first editor OnGUI pass replaces it with snapValues[snapValueIndex],
	/// which is 10 for the default index of 1.
	/// </summary>
	public float snapValue = 5;
	private int snapValueIndex = 1;
	/// <summary>
	/// Grid spacing and drag snapping are both 1/snapValue world units, so the grid shows where a
	/// dragged node can land.
	/// </summary>
	private float[] snapValues = {5,10,20,40};

	// Use this for initialization
	void Start () {
		gamecontrollerScript = (Gamecontroller)gameManager.GetComponent(typeof(Gamecontroller));
		cameraControl = (cameraScript)camera.GetComponent(typeof(cameraScript));
		
		// The editor toggle is offered only when running inside the Unity editor and editorEnabled
		// is set.
		if (Application.isEditor  && editorEnabled)
		{
			editorModeEnabled = true;
		}
		else
		{
			editorModeEnabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if ( gamecontrollerScript.levelEditorMode )
		{
		}
	}   
	
	/// <summary>
	/// Draws one icon per node of every path, centred on the node's projected screen position and
	/// nodeSize pixels square.
	/// </summary>
	void renderControlPoints()
	{
		foreach (PathClass item in gamecontrollerScript.currentLevel.pathTypes)            
		{				
			int count = item.nodeList3.Length;	
			for(int i=0;i<count;i++)
			{
				//change to screen screen space and offset for the render of the small buttons / icons on each node
				Vector3 temppoint = item.nodeList3[i];
				Vector3 temppoint2;

				temppoint2 = new Vector3();
				temppoint2.x = temppoint.x;
				temppoint2.z = -temppoint.z;
				
				// Icon placement uses x and negated z, shifted by minus trailCentre and raised to
				// height 2, before projecting to screen space.
				temppoint2 = temppoint2 - gamecontrollerScript.trailCentre;
				temppoint2.y = 2;

				Vector3 point = Camera.mainCamera.WorldToScreenPoint( temppoint2 );


				Rect labelRect = new Rect(point.x-nodeSize/2, point.y-nodeSize/2, nodeSize, nodeSize);			
			
				// Depth picks the icon: a node below zero (changeDepth sets -0.1) uses
				// nodeIconTexture, and any other y uses nodeBelowIconTexture.
				if(temppoint.y < 0)
				{
					GUI.DrawTexture(labelRect, nodeIconTexture);
				}
				else
				{	
					GUI.DrawTexture(labelRect, nodeBelowIconTexture);
				}
			
			}				
		}				
	}

	/// <summary>
	/// OnGUI runs several times per frame, so the camera's line lists are cleared here before
	/// anything is added. Guide and grid lines are added after this call in OnGUI, so they must
	/// stay after it or they would be wiped.
	/// </summary>
	void renderControlLines()
	{
		//clear list

		cameraControl.resetLines();
		
		foreach (PathClass item in gamecontrollerScript.currentLevel.pathTypes)            
		{				
			int count = item.nodeList3.Length ;				
			// A path of n nodes yields n-1 segments, each joining node i to node i+1.
			for(int i=0;i<count-1;i++)
			{
				Vector3 temppoint =  item.nodeList3[i];
				Vector3 temppoint2;
				
				temppoint2 = new Vector3();
				temppoint2.x = temppoint.x;
				temppoint2.z = temppoint.z;
				
				// Unlike the icon position, edge points add trailCentre and keep z unnegated.
				temppoint2 = temppoint2 + gamecontrollerScript.trailCentre;
				temppoint2.y = 2;
				
				cameraControl.linePoints.Add( temppoint2 );
				
				//point 2
				temppoint = item.nodeList3[i+1];
				temppoint2.x = temppoint.x;
				temppoint2.z = temppoint.z;
				
				temppoint2 = temppoint2 + gamecontrollerScript.trailCentre;		
				temppoint2.y = 2;
				cameraControl.linePoints.Add( temppoint2 );
				
				// One material and one thickness per pushed point pair keeps the three camera
				// lists aligned.
				cameraControl.lineMaterials.Add(lineMaterial);	
				cameraControl.lineThickness.Add(0.003f);
				
				
			}			
  		}
	}

	void renderNodeControlButtons()
	{
		string modeLabel = "";
		// The handler for the current mode runs before the mode buttons, so a button click changes
		// which handler runs only from the next GUI event.
		switch(editMode)
		{
		case EditMode.Drag:
			modeLabel = "Drag";
			controlDrag();
			changeDepth();
			break;
			
		case EditMode.AddNode:
			
			modeLabel = "Add";
			controlAdd();
			break;
			
		case EditMode.DeleteNode:
			
			modeLabel = "Delete";
			controlDelete();
			break;
		}
		
		GUI.Label(new Rect(280,10,200,30),modeLabel);
		
		if(GUI.Button(new Rect(350,5,60,30),"Drag"))
		{
			editMode = EditMode.Drag;	
		}		
	
		// Entering Add mode clears addFirstNodeIDX.
		if(GUI.Button(new Rect(400,5,60,30),"Add"))
		{
			addFirstNodeIDX = -1;
			editMode = EditMode.AddNode;	
		}		
		
		if(GUI.Button(new Rect(460,5,60,30),"Delete"))
		{
			editMode = EditMode.DeleteNode;	
		}		
		
		if(GUI.Button(new Rect(520,5,70,30),"New Path"))
		{
			addPath();
			
		}
		
		if(GUI.Button(new Rect(700,1,70,20),"FlipV"))
		{
			flipVertical();
		}
		if(GUI.Button(new Rect(700,22,70,20),"FlipH"))
		{
			flipHorizontal();
		}

	}	
	
	/// <summary>
	/// Mirrors every node of every path by negating z, then rebuilds level data, re-runs level
	/// setup and repositions the start and end icons.
	/// </summary>
	void flipVertical()
	{
		foreach (PathClass item in gamecontrollerScript.currentLevel.pathTypes)            
		{				
			int count = item.nodeList3.Length ;				
			for(int i=0;i<count;i++)
			{
				Vector3 pos = item.nodeList3[i];
				
				pos.z = pos.z * -1;
				
				item.nodeList3[i] = pos;
				
			}				
  		}	
		
		gamecontrollerScript.currentLevel.rebuildLevelData();
		gamecontrollerScript.setUpLevel();
		gamecontrollerScript.setStartAndEndIcons();
	}

	/// <summary>
	/// Same as flipVertical but negates x.
	/// </summary>
	void flipHorizontal()
	{
		foreach (PathClass item in gamecontrollerScript.currentLevel.pathTypes)            
		{				
			int count = item.nodeList3.Length ;				
			for(int i=0;i<count;i++)
			{
				Vector3 pos = item.nodeList3[i];
				
				pos.x = pos.x * -1;
				
				item.nodeList3[i] = pos;
				
			}				
  		}
		
		gamecontrollerScript.currentLevel.rebuildLevelData();
		gamecontrollerScript.setUpLevel();
		gamecontrollerScript.setStartAndEndIcons();
	}
	
	void renderBonusWord()
	{
		// GUI.TextField returns the edited text on every pass, so the level's bonus word follows
		// the field and is copied to the controller.
		gamecontrollerScript.currentLevel.bonusWord = GUI.TextField(new Rect(600,1,80,18),gamecontrollerScript.currentLevel.bonusWord);		
		
		gamecontrollerScript.bonusWord = gamecontrollerScript.currentLevel.bonusWord;		
	}

	void renderTargetScore()
	{
		int targetScore;
		// The level's target score changes only when the text parses as an int, so typing "12a" or
		// clearing the field leaves it at its old value, and the field shows that value again on
		// the next pass.
		if (int.TryParse(GUI.TextField(new Rect(600,20,80,18),gamecontrollerScript.currentLevel.targetScore.ToString()), out targetScore))
		{
			gamecontrollerScript.currentLevel.targetScore = targetScore;
		}
		
		gamecontrollerScript.bonusWord = gamecontrollerScript.currentLevel.bonusWord;		
	}

	/// <summary>
	/// Appends a two-node path running from z -0.5 to z 0.5 on the x = 0 line and allowing all
	/// letters, then rebuilds and sets up the level like the flips do.
	/// </summary>
	void addPath()
	{
		Vector3 point1 = new Vector3(0,0,-0.5f);
		Vector3 point2 = new Vector3(0,0,0.5f);

		Vector3 []nodes = {point1,point2};
		
		PathClass newPath = new PathClass(nodes,LetterSet.all_letters);
		
		// pathTypes is an array, so it is copied into a list to grow it and written back as a new
		// array.
		List<PathClass> pathClasses = new List<PathClass>(gamecontrollerScript.currentLevel.pathTypes);
		
		pathClasses.Add(newPath);
		
		gamecontrollerScript.currentLevel.pathTypes = pathClasses.ToArray();
		
		gamecontrollerScript.currentLevel.rebuildLevelData();

		gamecontrollerScript.setUpLevel();
		gamecontrollerScript.setStartAndEndIcons();
	}

	/// <summary>
	/// Draw order matters: renderControlLines resets the camera's lines before guide lines and the
	/// grid append theirs.
	/// </summary>
	void OnGUI() 
	{		
		if ( gamecontrollerScript.levelEditorMode )
		{

			GUI.DrawTexture( new Rect(0,0,Screen.width,40), EditorHUD,ScaleMode.StretchToFill);
			renderNodeControlButtons();			
			renderControlPoints();
			renderControlLines();
		
			//new lines
			renderGuideLines();		
			
			renderBonusWord();
			renderTargetScore();

			// snap grid
			renderGrid();
			
			if(GUI.Button(new Rect(100,5,80,30),"toggle letters"))
			{

				gamecontrollerScript.toggleLetterVisible();
			}

			// The slider returns a float from 0 to 3 that is truncated to an index into
			// snapValues, for example 2.7 gives index 2 and a snap value of 20.
			snapValueIndex = (int)GUI.HorizontalSlider(new Rect(200,5,80,30),snapValueIndex,0,3);
			snapValue = snapValues[snapValueIndex];

		}
		else
		{
			// Outside editor mode the queued editor lines are cleared so none stay on screen.
			cameraControl.resetLines();
		}
		
		//toggle editor 
		if ( editorModeEnabled )
		{			

			if(GUI.Button(new Rect(5,5,80,30),"Editor Mode"))
			{
				// Leaving the editor turns letters back on and writes the levels to file. Entering
				// it always starts in Drag mode with addFirstNodeIDX cleared.
				if(gamecontrollerScript.levelEditorMode)
				{		
					gamecontrollerScript.levelEditorMode = false;				
	
					gamecontrollerScript.toggleLetterVisibleOn();
					
					gamecontrollerScript.levels.WriteToFile();
				}
				else
				{
					gamecontrollerScript.levelEditorMode = true;	
					editMode = EditMode.Drag;
					addFirstNodeIDX = -1;
				}
			}
		}
		
		
	}
	
	/// <summary>
	/// Queues two vertical segments from z -10 to 10, one at each guide line's x, with no
	/// trailCentre offset.
	/// </summary>
	void renderGuideLines()
	{
		Vector3 p = new Vector3(leftGuideLine,0,-10);		
		Vector3 p2 = new Vector3(leftGuideLine ,0,10);
					
		cameraControl.linePoints.Add( p );		
		cameraControl.linePoints.Add( p2 );
						
		cameraControl.lineMaterials.Add(guidelineMaterial);
		cameraControl.lineThickness.Add( 0.01f );

		p = new Vector3(rightGuideLine,0,-10);
		p2 = new Vector3(rightGuideLine ,0,10);

		cameraControl.linePoints.Add( p );		
		cameraControl.linePoints.Add( p2 );
						
		cameraControl.lineMaterials.Add(guidelineMaterial);
		cameraControl.lineThickness.Add( 0.01f );

	}

	/// <summary>
	/// Queues 2*snapValue lines in each direction, spaced 1/snapValue apart. With snapValue 5, x
	/// runs from -5 to 4, giving lines at -1.0, -0.8 up to 0.8.
	/// </summary>
	void renderGrid()
	{
		Material lineMat;
		Vector3 p;
		Vector3 p2;
		float lineWidth = 0.001f;
			
			
		int lineStep = 0;
		for( int x = -1 * (int)snapValue ; x < (int)snapValue ; x++)
		{

			p = new Vector3(x/snapValue,0,-10);		
			p2 = new Vector3(x/snapValue,0,10);
						
			cameraControl.linePoints.Add( p );		
			cameraControl.linePoints.Add( p2 );

			if ( lineStep % 4  == 0 )
			{
				lineMat = lineMaterial1;
			}
			else
			{
				lineMat = lineMaterial2;
			}
			lineStep++;
						
			cameraControl.lineMaterials.Add(lineMat);

			cameraControl.lineThickness.Add( lineWidth );
		}
		
		lineStep = 0;
		for( int y = -1 * (int)snapValue ; y < (int)snapValue ; y++)
		{
			
			p = new Vector3(-10,0,y/snapValue);		
			p2 = new Vector3(10,0,y/snapValue);
			
			// Only the horizontal lines are shifted by trailCentre; the vertical lines stay at
			// their raw x positions.
			p.x = p.x + gamecontrollerScript.trailCentre.x;
			p2.x = p2.x + gamecontrollerScript.trailCentre.x;
			
			p.z = p.z + gamecontrollerScript.trailCentre.z;
			p2.z = p2.z + gamecontrollerScript.trailCentre.z;

			cameraControl.linePoints.Add( p );		
			cameraControl.linePoints.Add( p2 );
			
			if ( lineStep % 4  == 0 )
			{
				lineMat = lineMaterial1;
			}
			else
			{
				lineMat = lineMaterial2;
			}
			lineStep++;
			
			cameraControl.lineMaterials.Add(lineMat);
			
			cameraControl.lineThickness.Add( lineWidth );
		}
	}

	/// <summary>
	/// On a scroll-wheel event, sets the depth of every node whose icon area contains the mouse.
	/// Scrolling with negative delta.y sets y to -0.1, and any other delta sets it to 0. Level data
	/// is rebuilt once after the scan, even when no node was hit.
	/// </summary>
	void changeDepth()
	{
		if(Event.current.type == EventType.ScrollWheel)
		{
			for (int i=0;i<gamecontrollerScript.currentLevel.pathTypes.Length;i++)        
			{	
				PathClass item = gamecontrollerScript.currentLevel.pathTypes[i];
				
				int count = item.nodeList3.Length ;				
				for(int j=0;j<count;j++)
				{
					//change to screen screen space and offset for the render of the small buttons / icons on each node
					
					
					Vector3 temppoint =  item.nodeList3[j];
					Vector3 temppoint2;
					
					temppoint2 = new Vector3();
					temppoint2.x = temppoint.x;
					temppoint2.z = -temppoint.z;
					
					temppoint2 = temppoint2 - gamecontrollerScript.trailCentre;
					
					// This hit test projects at height 0, while the icons are drawn projected at
					// height 2.
					temppoint2.y = 0;
					temppoint2 = Camera.mainCamera.WorldToScreenPoint( temppoint2 );
					
					Rect rect = new Rect(temppoint2.x-nodeSize/2, temppoint2.y-nodeSize/2, nodeSize, nodeSize);
					

					if(rect.Contains(Event.current.mousePosition))
					{
						Event e = Event.current;
						
						if ( e.delta.y < 0)
						{
							temppoint.y = -0.1f;
						}
						else
						{
							temppoint.y = 0;
						}
						
						gamecontrollerScript.currentLevel.pathTypes[i].nodeList3[j] = temppoint;
					}			
					
					
				}				
			}	
			gamecontrollerScript.currentLevel.rebuildLevelData();
		}	
		
	}
	
	/// <summary>
	/// On mouse down over node j, inserts a new node at j+1 halfway between nodes j and j+1, so
	/// nodes (0,0,0) and (0,0,1) gain (0,0,0.5) between them. Clicking a path's last node does
	/// nothing.
	/// </summary>
	void controlAdd()
	{		
		if (Event.current.type == EventType.mouseDown)
		{
			for (int i=0;i<gamecontrollerScript.currentLevel.pathTypes.Length;i++)        
			{	
				PathClass item = gamecontrollerScript.currentLevel.pathTypes[i];
				
				int count = item.nodeList3.Length ;				
				for(int j=0;j<count;j++)
				{
					//change to screen screen space and offset for the render of the small buttons / icons on each node
				
					
					Vector3 temppoint =  item.nodeList3[j];
					Vector3 temppoint2;
					
					temppoint2 = new Vector3();
					temppoint2.x = temppoint.x;
					temppoint2.z = -temppoint.z;
					
					temppoint2 = temppoint2 - gamecontrollerScript.trailCentre;
					
					temppoint2.y = 0;
					temppoint2 = Camera.mainCamera.WorldToScreenPoint( temppoint2 );			
					
					Rect rect = new Rect(temppoint2.x-nodeSize/2, temppoint2.y-nodeSize/2, nodeSize, nodeSize);
					

					if(rect.Contains(Event.current.mousePosition) && j < item.nodeList3.Length-1)
					{

						
						// The midpoint averages y as well, so the new node's depth lies between
						// its neighbours' depths.
						Vector3 midPt = (temppoint + item.nodeList3[j+1]) / 2;
					

						List<Vector3> v = new List<Vector3>(item.nodeList3);
						v.Insert(j+1,midPt);
						item.nodeList3 = v.ToArray();
						
						
						gamecontrollerScript.currentLevel.rebuildLevelData();
						gamecontrollerScript.setStartAndEndIcons();

						// Returning at once stops the loops from running on over the array that
						// was just replaced.
						return;
					}
				}
				
			}	
			
		}			
	}
	
	/// <summary>
	/// On mouse down over a node, removes that node from a path of three or more nodes. If the path
	/// has only two nodes, removes the whole path, so no path is ever left with a single node.
	/// </summary>
	void controlDelete()
	{
		if (Event.current.type == EventType.mouseDown)
		{
			for (int i=0;i<gamecontrollerScript.currentLevel.pathTypes.Length;i++)        
			{	
				PathClass item = gamecontrollerScript.currentLevel.pathTypes[i];
				
				int count = item.nodeList3.Length ;				
				for(int j=0;j<count;j++)
				{		

					//change to screen screen space and offset for the render of the small buttons / icons on each node
					Vector3 temppoint =  item.nodeList3[j];
					Vector3 temppoint2;
					
					temppoint2 = new Vector3();
					temppoint2.x = temppoint.x;
					temppoint2.z = -temppoint.z;
					
					temppoint2 = temppoint2 - gamecontrollerScript.trailCentre;
					temppoint2.y = 2;
					temppoint2 = Camera.mainCamera.WorldToScreenPoint( temppoint2 );
					
					Rect rect = new Rect(temppoint2.x-nodeSize/2, temppoint2.y-nodeSize/2, nodeSize, nodeSize);			
					
					if(rect.Contains(Event.current.mousePosition))
					{
						// if has 2 or more nodes
						if( item.nodeList3.Length > 2)
						{		
							List<Vector3> v = new List<Vector3>(item.nodeList3);					
							v.RemoveAt(j);
							item.nodeList3 = v.ToArray();
									
						}
						else
						{
							List<PathClass> pathClasses = new List<PathClass>(gamecontrollerScript.currentLevel.pathTypes);
							pathClasses.RemoveAt(i);			
							gamecontrollerScript.currentLevel.pathTypes = pathClasses.ToArray();
						}
						
						gamecontrollerScript.currentLevel.rebuildLevelData();
						gamecontrollerScript.setStartAndEndIcons();
						// Both arrays may have just been replaced, so the scan stops after the
						// first hit.
						return;
					}			
					
					
				}				
			}
			
			
		}

	}
	
	/// <summary>
	/// Mouse down over a node starts a drag. If several icons overlap the cursor, the last one
	/// found wins because the scan does not stop.
	/// </summary>
	void controlDrag()
	{
		//if mouse down
		if (Event.current.type == EventType.MouseDown)
		{					
			for (int i=0;i<gamecontrollerScript.currentLevel.pathTypes.Length;i++)        
			{	
				PathClass item = gamecontrollerScript.currentLevel.pathTypes[i];
				
				int count = item.nodeList3.Length;
				
				for(int j=0;j<count;j++)
				{
					//change to screen screen space and offset for the render of the small buttons / icons on each node
					
					Vector3 temppoint =  item.nodeList3[j];
					Vector3 temppoint2;
					
					temppoint2 = new Vector3();
					temppoint2.x = temppoint.x;
					temppoint2.z = -temppoint.z;
					
					temppoint2 = temppoint2 - gamecontrollerScript.trailCentre;
					temppoint2.y = 2;
					
					temppoint2 =  Camera.mainCamera.WorldToScreenPoint( temppoint2 );
										
					Rect rect = new Rect(temppoint2.x-nodeSize/2, temppoint2.y-nodeSize/2, nodeSize, nodeSize);			
				
					
					if(rect.Contains(Event.current.mousePosition))
					{

						dragging=true;						
						draggedNode.pathIndex = i;
						draggedNode.nodeIndex = j;	
					}					
				}
			}
		}
		
		// While dragging, every GUI event moves the node, but level data is rebuilt only on mouse
		// up.
		if (dragging)
		{
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			// The node moves only when a ray from the mouse hits a physics collider. The ray uses
			// Input.mousePosition, while node picking used Event.current.mousePosition.
			if(Physics.Raycast(ray,out hit))
			{
				Vector3 newPos = hit.point;
								
				// The node keeps its depth, so dragging never changes the value set by
				// changeDepth.
				newPos.y = gamecontrollerScript.currentLevel.pathTypes[draggedNode.pathIndex].nodeList3[draggedNode.nodeIndex].y;
				
				newPos.z =  newPos.z - gamecontrollerScript.trailCentre.z;
				
				// Rounds to the nearest 1/snapValue. With snapValue 5, x = 0.37 gives floor(1.85 +
				// 0.5) = 2, so x becomes 0.4.
				newPos.x = Mathf.Floor(newPos.x * snapValue  + 0.5f) / snapValue;
				newPos.z = Mathf.Floor(newPos.z * snapValue  + 0.5f) / snapValue;
				
				gamecontrollerScript.currentLevel.pathTypes[draggedNode.pathIndex].nodeList3[draggedNode.nodeIndex] = newPos;	
			}
		}
		
		// Any mouse up ends the drag and rebuilds the level, even when no node was picked.
		if (Event.current.type == EventType.mouseUp)
		{
			dragging = false;

			gamecontrollerScript.currentLevel.rebuildLevelData();
			gamecontrollerScript.setStartAndEndIcons();
		}	
	}
}
