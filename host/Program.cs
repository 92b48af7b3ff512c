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
        while ((line = Console.ReadLine()) != null && Actions.Apply(line))
        {
        }
    }
}
