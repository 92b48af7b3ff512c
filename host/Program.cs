using System;
using UnityEngine;

/// <summary>
/// The start: registers the scenes, loads Loader, then applies the player's actions from standard
/// input, one a line, until "quit" or the end of input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Progress is kept in the working directory, so it lasts between runs.
        PlayerPrefs.FilePath = "playerprefs.json";
        Scenes.Register();
        Engine.LoadScene("Loader");

        string line;
        while ((line = Console.ReadLine()) != null && Apply(line))
        {
        }
    }

    // A line with a missing number, or a number, key or argument that does not read, prints the usage line.
    static bool Apply(string line)
    {
        try
        {
            return Actions.Apply(line);
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            Console.WriteLine(Actions.Usage);
            return true;
        }
    }
}
