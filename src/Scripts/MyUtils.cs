/*
 * Shared helpers: in-place shuffles, a walk through 24 compass angles 15 degrees apart that uses
 * each angle once before reshuffling, and a two-colour blink driven by game time.
 */
using UnityEngine;

public static class MyUtils {

	static int[] circleAngles = { 0, 15, 30, 45, 60, 75, 90, 105, 120, 135, 150, 165,
			180, 195, 210, 225, 240, 255, 270, 285, 300, 315, 330, 345 };
	static int circleIndex;

	static T[] shuffled<T>(T[] arr) {
		for (int i = 0; i < arr.Length; i++) {
			T tmp = arr[i];
			// Random.Range with ints excludes the maximum, so r lies in [i, Length); the array is
			// shuffled in place and returned.
			int r = Random.Range(i, arr.Length);
			arr[i] = arr[r];
			arr[r] = tmp;
		}
		return arr;
	}

	public static Vector3[] shuffledVectors(Vector3[] arr) {
		return shuffled(arr);
	}

	public static int[] shuffledIntegers(int[] arr) {
		return shuffled(arr);
	}

	public static GameObject[] shuffledGameObjects(GameObject[] arr) {
		return shuffled(arr);
	}

	// shuffles the angles RandomOnCircle walks through, so successive points spread around the circle
	public static void ShuffleCircle() {
		circleAngles = shuffledIntegers(circleAngles);
		circleIndex = 0;
	}

	public static Vector3 RandomOnCircle(Vector3 center, float radius) {
		// Before any ShuffleCircle call the angles are in order, so the first 24 points go 0, 15,
		// 30 and so on.
		if (circleIndex >= circleAngles.Length) {
			ShuffleCircle();
		}
		Vector3 dir = Quaternion.Euler(0f, circleAngles[circleIndex], 0f) * Vector3.forward;
		circleIndex++;
		return center + dir * radius;
	}

	// alternates between two colours ten times a second (crosshair lock-on)
	public static Color BlinkingColor() {
		// At Time.time 1.25, Floor(12.5) is 12, which is even, so the colour is white.
		if (Mathf.Floor(Time.time * 10f) % 2f == 0f) {
			return Color.white;
		}
		return Color.red;
	}
}
