/// <summary>
/// Movement patterns an NPC can use; homing is the zero default.
/// </summary>
public enum NPCMovement {homing, direct, sin, circle, dasher, pingPongCircle, lookAt};
