/*
 * Keeps the camera at Offset from the player. Each physics step it sets depth at once and eases x
 * and y toward the target separately, each at its own lerp speed. GoToOffset jumps straight to the
 * target and is used in Start, so the camera does not sweep in from where it was placed.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    [SerializeField]
    private float lerpSpeedHorizontal = 5.0f;
    [SerializeField]
    private float lerpSpeedVertical = 5.0f;
    public Transform Player;

    public Vector3 Offset;

    private PlayerController playerController;

    void Start()
    {
        playerController = Player.gameObject.GetComponent<PlayerController>();
        GoToOffset();
    }

    void FixedUpdate()
    {
        Vector3 target = Player.position + Offset;

        // Depth is copied directly, so the camera never lags in z.
        transform.position = new Vector3(transform.position.x,
                                         transform.position.y,
                                         target.z);


        //Horizontal
        Vector3 desiredHorizontalPosition = new Vector3(target.x,
                                        transform.position.y,
                                        transform.position.z);

        // In FixedUpdate, deltaTime is the fixed step: at 0.02 with speed 5 the factor is 0.1, so
        // each step covers 10% of the remaining horizontal gap.
        transform.position = Vector3.Lerp(transform.position, desiredHorizontalPosition, Time.deltaTime * lerpSpeedHorizontal);

        Vector3 desiredVertPosition = new Vector3(transform.position.x,
                                        target.y,
                                        transform.position.z);

        transform.position = Vector3.Lerp(transform.position, desiredVertPosition, Time.deltaTime * lerpSpeedVertical);
    }

    public void GoToOffset()
    {
        Vector3 target = Player.position + Offset;
        transform.position = target;
    }
}
