/*
 * Holds each level's settings and its array of PathClass paths, and passes build and animation
 * calls on to every path. Building runs createCurve and then createTrailMesh on each path, because
 * the mesh is made from the curve points. Levels deserialises the whole LevelClass array from an
 * XML text asset. It can also write the array back to the project file after saving a numbered
 * backup copy, clearing the calculated geometry before writing and rebuilding it afterwards.
 */
using UnityEngine;

using System.Xml.Serialization;
using System.IO;
public class LevelClass
{
    
    /// <summary>
    /// These are public fields so that XmlSerializer reads and writes them.
    /// </summary>
    public PathClass[] pathTypes;
    public string levelName;     // for overlays
    public string bonusWord = string.Empty;
    public float pathResolution; // for length
    public int targetScore = 10000;    // for dish out reward
    public float collectTarget;  // for completion
    public float speed;          // for speed
    public float patternFill;    // for tokens per target
    public float activeBonuses;  // for bonus index
    public float lineWidth = 0.02f;
    public bool isBonusLevel;
    public Vector2 min;
    public Vector2 max;
    public Vector2 dimensions;
    public Vector2 centre;
    public bool levelBuilt;
    public int versionNumber;
    
    /// <summary>
    /// XmlSerializer needs this parameterless constructor, so deserialised levels keep whatever min
    /// and max the XML holds.
    /// </summary>
    public  LevelClass()
    {
    }

    public LevelClass(PathClass[] pathTypes, string levelName,
                        float pathResolution, float collectTarget, float speed,
                        bool isBonusLevel, float lineWidth)
    {
        this.pathTypes = pathTypes;
        this.levelName = levelName;
        this.pathResolution = pathResolution;
        this.collectTarget = collectTarget;
        this.speed = speed;
        this.isBonusLevel = isBonusLevel;

        // min starts at +infinity and max at -infinity, so any finite point compared against them
        // becomes the new bound.
        min.x = Mathf.Infinity;
        min.y = Mathf.Infinity;
        max.x = -Mathf.Infinity;
        max.y = -Mathf.Infinity;

        levelBuilt = false;
        this.lineWidth = lineWidth;
    }

    /// <summary>
    /// Rebuilds whether or not levelBuilt is set. createCurve must come first, because
    /// createTrailMesh reads the curve points it produces.
    /// </summary>
    public void rebuildLevelData()
    {
        foreach (PathClass path in pathTypes)
        {
            path.createCurve();
            path.createTrailMesh(lineWidth);
        }
    }

    public void buildLevelData(float lineWidth)
    {   // fills in calculated data such as curveNodes and mesh
        this.lineWidth = lineWidth;
        // Once a level is built, later calls only update lineWidth. Changing the geometry needs
        // rebuildLevelData.
        if (!levelBuilt)
        {
            levelBuilt = true;
            foreach (PathClass path in pathTypes)
            {
                path.createCurve();
                path.createTrailMesh(lineWidth);
            }
        }
    }
    /// <summary>
    /// Each path needs its tangents and trail mesh from an earlier build; otherwise the arrays it
    /// reads are null.
    /// </summary>
    public void animatePoints(float lineWidth, float time, float warp, float warpSpeed)
    { // call animateOuterPoints in pathType

        this.lineWidth = lineWidth;
        foreach (PathClass path in pathTypes)
        {
            path.animateOuterPoints(lineWidth, time, warp, warpSpeed);
        }
    }

    /// <summary>
    /// Unlike animatePoints, this recomputes every path's tangents as well as its outline.
    /// </summary>
    public void createInnerOuterPoints(float lineWidth, float time, float warp, float warpSpeed)
    {   // must be break animation    
        this.lineWidth = lineWidth;
        foreach (PathClass path in pathTypes)
        {
            path.createInnerOuterPoints(lineWidth, time, warp, warpSpeed);
        }
    }
}

public class Levels
{   // used to load XML

    public LevelClass[] levelList;
    public int[] levelOrder = new int[] {0, 1, 2, 3, 13, 4, 5, 6, 7, 8, 9, 11, 10, 12, 14, 15, 16, 17, 18, 19};

    public Levels(TextAsset levelDataFile)
    {
        string XML = levelDataFile.text;
        StringReader stream = new StringReader(XML);
        XmlSerializer serializer = new XmlSerializer(typeof(LevelClass[]));
        levelList = serializer.Deserialize(stream) as LevelClass[];

        foreach (LevelClass lev in levelList)
        {
            // Reset so that the first buildLevelData call on a loaded level creates its curves and
            // meshes.
            lev.levelBuilt = false;
        }
    }

    public void WriteToFile()
    {
        // The version is stored only on the first level and is raised before the backup name is
        // formed, so version 4 becomes 5 and the backup is named levelData5.txt.
        levelList[0].versionNumber++;

        string filePath;
        filePath = "Assets\\Resources\\levels\\levelData.txt";
        string backUpPath = "c:\\burble_level_backups\\" + "levelData" + levelList[0].versionNumber + ".txt";

        // File.Copy throws if the target exists, so any backup with the same name is deleted
        // first.
        File.Delete(backUpPath);
        System.IO.File.Copy(filePath, backUpPath);

        File.Delete(filePath);
        foreach (LevelClass lev in levelList) {
            lev.levelBuilt = false;
            foreach (PathClass path in lev.pathTypes)
            {
                // Null fields are left out of the XML, so the file keeps only the nodes and
                // settings, not the derived points or meshes.
                path.curvePointsCentre3 = null;
                path.curvePointsOuter3 = null;
                path.trailMesh = null;
            }
        }

        XmlSerializer serializer = new XmlSerializer(typeof(LevelClass[]));
        // FileMode.Create makes a new file at the path deleted above.
        FileStream stream = new FileStream(filePath, FileMode.Create);
        serializer.Serialize(stream, levelList);
        stream.Close();    // close stream to prevent data loss

        foreach (LevelClass lev in levelList) {
            lev.levelBuilt = false;
            // Restores the points and meshes that were cleared before serialising.
            lev.rebuildLevelData();          // prevent player exception chasing a null node list
        } 
    }
}
