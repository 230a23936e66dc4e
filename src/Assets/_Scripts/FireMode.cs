/// <summary>
/// Shot patterns for firing; single is the zero default value.
/// </summary>
public enum FireMode {single, doubleFire, triple, sides, oneEighty, threeSixty, loop, yShape};
