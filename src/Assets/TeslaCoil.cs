/*
 * Draws a jagged lightning line from this object to a target for a limited time with a
 * LineRenderer. Strike sets the end time and can also set the target, and Update redraws the line
 * each frame until that time, hiding it afterwards. Inner points lie on the straight path plus
 * offsets from a small pool of random horizontal vectors, which are cycled per point and
 * reshuffled every freq seconds to make the flicker.
 */
using UnityEngine;

public class TeslaCoil : MonoBehaviour
{
    public LineRenderer lineRenderer;
	
	/// <summary>
	/// Vertex count including both end points.
	/// </summary>
	private int count = 15;

    private float updateLightningAt;

    private Vector3[] randomPos;

    private float maxAmplitude = 24f;

    private float freq = 0.05f;

    private int randomPosCount = 9;

    private float duration = 0.25f;

    private Transform a;

    private Transform b;

    private int posIndex;

    private float endsAt;

    private void OnEnable()
    {
        a = transform;

        if (lineRenderer == null)
        {
            Debug.Log("lineRenderer missing");
            Destroy(this);
        }

        CreateRandomPositions();
    }

    private void OnDisable()
    {
        CancelInvoke();
    }

    public void SetTarget(Transform t)
    {
        b = t;
    }

    private void CreateRandomPositions()
    {
        randomPos = new Vector3[randomPosCount];
        for (int i = 0; i < randomPosCount; i++)
        {
            // A random point within maxAmplitude, with y zeroed so the jitter is horizontal only.
            randomPos[i] = Random.insideUnitSphere * maxAmplitude;
            randomPos[i].y = 0;
        }
    }

    /// <summary>
    /// Reuses the current target, and is ignored when there is none.
    /// </summary>
    public void Strike(float duration)
    {
        if (b == null)
        {
            return;
        }
        endsAt = Time.time + duration;
    }

    public void Strike(Transform tgt, float duration)
    {
        if (tgt == null)
        {
            return;
        }

        b = tgt;
        endsAt = Time.time + duration;
    }

    private void UpdateLine()
    {
        // While paused, the line keeps its last shape.
        if (Time.timeScale <= 0f)
        {
            return;
        }

        lineRenderer.SetVertexCount(count);

        Vector3 dir = b.position - a.position;


        lineRenderer.SetPosition(0, a.position + Vector3.up);

        for (int i = 1; i < count - 1; i++)
        {
            // Point i sits at i/count of the way; with count 15, point 5 is a third of the way.
            // Points 1..13 draw on a pool of 9 offsets, so posIndex carries over between frames.
            lineRenderer.SetPosition(i, a.position + dir * i / count + randomPos[posIndex]);
            posIndex++;
            if (posIndex >= randomPosCount)
            {
                posIndex = 0;
            }
        }

        lineRenderer.SetPosition(count - 1, b.position);

        if (Time.time > updateLightningAt)
        {
            randomPos = MyUtils.shuffledVectors(randomPos);
            updateLightningAt = Time.time + freq;
        }

        lineRenderer.enabled = true;
    }

    private void Update()
    {
        if (GameManager.Instance != null)
        {
            if (!GameManager.Instance.isGameStarted())
            {
                return;
            }
        }

        if (b == null)
        {
            lineRenderer.enabled = false;
            return;
        }

        if(endsAt > Time.time)
        {
            UpdateLine();
        }
        else
        {
            lineRenderer.enabled = false;
        }
    }
}
