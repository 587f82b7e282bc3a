using UnityEngine;

// On the end of a chunk is a trigger which saves the player's safe spot and asks for the next chunk.
public class ChunkTrigger : MonoBehaviour
{
    private bool triggered;

    void OnTriggerEnter(Collider other)
    {
        // Fires once per trigger. The spawn spot must be the first child, and the trigger's parent
        // must be the chunk.
        if (other.tag == "Player" && !triggered)
        {
            // Save the player's haven.
            Transform spawnSpot = transform.GetChild(0);
            // Raised one unit so the player respawns above the floor.
            Vector3 pos = new Vector3(spawnSpot.position.x, spawnSpot.position.y + 1, spawnSpot.position.z);
            other.gameObject.GetComponent<PlayerController>().LastSafeSpot = pos;

            // Marking the parent as SafeChunk stops Chunk.Update from destroying it.
            GameObject.Find("Game Manager").GetComponent<GameManager>().SafeChunk = transform.parent.gameObject;

            Invoke("NextChunk", 0.1f);

            triggered = true;
        }
    }

    void NextChunk()
    {
        GameObject.Find("Game Manager").GetComponent<GameManager>().NextChunk();
    }
}
