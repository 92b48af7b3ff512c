using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BootTests
{
    [Fact]
    public void LoaderFillsThePoolsAndSwitchesToTheMainMenu()
    {
        TestGame.Start("Loader");
        Loader loader = TestGame.Find<Loader>();
        Text label = loader.transform.Find("LoaderText").GetComponent<Text>();
        Image fill = loader.transform.Find("LoaderFill").GetComponent<Image>();
        var labels = new List<string>();
        var fills = new List<float>();
        // labels records a text only when it differs from the previous one, so each loader step
        // appears once however many of the 750 frames it stays on screen.
        for (int i = 0; i < 750; i++)
        {
            Engine.Frame();
            if (labels.LastOrDefault() != label.text) labels.Add(label.text);
            fills.Add(fill.fillAmount);
        }
        Assert.Equal(new[] { "DRAWING UI", "CALLING THE CAMERA MAN", "HIRING ZOMBIES", "SETTING UP SPECIAL EFFECTS", "RELOADING GATLING GUN",
            "POLISHING MISSILES", "INFECTING CIVILIANS", "CLEANING THE STREET", "ORIENTING THE ZOMBIES", "FINISHING PAINT JOBS",
            "LOANING YOUR REWARDS", "ALMOST DONE" }, labels);
        // The fill starts full and only its first five distinct values are fixed; later steps are
        // checked only by the final value being below 0.3.
        Assert.Equal(new[] { 1f, 0.9f, 0.85f, 0.75f, 0.7f }, fills.Distinct().Take(5));
        Assert.True(fills.Last() < 0.3f);
        Assert.False(loader.gameObject.activeSelf);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.True(BlockPool.hasInstance);
        TestGame.AssertNoErrors();
    }
}
