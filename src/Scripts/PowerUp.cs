/*
 * A timed pickup that, once enabled, blinks during its last seconds and then removes itself unless
 * the player gets it first. OnEnable picks the normal or rarer super variant, shows the matching
 * visual and schedules Warning and Remove through Invoke. Each frame Update drives the blinker
 * from the warning flag and runs Magnet, which pulls the pickup toward the player once it is close
 * enough. When the pull finishes it reports the pickup to GameManager and deactivates itself.
 * Remove resets every per-life flag to its default so the next enable starts fresh.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour
{

    public Renderer rendi;
    private bool warning = false;
    public Blinky blinker;
    public float lifespan = 6f;
    private float blinkDuration = 2f;
    private bool magnetActivated = false;
    /// <summary>
    /// Compared with a squared length, so the pull starts within about 42.4 units (sqrt of 1800).
    /// </summary>
    private float magnetSqrDist = 1800f;
    private int moveSpeed = 50;
    /// <summary>
    /// Serves as both the Lerp factor and the timer for how long the pull lasts.
    /// </summary>
    private float magnetTime = 0.1f;
    private bool superPowerup = false;
    public GameObject[] gos; // Powerups on each different bubbles.

    void OnEnable()
    {
        // A 4% roll for the super variant, made only outside stage index 0 and when GameManager
        // reports more than one free slot.
        if(GeneralManager.Instance != null && GeneralManager.Instance.getCurrentStageIndex() != 0 && GameManager.Instance != null && GameManager.Instance.freeSlotCount() > 1 && Random.value < 0.04f) 
        {
            // Ehka NIIN harvinainen etta pelaajan pitaa kaapottaa useampaan kertaan ennen kuin saa yhta yli valisauliksi tarkoitettua.
            this.superPowerup = true;
        }
        else
        {
            this.superPowerup = false;
        }

        if (gos != null && gos.Length > 0)
        {
            // Element 0 holds the normal look and element 1 the super look, and exactly one of
            // them is shown.
            gos[0].SetActive(!superPowerup);
            gos[1].SetActive(superPowerup);
        }

        magnetActivated = false;
        // Drops any Warning or Remove still pending from an earlier life before new ones are
        // scheduled.
        CancelInvoke();
        warning = false;
        blinker.enabled = false;
        rendi.enabled = true;
        // With the defaults of 6 and 2, blinking starts 4 s after enable and removal happens at 6
        // s.
        Invoke("Warning", lifespan - blinkDuration);
        Invoke("Remove", lifespan);
    }

    void Update()
    {
        blinker.enabled = warning;
        Magnet();
    }

    void Magnet()
    {
        // Kun this.magnetActivated == true, niin objekti alkaa lahestyma pelaajaa.
        if (magnetActivated == true)
        {
            // Each frame covers magnetTime's share of the remaining gap, and that share grows by
            // deltaTime from 0.1 to 0.35, which takes about 15 frames at 60 fps.
            transform.position = Vector3.Lerp(transform.position, GameManager.Instance.getPlayerPos(), magnetTime);
            if(this.magnetTime < 0.35f)
            {
                this.magnetTime += Time.deltaTime;
            }
            else
            {
                // After game over no pickup happens, and a factor of 1 makes every later Lerp snap
                // straight onto the player.
                if (!GameManager.Instance.isGameOver()) Pickup();
                magnetTime = 1f;
            }
        }
        else
        {
            Vector3 toPlayer = GameManager.Instance.getPlayerPos() - this.transform.position;
            float sqrMagn = toPlayer.sqrMagnitude;
            if (sqrMagn < this.magnetSqrDist)
            {
                magnetActivated = true;
                magnetTime = 0.1f;
            }
        }
    }

    /// <summary>
    /// Starts the same pull as proximity does, without checking distance.
    /// </summary>
    public void ManualPick()
    {
        this.magnetActivated = true;
        this.magnetTime = 0.1f;
    }

    void Warning()
    {
        warning = true;
    }

    void Pickup()
    {
        GameManager.Instance.PowerupPicked(transform.position, this.superPowerup);
        Remove();
    }

    public void Remove()
    {
        this.warning = false;
        this.magnetActivated = false;
        this.magnetTime = 0.1f;
        this.superPowerup = false;
        this.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        CancelInvoke();
        warning = false;
    }
}
