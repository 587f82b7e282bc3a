using UnityEngine;

// For some chunks, parts of the geometry becomes obscuring the player. This script is a mini fresnel effect that makes anything
// In between the player and camera transparent
public class ClearSight : MonoBehaviour
{
    public Transform target;

    // Update is called once per frame
    void Update()
    {
        RaycastHit[] hits;

        // The ray stops at the target, so nothing behind the player is hit.
        float distFromTarget = Vector3.Distance(transform.position, target.position);

        // Raycast from the camera to the target
        hits = Physics.RaycastAll(transform.position, (target.position - transform.position).normalized, distFromTarget);

        // Clear relevant wall pieces between the player and camera.
        foreach (RaycastHit h in hits)
        {
            // Only objects tagged "Chunk" are considered. The renderer is read from the collider
            // that was hit.
            if (h.transform.gameObject.tag == "Chunk")
            {
                Renderer r = h.collider.GetComponent<Renderer>();

                if (r == null)
                    continue; // hit object must not have a renderer, so skip raycast

                // Make relevant wall pices transparent.
                AutoTransparent t = r.GetComponent<AutoTransparent>();
                // BeTransparent is called on every frame the wall blocks the view.
                if (t != null)
                    t.BeTransparent();
            }
        }
    }
}
