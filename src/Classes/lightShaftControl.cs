/*
 * Instantiates numberShafts copies of lightShaftPrefab as children of this object when
 * createLightShafts is called; nothing runs per frame.
 */
using UnityEngine;

public class lightShaftControl : MonoBehaviour
{
    public GameObject lightShaftPrefab;
    public int numberShafts;


    public lightShaftControl()
    {


    }
    public void createLightShafts()
    {
        for (int i = 0; i < numberShafts; i++)
        {
            GameObject lightShaft = Instantiate(lightShaftPrefab) as GameObject;
            lightShaft.transform.parent = transform;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
