using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests : Play
{
    [Fact]
    public void RandomPickStaysInTheFavorRangeNeverRepeatsAndDropsAScenePickedFiveTimes()
    {
        Program.Start("MainScene_en");
        // A fixed seed makes the ten picks below the same on every run.
        UnityEngine.Random.InitState(1);
        // Only the park (0 to 5) and the cafe (5 to 25) hold a score of 5.
        Data.favorability = 5;
        var picks = new List<string>();
        for (int i = 0; i < 10; i++)
        {
            Runner.MoveRandomEvent();
            picks.Add(Runner.GetCurrentEventName());
        }
        for (int i = 1; i < picks.Count; i++)
        {
            // No scene is picked twice in a row, so with only two eligible the picks alternate,
            // five each.
            Assert.NotEqual(picks[i - 1], picks[i]);
        }
        Assert.Equal(5, picks.FindAll(name => name == "ParkEvent").Count);
        Assert.Equal(5, picks.FindAll(name => name == "CafeEvent").Count);

        // Each weight was quartered to 0: neither is drawn again while the others' weights remain.
        Runner.MoveRandomEvent();
        Assert.Equal(picks[9], Runner.GetCurrentEventName());
        // When no scene can be drawn, the current event stays and the talk shows the error.
        Assert.Equal("Error: Cannot find runnable event!!", Talk);
    }

    [Fact]
    public void FavorabilityNeverDropsBelowZero()
    {
        PlayerPrefs.SetString(GameData.KEY_EVENT_NAME, "PrologueEvent");
        PlayerPrefs.SetInt(GameData.KEY_FAVORABILITY, 3);
        Program.Start("MainScene_en");
        // The second choice would take 3 below zero, and the score stops at 0 instead.
        Do("click TapArea", "choose 2");
        Assert.Equal(0, Data.favorability);
    }

    [Fact]
    public void GameOverStopsTheStory()
    {
        PlayerPrefs.SetString(GameData.KEY_EVENT_NAME, "CafeEvent");
        Program.Start("MainScene_en");
        Do("click TapArea", "click TapArea", "choose 1");
        Assert.Equal("It is too soon. She walks away... GAME OVER", Talk);
        Do("click TapArea");
        Assert.Equal(1, PlayerPrefs.GetInt("EndingCollection2", 0));
        // A tap after the game over stores the second ending but leaves the talk and the event as
        // they were.
        Assert.Equal("It is too soon. She walks away... GAME OVER", Talk);
        Assert.Equal("CafeEvent", Runner.GetCurrentEventName());
    }

    [Fact]
    public void APaidPurchaseRemovesTheButtonAndTheAdsForGood()
    {
        UnityPurchasing.AnswerPaidForTest(true);
        Program.Start("FrontScene");
        Do("click RemoveAdButton");
        Press("YesButton");
        Assert.Equal("Purchased.", Find<Text>("ToastText").text);
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveAd", 0));
        Assert.False(Shown("RemoveAdButton"));

        UnityPurchasing.AnswerPaidForTest(false);
        // The second start answers unpaid, so the missing button and ad come only from the
        // RemoveAd preference that the paid purchase kept.
        Program.Start("FrontScene");
        Assert.False(Shown("RemoveAdButton"));
        PlayerPrefs.SetString(GameData.KEY_EVENT_NAME, "PrologueEvent");
        Program.Start("MainScene_en");
        Do("click TapArea");
        Assert.False(Find<Transform>("ChoiceButtons").GetChild(0).GetChild(1).gameObject.activeSelf);
        TakeLog();
        Do("choose 1");
        Assert.DoesNotContain("[ad]", TakeLog());
    }
}
