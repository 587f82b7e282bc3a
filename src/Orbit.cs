/*
 * Orbits the camera around the Player and always looks at it. Each frame the stored offset is
 * rotated about world up by mouse X or the horizontal axis, chosen by the ControlMethod
 * preference, at a rate set by the Sensitivity preference. During the intro the camera is pushed
 * back in z by introOffset, which eases to zero. Nothing moves while the player is dead or the
 * game is paused.
 */
using UnityEngine;

public class Orbit : MonoBehaviour
{
    private Transform target;

    private Quaternion startRot;
    private Vector3 startPos;

    private Vector3 offset;
    private Vector3 startOffset;

    private PlayerController player;
    private GameManager gameManager;

    private float turnAmount;

    private float turnSpeed = 6.0f;
    private float panSpeed = 2.5f;

    private float minZoom = 2.0f;
    private float maxZoom = 15.0f;

    private float introOffset = -7.5f;

    void Start()
    {
        turnSpeed = GetSensitivity();

        player = GameObject.Find("Player").GetComponent<PlayerController>();
        gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();

        Cursor.visible = false;
        Screen.lockCursor = true;

        target = GameObject.Find("Player").transform;

        // The camera's starting world position becomes the offset added to the player's position.
        offset = transform.position;
        startOffset = offset;

        startRot = transform.rotation;
        startPos = transform.position;
    }

    void FixedUpdate()
    {
        // Starting at -7.5 and rising by 5 per second, the intro offset reaches zero after 1.5
        // seconds, and the clamp below stops any overshoot.
        if (introOffset < 0)
            introOffset += Time.deltaTime * 5;

        if (introOffset > 0)
            introOffset = 0;
    }

    void Update()
    {
        if (player.Dead || gameManager.Paused)
            return;

        turnAmount = GetTurnAmount();

        // A mouse X of 0.5 at sensitivity 3 rotates the offset by 1.5 degrees this frame.
        offset = Quaternion.AngleAxis(turnAmount * turnSpeed, Vector3.up) * offset;
        transform.position = target.position + offset + new Vector3(0f, 0f, introOffset);

        transform.LookAt(target.position);
    }

    float GetTurnAmount()
    {
        if (PlayerPrefs.GetInt("ControlMethod") == 0) // If the user wants mouse controls
            return Input.GetAxis("Mouse X");

        else // I suspect they dont wanna use mouse...
            return Input.GetAxis("Horizontal");
    }

    /// <summary>
    /// Restores the offset and transform captured in Start, and the next Update re-applies the
    /// orbit from there.
    /// </summary>
    public void Reset()
    {
        offset = startOffset;
        transform.rotation = startRot;
        transform.position = startPos;
    }

    float GetSensitivity()
    {
        // Any stored value that matches none of the listed members gets the middle rate of 3.
        switch ((Sensitivity)PlayerPrefs.GetInt("Sensitivity"))
        {
            case Sensitivity.VHIGH:
                return 5;
            case Sensitivity.HIGH:
                return 4;
            case Sensitivity.LOW:
                return 2;
            case Sensitivity.VLOW:
                return 1;
            default:
                return 3;
        }
    }
}
