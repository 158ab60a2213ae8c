/*
 * Handles a player touching a drone pickup: plays the power-up sound, raises dronLvl on the
 * player's Weapons and calls LauncherDron, then spawns pooled floating text and hides the pickup's
 * parent object.
 */
using UnityEngine;

public class UpgradeDron: MonoBehaviour
{
    public GameObject TextScore;

    private AudioSource soundPowerUp;

    public UpgradeDron()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        // Looked up once by hierarchy path; if no object sits at that path, this line throws.
        soundPowerUp = GameObject.Find("Sounds/SoundPowerUp").GetComponent<AudioSource>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            soundPowerUp.Play();

            other.GetComponent<Weapons>().dronLvl++;

            other.GetComponent<Weapons>().LauncherDron();
            
            PoolManager.ObjectInstance newObjeto;

            // Checked after the increment, so collecting at level 4 reaches 5 and shows the
            // overdrive label.
            if (other.GetComponent<Weapons>().dronLvl >= 5)
            {
                newObjeto = PoolManager.instance.ReuseObject(TextScore, transform.position, TextScore.transform.rotation);
            
                newObjeto.gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                newObjeto.gameObject.GetComponent<TextInterface>().LaunchText("Dron Overdrive");
            
                // Deactivating the parent removes the whole pickup, so it cannot trigger again.
                transform.parent.gameObject.SetActive(false);   
            }
            else
            {
                newObjeto = PoolManager.instance.ReuseObject(TextScore, transform.position, TextScore.transform.rotation);
            
                newObjeto.gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                newObjeto.gameObject.GetComponent<TextInterface>().LaunchText("Dron+");
            
                transform.parent.gameObject.SetActive(false);   
            }
        }
    }
}
