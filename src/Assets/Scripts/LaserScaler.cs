/*
 * Each frame sets this renderer's material alpha to the linked gun's loading percent.
 */
using UnityEngine;

public class LaserScaler : MonoBehaviour
{
    public NPCGun gun;
    private Transform t;
    private Vector3 initScale;
    private Vector3 myScale;
    private Renderer rendi;
    private Color myCol;

    void Start()
    {
        rendi = GetComponent<Renderer>();
        // The colour is cached once, so only alpha changes later and the RGB stays as it was at
        // Start.
        myCol = rendi.material.color;
        t = transform;
        initScale = t.localScale;
        myScale = t.localScale;
    }

    void Update()
    {
        float alpha = gun.getLoadingPercent();
        myCol.a = alpha;
        rendi.material.color = myCol;

    }
}
