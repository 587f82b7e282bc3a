using UnityEngine;

/// <summary>
/// A track piece that spawns at most one successor and removes itself once far behind the player.
/// </summary>
[RequireComponent(typeof(MaterialColourizer))] // Chunks have new colours when they are created
[RequireComponent(typeof(MeshCollider))]       // So we can find the walls for line of sight transparency
public class Chunk : MonoBehaviour
{
    [SerializeField]
    private GameObject spawner;
    public bool FirstChunk;
    public bool FacesLeft;
    private bool spawned;

    private GameManager gameManager;

    private Vector3 endPosition;
    private Vector3 startPosition;
    private bool endPointSet;

    private Transform playerTransform;

    void Start()
    {
        // Find the game manager to spawn the chunks and get the chunk colour.
        gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
        playerTransform = GameObject.Find("Player").transform;
    }

    void Update()
    {
        // Distance is measured at the chunk's own height, so vertical separation is ignored. The
        // chunk is destroyed only when it is behind the player on z, more than 250 units away, and
        // not the SafeChunk, so the respawn ground survives.
        float distance = Vector3.Distance(transform.position, new Vector3(playerTransform.position.x, 
                                                                          transform.position.y, 
                                                                          playerTransform.position.z));

        /* Destroy the previous chunk if it's 250 distance away */
        if (transform.position.z < playerTransform.position.z && distance > 250 &&
            gameManager.SafeChunk != gameObject)
            Destroy(gameObject);
    }

    // We make the chunk move across so the player moves along in a platform-like fashion.
    // Old technique was moving the player along a path, but fast moving left to right resulted in some strange visual illusions that couldn't be controlled.
    // Read chunk trigger for further details on how this is triggered.
    public void SetEndPosition(Vector3 pos)
    {
        endPointSet = true;

        startPosition = transform.position;
        endPosition = pos;
    }

    public GameObject NextChunk()
    {
        // Each chunk spawns at most one successor. Later calls return null.
        if (spawned)
            return null;

        bool left = Random.Range(0, 2) == 0 ? true : false;
        return SpawnNextChunk(left);
    }

    private GameObject SpawnNextChunk(bool left)
    {
        if (spawned)
            return null;

        // Get our spawn point to place chunks in
        Vector3 spawnPos = Vector3.zero;
        spawnPos = spawner.transform.position;

        // Choose any of the chunk prefabs, which is between 1 and the max number of chunks reached (minus by one to get local array index)
        GameObject newChunkPrefab = GetNextPrefab(left);

        // Spawn the prefab at the specified position and offset it forward.
        GameObject newChunk = Instantiate(newChunkPrefab, spawnPos, newChunkPrefab.transform.rotation);
        newChunk.transform.position = new Vector3(newChunk.transform.position.x, newChunk.transform.position.y, newChunk.transform.position.z);

        // If we went left/right when spawning instead of up, reflect the piece in that direction
        float direction = left ? -1 : 1;
        // A chunk that is already mirrored (negative x scale) flips the direction, so the side is
        // judged relative to this piece rather than the world.
        if (transform.localScale.x < 0)
            direction *= -1;

        // A negative x scale mirrors the whole prefab, colliders included.
        newChunk.transform.localScale = new Vector3(newChunk.transform.localScale.x * direction, 
                                                    newChunk.transform.localScale.y, 
                                                    newChunk.transform.localScale.z);

        newChunk.GetComponent<Chunk>().FacesLeft = left;
        spawned = true;

        return newChunk;
    }

    private GameObject GetNextPrefab(bool left)
    {
        // NextChunk can run before Start has set the manager, so the lookup is repeated here.
        if (gameManager == null)
            gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();

        // The int Range excludes its max, giving 1..NumChunks. Resources/Chunks must contain
        // Chunk_1 through Chunk_N, or the load returns null.
        int chunk = Random.Range(1, gameManager.NumChunks + 1);
        GameObject newChunk = Resources.Load("Chunks/Chunk_" + chunk) as GameObject;

        // The random prefab is still loaded, then replaced by TestChunk.
        if (gameManager.TestChunk != null) // If in the inspector we give a chunk, spawn that instead for testing purposes
            newChunk = gameManager.TestChunk;

        return newChunk;
    }
}
