using UnityEngine;
using static Scenes;

/// <summary>
/// Rewards: the RewardsManager showing how many rewards were bought, and the way back to the menu.
/// </summary>
public static class RewardsScene
{
    public static void Build()
    {
        Canvas canvas = Canvas("RewardsCanvas");
        Label("RewardsTitle", canvas.transform, "REWARDS TO OPEN");
        Set(canvas.gameObject.AddComponent<RewardsManager>(), "countText", Label("RewardsCount", canvas.transform, "0"));
        Btn("Return", canvas.transform, () => TransitionManager.instance.SceneSwitch("MainMenu"));
    }
}
