/*
 * A pickup that heals the touching player by one, plays the shared chip sound, shows a pooled "+1
 * Heal" text at its position and then hides its parent pickup.
 */
using UnityEngine;

public class ChipHeal : MonoBehaviour
{
    public GameObject TextScore;
    AudioSource soundPowerUp;
    // Start is called before the first frame update
    void Start()
    {
        // Found once by hierarchy path, so the scene needs a Sounds object with a SoundChip child.
        soundPowerUp = GameObject.Find("Sounds/SoundChip").GetComponent<AudioSource>();
    }

    void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Player")) {
            soundPowerUp.Play();
            other.GetComponent<PlayerLive>().TakeHeal(1);
            var scoreInstance = PoolManager.instance.ReuseObject(TextScore, transform.position, TextScore.transform.rotation);
            // Pooled texts are set to 0.8 scale on every reuse.
            scoreInstance.gameObject.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
            scoreInstance.gameObject.GetComponent<TextInterface>().LaunchText("+1 Heal");
            // The parent is deactivated, so the whole pickup disappears, not just this collider's
            // object.
            this.transform.parent.gameObject.SetActive(false);
        }
    }
}
