/*
 * Picks a random colour from PossibleColours at start and another every 30 seconds after a
 * 30-second delay. Update blends the skybox _GroundColor and the fog toward the current choice
 * over about Duration seconds.
 */
using UnityEngine;

public class SkyColourizer : MonoBehaviour
{
    public float Duration = 5.0f;
    private float t;

    public Color SkyColour = Color.red;
    public Color PreviousColour = Color.blue;

    public Color[] PossibleColours;

    private const string COLOR_PARAM = "_GroundColor";

    void Start()
    {
        // PossibleColours must not be empty, and the integer Random.Range never returns its upper
        // bound.
        SkyColour = PossibleColours[Random.Range(0, PossibleColours.Length)];
        SetColour(SkyColour);
        InvokeRepeating("NewColour", 30, 30);
    }

    // Update is called once per frame
    void Update()
    {
        // The three-argument constructor sets alpha to 1, so the target is always opaque.
        Color newColor = new Color(SkyColour.r,
                                   SkyColour.g,
                                   SkyColour.b);

        // After the colours match, t resets so the next blend starts slowly.
        if (RenderSettings.skybox.GetColor(COLOR_PARAM) != newColor)
        {
            SetColour(Color.Lerp(RenderSettings.skybox.GetColor(COLOR_PARAM), newColor, t));
        }
        else
            t = 0;

        if (t < 1)
            t += Time.deltaTime / Duration;
    }

    void NewColour()
    {
        PreviousColour = SkyColour;
        SkyColour = PossibleColours[Random.Range(0, PossibleColours.Length)];
    }

    void SetColour(Color c)
    {
        RenderSettings.skybox.SetColor(COLOR_PARAM, c);
        RenderSettings.fogColor = c;
    }
}
