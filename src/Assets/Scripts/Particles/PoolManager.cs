/*
 * Keeps named pools of objects made ahead of time, which stay inactive and survive scene loads,
 * and serves them by name. RespawnPrefab activates the first free object of a pool at a position.
 * GetPrefab hands out a free object without activating it, and Reset deactivates them all. Pools
 * are filled in Start, so callers must wait until after that, as ObjectPooler does. The manager
 * also keeps six markers that follow a list of transforms, and places doppelgangers in a rotating
 * set of directions. Spawn requests are dropped whenever GeneralManager reports that the game is
 * not in its play phase.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolManager : MonoBehaviour
{

    /// <summary>
    /// The first Awake sets this; any later copy destroys its own GameObject.
    /// </summary>
    public static PoolManager Instance = null;
    // Premade prefabs (customizable through unity)
    public GameObject playerBullet, enemyBullet, homingMissile;
    [Space(6)]
    [Header("Special bullets")]
    public GameObject weakPowerupBullet;
    public GameObject strongPowerupBullet, homingPowerupBullet, laserPowerupBullet, nukePowerupBullet, fastPowerupBullet, hyperPowerupBullet, wandererPowerupBullet, swirlPowerupBullet,
        spinPowerupBullet, minePowerupBullet, bladePowerupBullet, electricPowerupBullet, chargedPowerupBullet, tinyPowerupBullet,sinttiPowerupBullet,bouncyPowerupBullet,bubblePowerupBullet;
    [Space(6)]
    [Header("Explosions etc")]
    public GameObject powerupPicked;
    public GameObject bigFlash;
    public GameObject flash, defaultBirthParticle, debris, enemyTeleport, explosion, explosionFullscreen;
    [Space(6)]
    [Header("Powerups")]
    public GameObject shield;
    public GameObject doppelganger;
    [Space(6)]
    [Header("Misc")]
    public GameObject debugTrail;
    public GameObject marker, powerup, laserTemp, blackHole, electroBeam;
    List<GameObject> markers;
    public GameObject notifierPrefab;
    GameObject notifier;
    Notifier notifierScript;
    RectTransform rNotifier;
    /// <summary>
    /// Index into the four doppelganger directions, cycling 0 to 3.
    /// </summary>
    int valittuPaikka;
    int markersAmount = 4;
    public void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
        // Keeps the manager and the pools it owns alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }
    void Start()
    {
        // Markers are made before the pools; CreateMarkers returns early if they already exist.
        CreateMarkers();
        //Tehdään pooler kullekin prefabille. Aseta paikkaan jotta tulee pakolla create-funktiota ja voit osaltasi laittaa pooler.Reset(); ennen uutta kautta tms.
        poolerit.Add("flash", new Pooleri(flash, 50));
        // Each count is the most objects of that kind that can be active at once: with all 50
        // flashes active, RespawnPrefab("flash") does nothing. Dictionary.Add throws on a repeated
        // name, so each key must appear once.
        poolerit.Add("debris", new Pooleri(debris, 20));
        poolerit.Add("enemyTeleport", new Pooleri(enemyTeleport, 10));
        poolerit.Add("explosion", new Pooleri(explosion, 30));
        poolerit.Add("playerBullet", new Pooleri(playerBullet, 100));
        poolerit.Add("enemyBullet", new Pooleri(enemyBullet, 100));
        // "standard" and "weakPowerupBullet" wrap the same prefab but are separate pools with
        // their own objects (100 and 99).
        poolerit.Add("standard", new Pooleri(weakPowerupBullet, 100));
        poolerit.Add("strong", new Pooleri(strongPowerupBullet, 100));
        poolerit.Add("homing", new Pooleri(homingPowerupBullet, 100));  
        poolerit.Add("laser", new Pooleri(laserPowerupBullet, 100));
        poolerit.Add("nuke", new Pooleri(nukePowerupBullet, 100));
        poolerit.Add("fast", new Pooleri(fastPowerupBullet, 100));
        poolerit.Add("hyper", new Pooleri(hyperPowerupBullet, 100));
        poolerit.Add("wanderer", new Pooleri(wandererPowerupBullet, 100));
        poolerit.Add("swirl", new Pooleri(swirlPowerupBullet, 100));
        poolerit.Add("spin", new Pooleri(spinPowerupBullet, 100));
        poolerit.Add("mine", new Pooleri(minePowerupBullet, 20));
        poolerit.Add("blade", new Pooleri(bladePowerupBullet, 20));
        poolerit.Add("electric", new Pooleri(electricPowerupBullet, 20));
        poolerit.Add("charged", new Pooleri(chargedPowerupBullet, 5));
        poolerit.Add("tiny",new Pooleri(tinyPowerupBullet,99));
        poolerit.Add("sintti", new Pooleri(sinttiPowerupBullet, 40));
        poolerit.Add("bouncy", new Pooleri(bouncyPowerupBullet, 30));
        poolerit.Add("bubble", new Pooleri(bubblePowerupBullet, 30));

        //Tehdään unityssa valmiiksi, mutta voit lisätä esimerkiksi näin
        poolerit.Add("weakPowerupBullet", new Pooleri(weakPowerupBullet, 99));
        poolerit.Add("strongPowerupBullet", new Pooleri(strongPowerupBullet, 99));
        poolerit.Add("laserPowerupBullet", new Pooleri(laserPowerupBullet, 99));

        poolerit.Add("bigOne", new Pooleri(bigFlash, 3));
        poolerit.Add("powerup", new Pooleri(powerup, 2));
        poolerit.Add("powerupPicked", new Pooleri(powerupPicked, 2));
        // The missile pool is sized by HeliSettings.maxTargets, one missile per possible target.
        poolerit.Add("missile", new Pooleri(homingMissile, HeliSettings.maxTargets));

        poolerit.Add("birth", new Pooleri(defaultBirthParticle, 5));

        // A single shield object, which ObjectPooler fetches one frame after this Start.
        poolerit.Add("shield", new Pooleri(shield, 1));
    }
    //Lisätään uusi prefab, joka hoitaa poolingin. (Unityssa sinne on valmiiksi lisätty muutamat prefabit, mutta voit lisätä koska ja mitä tahansa)
    public void AddPoolable(string poolname, GameObject prefab, int count)
    {
        // A count of zero or less, or a name already in use, is ignored, so an existing pool is
        // never replaced.
        if (count > 0 && !poolerit.ContainsKey(poolname)) poolerit.Add(poolname, new Pooleri(prefab, count));
    }
    public void RemovePoolable(string poolname)
    {
        if (poolerit.ContainsKey(poolname))
        {
            // The pool's objects are destroyed, active ones included, before its key is dropped.
            poolerit[poolname].Destroy();
            poolerit.Remove(poolname);
        }
    }
    /// <summary>
    /// Maps each pool name to its pool; callers can also reach it directly because it is public.
    /// </summary>
    public Dictionary<string, Pooleri> poolerit = new Dictionary<string, Pooleri>();
    public void Reset() //Resetoi kaikki lisätyt poolerit
    {
        // Pools keep their objects; everything is only deactivated so it can be handed out again.
        HideMarkers();
        foreach (string name in poolerit.Keys)
        {
            poolerit[name].Reset();
        }
    }

    public void RespawnPrefab(string myName, Vector3 setPos)
    {
        // Requests made outside the play phase, and unknown names, are dropped without any error.
        if (!GeneralManager.Instance.isGamePhase()) return;
        if (poolerit.ContainsKey(myName)) poolerit[myName].SetObj(setPos);
    }
    public void RespawnPrefab(string myName, Vector3 setPos, Quaternion setRot)
    {
        if (!GeneralManager.Instance.isGamePhase()) return;
        if (poolerit.ContainsKey(myName)) poolerit[myName].SetObj(setPos, setRot);
    }
    public bool isPrefabAvailable(string myName)
    {
        // Returns false outside the play phase, for an unknown name, or when every object in the
        // pool is active.
        if (!GeneralManager.Instance.isGamePhase())  return false;
        if (poolerit.ContainsKey(myName)) return poolerit[myName].isObjAvailable();
        return false;
    }
    /// <summary>
    /// Unlike the spawn methods, this does not check the game phase. It returns an object that is
    /// still inactive, so two calls made before the first object is activated return the same one.
    /// </summary>
    public GameObject GetPrefab(string myName)
    {
        if (poolerit.ContainsKey(myName)) return poolerit[myName].GetObj();
        return null;
    }
    public void Doppelganger(Transform master)
    {
        // Example: successive calls place a copy 32 units to the right of master, then in front,
        // to the left and behind, and then start over.
        Vector3[] suunnat = { Vector3.right, Vector3.forward, -Vector3.right, -Vector3.forward };
        if (doppelganger) Instantiate(doppelganger, master.position + suunnat[valittuPaikka] * 32, master.rotation);
        // The index advances even when no doppelganger prefab is set.
        valittuPaikka++;
        if (valittuPaikka > 3) valittuPaikka = 0;
    }
    public GameObject autoMissileMarker;
    int autoMissileMarkerCount=6;
    List<Transform> magneetit=new List<Transform>();
    void CreateMarkers()
    {
        // Repeated calls keep the first autoMissileMarkerCount (6) markers instead of adding more.
        if (magneetit!=null && magneetit.Count > 0) return;
        for (int i=0;i<autoMissileMarkerCount;i++)
        {
            var DO = Instantiate(autoMissileMarker);
            DO.SetActive(false);
            DontDestroyOnLoad(DO);
            magneetit.Add(DO.transform);
        }
    }
    public void HideMarkers()
    {
        foreach(Transform suunnat in magneetit)
        {
            suunnat.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Marker i follows transform i. With 2 targets, markers 0-1 move and show while 2-5 hide.
    /// Targets past the sixth get no marker, and a null or empty list hides all markers.
    /// </summary>
    public void UpdateMagnetPositions(List<Transform> seurattavat)
    {
        if (seurattavat!=null && seurattavat.Count > 0)
        {
            for (int i = 0; i < magneetit.Count; i++)
            {
                if (seurattavat.Count > i)
                {
                    magneetit[i].position = seurattavat[i].position;
                    if (!magneetit[i].gameObject.activeSelf) magneetit[i].gameObject.SetActive(true);
                }
                else
                {
                    if (magneetit[i].gameObject.activeSelf) magneetit[i].gameObject.SetActive(false);
                }
            }
        }
        else HideMarkers();

    }
}

/// <summary>
/// A fixed-size list of objects made from one prefab, all created up front, inactive, and kept
/// across scene loads. An object counts as free while it is inactive in the hierarchy, so returning
/// it to the pool only takes SetActive(false).
/// </summary>
public class Pooleri
{
    List<GameObject> pooledObj;
    public Pooleri(GameObject prefab, int pooledCount = 5)
    {
        pooledObj = new List<GameObject>();
        for (int i = 0; i < pooledCount; i++)
        {
            GameObject obj = MonoBehaviour.Instantiate(prefab);
            // Appends the index to the clone's name, e.g. "flash(Clone)" becomes "flash(Clone)3".
            obj.name += i;
            obj.SetActive(false);
            MonoBehaviour.DontDestroyOnLoad(obj);
            pooledObj.Add(obj);

        }
    }
    public void Destroy()
    {
        for (int i = 0; i < pooledObj.Count; i++)
        {
            if (pooledObj[i] != null) MonoBehaviour.Destroy(pooledObj[i]);
        }
        // With the list set to null, any later call on this pool throws; PoolManager removes the
        // pool from its dictionary right after calling this.
        pooledObj = null;
    }
    public void Reset()
    {
        for (int i = 0; i < pooledObj.Count; i++)
        {
            // Entries destroyed elsewhere compare equal to null in Unity and are skipped by every
            // loop here.
            if (pooledObj[i] != null) pooledObj[i].SetActive(false);
        }
    }
    public void SetObj(Vector3 pos)
    {
        for (int i = 0; i < pooledObj.Count; i++)
        {
            // Takes the first free object in list order; when every object is active, nothing is
            // spawned.
            if (pooledObj[i] != null && !pooledObj[i].activeInHierarchy)
            {
                pooledObj[i].transform.position = pos;
                pooledObj[i].SetActive(true);
                break;
            }
        }
    }
    public void SetObj(Vector3 pos, Quaternion rot)
    {
        for (int i = 0; i < pooledObj.Count; i++)
        {
            if (pooledObj[i] != null && !pooledObj[i].activeInHierarchy)
            {
                pooledObj[i].transform.position = pos;
                pooledObj[i].transform.rotation = rot;
                pooledObj[i].SetActive(true);
                break;
            }
        }
    }
    public bool isObjAvailable()
    {
        for (int i = 0; i < pooledObj.Count; i++)
        {
            if (pooledObj[i] != null && !pooledObj[i].activeInHierarchy)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// The returned object is still inactive; the caller must activate it, or the next call returns
    /// the same object.
    /// </summary>
    public GameObject GetObj()
    {
        for (int i = 0; i < pooledObj.Count; i++)
        {
            if (pooledObj[i] != null && !pooledObj[i].activeInHierarchy)
            {
                return pooledObj[i];
            }
        }
        return null;
    }
    /// <summary>
    /// This sets the position but, like GetObj(), leaves the object inactive.
    /// </summary>
    public GameObject GetObj(Vector3 pos)
    {
        for (int i = 0; i < pooledObj.Count; i++)
        {
            if (pooledObj[i] != null && !pooledObj[i].activeInHierarchy)
            {
                pooledObj[i].transform.position = pos;
                return pooledObj[i];
            }
        }
        return null;
    }
}
