/*
 * Applies a rocket pickup when an object tagged Player enters its trigger: the power-up sound
 * plays, rocketLvl on the player's Weapons rises by one, LauncherRocket is called, and a pooled
 * text label is placed at the pickup before its parent object is switched off.
 */
using UnityEngine;

public class UpgradeRocket: MonoBehaviour
{
    public GameObject TextScore;

    private AudioSource soundPowerUp;

    public UpgradeRocket()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        // The sound source comes from a fixed scene path; if nothing sits there, this lookup
        // throws.
        soundPowerUp = GameObject.Find("Sounds/SoundPowerUp").GetComponent<AudioSource>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            soundPowerUp.Play();

            other.GetComponent<Weapons>().rocketLvl++;

            other.GetComponent<Weapons>().LauncherRocket();
            
            PoolManager.ObjectInstance newObjeto;

            // Compared after the increment: level 5 or more shows the overdrive label, so going
            // from 4 to 5 already does.
            if (other.GetComponent<Weapons>().rocketLvl >= 5)
            {
                newObjeto = PoolManager.instance.ReuseObject(TextScore, transform.position, TextScore.transform.rotation);
            
                newObjeto.gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                newObjeto.gameObject.GetComponent<TextInterface>().LaunchText("Rocket Overdrive");
            
                transform.parent.gameObject.SetActive(false);
            }
            else
            {
                newObjeto = PoolManager.instance.ReuseObject(TextScore, transform.position, TextScore.transform.rotation);
            
                newObjeto.gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                newObjeto.gameObject.GetComponent<TextInterface>().LaunchText("Rocket+");
            
                transform.parent.gameObject.SetActive(false);
            }
        }
        
    }
}
