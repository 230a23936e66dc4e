/*
 * Runs on each ground tile to spawn neighbouring tiles around the player and to recycle the tile
 * when it is far away. On enable it reactivates its children and randomly hides some alternative
 * objects. It shows special objects only after the time score passes 45. About every 0.29 s,
 * DoCheck deactivates the tile when it is beyond the pooler's recycle distance and tracks the
 * player entering and leaving. On entry, PlayerArrived records the tile as the latest visited one
 * and fills each free cell of the surrounding block with a pooled piece. Disabling the tile frees
 * its grid point in the pooler.
 */
using UnityEngine;

public class StagePopulate : MonoBehaviour
{

    /// <summary>
    /// Four yaw angles, all multiples of 90, so rotated square tiles still line up.
    /// </summary>
    private int[] kulmat = new int[ 4 ] { 90, 180, -90, 0 };
    public bool starterPiece = false;
    private bool alreadyDone = false;
    private bool vapaa = false;
    private bool menuScreen = false;
    private bool starterDone = false;
    public bool specialEncounter = false;
    public string specialID = "TILE_NAME";
    /// <summary>
    /// Compared with GameManager's time score, which must be over 45 before special objects show.
    /// </summary>
    private int specialTimeTreshold = 45;
    public bool waitForVisit = false;
    public int waitingTime = 10;
    private float waitingEndsAt = 0f;
    private bool visited = false;
    private int layerCount = 2;
    private float nextCheckAt = 0.3f;
    private Vector2 myPos = Vector2.zero;
    private Vector2 playerPos = Vector2.zero;

    public GameObject[] allChildren;
    public GameObject[] altObjects; // For objects that can be at different ways.
    public GameObject[] specialObjects; // Can be shown only under certain circumstances. Like certain time after the game has began.

    void OnEnable()
    {
        this.starterDone = false;
        this.alreadyDone = false;
        this.nextCheckAt = Time.time + 0.29f; // As this might be in more general level than layer checks, just move it a little.
        this.visited = false;
        // An absolute deadline for a waitForVisit tile to stay in place while unvisited.
        this.waitingEndsAt = Time.time + waitingTime;

        // Brings back anything PerObject hid during an earlier life before new rolls are made.
        if(allChildren.Length > 0)
        {
            for(int i = 0; i < allChildren.Length; i++)
            {
                allChildren[i].SetActive(true);
            }
        }

        if(altObjects.Length > 0)
        {
            // Runs after the reactivation loop, so an alternative object that is also listed in
            // allChildren gets a fresh 50% roll on each enable.
            PerObject();
        }

        if(specialObjects.Length > 0)
        {
            // Without a GameManager, as on a menu, the special objects stay hidden.
            if (GameManager.Instance != null && GameManager.Instance.getTimeScore() > specialTimeTreshold)
            {
                SpessuObut(true);
            }
            else
            {
                SpessuObut(false);
            }
        }

        if (this.specialEncounter)
        {
            MyDebug.Log("<color=#00FF33>Special encounter spawned:</color> " + this.specialID);
        }
    }

    private void Start()
    {
        // Without a GameManager, Update only handles the starter tile and skips all later checks.
        if(GameManager.Instance == null)
        {
            this.menuScreen = true;
        }
    }

    /// <summary>
    /// Asettaa vaikean tason objektit keloon.
    /// </summary>
    private void SpessuObut(bool state)
    {
        if (specialObjects != null && specialObjects.Length > 0)
        {
            for (int i = 0; i < specialObjects.Length; i++)
            {
                if (specialObjects[i] != null)
                {
                    specialObjects[i].SetActive(state);
                }
            }
        }
    }

    void OnDisable()
    {
        // Frees this exact position so Create can place a tile there again. The pooler never frees
        // the origin.
        StagePooler.current.RemoveGridPoint(new Vector2(this.transform.position.x, this.transform.position.z));
        this.alreadyDone = false;
    }

	void Update () {

        // The starter tile spawns its neighbours on its first frame without waiting for the
        // player. This runs before the menu return, so it happens on menus too.
        if (this.starterPiece == true && this.starterDone == false)
        {
            this.PlayerArrived();
            this.starterDone = true;
        }

        if (this.menuScreen == true)
        {
            return; // Älä tee mitään menuscreenin aikana.
        }

        if (GameManager.Instance != null && GameManager.Instance.isGameOver() == true)
        {
            return; // Ei tarkisteta sen jalkeen kun peli on ohi.
        }

        if (Time.time > this.nextCheckAt)
        {
            DoCheck();
            this.nextCheckAt = Time.time + 0.29f;
        }
	}

    private void DoCheck()
    {
        // Tarkista etaisyys pelaajaan.

        if (this.starterPiece == false)
        {
            // A waitForVisit tile skips the distance check until it is visited or its waiting time
            // runs out.
            if (this.waitForVisit == true && this.visited == false)
            {
                if (Time.time > this.waitingEndsAt)
                {
                    this.visited = true; // Odotus ohi: kierrätetään kuin vierailtu.
                }
            }
            else
            {
                this.myPos.x = this.transform.position.x;
                this.myPos.y = this.transform.position.z;
                this.playerPos = StagePooler.current.getLatestTileLocation();
                Vector2 dist = this.playerPos - this.myPos;
                float len = dist.sqrMagnitude;
                // The distance is measured from the latest visited tile, not from the player. A
                // tile 600 units away (360000) is kept, while one 800 away (640000) is recycled.
                if(len > StagePooler.current.haivytysEtaisyysPow())
                {
                    this.Destroy();
                }
            }
        }

        if (this.alreadyDone == false && this.IsPlayerInside() == true)
        {
            // Pelaaja tuli naytolle.
            this.PlayerArrived();
        }

        if (this.alreadyDone == true && this.IsPlayerInside() == false)
        {
            // Pelaaja otti japaa.
            this.PlayerLeft();
        }
    }

    private bool IsPlayerInside()
    {
        // With 200-unit tiles, half of that is 100. The bounds are strict, so a player exactly on
        // an edge is inside neither tile.
        float topZ = this.transform.position.z + StagePooler.current.getGridSize() / 2;
        float bottomZ = this.transform.position.z - StagePooler.current.getGridSize() / 2;
        float leftX = this.transform.position.x - StagePooler.current.getGridSize() / 2;
        float rightX = this.transform.position.x + StagePooler.current.getGridSize() / 2;

        if (GameManager.Instance.getPlayerPos().z > bottomZ && GameManager.Instance.getPlayerPos().z < topZ && GameManager.Instance.getPlayerPos().x > leftX && GameManager.Instance.getPlayerPos().x < rightX)
        {
            return true;
        }

        return false;
    }

    private void PlayerArrived()
    {
        // Guards against the starter path and DoCheck both spawning neighbours for the same stay.
        if (this.alreadyDone)
        {
            return;
        }
        this.alreadyDone = true;
        this.visited = true; // Tieda et tama on alue mihin player on joutunut.

        int count = 0;

        StagePooler.current.LatestTileVisited(this.transform.position.x, this.transform.position.z);

        // Loops from -2 to 2 on both axes, which covers 25 cells including the tile's own.
        for (int x = -StagePooler.current.gridSplit(); x <= StagePooler.current.gridSplit(); x++)
        {
            for (int z = -StagePooler.current.gridSplit(); z <= StagePooler.current.gridSplit(); z++)
            {
                // Tee spawneksen tarkistus ennen luomista. Jos kohtaa ei ole kaytetty aiemmin, niin aloita ruudun luonti.
                this.Tarkista(x * StagePooler.current.getGridSize(), z * StagePooler.current.getGridSize());
                // vapaa is a field that Tarkista sets as its result, so it has to be read right
                // after that call.
                if (this.vapaa == true)
                {
                    this.Create(x * StagePooler.current.getGridSize(), z * StagePooler.current.getGridSize());
                    count++;
                }
            }
        }
    }

    private void PlayerLeft()
    {
        /// Tila blankattu, poistetaan käytettävyys.
        this.alreadyDone = false;
    }

    private void Tarkista(int x, int z)
    {
        // Builds the same world x and z key that Create records, and it must match exactly.
        Vector2 tarkistettava = new Vector2(this.transform.position.x + x, this.transform.position.z + z);
        this.vapaa = !StagePooler.current.isTaken(tarkistettava);        
    }

    private void Create(int x, int z)
    {
        GameObject marker = StagePooler.current.GetStagePiece();

        if (marker == null)
        {
            // Usually happens when GameOverScreen is active.
            return;
        }

        marker.transform.position = this.transform.position + new Vector3(x, 0f, z);
        marker.transform.rotation = Quaternion.identity;
        // Random.Range with int bounds excludes the upper one, so indices 0 to 3 pick among all
        // four angles.
        marker.transform.Rotate(Vector3.up * this.kulmat[Random.Range(0, (this.kulmat.Length))]);
        marker.SetActive(true);
        // The name uses grid indices: a piece at x 400 and z -200 becomes stage_2_-1.
        int markerX = (int)( marker.transform.position.x / StagePooler.current.getGridSize() );
        int markerZ = (int)( marker.transform.position.z / StagePooler.current.getGridSize() );
        string name = "stage_" + markerX + "_" + markerZ;
        StagePooler.current.AddGridPoint(new Vector2(marker.transform.position.x, marker.transform.position.z));

        marker.gameObject.name = name;
    }

    private void PerObject()
    {
        if (altObjects == null || altObjects.Length < 1)
        {
            return;
        }

        for (int i = 0; i < altObjects.Length; i++)
        {
            if (Random.value < 0.5f)
            {
                altObjects[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Deactivates the tile instead of destroying it. Basic pieces can then be pooled again, but
    /// uncommon and unique ones are no longer in any list the pooler hands out from.
    /// </summary>
    private void Destroy()
    {
        this.gameObject.SetActive(false);
    }
}
