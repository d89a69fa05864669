/// <summary>
/// An ad system event with two texts, such as a provider tag and the variant asked for.
/// </summary>
public delegate void AdActionDoubleString(string first, string second);
