/*
 * Acts once per instance when the pig passes this marker: it asks the GameManager for the next
 * level, deletes the last one and records the marker position.
 */
using UnityEngine;

public class LevelChanger : MonoBehaviour
{
    GameManager gameManager;
    MainCharacter mainCharacter;
    bool didCollide;

    void Start()
    {
        gameManager = (GameManager)GameObject.Find("ManagerObject").GetComponent(typeof(GameManager));
        mainCharacter = (MainCharacter)GameObject.Find("pig").GetComponent(typeof(MainCharacter));
    }


    void FixedUpdate()
    {
        // The threshold sits one local-scale width before the marker: at x 100 with scale 10 it
        // fires once the pig is past 90.
        if (mainCharacter.transform.position.x > transform.position.x - transform.localScale.x && !didCollide)
        {
            didCollide = true;
            gameManager.createNextLevel();
            gameManager.deleteLastLevel();
            gameManager.levelManager.lastLevelChangedPosition = transform.position;
        }
    }
}
