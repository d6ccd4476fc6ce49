using UnityEngine;

/// <summary>
/// Moves the tiles left and moves any tile that has left the view to just behind the rightmost one,
/// so the ground never runs out.
/// </summary>
public class InfiniteTilemapScroller : MonoBehaviour
{
    public Transform[] tilemaps; // Three Tilemap GameObjects
    public float scrollSpeed = 5f; // Speed of movement
    public float tilemapWidth = 5.75f; // Adjust to your Tilemap size

    private Camera cam;

    void Start()
    {
        cam = Camera.main; // Ensure the camera is correctly assigned
    }

    void Update()
    {
        // Move all Tilemaps to the left
        foreach (Transform tilemap in tilemaps)
        {
            tilemap.position += Vector3.left * scrollSpeed * Time.deltaTime;
        }

        // Calculate left boundary
        float leftBoundary = cam.transform.position.x - cam.orthographicSize * cam.aspect;

        // Check if any Tilemap has moved off-screen
        for (int i = 0; i < tilemaps.Length; i++)
        {
            Transform currentTilemap = tilemaps[i];

            // A tile is recycled once its right edge, centre plus half the width, passes the left
            // edge of the view.
            if (currentTilemap.position.x + tilemapWidth / 2 < leftBoundary)
            {
                // Reposition it to the right side, after the furthest Tilemap
                Transform rightMostTilemap = GetRightMostTilemapExcluding(currentTilemap);
                // Example: with width 5.75 and the rightmost tile at x 10, the recycled tile goes
                // to x 15.75 with no gap.
                currentTilemap.position = new Vector3(rightMostTilemap.position.x + tilemapWidth, currentTilemap.position.y, currentTilemap.position.z);
            }
        }
    }

    /// <summary>
    /// Needs at least two tiles; with one, rightMost stays null and reading its position throws.
    /// </summary>
    Transform GetRightMostTilemapExcluding(Transform exclude)
    {
        Transform rightMost = null;

        // Find the first available Tilemap that is NOT the `exclude` object
        foreach (Transform tilemap in tilemaps)
        {
            if (tilemap != exclude)
            {
                rightMost = tilemap;
                break;
            }
        }

        // Now compare positions and find the farthest right Tilemap
        foreach (Transform tilemap in tilemaps)
        {
            if (tilemap != exclude && tilemap.position.x > rightMost.position.x)
            {
                rightMost = tilemap;
            }
        }

        return rightMost;
    }
}
