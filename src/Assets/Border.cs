using UnityEngine;

// The play-area circle (on the GameObject "border"). At each wave start it centres on the player and closes in
// to its radius at shrinkSpeed; between waves it backs away out of reach. Every frame it hands its centre and
// radius to GameManager.CheckPlayerDistance, which pushes the player back (and hurts while applyDamage is on).
public class Border : MonoBehaviour
{
    public float closeInFrom = 1.5f;    // at a wave start the circle begins at this many radii and shrinks to the radius
    public float awayRadius = 4f;       // TaaksePoistu: how far (in radii) it backs away
    public float awaySpeed = 200f;      // and how fast (faster than any heli)
    public float moveSpeed = 12f;       // SetMoving(true): the centre drifts after the player this fast
    public LineRenderer line;           // optional visual
    public int segments = 48;

    int shrinkSpeed = 10;
    bool moving;
    int radius = 210;
    Vector3 origo;
    float currentRadius;
    float wantedRadius;
    float rate;
    bool applyDamage;

    void Start()
    {
        if (line == null)
        {
            line = GetComponentInChildren<LineRenderer>();
        }
        if (line != null)
        {
            line.SetVertexCount(segments + 1);
        }
        origo = transform.position;
        currentRadius = wantedRadius = radius * awayRadius;
    }

    public void SetShrinkSpeed(int speed)
    {
        shrinkSpeed = speed;
    }

    public void SetMoving(bool status)
    {
        moving = status;
    }

    public void SetRadius(int setRadius)
    {
        radius = setRadius;
    }

    public void UpdateCircle()
    {
        if (GameManager.Instance.getPlayerTransform() != null)
        {
            origo = GameManager.Instance.getPlayerTransform().position;
        }
        origo.y = GameManager.Instance.flightHeight;
        GameManager.Instance.setCurrentOrigo(origo);
        currentRadius = radius * closeInFrom;
        wantedRadius = radius;
        rate = shrinkSpeed;
        applyDamage = true;
    }

    public void TaaksePoistu()
    {
        wantedRadius = radius * awayRadius;
        rate = awaySpeed;
        applyDamage = false;
    }

    public void Shrinken()
    {
        wantedRadius = 0f;
        rate = radius;
        applyDamage = false;
    }

    void Update()
    {
        if (GameManager.Instance == null)
        {
            return;
        }
        float step = rate * Time.deltaTime;
        if (Mathf.Abs(wantedRadius - currentRadius) <= step)
        {
            currentRadius = wantedRadius;
        }
        else
        {
            currentRadius += wantedRadius > currentRadius ? step : -step;
        }

        if (moving && applyDamage && GameManager.Instance.getPlayerTransform() != null)
        {
            Vector3 toPlayer = GameManager.Instance.getPlayerTransform().position - origo;
            toPlayer.y = 0f;
            float m = moveSpeed * Time.deltaTime;
            origo = origo + (toPlayer.sqrMagnitude > m * m ? toPlayer.normalized * m : toPlayer);
        }
        origo.y = GameManager.Instance.flightHeight;
        transform.position = origo;

        if (!GameManager.Instance.isGameOver())
        {
            GameManager.Instance.CheckPlayerDistance(origo, currentRadius, applyDamage);
        }
        DrawCircle();
    }

    void DrawCircle()
    {
        if (line == null)
        {
            return;
        }
        line.enabled = currentRadius > 0f && currentRadius < radius * awayRadius;
        for (int i = 0; i <= segments; i++)
        {
            line.SetPosition(i, origo + Quaternion.Euler(0f, i * 360f / segments, 0f) * Vector3.forward * currentRadius);
        }
    }
}
