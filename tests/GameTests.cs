/*
 * xUnit tests that run the game's scripts on the stub engine and mostly read results back from the
 * save through ES3. Each test enters a scene, calls the game's public methods directly, and
 * compares keys and fields with traced numbers. Where a result waits on Start, a camera move or
 * smoothing, Engine.RunFrames advances time in sixtieths of a second.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The save file and the inst singletons are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on an empty save with the start's scene, as the game starts at build index 0,
// then opens a scene with the game's own LoadScenes and presses the game's buttons.
public class GameTests
{
    /// <summary>
    /// Runs before each test: the save file is removed, and the builder is set because Program.Main
    /// never runs here.
    /// </summary>
    public GameTests()
    {
        ES3.DeleteFile();
        Engine.sceneBuilder = Program.BuildScene;
    }

    /// <summary>
    /// Build index 0 comes first only so that LoadScenes exists. Its LoadScene writes
    /// EnterOfficeScene and loads the wanted index, so the Attributes returned is the new scene's.
    /// </summary>
    static Attributes Enter(int buildIndex)
    {
        SceneManager.LoadScene(0);
        Get<LoadScenes>().LoadScene(buildIndex);
        return Get<Attributes>();
    }

    /// <summary>
    /// Engine.behaviours is cleared on each load, so this finds the current scene's component; it
    /// throws if there is none.
    /// </summary>
    static T Get<T>()
    {
        return Engine.behaviours.OfType<T>().First();
    }

    static void AssertNear(Vector3 expected, Vector3 actual)
    {
        Vector3 d = actual - expected;
        Assert.True(Math.Abs(d.x) + Math.Abs(d.y) + Math.Abs(d.z) < 0.01f, actual + " is not near " + expected);
    }

    [Fact]
    public void StartUpWritesDefaultsDerivesTheLevelAndKeepsASave()
    {
        // Build index 5 yields currentLevel 3 and the enemy values below; entering with a fresh
        // save writes its defaults.
        Attributes a = Enter(5);
        Assert.Equal((100f, -15, 200, 3), (ES3.Load<float>("PlayerHP"), ES3.Load<int>("PlayerBombDamage"), ES3.Load<int>("Coin"), ES3.Load<int>("StarCoin")));
        Assert.Equal((0, 0, 0, 0), (ES3.Load<int>("PlayerHPLevel"), ES3.Load<int>("PlayerBombLevel"), ES3.Load<int>("ExtraCoinLevel"), ES3.Load<int>("OfficeLevel")));
        Assert.Equal((3, 86f, 200f, 204f, -18), (a.currentLevel, a.EnemyHP, a.S_Battle_EnemyHP, a.BossHP, a.EnemyBombDamage));
        Assert.Equal((100, 100, 100, 3), (a.HPUpgradeCost, a.DmgUpgradeCost, a.ExtraCoinUpgradeCost, a.OfficeUpdateStarCost));

        ES3.Save("Coin", 999);
        ES3.Save("PlayerHPLevel", 2);
        ES3.Save("ExtraCoinLevel", 1);
        // Saved values win over defaults on the next entry: HP level 2 gives a cost of 300, and
        // extra-coin level 1 gives 25.
        a = Enter(5);
        Assert.Equal((999, 300, 25), (a.Coin, a.HPUpgradeCost, a.ExtraCoin));
    }

    [Fact]
    public void OfficeSceneShowsTheUnlockedBuildingsAndFreeHireSlots()
    {
        ES3.Save("OfficeLevel", 1);
        Attributes a = Enter(1);
        // OfficeLevel 1 shows building 0 and the first upgrade building. HireEmployees holds one
        // character per slot, three here from maxLevel 3.
        Assert.Equal(new[] { true, true, false, false }, a.OfficeBuildings.Select(b => b.activeSelf));
        Assert.Equal("000", ES3.Load<string>("HireEmployees"));

        a = Enter(5);
        Assert.Equal(0, ES3.Load<int>("EnterOfficeScene"));
        Assert.False(a.OfficeBuildings[1].activeSelf);
    }

    [Fact]
    public void UpgradesPayTheirCostRaiseTheirLevelAndNeedTheCoins()
    {
        Attributes a = Enter(5);
        // Coins go from 200 to 100 for HP (100 to 130, cost now 200), then from 100 to 0 for
        // damage (-15 to -20).
        a.PlayerHPAdd();
        Assert.Equal((100, 130f, 1, 200), (ES3.Load<int>("Coin"), ES3.Load<float>("PlayerHP"), ES3.Load<int>("PlayerHPLevel"), a.HPUpgradeCost));
        a.PlayerBombDamageAdd();
        Assert.Equal((0, -20, 1, 200), (ES3.Load<int>("Coin"), ES3.Load<int>("PlayerBombDamage"), ES3.Load<int>("PlayerBombLevel"), a.DmgUpgradeCost));

        // With 0 coins both the 200 and the 100 upgrade are refused, and nothing changes.
        a.PlayerHPAdd();
        a.ExtraCoinAdd();
        Assert.Equal((0, 130f, 200, 0, 100), (ES3.Load<int>("Coin"), ES3.Load<float>("PlayerHP"), a.HPUpgradeCost, ES3.Load<int>("ExtraCoinLevel"), a.ExtraCoinUpgradeCost));

        ES3.Save("Coin", 100);
        a.ExtraCoinAdd();
        Assert.Equal((0, 1, 25, 200), (ES3.Load<int>("Coin"), ES3.Load<int>("ExtraCoinLevel"), a.ExtraCoin, a.ExtraCoinUpgradeCost));
    }

    [Fact]
    public void RewardsPayTheStageRewardOnceOrThriceAndThreeStars()
    {
        // ExtraCoinLevel 2 at build index 6: Reward adds 190 (200 to 390), Three_Reward_Coin adds
        // three times that, 570, and StarCoinReward adds 3.
        ES3.Save("ExtraCoinLevel", 2);
        Attributes a = Enter(6);
        // One frame runs first, so Start has run on every active component before the rewards.
        Engine.RunFrames(1);
        a.Reward();
        Assert.Equal(390, ES3.Load<int>("Coin"));
        a.Three_Reward_Coin();
        Assert.Equal(960, ES3.Load<int>("Coin"));
        a.StarCoinReward();
        Assert.Equal(6, ES3.Load<int>("StarCoin"));

        // With false, the save gets the 10 but the Coin field keeps 960.
        a.AddCoin(10, RewardReason.PassStage, false);
        Assert.Equal((970, 960), (ES3.Load<int>("Coin"), a.Coin));
    }

    [Fact]
    public void OfficeUpdateBuildsTheNextOfficeOnceTheCameraArrives()
    {
        Attributes a = Enter(1);
        // The 3 star coins pay the cost of 3 at once, and the next cost is 6. Building 1 appears
        // only after the camera arrives: 60 frames is one second, past moveTime 0.5.
        a.OfficeUpdate();
        Assert.Equal((0, 1, 6), (ES3.Load<int>("StarCoin"), ES3.Load<int>("OfficeLevel"), a.OfficeUpdateStarCost));
        Assert.False(a.OfficeBuildings[1].activeSelf);
        Engine.RunFrames(60);
        Assert.True(a.OfficeBuildings[1].activeSelf);
        Assert.True(Get<OfficeManager>().GetHireBtn(0).gameObject.activeSelf);
        Assert.NotNull(GameObject.Find("BuildVfx(Clone)"));
        // Building 1 stands at x 10, so the camera stops at it plus an offset of (0, 0, -7).
        Assert.Equal(new Vector3(10, 0, -7), Get<CameraTouchController>().transform.position);

        a.OfficeUpdate();
        Assert.Equal((0, 1), (ES3.Load<int>("StarCoin"), ES3.Load<int>("OfficeLevel")));

        // At OfficeLevel 3, which is maxLevel, nothing is bought even with 100 star coins.
        ES3.Save("OfficeLevel", 3);
        ES3.Save("StarCoin", 100);
        a = Enter(1);
        a.OfficeUpdate();
        Assert.Equal((100, 3), (ES3.Load<int>("StarCoin"), ES3.Load<int>("OfficeLevel")));
    }

    [Fact]
    public void HiringPaysOneStepMoreEachTimeAndShowsTheEmployee()
    {
        ES3.Save("Coin", 2000);
        Attributes a = Enter(1);
        OfficeManager office = Get<OfficeManager>();
        // Shown first only so the test can see AddEmployee hide it again.
        office.GetHireBtn(1).gameObject.SetActive(true);
        // The first hire costs baseHirePrice 500 (2000 to 1500) and the second one step more, 1000
        // (down to 500). A third would cost 1500, more than the 500 left, so it is refused.
        Assert.True(a.OnHire(1));
        Assert.Equal((1500, "010"), (ES3.Load<int>("Coin"), ES3.Load<string>("HireEmployees")));
        Assert.True(office.employees[1].activeSelf);
        Assert.False(office.GetHireBtn(1).gameObject.activeSelf);
        Assert.True(ES3.KeyExists("LastGetCoinTime1"));

        Assert.True(a.OnHire(0));
        Assert.Equal((500, "110"), (ES3.Load<int>("Coin"), ES3.Load<string>("HireEmployees")));
        Assert.False(ES3.KeyExists("LastGetCoinTime0"));

        Assert.False(a.OnHire(2));
        Assert.Equal((500, "110"), (ES3.Load<int>("Coin"), ES3.Load<string>("HireEmployees")));
    }

    [Fact]
    public void CoinsAreReadyOnceAHiredSlotHasWaitedTheInterval()
    {
        Assert.False(Enter(5).HasEarnedCoinsToGet());
        ES3.Save("Coin", 500);
        ES3.Save("OfficeLevel", 1);
        Attributes a = Enter(1);
        Assert.False(a.HasEarnedCoinsToGet());
        a.OnHire(0);
        Assert.False(a.HasEarnedCoinsToGet());
        // A collection time 61 seconds back, stored as a file-time string, is past the 60-second
        // generateInterval.
        ES3.Save("LastGetCoinTime0", DateTime.Now.AddSeconds(-61).ToFileTime().ToString());
        Assert.True(a.HasEarnedCoinsToGet());
    }

    [Fact]
    public void BuyGirlUnlocksTheChosenGirlAndSavesTheList()
    {
        Attributes a = Enter(5);
        GirlReset girls = Get<GirlReset>();
        a.GirlIndex = 2;
        a.BuyGirl();
        Assert.Equal(Color.white, girls.girlHeadIcons[2].GetComponent<Image>().color);
        // The old clone is destroyed, so Find no longer sees it, and the new clone is parented
        // under Girl_Model_List.
        Assert.Null(GameObject.Find("Girl0(Clone)"));
        Assert.Equal("Girl2(Clone)", girls.currentGirl.name);
        Assert.Same(GameObject.Find("Girl_Model_List").transform, girls.currentGirl.transform.parent);
        Assert.Equal((true, false, true), (girls.girlSkills[2].activeSelf, girls.lockedGirlSkills[2].activeSelf, girls.equipedInfo.activeSelf));
        Assert.Equal(new List<int> { 0, 2 }, ES3.Load<List<int>>("UnlockedGirlList"));
        Assert.Equal(2, ES3.Load<int>("GirlIndex"));
    }

    [Fact]
    public void PlayerNameIsSavedAndClearDataStartsOver()
    {
        Attributes a = Enter(5);
        a.PlayerNameSet("Ann");
        Assert.Equal("Ann", ES3.Load<string>("PlayerName"));
        a.PlayerHPAdd();
        // ClearData empties the save, so the next entry writes the defaults again.
        a.ClearData();
        Assert.False(ES3.KeyExists("Coin"));
        a = Enter(5);
        Assert.Equal((200, 100f), (a.Coin, a.PlayerHP));
    }

    [Fact]
    public void RetryPaysTheReplayPriceAndReloadsTheLevel()
    {
        Attributes a = Enter(5);
        // Level 3's replay price is levels[2], 50 * 3 = 150, so 200 coins become 50 and the scene
        // reloads with a new Attributes. A second retry with only 50 coins neither pays nor
        // reloads.
        a.RetryLevel_Cost();
        Attributes reloaded = Get<Attributes>();
        Assert.NotSame(a, reloaded);
        Assert.Equal((50, 3), (ES3.Load<int>("Coin"), reloaded.currentLevel));

        reloaded.RetryLevel_Cost();
        Assert.Same(reloaded, Get<Attributes>());
        Assert.Equal(50, ES3.Load<int>("Coin"));
    }

    [Fact]
    public void BattleEventsReachAnalyticsWithTheLevel()
    {
        Attributes a = Enter(5);
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        // Debug.Log writes to the console here, so the console is swapped for a buffer and
        // restored even if a call throws.
        Console.SetOut(log);
        try
        {
            a.OnBattleStart(3);
            a.OnVictory(3);
            a.OnLose(3);
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Equal(new[] { "Analytics begin: Level-3", "Analytics completed: Level-3", "Analytics failed: Level-3 " }, log.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
    }

    [Fact]
    public void BesideFollowsItsTargetAndReturnsWithoutOne()
    {
        Enter(5);
        Beside follow = Get<Beside>();
        Engine.RunFrames(300);
        // Over five seconds the camera settles at the target (2, 0, 0) plus (0, 5, 5).
        AssertNear(new Vector3(2, 5, 5), follow.transform.position);

        follow.target.localScale = new Vector3(1, 2, 1);
        follow.isReferScale = true;
        Engine.RunFrames(300);
        // With isReferScale the offset follows the target's scale: a scale of (1, 2, 1) gives (0,
        // 10, 10).
        AssertNear(new Vector3(2, 10, 10), follow.transform.position);

        follow.smoothTime = 0;
        follow.target.position = new Vector3(-4, 0, 0);
        Engine.RunFrames(1);
        // With smoothTime 0 the camera reaches its place in one frame, exactly.
        Assert.Equal(new Vector3(-4, 10, 10), follow.transform.position);

        follow.smoothTime = 0.3f;
        follow.target = null;
        Engine.RunFrames(300);
        AssertNear(new Vector3(0, 13, 3), follow.transform.position);
    }
}
