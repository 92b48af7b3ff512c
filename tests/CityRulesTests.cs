using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the stage rests on: pool reuse and refill, the block factory's directions and exits,
/// the clock's text and the score multiplier.
/// </summary>
public class CityRulesTests
{
    static void Ride()
    {
        TestGame.Ride();
        GameObject.Find("Laser").SetActive(false);
        GameObject.Find("TeslaCoil").SetActive(false);
        TestGame.Run(1f);
    }

    // A component whose Awake does not run: its object stays inactive.
    static T Idle<T>() where T : Component
    {
        TestGame.Start();
        GameObject go = new GameObject();
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    [Fact]
    public void APoolHandsOutEachOfItsUnitsInTurnBeforeReusingTheOldest()
    {
        TestGame.Start("Loader");
        TestGame.Run(15f);
        WorldText[] got = Enumerable.Range(0, 20).Select(_ => WorldTextPool.instance.GetUnit()).ToArray();
        Assert.Equal(10, got.Take(10).Distinct().Count());
        Assert.Equal(got.Take(10), got.Skip(10));
        // Asked by index, a pool gives that prefab even when an earlier prefab's name holds its name.
        var pool = new CityObjects.CityObjectsPool.CityPrefabPool(new[] { new GameObject("Rampage"), new GameObject("Ramp") }, 1, null, "Names");
        pool.CreatePoolForPrefabs();
        Assert.Equal("Ramp", pool.GetUnit(1).name);
    }

    [Fact]
    public void APoolRefillsTheUnitsASceneChangeDestroyedAndTakesBackTheOnesLeftOut()
    {
        TestGame.Start("Loader");
        TestGame.Run(15f);
        WorldText lost = WorldTextPool.instance.GetUnit(), left = WorldTextPool.instance.GetUnit();
        lost.transform.SetParent(new GameObject("SceneObject").transform);
        left.gameObject.SetActive(true);
        Transform container = left.transform.parent;
        Engine.LoadScene("MainMenu");
        TestGame.Run(0.1f);
        Assert.True(lost == null);
        Assert.Equal(10, container.childCount);
        Assert.All(container.GetComponentsInChildren<WorldText>(true), t => Assert.False(t.gameObject.activeSelf));
        TestGame.AssertNoErrors();
    }

    [Theory]
    [InlineData(ExitDirection.North, ExitDirection.South)]
    [InlineData(ExitDirection.South, ExitDirection.North)]
    [InlineData(ExitDirection.East, ExitDirection.West)]
    [InlineData(ExitDirection.West, ExitDirection.East)]
    public void ABlockIsEnteredFromTheSideOppositeItsParentsExit(ExitDirection exit, ExitDirection entrance)
    {
        Assert.Equal(entrance, Idle<BlockFactory>().GetOppositeDirection(exit));
    }

    /// <summary>
    /// A new block far out in the city with some of its neighbours' places taken (by blocks, on
    /// layer 12) gets its two exits, valued 1..5, only toward free places, unrelated objects there
    /// aside; with too few free it gets fewer.
    /// </summary>
    [Theory]
    [InlineData(0, 2)]
    [InlineData(3, 1)]
    [InlineData(4, 0)]
    public void ABlockOpensItsExitsOnlyTowardFreePlaces(int taken, int exits)
    {
        Ride();
        Vector3 at = new Vector3(600f, 0f, 600f);
        Vector3[] around = { Vector3.forward, Vector3.back, Vector3.right, Vector3.left };
        for (int i = 0; i < taken; i++)
        {
            new GameObject("Taken") { layer = 12 }.AddComponent<BoxCollider>().transform.position = at + around[i] * Prefabs.BlockSize;
        }
        new GameObject("Other").AddComponent<BoxCollider>().transform.position = at + around[3] * Prefabs.BlockSize;
        CityBlock block = BlockFactory.Instance.GenerateBlock(Vector3.zero, ExitDirection.North, 2);
        block.transform.position = at;
        BlockFactory.Instance.OpenExitPaths(block);
        TestGame.Run(0.1f);
        Assert.Equal(exits, block.exitDirections.Count);
        Assert.All(block.exitDirections, e => Assert.InRange(e.Value, 1, 5));
        Assert.Equal(new[] { ExitDirection.North, ExitDirection.South, ExitDirection.East, ExitDirection.West }.Take(taken), block.blockedExits.OrderBy(e => e));
        Assert.DoesNotContain(block.exitDirections.Keys, block.blockedExits.Contains);
        TestGame.AssertNoErrors();
    }

    [Theory]
    [InlineData(0f, "00:00")]
    [InlineData(59.99f, "00:59")]
    [InlineData(125.7f, "02:05")]
    [InlineData(600f, "10:00")]
    [InlineData(6000f, "100:00")]
    public void TheClockReadsMinutesAndSeconds(float seconds, string text)
    {
        Assert.Equal(text, Idle<GameManager>().TimeToString(seconds));
    }

    /// <summary>
    /// Each award fills the multiplier bar by points x 0.3 / (100 x level); filling it raises the
    /// level by one and leaves it full, up to x3.
    /// </summary>
    [Theory]
    [InlineData(new[] { 300 }, 1)]
    [InlineData(new[] { 334 }, 2)]
    [InlineData(new[] { 5000 }, 2)]
    [InlineData(new[] { 400, 1 }, 3)]
    [InlineData(new[] { 400, 1, 1 }, 3)]
    public void TheScoreMultiplierRisesOneLevelPerFullBarUpToThree(int[] awards, int multiplier)
    {
        Ride();
        foreach (int points in awards)
        {
            UIManager.Instance.UpdateScore(points);
        }
        TestGame.Run(0.1f);
        Assert.Equal(multiplier, UIManager.Instance.scoreMultiplier);
        Assert.Equal("x" + multiplier, GameObject.Find("MultiplierValue").GetComponent<UnityEngine.UI.Text>().text);
    }
}
