/// <summary>
/// An ad system event with a text, such as the tag of the provider that raised it.
/// </summary>
public delegate void AdActionString(string value);
