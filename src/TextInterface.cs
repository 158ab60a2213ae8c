using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pooled floating text (score, coins, pick-up names) that hides itself after timeVisible seconds,
/// which frees it for the pool again.
/// </summary>
public class TextInterface : MonoBehaviour
{
    public float timeVisible = 1f;

    Text text;

    void Awake()
    {
        text = GetComponentInChildren<Text>();
    }

    public void LaunchText(string message)
    {
        text.text = message;
        // A reused text drops the hide still pending from its last launch.
        CancelInvoke("Hide");
        Invoke("Hide", timeVisible);
    }

    void Hide()
    {
        gameObject.SetActive(false);
    }
}
