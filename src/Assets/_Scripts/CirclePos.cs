/*
 * Moves its object to points on a circle around the player, or around the stage origin in stage 0.
 * It steps through 24 angles 15 degrees apart in shuffled order and reshuffles after each full
 * pass.
 */
using UnityEngine;
public class CirclePos : MonoBehaviour
{
	private int x;
	public bool lookAtOrigo = true;

	private int[] rotations = { 0, 15, 30, 45, 60, 75, 90, 105, 120, 135, 150, 165, 
			180, 195, 210, 225, 240, 255, 270, 285, 300, 315, 330, 345};
	private int radius = 140;
	private int tutorialRadius = 140;

	// Use this for initialization
	void Start ()
	{
		Vector3 tmpPos = transform.position;
		tmpPos.y = GameManager.Instance.flightHeight;
		transform.position = tmpPos;
		Shuffle ();
	}

	public void SetRadius(int setRad)
	{
		radius = setRad;
	}

	public void NextPos()
	{
		int x0 = rotations [x];
		x++;
		// After the last angle, the index wraps to 0 and a new order is drawn for the next angle.
		if (x >= rotations.Length)
		{
			x = 0;
			Shuffle ();
		}

		// Example: 90 degrees gives lookDir (1,0,0), placing the point 140 units along +x.
		Quaternion tmpRot = Quaternion.Euler (0.0f, rotations[x], 0.0f);
		Vector3 lookDir = tmpRot * Vector3.forward;
		Vector3 TargetPos = GameManager.Instance.getPlayerTransform().position + lookDir * radius;
		if (GeneralManager.Instance.getCurrentStageIndex() == 0)
        {
			TargetPos = GameManager.Instance.getCurrentOrigo() + lookDir * tutorialRadius;
		}

		// Points back at the player, even in stage 0.
		Vector3 lookDir0 = GameManager.Instance.getPlayerTransform().position - TargetPos;
		transform.position = TargetPos;

		if (lookAtOrigo)
		{
			transform.rotation = Quaternion.LookRotation (lookDir0, transform.up);
		}
	}

	void Shuffle()
	{
		for (int i=0; i<rotations.Length; i++)
		{
			int tmp = rotations[i];
			// Integer Random.Range excludes the maximum, so r stays in bounds.
			int r = Random.Range(i, rotations.Length);
			rotations[i] = rotations[r];
			rotations[r] = tmp;
		}
	}
}
