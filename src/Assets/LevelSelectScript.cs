using UnityEngine;

public class LevelSelectScript : MonoBehaviour
{
	public GameObject gameManager;
	public GUIStyle levelScoreStyle;
	public GUIStyle levelButtonStyle;
	public GUIStyle bonusButtonStyle;
	public GUIStyle extraButtonStyle;
	public GUIStyle gameModeStyle;

	Gamecontroller gamecontrollerScript;

	// Use this for initialization
	void Start ()
	{
		gamecontrollerScript = gameManager.GetComponent<Gamecontroller>();
	}

	public void purchaseLevelSetMenu()
	{
		if (gamecontrollerScript.AmazonVersion && !gamecontrollerScript.deluxeVersion)
		{
			gamecontrollerScript.menuMode = MenuMode.Amazon_Sell_up;
		}
		else
		{
			gamecontrollerScript.menuMode = MenuMode.purchaseLevelScreen;
		}
	}
}
