/*
 * Tracks health for the player or an enemy and turns damage into effects. GotHit is the main
 * entry: it filters by death, godmode, minDamage and a boss rate limit, may nudge the object
 * through NPC and Rigidbody, reports boss damage to GeneralManager, lowers hp, then calls Kill or
 * shows a shield or a brief flash. Kill runs once per life, clears targets and nearby bullets, and
 * may call Split, which clones the object into two half-hp copies. OnEnable, Reset and SetHP
 * restore hp for reuse; Update hides sub objects as damage builds up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A child object paired with the number of hits taken (initHp - hp) at which it gets hidden.
/// </summary>
[System.Serializable]
public class SubGO
{
    public GameObject obj;
    public int health;
}

public class Hitpoints : MonoBehaviour {
    /// <summary>
    /// rendilista and materiaalilista are filled together in Start, so index i of the material list
    /// holds the material that renderer i had then; RestoreMaterials relies on this pairing.
    /// </summary>
    public List<Renderer> rendilista = new List<Renderer>();
    public List<Material> materiaalilista = new List<Material>();
    public int hp = 3;
    /// <summary>
    /// Baseline hp used to refill hp, to count hits for sub objects and to size split copies; set
    /// in Start and SetHP.
    /// </summary>
    private int initHp = 3;
    public bool isPlayer;
    private bool dead;
    /// <summary>
    /// When set, damage taken is also subtracted from the level's HP total through
    /// GeneralManager.DecreaseLevelHP.
    /// </summary>
    private bool bossHP;
    public bool invisible;
    /// <summary>
    /// Seconds after Start until Kill is called automatically; zero or less turns this off.
    /// </summary>
    public float kamikaze;


    [Header("Sub objects")]
    public SubGO[] subObjects;
    private bool useSubObjects;

    [Header("Boss gimmicks")]
    public bool isBoss;
    private float lastDamage;
    /// <summary>
    /// Bosses drop any GotHit arriving less than this many seconds after the last accepted hit.
    /// </summary>
    private float limitDamageRate = 0.2f;

    [Header("Nudger gimmicks")]
    public bool doNudge;
    public int nudgePower = 6;
    public bool nudgeRotate;
    public bool nudgeRecover;

    [Header("Damage control")]
    public int minDamage;
    private bool godmode;

    [Header("Splitter gimmicks")]
    public bool doSplit;
    /// <summary>
    /// Split generation of this object; copies that reach maxSplits are disabled in SetupSplit.
    /// </summary>
    private int splitsDone;
    private Vector3 initScale;
    public int relativeSplitScale = 1;
    /// <summary>
    /// Sideways offset of split copies from this object, x scale * splitSize * relativeSplitScale;
    /// e.g. x scale 2 gives 2 * 0.7 * 1 = 1.4.
    /// </summary>
    private float dist = 10;
    private float splitSize = 0.7f;
    private int maxSplits = 5;

    [Header("Other")]
    private float deathTime;
    public bool remove = true;
	private bool firstBlood;
    /// <summary>
    /// Mask selecting only layer 11, used by RemoveBulletsAround.
    /// </summary>
    private int bulletLayer = 1 << 11; // 2048

    public void MarkBossHP(bool status)
    {
        bossHP = status;
    }

	/// <summary>
	/// Sets both current and baseline hp, so later refills in OnEnable and Reset return to this
	/// value.
	/// </summary>
	public void SetHP(int setVal) {
		initHp = setVal;
		hp = setVal;
	}

	void Start () {
        // Scale and split offset are cached here and recomputed in SetupSplit for copies.
        initScale = transform.localScale;
        dist = initScale.x * splitSize * relativeSplitScale;

        // One empty sub object reference drops the whole array, so ResetSubObjects and
        // UpdateSubObjects never touch a null object.
        if (subObjects != null && subObjects.Length > 0)
        {
            for(int i = 0;i < subObjects.Length;i++)
            {
                if (subObjects[i].obj == null)
                {
                    Debug.Log("<color=#ff0000>broken setup on Hitpoints:</color> " + gameObject.name);
                    subObjects = null;
                    break;
                }
            }
        }

        initHp = hp;
        // In endless stages non-player objects gain one hp per current wave; e.g. hp 3 at wave 4
        // becomes 7 for both hp and initHp.
        if (!isPlayer && GameManager.Instance.isEndlessStage())
        {
            initHp += GameManager.Instance.getCurrentWave();
            hp += GameManager.Instance.getCurrentWave();
        }

        // Only renderers present at Start are cached, so children added later are not flashed or
        // restored.
        Renderer[] list = GetComponentsInChildren<Renderer>();
        
        foreach(Renderer rend in list)
        {
            // systempartikkelirenderöijiä ei möläytellä
            if(rend.GetType() != typeof(TrailRenderer) && rend.GetType() != typeof(ParticleSystemRenderer) && rend.GetType() != typeof(LineRenderer))
            {
                rendilista.Add(rend);
                materiaalilista.Add(rend.material);
            }
        }

        // Reactivates every sub object and turns on the per-frame sub object check only when the
        // array survived the null check above.
        ResetSubObjects();


        // disposable object behaviours
        if (kamikaze > 0)
        {
            // The object kills itself kamikaze seconds later unless it is already dead by then.
            Invoke("Kill", kamikaze);
        }
    }

    private void ResetSubObjects()
    {
        if (subObjects != null && subObjects.Length > 0)
        {
            for(int i = 0;i < subObjects.Length;i++)
            {
                subObjects[i].obj.SetActive(true);
            }

            useSubObjects = true;
        }
        else {
            useSubObjects = false; }
    }

	/// <summary>
	/// A reused object with no hp left gets initHp back, or 1 when the baseline is not positive;
	/// clearing dead lets GotHit and Kill act again.
	/// </summary>
	void OnEnable()	{
		dead = false;

		if (hp < 1) {

            if(initHp > 0)
            {
                SetHP(initHp);
            }
            else
            {
                SetHP(1);
            }
		}

		firstBlood = false;
	}

    void OnDisable()
    {
        // Putting the cached materials back keeps an object disabled during a flash from coming
        // back showing damageMat.
        RestoreMaterials();
    }

    void Update()
    {
        if(useSubObjects)
        {
           UpdateSubObjects();
        }
    }

    /// <summary>
    /// Update subobjects hide/show status
    /// </summary>
    private void UpdateSubObjects()
    {
        // Hits are measured against the baseline: initHp 10 and hp 6 give 4, hiding every active
        // sub object whose health is 4 or less, each with one explosion; the activeSelf check
        // stops repeats.
        int hits = initHp - hp;
        
        for (int i = 0; i < subObjects.Length; i++)
        {
            if(subObjects[i].health <= hits && subObjects[i].obj.activeSelf)
            {
                subObjects[i].obj.SetActive(false);
                PoolManager.Instance.RespawnPrefab("explosion", transform.position);
            }
        }
    }

    
  
    /// <summary>
    /// For the player only, pressing Q deals 999 damage through GotHit tagged "Developer".
    /// </summary>
    void Developer()
    {
		if (isPlayer && Input.GetKeyDown(KeyCode.Q) )
        {
			Debug.Log ("Q PRESSED, terminate");
			GotHit (999, "Developer");
		}
	}

    /// <summary>
    /// debugger is a caller tag; only the value "KillAllEnemies" changes behaviour, and only for
    /// bosses.
    /// </summary>
    public void GotHit(int dmg, string debugger) {
        // Rejected hits change nothing, not even the hurt flag read by isHurt.
        if (dead || godmode || dmg < minDamage) return;
        firstBlood = true;

        // nudge
        if (doNudge)
        {
            // The push points horizontally away from the player.
            Vector3 nudgeDirection = transform.position - GameManager.Instance.getPlayerPos();
            nudgeDirection.y = 0f;
            nudgeDirection.Normalize();

            NPC npc = GetComponent<NPC>();
            if(npc)
            {
                if(nudgeRecover)
                {
                    npc.ExternalCtrl(1.6f);
                }
                else
                {
                    npc.ExternalCtrl();
                }

                // Force is applied only while the NPC is inside the border, as a velocity change
                // of nudgePower * dmg; e.g. power 6 and dmg 2 add 12 units of speed.
                if (!npc.isBeyondBorder())
                {
                    GetComponent<Rigidbody>().AddForce(nudgeDirection * nudgePower * dmg, ForceMode.VelocityChange);

                    if (nudgeRotate)
                    {
                        // rotate
                        Quaternion newRotation = Quaternion.LookRotation(nudgeDirection, Vector3.up);
                        // Slerp by deltaTime * nudgePower turns the object only part of the way
                        // toward the push direction per hit.
                        transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, Time.deltaTime * nudgePower);
                    }
                }
            }
        }
        

        // boss limiter, otherwise 4x bolts too quickly
        if (isBoss && dmg == 999 && debugger == "KillAllEnemies")
        {
            // Bosses ignore the 999 damage sent with the "KillAllEnemies" tag; the nudge above has
            // already run by this point.
            return;
        }
        else if (isBoss && Time.time < lastDamage + limitDamageRate)
        {
            // Example with the 0.2 s limit: hits at 1.00 s and 1.15 s give only the first, a hit
            // at 1.25 s is accepted again.
            return;
        }

        // Stamped for every object but read only for bosses.
        lastDamage = Time.time;

        if (bossHP)
        {
            // Only the hp actually left is reported; e.g. hp 3 and dmg 999 reports 3.
            int hpDiff = Mathf.Clamp(dmg, 0, hp);
            GeneralManager.Instance.DecreaseLevelHP(hpDiff, gameObject.name);
        }

        // hp may go below zero; Kill treats any hp of 0 or less as a real kill.
        hp -= dmg;

        PoolManager.Instance.RespawnPrefab("debris", transform.position);

        if (isPlayer)
        {
           if (SoundManager.Instance != null)
            {
                SoundManager.Instance.PlayerHurt();
            }

            GameManager.Instance.ShakeCamera();
        }
		
		// Death is checked first; survivors get a 1.8 s shield if they are the player, or a flash
		// otherwise.
		if (hp <= 0) {

            GameManager.Instance.ShakeCamera();

            Kill();
        }
        else if (isPlayer)
        {
            GetComponent<PlayerShieldTimer>().Shield(1.8f);
        }
		else if (rendilista.Count > 0 && gameObject.activeSelf) {
            // next make first blood visual on AI
            StartCoroutine(VisualHit());
		}
	}

    /// <summary>
    /// Toggles only the renderers cached in Start.
    /// </summary>
    public void MakeInvisible(bool status)
    {
        foreach(Renderer rend in rendilista)
        {
            rend.enabled = !status;
        }
    }

    /// <summary>
    /// Sets damageMat with no timed restore; it stays until RestoreMaterials runs from OnDisable,
    /// VisualHit or Split.
    /// </summary>
    public void DoVisual()
    {
        if (!isPlayer && rendilista.Count > 0 && gameObject.activeSelf)
        {
            foreach (Renderer rend in rendilista)
            {
                rend.material = GameManager.Instance.damageMat;
            }
        }
    }

    /// <summary>
    /// Shows damageMat for 0.05 s, then puts the cached materials back.
    /// </summary>
    private IEnumerator VisualHit()
    {
        foreach (Renderer rend in rendilista)
        {
            rend.material = GameManager.Instance.damageMat;
        }

        yield return new WaitForSeconds(0.05f);

        RestoreMaterials();
    }

    private void RestoreMaterials()
    {
        for (int i = 0; i < rendilista.Count; i++)
        {
            rendilista[i].material = materiaalilista[i];
        }
    }

    /// <summary>
    /// The dead flag makes repeated calls do nothing until OnEnable, Reset or SetupSplit clears it.
    /// </summary>
    public void Kill()
    {
        if (dead) { return; }

        dead = true;

        deathTime = Time.time;

        // hp above zero means death came without enough damage (e.g. the kamikaze timer): the
        // remaining boss hp is reported and no kill is counted; only non-player objects brought to
        // 0 or below call AddKill.
        if (hp > 0)
        {
            if (bossHP)
            {
                // jos on pakollinen ottaa kaikki bossin healthit pois lupauksista niin tällai
                GeneralManager.Instance.DecreaseLevelHP(hp, gameObject.name);
            }

            hp = 0;
        }
        else{
            if (!isPlayer)
            {
                GeneralManager.Instance.AddKill();
            }
        }

        // Deactivates bullets within 20 units of the death position.
        RemoveBulletsAround(20.0f);

        // dispose target positions so hud stops aiming shots behind the target
        if (GameManager.Instance != null)
        {
            GameManager.Instance.RemoveTarget(gameObject);
            GameManager.Instance.RemoveEnemyTarget(gameObject);
        }


        PoolManager.Instance.RespawnPrefab("explosion", transform.position);

        // Split disables this object whatever remove is set to.
        if (doSplit)
        {
            Split();
        }

        if (remove)
        {
            gameObject.SetActive(false);
        }

        // With remove also set, the object is already inactive when its renderers are hidden.
        if (invisible)
        {
            MakeInvisible(true);
        }
    }

    /// <summary>
    /// for multi-split objects
    /// </summary>
    /// <param name="splitID"></param>
    public void SetupSplit(int splitID)
    {
        // Copies are one generation past their parent: a parent at 0 gives copies at 1, and copies
        // of a parent at 4 reach 5, equal to maxSplits, and are disabled at once.
        splitsDone = splitID + 1;

        if (splitsDone >= maxSplits)
        {
            gameObject.SetActive(false);
        }

        // Recomputed from the copy's shrunken scale, so each generation spreads less: x scale 1
        // gives dist 0.7, its copies at 0.7 give 0.49.
        initScale = transform.localScale;
        dist = initScale.x * splitSize * relativeSplitScale;

        // Clearing dead lets the copy take damage and be killed.
        dead = false;
    }
    
    private void Split()
    {
        if (splitsDone < maxSplits)
        {
            RestoreMaterials();

            // The two copies sit dist to either side along this object's local right axis.
            GameObject copyLeft = Instantiate(gameObject, transform.position + transform.right * dist, transform.rotation);
            GameObject copyRight = Instantiate(gameObject, transform.position - transform.right * dist, transform.rotation);

            // stop it from calling awake/start methods
            copyLeft.SetActive(false);
            copyRight.SetActive(false);

            copyLeft.name = "cloneA" + splitsDone;
            copyRight.name = "cloneB" + splitsDone;

            // make it smaller
            copyLeft.transform.localScale = initScale * splitSize;
            copyRight.transform.localScale = initScale * splitSize;

            Hitpoints copyLeftHP = copyLeft.GetComponent<Hitpoints>();
            Hitpoints copyRightHP = copyRight.GetComponent<Hitpoints>();

            // kimput hp:hen
            copyLeftHP.SetHP(initHp / 2);
            copyRightHP.SetHP(initHp / 2);

            // tehtaillaan splittitiedot
            copyLeftHP.SetupSplit(splitsDone);
            copyRightHP.SetupSplit(splitsDone);

            // and then we activate
            copyLeft.SetActive(true);
            copyRight.SetActive(true);
        }

        // The original is disabled even when no copies were made, so a fully split object simply
        // disappears.
        gameObject.SetActive(false);

    }

    /**
	 *	Doinuke kun kuolet
	*/
    private void RemoveBulletsAround(float radius)
    {
        // Only colliders on layer 11 are found, and only those on a root transform are
        // deactivated, so whole bullet objects are switched off rather than their child parts.
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, radius, bulletLayer);

        for (int i = 0; i < hitColliders.Length; i++)
        {
            if (hitColliders[i].transform.root == hitColliders[i].transform)
            {
                hitColliders[i].gameObject.SetActive(false);
            }
        }
    }

    public bool isDead()
    {
        return dead;
    }

    public float getDeathTime()
    {
        return deathTime;
    }

    /// <summary>
    /// Refills hp to the baseline, clears death and hurt state and reactivates; the player also
    /// gets the 1.8 s shield.
    /// </summary>
    public void Reset()
    {
        hp = initHp;
        firstBlood = false;
        dead = false;

        if (isPlayer)
        {
            GetComponent<PlayerShieldTimer>().Shield(1.8f);
        }

        gameObject.SetActive(true);
    }

    public void SetGodmode(bool status)
    {
        godmode = status;
    }

    /// <summary>
    /// True once a hit or Weaken has been accepted since the last enable or Reset.
    /// </summary>
    public bool isHurt()
    {
        return firstBlood;
    }

    /// <summary>
    /// Lowers hp to hpLeft without killing; ignored when hpLeft is 0 or less or above current hp.
    /// Example: hp 10 and hpLeft 3 report 7 for a boss.
    /// </summary>
    public void Weaken(int hpLeft)
    {
        if (dead || godmode) return;

        if (hpLeft <= 0 || hp < hpLeft) return;

        firstBlood = true;

        // set limit damage limiter
        lastDamage = Time.time;

        if (bossHP)
        {
            int hpDiff = Mathf.Clamp(hp - hpLeft, 0, initHp);
            GeneralManager.Instance.DecreaseLevelHP(hpDiff, gameObject.name);
        }

        hp = hpLeft;

        if (rendilista.Count > 0 && gameObject.activeSelf)
        {
            StartCoroutine(VisualHit());
        }
    }

}
