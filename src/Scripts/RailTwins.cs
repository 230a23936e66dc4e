/*
 * Turns one rail-riding object into a linked pair. Start clones the object 70 units to its left
 * and splits its hit points between both. It then destroys the copy's RailTwins and LineRenderer,
 * so only the original drives the pair, and gives the two rails opposite-signed speeds.
 * ChangeSpeed runs every two seconds and may pick new speeds or start a one-second tesla burst.
 * While a burst lasts, a sphere cast toward the twin hurts the player. Each frame it draws the
 * link line, evens out hit points, kills itself when the twin dies and turns both to face each
 * other.
 */
using UnityEngine;

public class RailTwins : MonoBehaviour {

    public RailTwo rail;
    private RailTwo twinRail; // The other one.
    private Transform myTransform;
    private Transform twinTransform;
    private LineRenderer line;
    public NPCGun myGun; // Handled from the other twin.
    private NPCGun twinGun;
    public Hitpoints myHp;
    private Hitpoints twinHp;
    private int[] speeds = new int[]{20, 30, 40, 50, 60 };
    private int curr;
    private TeslaCoil myTeslaCoil;
    private float activationTime = 10f;
    private float firingUntil;
    public LayerMask playerLayer;
    private Quaternion targetRotation;
    private Vector3 relativeDir;
    	
	// Use this for initialization
	void Start () {
        // Reused as an absolute time, this value replaces the initializer and holds off the tesla
        // for 5 s after Start.
        this.activationTime = Time.time + 5f;
        // The speeds are shuffled, so each instance cycles through them in its own order.
        this.speeds = MyUtils.shuffledIntegers(this.speeds);
        this.myTransform = this.transform;
        this.line = this.GetComponent<LineRenderer>();
        // With this off, RailTwo adds lapSpeed degrees per second directly and ignores
        // GameManager's roundAboutSpeed multiplier.
        this.rail.TieToGM(false);
        if (!this.myHp) this.myHp = this.GetComponent<Hitpoints>(); // before the copy, so the twin gets its own
        GameObject others = Instantiate(this.gameObject, this.myTransform.position - this.myTransform.right * 70f, Quaternion.identity);
        others.name = "cloned_rail_twin";
        this.twinTransform = others.transform;
        this.rail.lapSpeed = this.getSpeed();

        // Integer halving loses an odd point: 15 hit points become 7 for each twin.
        if(myHp)
        {
            this.twinHp = others.GetComponent<RailTwins>().myHp;
            int temp = this.myHp.hp / 2;
            this.myHp.SetHP(temp);
            this.twinHp.SetHP(temp);
        }

        this.twinRail = others.GetComponent<RailTwins>().rail;
        // The negative sign makes the twin circle the opposite way.
        this.twinRail.lapSpeed = -this.getSpeed();
        Destroy(others.GetComponent<RailTwins>()); // No need for comparison shizz
        Destroy(others.GetComponent<LineRenderer>()); // -"-
        // The tesla coil is optional, and when present it is aimed at the clone.
        if(this.gameObject.GetComponent<TeslaCoil>() != null)
        {
            myTeslaCoil = this.gameObject.GetComponent<TeslaCoil>();
            myTeslaCoil.SetTarget(others.transform);
        }

        // Runs immediately and then every 2 s.
        this.InvokeRepeating("ChangeSpeed", 0, 2f);
	}

    /// <summary>
    /// Moves one hit point per frame from the healthier twin to the weaker one while both have more
    /// than 1. For example, 8 and 4 become 7 and 5, then 6 and 6.
    /// </summary>
    void LifeLink()
    {
        if (twinHp.hp > this.myHp.hp && this.twinHp.hp > 1 && this.myHp.hp > 1)
        {
            this.myHp.hp++;
            this.twinHp.hp--;
        }
        else if (this.myHp.hp > twinHp.hp && this.twinHp.hp > 1 && this.myHp.hp > 1)
        {
            this.twinHp.hp++;
            this.myHp.hp--;
        }
    }

    /// <summary>
    /// Kills the twin as well, so the pair dies together. twinHp stays null when there was no
    /// Hitpoints component.
    /// </summary>
    void OnDisable()
    {
        CancelInvoke();
        if(this.twinHp != null)
        {
            this.twinHp.Kill();
        }
    }

    void ChangeSpeed()
    {
        // Each rail makes its own 50% roll, so one, both or neither may change speed.
        if (Random.value < 0.5f)
        {
            this.rail.lapSpeed = this.getSpeed();
        }
        if (Random.value < 0.5f)
        {
            this.twinRail.lapSpeed = -this.getSpeed();
        }

        // A 67% roll every 2 s means a burst starts on average about every 3 s once the tesla is
        // active.
        if (Time.time > activationTime && Random.value < 0.67f)
        {
            this.FireTesla(1f); // Protect with your life!
        }
    }

    bool isFiring()
    {
        return this.firingUntil > Time.time;
    }

    void FireTesla(float dur)
    {
        this.firingUntil = Time.time + dur;
    }

    void FireSphereCast()
    {
        RaycastHit hitInfo;
        Vector3 dir = this.twinTransform.position - this.myTransform.position;
        // Casts a radius-3 sphere up to 800 units along the line toward the twin, on the player
        // layer only.
        if (Physics.SphereCast(myTransform.position, 3f, dir, out hitInfo, 800f, playerLayer))
        {
            Debug.Log("PLAYER HIT!");
            if(GameManager.Instance && GameManager.Instance.isGameStarted() == true && GameManager.Instance.isGameOver() == false)
            {
                // Deals 1 damage per frame for as long as the burst lasts and the game is running.
                GameManager.Instance.HurtPlayer(1);
            }
        }
    }

	void Update ()
    {
        if (this.isFiring() == true)
        {
            if (this.myTeslaCoil)
            {
                this.myTeslaCoil.Strike(0.1f);
            }
            this.FireSphereCast();
        }
        this.line.SetPosition(0, this.myTransform.position);
        this.line.SetPosition(1, this.twinTransform.position);
        this.LifeLink();

        if(this.twinHp.isDead())
        {
            this.myHp.Kill();
        }

        this.LookAt();
	}

    /// <summary>
    /// The index is incremented before it is read, so the first call returns speeds[1]. With five
    /// entries the order is 1, 2, 3, 4, 0, 1 and so on.
    /// </summary>
    int getSpeed()
    {
        curr++;
        if(curr >= this.speeds.Length)
        {
            curr = 0;
        }
        return this.speeds[curr];
    }

    void LookAt()
    {
        this.relativeDir = this.twinTransform.position - this.myTransform.position;
        this.targetRotation = Quaternion.LookRotation(this.relativeDir);
        // We need the rotation without any x or z axis influence. This is the way.
        this.targetRotation.x = 0f;
        this.targetRotation.z = 0f;
        this.transform.rotation = this.targetRotation;

        // The negated direction turns the twin to face back toward this object.
        this.targetRotation = Quaternion.LookRotation(-this.relativeDir);
        // We need the rotation without any x or z axis influence. This is the way.
        this.targetRotation.x = 0f;
        this.targetRotation.z = 0f;
        this.twinTransform.rotation = this.targetRotation;
    }
}
