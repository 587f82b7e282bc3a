using UnityEngine;

/// <summary>
/// On a chunk wall's renderer. While ClearSight calls BeTransparent every frame the wall stands
/// between camera and player, the alpha of _TopColor fades to see-through; once the calls stop it
/// fades back to opaque. Only the alpha changes, since MaterialColourizer drives the colour.
/// </summary>
public class AutoTransparent : MonoBehaviour
{
    public float TransparentAlpha = 0.3f;
    public float FadeSpeed = 5.0f;

    private const string COLOR_PARAM = "_TopColor";

    private bool transparent;

    public void BeTransparent()
    {
        transparent = true;
    }

    void Update()
    {
        float targetAlpha = transparent ? TransparentAlpha : 1f;

        foreach (Material m in GetComponent<Renderer>().materials)
        {
            Color c = m.GetColor(COLOR_PARAM);
            c.a = Mathf.Lerp(c.a, targetAlpha, Time.deltaTime * FadeSpeed);
            m.SetColor(COLOR_PARAM, c);
        }

        // Cleared each frame, so the wall turns opaque again as soon as ClearSight stops calling.
        transparent = false;
    }
}
