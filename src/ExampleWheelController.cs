/*
 * Spins a rigidbody wheel about its local x axis with the up and down arrow keys, and passes its
 * clamped spin rate to a motion amount property on a separate renderer.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    public float acceleration;
    public Renderer motionVectorRenderer;

    Rigidbody m_Rigidbody;

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Rigidbody.maxAngularVelocity = 100f;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0, 0), ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0, 0), ForceMode.Acceleration);
        }

        // The 100f divisor is to get the per-frame distance traveled based on the
        // rigidbody's max velocity of 100
        float distance = -m_Rigidbody.angularVelocity.x / 100f;

        if (motionVectorRenderer)
        {
            // The clamp keeps the value within ±0.25, so an angular velocity of -60 gives 0.6 and
            // is sent as 0.25.
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(distance, -0.25f, 0.25f));
        }
    }

    static class Uniforms
    {
        /// <summary>
        /// Caching the property ID avoids a string lookup every frame.
        /// </summary>
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }
}
