/// <summary>
/// Groups colors for the board, trail, letters, bubbles, bonus items and HUD text into one
/// serializable object, so Unity can show and save a whole palette as a single field.
/// </summary>
[System.Serializable]
public class ColorSetStruct
{
    /// <summary>
    /// These initializers only set defaults for new instances; values saved through the Inspector
    /// replace them.
    /// </summary>
    public UnityEngine.Color boardColor = UnityEngine.Color.white;
    public UnityEngine.Color trailColor = UnityEngine.Color.white;
    public UnityEngine.Color lettersColor = UnityEngine.Color.black;
    public UnityEngine.Color BubbleBackColor = UnityEngine.Color.white;
    public UnityEngine.Color bonusBackColor = UnityEngine.Color.white;
    public UnityEngine.Color bonusBubbleColor = UnityEngine.Color.yellow;
    public UnityEngine.Color hudFrameColor = UnityEngine.Color.white;
    public UnityEngine.Color scoreTextColor = UnityEngine.Color.white;
    public UnityEngine.Color wordTextColor = UnityEngine.Color.white;
    public UnityEngine.Color wordValueTextColor = UnityEngine.Color.white;
    public UnityEngine.Color bonusWordTextColor = UnityEngine.Color.white;
}
