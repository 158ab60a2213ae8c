using UnityEngine;

/// <summary>
/// Level controller: spawns the ship chosen in the selection scene and shows the game-over or
/// finish panel at the end of the level.
/// </summary>
public class ControlGame : MonoBehaviour
{
    public static ControlGame instance;

    public GameObject gameOverPanel;
    public GameObject finishPanel;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // SelectShip holds the name the ship registered under in ShipsList (see ModelShip).
        Instantiate(DataGame.instance.ShipsList[DataGame.instance.SelectShip], transform.position, transform.rotation);
    }

    public void GameOver()
    {
        gameOverPanel.SetActive(true);
    }

    /// <summary>
    /// Only the coins are kept; the level's score is shown but not saved.
    /// </summary>
    public void FinishGame()
    {
        finishPanel.SetActive(true);
        Interface menuInterface = FindObjectOfType<Interface>();
        DataGame.instance.CoinsPlayer += menuInterface.coins;
        DataGame.instance.SaveGame();
    }
}
