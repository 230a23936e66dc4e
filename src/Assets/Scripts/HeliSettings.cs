using UnityEngine;

/// <summary>
/// Parallel tables indexed by helicopter; every array needs one entry per helicopter, four here.
/// </summary>
public static class HeliSettings  {

    public static readonly int[] speed = new int[] { 69, 58, 64, 60 };

    public static readonly float[] acceleration = new float[] { 15, 18, 10, 5.5f }; // kotelon iso(heli 1), huippunopea (heli 0), eli mitä korkeampi numero sitä nopeammin se kiihdyttää liikeen huippunopeuteen.

    public static readonly int[] rotationSpeed = new int[] { 140, 280, 135, 200 }; // hiiren kanssa

    public static readonly int[] rotationSpeedJoystick = new int[] { 4, 6, 3, 5 }; // ohjaimen kanssa

    public static readonly int[] firingRange = new int[] { 125, 110, 135, 110 };

    public static readonly int[] dashDamage = new int[] { 3, 2, 5, 6 };

    public static int maxTargets = 5; // kuinka monta kohdetta ase pystyy kohtaan aimaamaan samanaikaisesti

    public static bool enemyFollowPlayer = true;

}
