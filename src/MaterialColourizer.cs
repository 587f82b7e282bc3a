/*
 * Keeps _TopColor on every material of the renderer following GameManager.ChunkColour. Start sets
 * it at once, and Update blends toward it over about Duration seconds while keeping the current
 * alpha.
 */
using UnityEngine;

public class MaterialColourizer : MonoBehaviour
{
    private GameManager gameManager;

    public float Duration = 5.0f;
    private float t;

    private const string COLOR_PARAM = "_TopColor";

    // Use this for initialization
    void Start()
    {
        gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
        foreach (Material m in GetComponent<Renderer>().materials)
            m.SetColor(COLOR_PARAM, gameManager.ChunkColour);
    }

    // Update is called once per frame
    void Update()
    {
        // Only the rgb follows the chunk colour, since alpha is read back from the material.
        Color newColor = new Color(gameManager.ChunkColour.r,
                                    gameManager.ChunkColour.g,
                                    gameManager.ChunkColour.b,
                                    GetComponent<Renderer>().material.GetColor(COLOR_PARAM).a);

        // Only the first material is compared, and once it matches t resets, so the next colour
        // change starts slowly.
        if (GetComponent<Renderer>().material.GetColor(COLOR_PARAM) != newColor)
        {
            foreach (Material m in GetComponent<Renderer>().materials)
                m.SetColor(COLOR_PARAM, Color.Lerp(GetComponent<Renderer>().material.GetColor(COLOR_PARAM), newColor, t));
        }
        else
            t = 0;

        // t grows by 1/Duration per second, so with Duration 5 it reaches 1 after 5 seconds.
        if (t < 1)
            t += Time.deltaTime / Duration;
    }
}
