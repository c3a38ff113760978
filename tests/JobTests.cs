/*
 * Plays each job of the example from a launch through its scenes, one test per job. Each test
 * starts a scene with Host.LoadFirstScene or Program.Start on the fresh state that Play sets up,
 * and where a job needs saved progress, the test writes it to PlayerPrefs before the start. Do
 * runs a command followed by its frames, so waits advance time; Press clicks with no frames after
 * it, so the state can be read at the moment of the click. TakeLog empties the captured console
 * each time, so each check sees only what was logged since the one before.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of JOBS.md, played through the example's scenes.</summary>
public class JobTests : Play
{
    [Fact]
    public void TeamLogoSoundsFadesInAndOpensTheFrontAfter3_5Seconds()
    {
        Host.LoadFirstScene(Scenes.First);
        Do("wait 0.1");
        Assert.Contains("[audio] sound logo", TakeLog());
        Assert.Equal(1f, Find<CanvasRenderer>("LogoImage").GetAlpha());
        // With 0.1 s already gone, this brings the total to 3.4 s with no scene change; the next
        // 0.2 s reaches 3.6 s, so the front opens between the two, at 3.5 s.
        Do("wait 3.3");
        Assert.DoesNotContain("[scene] FrontScene", TakeLog());
        Do("wait 0.2");
        Assert.Contains("[scene] FrontScene", TakeLog());
    }

    [Theory]
    [InlineData("ko_KR.UTF-8", "게임 시작", "버전 1.0", "MainScene")]
    [InlineData("ja_JP.UTF-8", "ゲーム開始", "バージョン 1.0", "MainScene_ja")]
    [InlineData("zh_CN.UTF-8", "开始游戏", "版本 1.0", "MainScene_zh-CN")]
    [InlineData("de_DE.UTF-8", "Game Start", "Version 1.0", "MainScene_en")]
    public void LabelsAndTheMainSceneFollowTheSystemLanguage(string locale, string startLabel, string version, string mainScene)
    {
        Environment.SetEnvironmentVariable("LC_ALL", locale);
        Program.Start("FrontScene");
        Assert.Equal(startLabel, Find<Text>("StartButtonLabel").text);
        Assert.Equal(version, Find<Text>("VersionText").text);
        // An unknown key reads "Error" in every language of the theory.
        Assert.Equal("Error", LanguageManager.Instance().GetLanguage("NO_SUCH_KEY"));

        Do("click StartButton");
        // The new line after the name makes the match exact, since "[scene] MainScene" alone would
        // also match MainScene_ja, MainScene_zh-CN and MainScene_en.
        Assert.Contains("[scene] " + mainScene + Environment.NewLine, TakeLog());
    }

    [Fact]
    public void FrontPlaysItsMusicAndStartFadesIntoTheLoadingScene()
    {
        Program.Start("FrontScene");
        Assert.Contains("[audio] play front_bgm", TakeLog());
        // Press runs no frames, so the 0.5 s wait starts at the click; alpha near 0.5 then, and
        // the scene change by 1.1 s, place the fade at about one second.
        Press("StartButton");
        Do("wait 0.5");
        Assert.Contains("[audio] sound click", TakeLog());
        Assert.InRange(Find<CanvasGroup>("MainCanvas").alpha, 0.4f, 0.6f);
        Do("wait 0.6");
        Assert.Contains("[scene] LoadingMain", TakeLog());
    }

    [Fact]
    public void LoadingClimbsTo100PercentBeforeTheMainSceneOpens()
    {
        Program.Start("LoadingMain");
        string log = TakeLog();
        // IndexOf gives -1 for a missing line; requiring the first index to be at least 0 and each
        // later one to be larger proves all four are present, in this order.
        int[] order = { log.IndexOf("Loading...10%"), log.IndexOf("Loading...50%"), log.IndexOf("Loading...100%"), log.IndexOf("[scene] MainScene_en") };
        // The whole log is the failure message, so a wrong order shows what was logged.
        Assert.True(order[0] >= 0 && order[0] < order[1] && order[1] < order[2] && order[2] < order[3], log);
    }

    [Fact]
    public void TalkWaitsForATapAndTheScenesStepsRunInTurn()
    {
        // These preferences stand in for a saved game that the scene reads when it loads: the
        // event, the name and day 3.
        PlayerPrefs.SetString(GameData.KEY_EVENT_NAME, "PrologueEvent");
        PlayerPrefs.SetString(GameData.KEY_PLAYER_NAME, "Mina");
        PlayerPrefs.SetInt(GameData.KEY_DAY, 3);
        Host.LoadFirstScene("MainScene_en");
        Do("wait 0.5");
        Assert.Equal("PrologueEvent", Runner.GetCurrentEventName());
        Assert.Equal("The bell rings. Day 3 begins.", Talk);
        TakeLog();
        Press("TapArea");
        // The tap is pressed while the talk is still waiting, and no click sound is logged for it.
        Assert.DoesNotContain("sound click", TakeLog());

        Do("wait 0.7");
        Assert.Contains("[audio] sound bell", TakeLog());
        Assert.True(Find<Animator>("Background").enabled);
        Do("wait 1");
        Assert.False(Find<Animator>("Background").enabled);
        Assert.Equal("Mina, shall we go to the cafe after school?", Talk);
        Do("wait 1");
        // Nothing appears after a further second of waiting, and the choices come only with the
        // tap below, so the choice waits for input, not for time.
        Assert.Equal(0, Find<Transform>("ChoiceButtons").childCount);
        Press("TapArea");
        Assert.Equal(2, Find<Transform>("ChoiceButtons").childCount);
    }

    [Fact]
    public void WelcomeSetsTheSceneAndTheTypedNameIsKept()
    {
        // With nothing saved, the run opens on the welcome event, which the save test below stores
        // as WelcomeEvent.
        Program.Start("MainScene_en");
        Assert.Contains("[audio] play main_bgm", TakeLog());
        Assert.Equal("Classroom", Find<Text>("LocationText").text);
        Assert.Equal("classroom", Find<Transform>("Background").GetChild(0).GetComponent<Image>().sprite.name);
        Assert.Equal("girl", Find<Transform>("Character").GetChild(0).GetComponent<Image>().sprite.name);
        Do("click TapArea");
        Assert.True(Shown("InputName"));
        // Each command is followed by its own frames, so the typed name is in the field before
        // NameOK is clicked.
        Do("type NameText Mina", "click NameOK");
        Assert.False(Shown("InputName"));
        Assert.Equal("Mina", Data.playerName);
        Assert.Equal("Nice to meet you, Mina!", Talk);
        Do("click TapArea");
        Assert.Equal("PrologueEvent", Runner.GetCurrentEventName());
    }

    [Fact]
    public void ChoiceJumpsToItsEntityAndItsAdPlaysOnce()
    {
        PlayerPrefs.SetString(GameData.KEY_EVENT_NAME, "PrologueEvent");
        Program.Start("MainScene_en");
        Do("click TapArea");
        var buttons = Find<Transform>("ChoiceButtons");
        // Each choice button holds its label as child 0 and, as child 1, a mark that is active
        // only on the choice that plays an ad.
        Assert.Equal("Sure! (after an ad)", buttons.GetChild(0).GetChild(0).GetComponent<Text>().text);
        Assert.Equal("Sorry, not today", buttons.GetChild(1).GetChild(0).GetComponent<Text>().text);
        Assert.True(buttons.GetChild(0).GetChild(1).gameObject.activeSelf);
        Assert.False(buttons.GetChild(1).GetChild(1).gameObject.activeSelf);
        Do("choose 1");
        Assert.Equal(0, buttons.childCount);
        // The first choice raises favorability from 0 to 10.
        Assert.Equal(10, Data.favorability);
        Assert.Equal("See you tomorrow, 훈상.", Talk);
        Assert.Contains("[ad] rewardedVideo", TakeLog());

        // Returning to the same event and choosing the same option again shows that the ad does
        // not play a second time.
        Runner.MoveEvent(Find<EventEngine>("PrologueEvent"));
        Do("wait 3", "click TapArea", "choose 1");
        Assert.DoesNotContain("[ad]", TakeLog());
    }

    [Fact]
    public void FavorabilityMovesByTheScaledStepAndTheDayEndsWithMorning()
    {
        PlayerPrefs.SetString(GameData.KEY_EVENT_NAME, "PrologueEvent");
        PlayerPrefs.SetInt(GameData.KEY_FAVORABILITY, 3);
        Program.Start("MainScene_en");
        // The step that gave 10 in the choice test is scaled by 1.55 here: 1.55f is just under
        // 1.55, so the result lands on 15, and 3 + 15 gives 18.
        Data.amountScale = 1.55f;
        Do("click TapArea", "choose 1");
        Assert.Equal(18, Data.favorability);
        Do("click TapArea");
        Assert.Equal("MorningEvent", Runner.GetCurrentEventName());
        // No day was saved, so the first morning is day 1.
        Assert.Equal(1, Data.day);
        Assert.Equal("Good morning, 훈상. It is day 1.", Talk);
        Do("click TapArea");
        Assert.Equal("CafeEvent", Runner.GetCurrentEventName());
    }

    [Fact]
    public void SaveStoresTheSceneNameScoreAndDayOnYesOnly()
    {
        Program.Start("MainScene_en");
        Data.playerName = "Mina";
        Data.favorability = 7;
        Data.day = 2;
        Do("click SaveButton", "click NoButton");
        // A missing key gives back the default, so null proves that No wrote nothing.
        Assert.Null(PlayerPrefs.GetString(GameData.KEY_EVENT_NAME, null));
        Do("click SaveButton");
        Assert.Equal("Do you want to save the current state?", Find<Text>("QuestionText").text);
        Press("YesButton");
        Assert.Equal("Saved", Find<Text>("ToastText").text);
        // Saving before any tap stores the welcome event, the event the run opened on.
        Assert.Equal("WelcomeEvent", PlayerPrefs.GetString(GameData.KEY_EVENT_NAME, null));
        Assert.Equal("Mina", PlayerPrefs.GetString(GameData.KEY_PLAYER_NAME, null));
        Assert.Equal(7, PlayerPrefs.GetInt(GameData.KEY_FAVORABILITY, 0));
        Assert.Equal(2, PlayerPrefs.GetInt(GameData.KEY_DAY, 0));
    }

    [Fact]
    public void LoadReopensTheMainSceneAndResumesAfterMorningWithTheDayOneBack()
    {
        PlayerPrefs.SetString(GameData.KEY_EVENT_NAME, "CafeEvent");
        PlayerPrefs.SetInt(GameData.KEY_DAY, 3);
        Program.Start("MainScene_en");
        Do("click TapArea");
        Assert.Equal("CafeEvent", Runner.GetCurrentEventName());
        Do("click LoadButton");
        TakeLog();
        Press("YesButton");
        Assert.True(Shown("Curtain"));
        Do("wait 0.5");
        Assert.InRange(Find<CanvasGroup>("MainCanvas").alpha, 0.4f, 0.6f);
        Do("wait 1");
        // The new line makes this an exact match for MainScene, the scene name without a language
        // suffix, as the language test shows for Korean.
        Assert.Contains("[scene] MainScene" + Environment.NewLine, TakeLog());
        Assert.Equal("MorningEvent", Runner.GetCurrentEventName());
        // Day 3 was saved, and the morning after the load reads day 3.
        Assert.Equal("Good morning, 훈상. It is day 3.", Talk);
    }

    [Fact]
    public void ResetRemovesOnlyTheProgressAndOpensTheFront()
    {
        PlayerPrefs.SetString(GameData.KEY_EVENT_NAME, "CafeEvent");
        PlayerPrefs.SetInt(GameData.KEY_DAY, 3);
        // FXSOUND and EndingCollection1 are set to show that reset leaves the sound option and the
        // ending collection in place.
        PlayerPrefs.SetInt("FXSOUND", 1);
        PlayerPrefs.SetInt("EndingCollection1", 1);
        Program.Start("MainScene_en");
        Do("click ResetButton", "click YesButton");
        Assert.Contains("[scene] FrontScene", TakeLog());
        Assert.Null(PlayerPrefs.GetString(GameData.KEY_EVENT_NAME, null));
        // A default of -1 coming back shows that the day key was removed, not set to 0.
        Assert.Equal(-1, PlayerPrefs.GetInt(GameData.KEY_DAY, -1));
        Assert.Equal(1, PlayerPrefs.GetInt("FXSOUND", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("EndingCollection1", 0));
    }

    [Fact]
    public void OptionsSwitchMusicAndSoundsAndAreKeptAcrossRuns()
    {
        Program.Start("MainScene_en");
        Do("click OptionButton");
        Assert.True(Find<Toggle>("BGMToggle").isOn);
        Do("toggle BGMToggle");
        Assert.Contains("[audio] stop", TakeLog());
        Do("toggle EffectSoundToggle", "click OptionClose");
        Assert.False(Shown("Option"));
        Assert.DoesNotContain("[audio] sound", TakeLog());

        // Setting the path to itself reloads the store from the file, so the second start sees
        // only what was written, as a new run would.
        PlayerPrefs.FilePath = PlayerPrefs.FilePath;
        Program.Start("MainScene_en");
        // Music was switched off and kept, so this start plays nothing.
        Assert.DoesNotContain("[audio] play", TakeLog());
        Do("click OptionButton");
        Assert.False(Find<Toggle>("EffectSoundToggle").isOn);
        Do("toggle BGMToggle");
        Assert.Contains("[audio] play main_bgm", TakeLog());
    }

    [Fact]
    public void EndingIsStoredAndTheCollectionShowsItWhiteAndTheRestGrey()
    {
        PlayerPrefs.SetString(GameData.KEY_EVENT_NAME, "EndingEvent");
        Program.Start("MainScene_en");
        Do("click TapArea", "click TapArea");
        Assert.Equal(1, PlayerPrefs.GetInt("EndingCollection1", 0));
        Assert.Equal(Color.white, Find<Text>("Ending1").color);
        // Gray times 0.5 halves every channel, alpha included: (0.25, 0.25, 0.25, 0.5) for an
        // ending not yet reached.
        Assert.Equal(Color.gray * 0.5f, Find<Text>("Ending2").color);
        Do("click EndingClose");
        Assert.False(Shown("EndingCollection"));
        Do("click EndingButton");
        Assert.True(Shown("EndingCollection"));
    }

    [Fact]
    public void EndGameDrawsTheCurtainFadesAndOpensTheFront()
    {
        Program.Start("MainScene_en");
        Runner.MoveEvent(Find<EventEngine>("EndingEvent"));
        Do("click TapArea");
        // Press runs no frames, so the curtain is checked at the moment of the tap that ends the
        // game.
        Press("TapArea");
        Assert.True(Shown("Curtain"));
        Do("wait 0.5");
        Assert.InRange(Find<CanvasGroup>("MainCanvas").alpha, 0.4f, 0.6f);
        Do("wait 1");
        Assert.Contains("[scene] FrontScene", TakeLog());
    }

    [Fact]
    public void RemoveAdPurchaseIsAnsweredUnpaidAndAdsStay()
    {
        Program.Start("FrontScene");
        Do("click RemoveAdButton");
        Press("YesButton");
        Assert.Equal("Purchasing error: 03", Find<Text>("ToastText").text);
        Assert.Equal(0, PlayerPrefs.GetInt("RemoveAd", 0));
        Assert.True(Shown("RemoveAdButton"));
    }

    [Fact]
    public void RestoringIsNotSupportedOnThisPlatform()
    {
        Program.Start("FrontScene");
        Press("RestoreButton");
        Assert.Equal("RestorePurchases FAIL. Not supported on this platform. Current = LinuxPlayer", Find<Text>("ToastText").text);
    }

    [Fact]
    public void MessageBoxNoOnlyClosesAndAToastShowsForOneAndAHalfSeconds()
    {
        Program.Start("FrontScene");
        Do("click RemoveAdButton");
        Assert.Equal("[Remove Ad] Would you buy?", Find<Text>("QuestionText").text);
        Do("click NoButton");
        Assert.False(Shown("MessageBox"));
        Assert.DoesNotContain("[store]", TakeLog());

        ToastManager.Instance.ShowToast("Hello");
        Assert.Contains("[audio] sound toast", TakeLog());
        // At 1.4 s the toast still shows, and by 1.6 s it is gone, which brackets its life at 1.5
        // s.
        Do("wait 1.4");
        Assert.Equal("Hello", Find<Text>("ToastText").text);
        Do("wait 0.2");
        Assert.False(Shown("Toast"));
    }
}
