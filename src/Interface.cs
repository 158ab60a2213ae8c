using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level HUD: score, coins picked up in this level, and the weapons in overdrive with the seconds
/// they have left.
/// </summary>
public class Interface : MonoBehaviour
{
    public int score;
    public int coins;

    public Text scoreText;
    public Text coinsText;
    public Text overdriveText;

    // Weapon name to the Time.time its overdrive ends.
    Dictionary<string, float> overdriveEnd = new Dictionary<string, float>();

    /// <summary>
    /// Weapons raises OnTakeOverdrive without a null check, so the HUD must be subscribed while a
    /// ship can reach overdrive.
    /// </summary>
    void OnEnable()
    {
        Weapons.OnTakeOverdrive += TakeOverdrive;
    }

    void OnDisable()
    {
        Weapons.OnTakeOverdrive -= TakeOverdrive;
    }

    void Start()
    {
        scoreText.text = score.ToString();
        coinsText.text = coins.ToString();
        overdriveText.text = "";
    }

    void Update()
    {
        if (overdriveEnd.Count > 0)
        {
            ShowOverdrive();
        }
    }

    public void Score(int points)
    {
        score += points;
        scoreText.text = score.ToString();
    }

    public void Coins(int amount)
    {
        coins += amount;
        coinsText.text = coins.ToString();
    }

    /// <summary>
    /// A new overdrive of the same weapon restarts its time, as Weapons restarts its countdown.
    /// </summary>
    void TakeOverdrive(float time, string weapon)
    {
        overdriveEnd[weapon] = Time.time + time;
        ShowOverdrive();
    }

    /// <summary>
    /// One line per weapon, e.g. "Rocket Overdrive 13"; weapons whose time is over are dropped,
    /// so the text is empty once none is left.
    /// </summary>
    void ShowOverdrive()
    {
        string lines = "";
        foreach (string weapon in new List<string>(overdriveEnd.Keys))
        {
            float timeLeft = overdriveEnd[weapon] - Time.time;
            if (timeLeft <= 0)
            {
                overdriveEnd.Remove(weapon);
                continue;
            }
            if (lines.Length > 0)
            {
                lines += "\n";
            }
            lines += char.ToUpper(weapon[0]) + weapon.Substring(1) + " Overdrive " + Mathf.CeilToInt(timeLeft);
        }
        overdriveText.text = lines;
    }
}
