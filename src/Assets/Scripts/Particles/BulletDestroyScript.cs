/*
 * Drives a pooled bullet's life from activation to deactivation. Each time the bullet is enabled,
 * it resets its per-shot state, rolls a possible critical hit and schedules its own shutdown after
 * lifespan seconds. On trigger contact it damages Hitpoints objects whose layer is in mask, and it
 * ends on the first hit or when its piercing budget runs out. Ending spawns debris and a flash
 * from PoolManager pools and deactivates the bullet so the pool can reuse it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BulletDestroyScript : MonoBehaviour
{
    public GameObject debris;
    public bool doDebris=true;
    public bool useDefaultDebris;
    public bool alwaysDebris;
    public LayerMask mask;
    public bool charged;
    bool didHit;
    int thisHitDamage=1;
    public int damage= 1;
    int criticalDamage = 1;
    public float criticalChange = 0.1f;
    public float lifespan = 2;
    public bool piercing;
    public int piercingHP = 99;
    int pooledPiercingHP =99;
    public bool unforgiving, hitBullets;
    public List<GameObject> osutut = new List<GameObject>();
    /// <summary>
    /// The pool re-enables the same object for each shot, so every per-shot field is reset here
    /// instead of in Awake.
    /// </summary>
    void OnEnable()
    {
        pooledPiercingHP = piercingHP;
        osutut = new List<GameObject>();
        thisHitDamage = damage;
        // With criticalChange 0.1, about one enable in ten adds criticalDamage (1), so damage 1
        // becomes 2 for that shot.
        if (criticalChange>0 && Random.value < criticalChange) thisHitDamage += criticalDamage;
        didHit = false;
        // A negative lifespan schedules nothing, so the bullet stays active until it hits
        // something.
        if (lifespan >=0) Invoke("Destroy", lifespan);
    }
    public void SelfDestruction() //Mm estää pooledobject tuhoutumasta useammin kuin kerran
    {
        if (didHit) return;
        // Setting didHit before Destroy also makes Destroy spawn debris when doDebris is on.
        didHit = true;
        Destroy();
    }
    /// <summary>
    /// This is the script's own Destroy, not Object.Destroy: it only deactivates the GameObject,
    /// and OnDisable then cancels the pending timer.
    /// </summary>
    void Destroy()
    {
        if (doDebris)
        {
            if (didHit || alwaysDebris)
            {
                if (useDefaultDebris) PoolManager.Instance.RespawnPrefab("debris", transform.position);
                else
                {
                    GameObject DO = Instantiate(debris, transform.position, Quaternion.identity);
                    if (!DO.activeSelf) DO.SetActive(true);
                }
            }
            PoolManager.Instance.RespawnPrefab("flash", transform.position);
        }
        gameObject.SetActive(false);
    }
    void OnDisable()
    {
        // Without this, a leftover lifespan Invoke from an earlier shot could fire after the
        // bullet is reused.
        CancelInvoke();
    }
    void OnTriggerEnter(Collider other)
    {
        if (gameObject.layer == 11 && other.gameObject.layer==13) //EnemyBullet in unity === 11 TERRAIN ==13
        {
            // didHit stays false here, so hitting terrain leaves debris only when alwaysDebris is
            // set.
            Destroy();
            return;
        }
        // The root check switches off only a top-level object on layer 11, not a child collider of
        // one.
        if (hitBullets && other.gameObject.layer==11 && other.transform.root == other.transform)
        {
            PoolManager.Instance.RespawnPrefab("flash", other.transform.position);
            other.gameObject.SetActive(false);
        }
        // Example: a collider on layer 8 passes only if bit 1<<8 (256) is set in mask.
        if (((1 << other.gameObject.layer) & mask) != 0) //LayerMask based
        {
            // Layer 0 objects and objects already in osutut take no damage, yet they still use up
            // piercing or end a non-piercing bullet.
            if (other.gameObject.layer!=0 && !osutut.Contains(other.gameObject) && other.gameObject.GetComponent<Hitpoints>()) other.gameObject.GetComponent<Hitpoints>().GotHit(thisHitDamage,"Bullet");
            // With unforgiving set, the list stays empty, so the same object is damaged on every
            // entry.
            if(!unforgiving) osutut.Add(other.gameObject);
            if (!piercing)
            {
                didHit = true;
                Destroy();
            }
            else
            {
                // Example: with piercingHP 3, the third qualifying contact ends the bullet.
                pooledPiercingHP--;
                if (pooledPiercingHP < 1)
                {
                    didHit = true;
                    Destroy();
                }
            }
        }
    }
}
