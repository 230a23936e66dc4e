/// <summary>
/// The four spawn directions, listed clockwise starting from top.
/// </summary>
public enum SpawnDir {top, right, bottom, left};
