/*
 * Links the base UI to the game, score and sound components found on the object named
 * ManagerObject, and builds two centred text styles from font19 and font15. Init must run after
 * Awake's LoadTextures has loaded those fonts, and it sets isInit when done.
 */
using UnityEngine;

public class BaseGameUI : BaseUI
{
    internal GameManager gameManager;
    internal ScoreManager scoreManager;
    internal SoundManager soundManager;
    internal GUIStyle textScore;
    internal GUIStyle textMessages;
    internal bool isInit;

    public virtual void Init()
    {
        gameManager = (GameManager)GameObject.Find("ManagerObject").GetComponent(typeof(GameManager));
        scoreManager = (ScoreManager)GameObject.Find("ManagerObject").GetComponent(typeof(ScoreManager));
        soundManager = (SoundManager)GameObject.Find("ManagerObject").GetComponent(typeof(SoundManager));

        textScore = Configuration.style_whiteCentered();
        textScore.font = font19;

        textMessages = Configuration.style_blackCentered();
        textMessages.font = font15;
        
        isInit = true;
    }

}
