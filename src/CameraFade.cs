/*
 * Draws a one-pixel texture stretched over the whole screen and fades its alpha toward a target
 * colour. FadeIn starts fully at FillColour and fades to transparent, while FadeOut starts
 * transparent and fades to FillColour. OnGUI moves the current colour by a per-second delta on
 * each call and snaps it to the target once the remaining alpha gap is smaller than one step.
 * Awake has to run first, because it creates the texture that SetScreenOverlayColor writes to.
 */
using UnityEngine;

public class CameraFade : MonoBehaviour
{
    public bool In = true;
    public float FadeInDuration = 2.0f;
    public float FadeOutDuration = 0.5f;

    private GUIStyle m_BackgroundStyle = new GUIStyle();

    private Color m_CurrentScreenOverlayColor = new Color(0f, 0f, 0f, 0f);
    private Color m_TargetScreenOverlayColor = new Color(0f, 0f, 0f, 0f);
    private Color m_DeltaColor = new Color(0f, 0f, 0f, 0f);

    public Color FillColour;

    private Texture2D m_FadeTexture;

    public bool MatchCameraColour;

    public int FadeOutWait;

    private int m_FadeGUIDepth = -1000;

    void Awake()
    {
        // The fade steps use the scaled Time.deltaTime, so a time scale of zero left over from
        // elsewhere would freeze the fade.
        Time.timeScale = 1.0f;

        m_CurrentScreenOverlayColor = new Color(0f, 0f, 0f, 0f);
        m_TargetScreenOverlayColor = new Color(0f, 0f, 0f, 0f);
        m_DeltaColor = new Color(0f, 0f, 0f, 0f);

        m_FadeGUIDepth = -1000;

        m_FadeTexture = new Texture2D(1, 1);
        m_BackgroundStyle.normal.background = m_FadeTexture;
        SetScreenOverlayColor(m_CurrentScreenOverlayColor);
    }

    void Start()
    {
        if (MatchCameraColour)
            FillColour = Camera.main.backgroundColor;

        // When not fading in, FadeOut runs after FadeOutWait seconds through Invoke.
        if (In)
            FadeIn();

        else
            Invoke("FadeOut", FadeOutWait);
    }

    public void FadeIn()
    {
        SetScreenOverlayColor(FillColour);
        StartFade(new Color(FillColour.r, FillColour.g, FillColour.b, 0.0f), FadeInDuration);
    }

    public void FadeOut()
    {
        SetScreenOverlayColor(new Color(FillColour.r, FillColour.g, FillColour.b, 0.0f));
        StartFade(FillColour, FadeOutDuration);
    }

    void OnGUI()
    {
        if (m_CurrentScreenOverlayColor != m_TargetScreenOverlayColor)
        {
            // If FadeInDuration is 2 and alpha starts at 1, the delta is -0.5 per second; with a
            // deltaTime of 0.02 the step is 0.01, so a gap below 0.01 snaps to the target and
            // clears the delta.
            if (Mathf.Abs(m_CurrentScreenOverlayColor.a - m_TargetScreenOverlayColor.a)
                < Mathf.Abs(m_DeltaColor.a) * Time.deltaTime)
            {
                m_CurrentScreenOverlayColor = m_TargetScreenOverlayColor;
                SetScreenOverlayColor(m_CurrentScreenOverlayColor);
                m_DeltaColor = new Color(0f, 0f, 0f, 0f);
            }
            else
            {
                SetScreenOverlayColor(m_CurrentScreenOverlayColor + m_DeltaColor * Time.deltaTime);
            }
        }

        if (m_CurrentScreenOverlayColor.a > 0f)
        {
            // A lower GUI depth draws over OnGUI output at higher depths. The rect starts 10
            // pixels beyond the top-left corner.
            GUI.depth = m_FadeGUIDepth;
            GUI.Label(new Rect(-10, -10, Screen.width + 10, Screen.height + 10),
            m_FadeTexture, m_BackgroundStyle);
        }
    }

    public void SetScreenOverlayColor(Color newScreenOverlayColor)
    {
        m_CurrentScreenOverlayColor = newScreenOverlayColor;
        m_FadeTexture.SetPixel(0, 0, m_CurrentScreenOverlayColor);
        // Apply uploads the changed pixel, and without it the drawn colour would not change.
        m_FadeTexture.Apply();
    }

    public void StartFade(Color newScreenOverlayColor, float fadeDuration)
    {
        // A zero or negative duration sets the colour at once and avoids dividing by zero.
        if (fadeDuration <= 0.0f)
        {
            SetScreenOverlayColor(newScreenOverlayColor);
        }
        else
        {
            m_TargetScreenOverlayColor = newScreenOverlayColor;
            // The delta is measured from the current colour, which is why FadeIn and FadeOut set
            // the start colour before calling this.
            m_DeltaColor =
                (m_TargetScreenOverlayColor - m_CurrentScreenOverlayColor) / fadeDuration;
        }
    }
}
