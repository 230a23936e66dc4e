/// <summary>
/// Progress counters an unlock can depend on; waveCount is the default.
/// </summary>
public enum UnlockType {waveCount, stageClearCount, killCount, powerupsUsed, highestStage, deathCount};
