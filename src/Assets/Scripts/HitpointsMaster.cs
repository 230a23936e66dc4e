/*
 * Treats several Hitpoints as one object: each frame it sums their positive hp, and the first time
 * the total reaches zero it spawns debris, hides the listed renderers, and disables and untargets
 * each breakable object. OnEnable with doReset resets every slave and shows the renderers again.
 */
using UnityEngine;

public class HitpointsMaster : MonoBehaviour
{
    public Hitpoints[] slaveHP;
    public Renderer[] rend;
    public GameObject[] breakable;
    private bool killed;
    public GameObject debris;
    public bool doReset = true;

    void OnEnable()
    {
        if (doReset)
        {
            Reset();
        }
    }

    void Update()
    {
        // The killed flag keeps the destruction from repeating every frame until Reset.
        if (killed) return;

        if(getTotalHP() <= 0)
        {
            killed = true;
            Destroy();
        }
    }

    private void Destroy()
    {
        Instantiate(debris, transform.position, Quaternion.identity);

        foreach (Renderer r in rend)
        {
            r.enabled = false;
        }

        foreach (GameObject g in breakable)
        {
            if (g.activeSelf)
            {
                g.SetActive(false);
            }

            GameManager.Instance.RemoveTarget(g);
        }
    }

    private void Reset()
    {
        foreach (Hitpoints hp in slaveHP)
        {
            hp.Reset();
        }
        foreach (Renderer r in rend)
        {
            r.enabled = true;
        }

        killed = false;
    }

    private int getTotalHP()
    {
        int sumHP = 0;
        foreach (Hitpoints hp in slaveHP)
        {
            // Negative hp counts as zero, so overkill on one part does not cancel hp left on
            // another.
            if (hp.hp > 0) sumHP += hp.hp;
        }

        return sumHP;
    }
}
