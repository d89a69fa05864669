/// <summary>
/// The two modes a flare's brightness can be in: Automatic or ByValue.
/// </summary>
public enum FlareState { Automatic, ByValue }
