using UnityEngine;

public class ModelShip : MonoBehaviour
{
    public GameObject ShipPrefab;

    public string nameShip;

    // Start is called before the first frame update
    void Start()
    {
        // Registers under the GameObject's name, not nameShip; a second object with the same name
        // makes Dictionary.Add throw.
        DataGame.instance.ShipsList.Add(name, ShipPrefab);
    }
}
