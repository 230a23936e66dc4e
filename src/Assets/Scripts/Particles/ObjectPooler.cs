/*
 * Offers scene-wide helpers through the static current reference. It spawns the charger and
 * debug-trail prefabs and shows timed on-screen notices. Awake builds one inactive notifier
 * template under the object named Canvas, and Write clones it for each message. Start waits one
 * frame and then takes the single shield object from PoolManager, which DrawShield moves and
 * toggles.
 */
using UnityEngine;
using System.Collections;

public class ObjectPooler : MonoBehaviour
{
    public static ObjectPooler current; // singleton
    [Space(6)]
    [Header("Misc")]
    public GameObject debugTrail;
    public GameObject charger;
    GameObject pooledShield;
    public GameObject notifierPrefab;
    GameObject notifier;
    Notifier notifierScript;
    RectTransform rNotifier;
    public void Charger(Transform myParent)
    {
        Instantiate(charger, myParent.position, Quaternion.identity);
    }
    public void DebugTrail(Transform myParent) {
        var DO= Instantiate(debugTrail, myParent.position, Quaternion.identity);
    }
    void Awake()
    {
        // It is set in Awake so that other scripts can use current from their own Start.
        current = this;
        if (notifierPrefab)
        {
            notifier = Instantiate(notifierPrefab);
            notifierScript = notifier.GetComponent<Notifier>();
            // The template stays inactive with empty text; only its copies are ever shown.
            notifierScript.UpdateTextImage(string.Empty, null);
            rNotifier = notifier.GetComponent<RectTransform>();
            rNotifier.transform.SetParent(GameObject.Find("Canvas").transform, false);
            rNotifier.localScale = Vector3.one;
            rNotifier.localPosition = new Vector3(0, -230, 0);
            notifier.SetActive(false);
        }
    }
    public void Write(string msg, Sprite img, float duration)
    {
        // The template's text is changed before cloning, so the copy carries this message and
        // image.
        notifierScript.UpdateTextImage(msg, img);
        var copy=Instantiate(notifier, notifier.transform.position, notifier.transform.rotation);
        copy.transform.parent = notifier.transform.parent;
        copy.SetActive(true);
        // Each notice is a separate copy destroyed after duration seconds, so overlapping calls
        // show several notices at once.
        Destroy(copy, duration);
    }
    IEnumerator Start()
    {
        yield return null; // the pool manager fills its pools in its own Start
        // GetPrefab hands out a free pooled object without activating it; the shield pool holds
        // one, so this same instance is reused.
        pooledShield = PoolManager.Instance.GetPrefab("shield");
        pooledShield.SetActive(false);
    }
    public void DrawShield(Vector3 wantedPos, bool isActive)
    {
        // This does nothing until Start has fetched the shield.
        if (pooledShield) {
            pooledShield.transform.position = wantedPos;
            pooledShield.SetActive(isActive);
        }
    }
}
