/*
 * Pools the ground tiles of an endless grid and records which positions are occupied. Awake
 * publishes the pooler as the static current instance and places the starter tile at the origin.
 * Start derives the squared recycle distance, marks the origin as taken and creates inactive
 * copies: count random basic pieces, plus one copy of each uncommon and unique prefab.
 * GetStagePiece tries a unique piece first, then an uncommon one when its timer allows, and
 * otherwise the first inactive basic piece. Uncommon and unique pieces are moved into busyGos when
 * handed out, so each is used once per stage. DestroyStage destroys everything created here, then
 * the pooler itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class StagePooler : MonoBehaviour
{

    /// <summary>
    /// Set in Awake. StagePopulate reaches the pooler only through this field.
    /// </summary>
    public static StagePooler current;

    public GameObject starterPiece;
    private GameObject starteri;
    private int count = 64;
    private List<GameObject> stagePieces = new List<GameObject>();
    private List<GameObject> uncommonStagePieces = new List<GameObject>();
    private List<GameObject> specialPieces = new List<GameObject>();
    public GameObject[] variousPieces;
    public GameObject[] uncommonPieces;
    public GameObject[] uniquePieces;
    /// <summary>
    /// Holds world x and z positions, not grid indices, and is matched by exact equality.
    /// </summary>
    public List<Vector2> takenGridPoints;
    /// <summary>
    /// Each tile covers 200 world units per side, and gridSquares 5 gives a 5 by 5 block of tiles
    /// around a visited tile.
    /// </summary>
    private int gridSize = 200;
    private int gridSquares = 5; // Stagejen maara on gridSquares * gridSquares.

    /// <summary>
    /// Holds the uncommon and unique pieces that have been handed out. Only DestroyStage releases
    /// them.
    /// </summary>
    private List<GameObject> busyGos = new List<GameObject>();

    /// <summary>
    /// Holds a squared distance once Start has run, and the 100 here applies only before that.
    /// </summary>
    private float haivytysEtaisyys = 100f;
    private Vector2 latestTileLocation = Vector2.zero;
    /// <summary>
    /// The first uncommon piece comes no earlier than 45 s after level load, and each later one at
    /// least 9 s after the previous.
    /// </summary>
    private float nextUncommonAt = 45f;

    public int getGridSize()
    {
        return this.gridSize;
    }

    public void DestroyStage()
    {
        // Resets the latest visited tile to the origin.
        LatestTileVisited(0, 0);

        if (this.starteri != null)
        {
            Destroy(this.starteri);
        }

        for (int i = 0; i < this.stagePieces.Count; i++)
        {
            Destroy(this.stagePieces[i]);
        }

        this.stagePieces = new List<GameObject>();

        for (int i = 0; i < this.uncommonStagePieces.Count; i++)
        {
            Destroy(this.uncommonStagePieces[i]);
        }

        this.uncommonStagePieces = new List<GameObject>();

        for (int i = 0; i < this.specialPieces.Count; i++)
        {
            Destroy(this.specialPieces[i]);
        }

        this.specialPieces = new List<GameObject>();
        this.takenGridPoints = new List<Vector2>();

        for (int i = 0; i < this.busyGos.Count; i++)
        {
            Destroy(this.busyGos[i]);
        }

        this.busyGos = new List<GameObject>(); // Just wipe away.

        Destroy(this.gameObject);
    }

    /// <summary>
    /// Returns the value that Start already squared, for comparison with sqrMagnitude.
    /// </summary>
    public float haivytysEtaisyysPow()
    {
        return this.haivytysEtaisyys;
    }

    public int gridSplit()
    {
        // With 5 squares this gives 2, so neighbours run from -2 to 2 on each axis.
        return (this.gridSquares - 1) / 2;
    }

    public bool isTaken(Vector2 gridPoint)
    {
        return this.takenGridPoints.Contains(gridPoint);
    }

    public bool isBusy()
    {
        return this.busyGos.Count > 0;
    }

    public void AddGridPoint(Vector2 gridPoint)
    {
        if (!this.takenGridPoints.Contains(gridPoint))
        {
            this.takenGridPoints.Add(gridPoint);
        }
    }

    public void RemoveGridPoint(Vector2 gridPoint)
    {
        // The origin is never removed, so the starter tile's spot stays reserved.
        if (this.takenGridPoints.Contains(gridPoint) && gridPoint != Vector2.zero)
        {
            this.takenGridPoints.Remove(gridPoint);
        }
    }

    private void Awake()
    {
        current = this;
        this.starteri = Instantiate(this.starterPiece, Vector3.zero, Quaternion.identity);
        this.starteri.SetActive(true);
        this.starteri.name = "STARTER_GROUND_ZERO";
    }

    private void Start()
    {
        // Worked through: 2 × 200 × 1.6 is 640, and squaring gives 409600, so tiles more than 640
        // units from the latest visited tile get recycled.
        this.haivytysEtaisyys = gridSplit() * gridSize * 1.6f;
        this.haivytysEtaisyys *= this.haivytysEtaisyys;
        this.AddGridPoint(new Vector2(0f, 0f));

        this.StoreBasePieces();
        this.StoreUncommonPieces();
        this.StoreUniquePieces();
    }

    private void StoreBasePieces()
    {
        // Varmistetaan, etta vain tarvittavan maaran objekteja on kaytossa.
        if (this.stagePieces.Count >= this.count)
        {
            Debug.Log("<color=#FF00FFFF>StagePieces already stored. Cancelling...</color>");
            return;
        }

        this.stagePieces = new List<GameObject>();

        for (int i = 0; i < this.count; i++)
        {
            // Each of the 64 copies comes from a random prefab, so duplicates are possible.
            GameObject piece = Instantiate(this.variousPieces[UnityEngine.Random.Range(0, this.variousPieces.Length)]);
            piece.SetActive(false);
            this.stagePieces.Add(piece);
        }
    }

    private void StoreUncommonPieces()
    {
        this.uncommonStagePieces = new List<GameObject>();

        if (uncommonPieces != null && uncommonPieces.Length > 0)
        {
            // Shuffled once so the one-off pieces appear in random order.
            uncommonPieces = MyUtils.shuffledGameObjects(uncommonPieces);
            for (int i = 0; i < uncommonPieces.Length; i++)
            {
                GameObject piece = Instantiate(this.uncommonPieces[i]);
                piece.SetActive(false);
                this.uncommonStagePieces.Add(piece);
            }
        }
    }

    private void StoreUniquePieces()
    {
        this.specialPieces = new List<GameObject>();

        if (uniquePieces != null && uniquePieces.Length > 0)
        {
            uniquePieces = MyUtils.shuffledGameObjects(uniquePieces);
            for (int i = 0; i < uniquePieces.Length; i++)
            {
                GameObject piece = Instantiate(this.uniquePieces[i]);
                piece.SetActive(false);
                this.specialPieces.Add(piece);
            }
        }
    }

    public void LatestTileVisited(float x, float z)
    {
        this.latestTileLocation.x = x;
        this.latestTileLocation.y = z;
    }

    public Vector2 getLatestTileLocation()
    {
        return this.latestTileLocation;
    }

    public GameObject GetStagePiece()
    {
        // A 30% roll for a unique piece while any remain. When none of them is inactive, the
        // result is null and no other kind is tried.
        if (specialPieces.Count > 0 && UnityEngine.Random.value < 0.3f)
        {
            return GetUniquePiece();
        }

        // Reached only when the unique roll fails or none remain. It also returns null when no
        // uncommon piece is inactive.
        if (Time.timeSinceLevelLoad > nextUncommonAt && this.uncommonStagePieces.Count > 0)
        {
            return GetUncommonPiece();
        }

        if (this.stagePieces.Count <= 0)
        {
            MyDebug.Log("<color=#FFAA00FF>WARNING: No StagePieces set up. Fixing now...</color> (basic).");
            this.StoreBasePieces();
        }

        // Basic pieces stay in the list, so a piece can be handed out again once it is
        // deactivated. All 64 being active gives null.
        for (int i = 0; i < this.stagePieces.Count; i++)
        {
            if (!this.stagePieces[i].activeInHierarchy)
            {
                return this.stagePieces[i];
            }
        }

        MyDebug.Log("<color=#FFFF00FF>NO PIECE FOUND</color> (basic). stagePieces: " + stagePieces.Count);

        return null;
    }

    public GameObject GetUncommonPiece()
    {
        for (int i = 0; i < this.uncommonStagePieces.Count; i++)
        {
            if (!this.uncommonStagePieces[i].activeInHierarchy)
            {
                GameObject tmp = this.uncommonStagePieces[i];
                // The piece is removed before returning, which ends the loop, so the shifted
                // indices never matter.
                this.uncommonStagePieces.RemoveAt(i);
                this.busyGos.Add(tmp);
                this.nextUncommonAt = Time.timeSinceLevelLoad + 9f;
                return tmp;
            }
        }
        Debug.Log("<color=#FFFF00FF>NO PIECE FOUND</color>");
        return null;
    }

    public GameObject GetUniquePiece()
    {
        for (int i = 0; i < this.specialPieces.Count; i++)
        {
            if (!this.specialPieces[i].activeInHierarchy)
            {
                GameObject tmp = this.specialPieces[i];
                this.specialPieces.RemoveAt(i);
                this.busyGos.Add(tmp);
                return tmp;
            }
        }
        Debug.Log("<color=#FFFF00FF>NO PIECE FOUND</color>");
        return null;
    }
}
