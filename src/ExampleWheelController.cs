/*
 * Spins a rigidbody wheel around its local x axis with the up and down arrow keys and feeds its
 * spin rate to a material as a clamped motion-blur amount.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    // User parameters
    public float acceleration;

    public Renderer motionVectorRenderer;

    // Cached components
    Rigidbody m_Rigidbody;

    static class Uniforms
    {
        /// <summary>
        /// The property id is looked up once and reused each frame instead of passing the name
        /// string.
        /// </summary>
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }
    
    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raises the spin cap so the wheel can reach 100 rad/s.
        m_Rigidbody.maxAngularVelocity = 100f;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            // ForceMode.Acceleration ignores mass; up spins negative around x and down positive.
            m_Rigidbody
                .AddRelativeTorque(new Vector3(-1f * acceleration, 0f, 0f), ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody
                .AddRelativeTorque(new Vector3(1f * acceleration, 0f, 0f), ForceMode.Acceleration);
        }

        // Motion blur
        var amount = -m_Rigidbody.angularVelocity.x / 100f;

        // Example: angular velocity x of -40 gives 0.4, clamped to 0.25; -10 gives 0.1.
        if (motionVectorRenderer)
        {
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount,
                Mathf.Clamp(amount, -0.25f, 0.25f));
        }
    }
}
