/*
 * Assigns the chosen texture to the renderer's material and sets its tiling from the object's
 * world scale.
 */
using UnityEngine;

public class AutoTileTexture : MonoBehaviour
{
    public Texture Texture;
    public float ScaleToTilesWall = 1.0f;

    void Start()
    {
        GetComponent<Renderer>().material.mainTexture = Texture;
        // With a world scale of 4 by 2 and a factor of 1, the texture repeats 4 times across and 2
        // times up, so bigger surfaces tile more.
        GetComponent<Renderer>().material.mainTextureScale = new Vector2(transform.lossyScale.x * ScaleToTilesWall,
                                                                         transform.lossyScale.y * ScaleToTilesWall);
    }

    void Update()
    {

    }
}
