/// <summary>
/// An ad system event with no data, such as the end of an ad.
/// </summary>
public delegate void AdAction();
