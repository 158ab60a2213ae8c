/*
 * Animates the renderer's main texture each frame: the vertical offset scrolls with time, and the
 * tiling scale circles around 15.
 */
using UnityEngine;

public class OffsetWater : MonoBehaviour
{
    MeshRenderer rend;
    public float scrollSpeed = 0.1f;
    public float scrollSpeedScale = 0.3f;
    void Start()
    {
        rend = GetComponent<MeshRenderer>();
    }

    void Update()
    {
        float speedOffset = Time.time * scrollSpeed;
        rend.material.SetTextureOffset("_MainTex", new Vector2(1, -speedOffset));

        // With scrollSpeedScale 0.3, the scale is (15.3, 15) at time 0 and (15, 15.3) a quarter
        // turn later.
        float scaleTexture_x = Mathf.Cos(Time.time) * scrollSpeedScale + 15;
        float scaleTexture_y = Mathf.Sin(Time.time) * scrollSpeedScale + 15;
        rend.material.SetTextureScale("_MainTex", new Vector2(scaleTexture_x, scaleTexture_y));

    }
}
