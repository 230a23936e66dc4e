/// <summary>
/// How an NPC decides to fire: only when close, or always.
/// </summary>
public enum NPCFiringType {onCloseDistance, always};
