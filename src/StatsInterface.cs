using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ship-selection panel showing the name and levels of the ship CharacterSelection shows.
/// </summary>
public class StatsInterface : MonoBehaviour
{
    public CharacterSelection characterSelection;

    public Text nameText;
    public Text blasterText;
    public Text rocketText;
    public Text beamText;
    public Text dronText;
    public Text magnetText;
    public Text liveText;

    /// <summary>
    /// CharacterSelection raises OnClicked from its Start with no null check, so this panel must
    /// be enabled in the scene by then.
    /// </summary>
    void OnEnable()
    {
        CharacterSelection.OnClicked += ShowStats;
    }

    void OnDisable()
    {
        CharacterSelection.OnClicked -= ShowStats;
    }

    void ShowStats()
    {
        nameText.text = characterSelection.NameShip;
        blasterText.text = characterSelection.DictStats["BlasterLvl"].ToString();
        rocketText.text = characterSelection.DictStats["RocketLvl"].ToString();
        beamText.text = characterSelection.DictStats["BeamLvl"].ToString();
        dronText.text = characterSelection.DictStats["DronLvl"].ToString();
        magnetText.text = characterSelection.DictStats["MagnetLvl"].ToString();
        liveText.text = characterSelection.DictStats["LiveLvl"].ToString();
    }
}
