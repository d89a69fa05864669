/// <summary>
/// An ad system event with a number, such as the reward of a watched video.
/// </summary>
public delegate void AdActionInt(int value);
