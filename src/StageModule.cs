using UnityEngine;

/// <summary>
/// A terrain module scrolling toward -z. When it leaves at BoundaryTerrain it places the next
/// module of its column; disabling the component stops the scrolling.
/// </summary>
public class StageModule : MonoBehaviour
{
    public float speed;

    /// <summary>
    /// Distance between two modules of the same column (twice the 26.728 row step of
    /// PoolObjects).
    /// </summary>
    const float moduleLength = 53.456f;

    Rigidbody moduleRigidbody;

    void Awake()
    {
        moduleRigidbody = GetComponent<Rigidbody>();
    }

    void OnEnable()
    {
        // Set at once so a module placed during a physics step moves with the others from the
        // next step.
        moduleRigidbody.velocity = Vector3.back * speed;
    }

    void FixedUpdate()
    {
        moduleRigidbody.velocity = Vector3.back * speed;
    }

    /// <summary>
    /// Places a random module n module lengths ahead of this one (3 for the centre column, 2 for
    /// the sides), with one of the first three flora prefabs of that module's level parented to it
    /// so it scrolls along.
    /// </summary>
    public void Generar(int n)
    {
        PoolObjects poolObjects = FindObjectOfType<PoolObjects>();

        int numberModule = Random.Range(0, poolObjects.modulesLevel.Length);
        GameObject modulePrefab = poolObjects.modulesLevel[numberModule];
        PoolManager.ObjectInstance module = PoolManager.instance.ReuseObject(modulePrefab, transform.position + new Vector3(0, 0, n * moduleLength), modulePrefab.transform.rotation);

        GameObject floraPrefab = FloraLevel(poolObjects, numberModule)[Random.Range(0, 3)];
        PoolManager.ObjectInstance flora = PoolManager.instance.ReuseObject(floraPrefab, module.gameObject.transform.position, module.gameObject.transform.rotation);
        flora.gameObject.transform.SetParent(module.gameObject.transform);
    }

    /// <summary>
    /// Places boss module i n module lengths ahead of this one, without flora.
    /// </summary>
    public void GenerarBossModule(int n, int i)
    {
        PoolObjects poolObjects = FindObjectOfType<PoolObjects>();

        GameObject modulePrefab = poolObjects.bossModules[i];
        PoolManager.instance.ReuseObject(modulePrefab, transform.position + new Vector3(0, 0, n * moduleLength), modulePrefab.transform.rotation);
    }

    /// <summary>
    /// Flora arrays are matched to modules by index, as PoolObjects lays them out.
    /// </summary>
    GameObject[] FloraLevel(PoolObjects poolObjects, int numberModule)
    {
        switch (numberModule)
        {
            case 0:
                return poolObjects.floraLevel0;
            case 1:
                return poolObjects.floraLevel1;
            case 2:
                return poolObjects.floraLevel2;
            case 3:
                return poolObjects.floraLevel3;
            default:
                return poolObjects.floraLevel4;
        }
    }
}
