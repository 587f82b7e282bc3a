/*
 * Up and down arrows add torque around the local x axis of the Rigidbody, and the resulting spin
 * is passed to a shader property used for a motion-blur effect.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    public float acceleration;
    public Renderer motionVectorRenderer;

    Rigidbody m_Rigidbody;

    static class Uniforms
    {
        /// <summary>
        /// The property ID is looked up once instead of by string every frame.
        /// </summary>
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raising the limit to 100 lets the wheel spin faster than the physics default allows.
        m_Rigidbody.maxAngularVelocity = 100f;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0f, 0f), ForceMode.Acceleration);
        else if (Input.GetKey(KeyCode.DownArrow))
            m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0f, 0f), ForceMode.Acceleration);

        // Feed the shader some intel so we can use it to fake motion blur on the wheels
        var ratio = -m_Rigidbody.angularVelocity.x / 100f;

        // An x angular velocity of -50 gives a ratio of 0.5, which is sent clamped to 0.25.
        if (motionVectorRenderer)
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(ratio, -0.25f, 0.25f));
    }
}
