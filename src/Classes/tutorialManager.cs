/*
 * Keeps at most one tutorial object active. showTutorial hides every entry and then activates the
 * chosen index; a negative index leaves all of them hidden.
 */
using UnityEngine;

public class tutorialManager : MonoBehaviour
{
    public GameObject[] tutorials;
    /// <summary>
    /// Holds the last index passed to showTutorial, including negative ones.
    /// </summary>
    int activeTutorial;

    public tutorialManager()
    {


    }

    void Start()
    {
        hideAllTutorials();

    }

    public void hideAllTutorials()
    {
        foreach (GameObject tut in tutorials)
        { tut.active = false; }
    }

    public void showTutorial(int tutIndex)
    {
        hideAllTutorials();
        // An index past the end of tutorials throws after the others have already been hidden.
        if (tutIndex >= 0) {
            tutorials[tutIndex].active = true; }
        activeTutorial = tutIndex;
    }



    // Update is called once per frame
    void Update()
    {

    }
}
