using System;

/// <summary>
/// The start: builds one level scene from the game's classes and runs it (see issue 8).
/// </summary>
public static class Program
{
    public static void Main()
    {
        Console.WriteLine("The scene waits on the game's missing classes.");
    }
}
