/*
 * Plays one level of the game from start to finish with no player, using scripted key presses.
 * Scenes.Register first builds the prefabs and registers three scene builders. Main then loads the
 * world map and walks through the level button, the hangar and the level, calling Host.Run after
 * each step. It spawns the level's two formations directly and feeds arrow keys through Host.Keys
 * one second at a time. At the end it reads the results from the objects left in the scene.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does the engine's part: loads the scenes, runs the frame loop, plays the level's animation
/// events and presses the buttons a player would, then prints what the game did.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes scenes = Scenes.Register();
        SceneManager.LoadScene(Scenes.WorldScene);
        Host.Run(0.1f);

        // World map: the level button selects World1_1 and opens the hangar.
        GameObject button = GameObject.Find("ButtonWorld1_1");
        // The chosen level goes into DataGame before the hangar scene is loaded. This means
        // CharacterSelection can read it when Started is called.
        button.GetComponent<LevelSelection>().SelectLevel("World1_1");
        button.GetComponent<LoadTargetScreenButton>().loadSceneStringNoLoading("ShipSelection");
        Host.Run(0.1f);

        var hangar = UnityEngine.Object.FindObjectOfType<CharacterSelection>();
        // After one ToggleRight, the hangar shows the second carousel entry. Its stats are what
        // the next line prints.
        hangar.ToggleRight();
        Console.WriteLine("Ship shown: " + hangar.NameShip + " (blaster " + hangar.DictStats["BlasterLvl"] + ", life " + hangar.DictStats["LiveLvl"] + ")");
        hangar.Started();
        Host.Run(0.1f);
        Console.WriteLine("Level: " + SceneManager.GetActiveScene().name + ", ship " + DataGame.instance.SelectShip);

        // The level's animation starts the waves; the player steers with the arrow keys.
        scenes.Wave1.Spawn(1);
        scenes.WaveBoss.Spawn(12);
        var finish = GameObject.Find("Canvas").transform.Find("Finish").gameObject;
        var gameOver = GameObject.Find("Canvas").transform.Find("GameOver").gameObject;
        // Each entry is held for one second. KeyCode.None means no arrow is pressed that second.
        KeyCode[] moves = { KeyCode.None, KeyCode.LeftArrow, KeyCode.None, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.None, KeyCode.LeftArrow };
        // The loop runs for at most 40 seconds and stops as soon as ControlGame shows either end
        // panel. For example, at second 8 the key is moves[8 % 7] = moves[1], which is LeftArrow.
        for (int second = 0; second < 40 && !finish.activeSelf && !gameOver.activeSelf; second++)
        {
            // Clearing first means only one key is held during each second.
            Host.Keys.Clear();
            Host.Keys.Add(moves[second % moves.Length]);
            Host.Run(1);
        }

        var hud = UnityEngine.Object.FindObjectOfType<Interface>();
        // Enemies are collected from every descendant of PoolManager. The total therefore counts
        // every instance found there, including ones that were killed and deactivated.
        var enemies = Descendants(GameObject.Find("PoolManager").transform).Select(t => t.GetComponent<EnemyLive>()).Where(e => e != null).ToArray();
        int shots = GameObject.Find("Sounds/SoundBlaster").GetComponent<AudioSource>().playCount;
        var player = GameObject.FindGameObjectWithTag("Player");
        Console.WriteLine("Blaster volleys fired: " + shots);
        Console.WriteLine("Enemies killed: " + enemies.Count(e => e.live <= 0) + " of " + enemies.Length);
        Console.WriteLine("Score: " + hud.scoreText.text + ", coins: " + hud.coinsText.text);
        // A missing Player-tagged object is printed as zero life left.
        Console.WriteLine("Life left: " + (player != null ? player.GetComponent<PlayerLive>().live.ToString() : "0"));
        Console.WriteLine(finish.activeSelf ? "Level finished, coins saved: " + DataGame.instance.CoinsPlayer : gameOver.activeSelf ? "Game over" : "Still flying");
    }

    /// <summary>
    /// Walks depth-first and yields each transform before its own children, never the parent
    /// itself. For example, A with children B (which has child C) and D yields B, C, D.
    /// </summary>
    static System.Collections.Generic.IEnumerable<Transform> Descendants(Transform parent)
    {
        foreach (Transform child in parent)
        {
            yield return child;
            foreach (Transform below in Descendants(child))
            {
                yield return below;
            }
        }
    }
}
