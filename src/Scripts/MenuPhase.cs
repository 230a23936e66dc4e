/// <summary>
/// Menu screens and states, from title through game to paused.
/// </summary>
public enum MenuPhase {Title, Main, Options, Vehicle, Stage, Game, Paused};
