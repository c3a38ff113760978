// The scenes that the Unity player would load from scene files, built here in their plainest form:
// the objects that the scripts look up by name or that a button or field needs, with the fields
// that the inspector would set. Art and sound are blank named assets.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static EventEngine.EntityType;

public static class Scenes
{
    /// <summary>
    /// Program.Start hands this name to Host.LoadFirstScene, so it must match a key registered in
    /// Register.
    /// </summary>
    public const string First = "TeamLogo";

    /// <summary>
    /// Host.RegisterScene stores builders in a dictionary by name, so calling this again, as each
    /// Program.Start does, replaces the entries instead of adding more.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene(First, TeamLogo);
        Host.RegisterScene("FrontScene", Front);
        // The loading scene is built inline: one empty Text named LoadingText, with the
        // LoadingMain script on the same object.
        Host.RegisterScene("LoadingMain", () => Label("LoadingText", "").gameObject.AddComponent<LoadingMain>());
        // All four names map to the same builder, so loading any of them gives an identical scene.
        foreach (string name in new[] { "MainScene", "MainScene_ja", "MainScene_zh-CN", "MainScene_en" })
        {
            Host.RegisterScene(name, MainScene);
        }
    }

    private static void TeamLogo()
    {
        Sound();
        Make("LogoImage").AddComponent<Image>();
        Make("TeamLogoManager").AddComponent<TeamLogoManager>().logoSound = Asset<AudioClip>("logo");
    }

    private static void Front()
    {
        // One clip object serves every click in this scene; each Asset call makes a new object, so
        // a second Asset("click") would not compare equal to this one.
        var click = Asset<AudioClip>("click");
        Dialogs(click);
        var front = Make("FrontManager").AddComponent<FrontManager>();
        front.frontBGM = Asset<AudioClip>("front_bgm");
        front.clickAudioClip = click;
        // With a key, AddButton also makes a child named StartButtonLabel carrying a TextChanger
        // with key GAMESTART.
        AddButton("StartButton", front.StartGame, "GAMESTART");
        Localized("TouchText", "TOUCHSTART");
        // The whole ##-separated string is set before LocaleSplitter is added, and no Awake or
        // Start runs until the builder has returned, so it is in place for both.
        Label("VersionText", "버전 1.0##バージョン 1.0##Version 1.0##版本 1.0").gameObject.AddComponent<LocaleSplitter>();
        var purchaser = Make("Purchaser").AddComponent<Purchaser>();
        purchaser.clickSound = click;
        // The same GameObject goes to both Purchaser and CheckPurchsed, so the two scripts hold
        // one shared button object.
        purchaser.removeAdButton = AddButton("RemoveAdButton", purchaser.BuyRemoveAd, "REMOVEAD").gameObject;
        purchaser.gameObject.AddComponent<CheckPurchsed>().removeAdButton = purchaser.removeAdButton;
        AddButton("RestoreButton", purchaser.RestorePurchases);
    }

    private static void MainScene()
    {
        var click = Asset<AudioClip>("click");
        Dialogs(click);
        Label("TalkText", "");
        Label("LocationText", "");
        Shaking("Background");
        Shaking("TalkImage");
        Make("Character");
        Make("ChoiceButtons");
        // Prefabs starts inactive, so its children are skipped by GameObject.Find,
        // FindObjectsOfType and Program.Run's printing, and are never woken; an Instantiate copy
        // keeps the child's own active flag, which is on, so a copy under an active parent shows
        // up.
        var prefabs = Make("Prefabs", null, false);
        // The Button sits on the prefab's root object, which Program's choose command needs, since
        // it calls GetComponent<Button> on each child of ChoiceButtons.
        var choice = Make("ChoiceButton", prefabs);
        choice.AddComponent<Button>();
        Label("Label", "", choice);
        Label("AdMarker", "[AD]", choice);
        var image = Make("Image", prefabs);
        image.AddComponent<Image>();
        // InputName starts inactive; until something activates it, GameObject.Find cannot reach
        // NameText, so Program's type NameText command prints Not found.
        var nameInput = Make("InputName", null, false);
        Localized("InputNameLabel", "INPUTNAME", nameInput);
        var nameText = Label("NameText", "", nameInput);
        // Built before the Engine's scripts, so that the scenes start before the runner.
        Story(Make("Events"));

        // GameData, Engine and EventRunner are added in this order, and Host runs Awake, Start and
        // Update in the order components were added, so GameData goes first each time.
        var engineObject = Make("Engine");
        var gameData = engineObject.AddComponent<GameData>();
        var engine = engineObject.AddComponent<Engine>();
        var runner = engineObject.AddComponent<EventRunner>();
        gameData.clickSound = engine.clickSound = runner.clickAudioClip = runner.buttonAudioClip = click;
        runner.inputName = nameInput;
        runner.inputNameText = nameText.gameObject;
        runner.choicePrefab = choice;
        runner.imagePrefab = image;
        // Both panels start inactive, so nothing under them is found or printed until they are
        // activated.
        engine.curtain = Make("Curtain", null, false);
        engine.endingCollection = Make("EndingCollection", null, false);
        // Builds Ending1 to Ending3 with texts 1 to 3; the CHECK_ENDINGCOLLECTION entries in Story
        // use numbers 1 and 2.
        for (int number = 1; number <= 3; number++)
        {
            Label("Ending" + number, number.ToString(), engine.endingCollection).gameObject.AddComponent<EndingCollectionChecker>();
        }
        // EndingClose is a child of the inactive collection, so click EndingClose finds it only
        // while the collection is active.
        AddButton("EndingClose", engine.CloseEndingCollection, "CLOSE", engine.endingCollection);
        AddButton("EndingButton", engine.EndingCollection, "ENDINGCOLLECTION");
        AddButton("SaveButton", engine.SaveData, "SAVE");
        AddButton("LoadButton", engine.LoadData, "LOAD");
        AddButton("ResetButton", engine.ResetData, "RESET");
        // No key and so no label: click TapArea in Program calls runner.OnClick directly.
        AddButton("TapArea", runner.OnClick);
        AddButton("NameOK", runner.OnInputName, "YES", nameInput);

        var option = Make("Option").AddComponent<Option>();
        option.clickAudio = click;
        Localized("BGMLabel", "BGM", option.gameObject);
        // The listener ignores the new value and just calls OnBGM; the effect toggle below does
        // the same with OnEffectSound.
        Make("BGMToggle", option.gameObject).AddComponent<Toggle>().onValueChanged.AddListener(on => gameData.OnBGM());
        Localized("EffectSoundLabel", "EFFECT", option.gameObject);
        Make("EffectSoundToggle", option.gameObject).AddComponent<Toggle>().onValueChanged.AddListener(on => gameData.OnEffectSound());
        AddButton("OptionClose", option.OnCloseOption, "CLOSE", option.gameObject);
        AddButton("OptionButton", option.OnOpenOption, "OPTION");
    }

    /// <summary>
    /// The first four scenes are fixed; the rest are the random pool, picked by favorability:
    /// the park at 0 to 5, the cafe at 5 to 25, the confession and the festival from 30.
    /// </summary>
    private static void Story(GameObject events)
    {
        // The four fixed scenes keep the default favor range of 0 to 0.
        var welcome = Scene(events, "WelcomeEvent");
        var prologue = Scene(events, "PrologueEvent");
        var morning = Scene(events, "MorningEvent");
        var ending = Scene(events, "EndingEvent");
        var park = Scene(events, "ParkEvent", 0, 5);
        var cafe = Scene(events, "CafeEvent", 5, 25);
        var confession = Scene(events, "ConfessionEvent", 30, 1000);
        var festival = Scene(events, "FestivalEvent", 30, 1000);
        var music = Asset<AudioClip>("main_bgm");

        // GOTO carries its target as the asset argument, here the prologue's GameObject rather
        // than its EventEngine.
        welcome.entities.AddRange(new[] {
            Entity(EVENT_ENTITY_PLAYBGM, asset: music),
            Entity(EVENT_ENTITY_BACKGROUND_CHANGE, "Classroom", asset: Asset<Sprite>("classroom")),
            Entity(EVENT_ENTITY_CHARACTER_CHANGE, asset: Asset<Sprite>("girl")),
            Entity(EVENT_ENTITY_TALK, "Hi! I'm new here. What's your name?"),
            Entity(EVENT_ENTITY_INPUTNAME),
            Entity(EVENT_ENTITY_TALK, "Nice to meet you, $NAME!"),
            Entity(EVENT_ENTITY_GOTO, asset: prologue.gameObject) });
        // Counting entries from 0, the choice sits at 5, its intArg0 6 and intArg1 8 are the
        // positions of the +10 and -5 favorability entries, and the JUMP number 9 is the position
        // of the farewell talk after them.
        prologue.entities.AddRange(new[] {
            Entity(EVENT_ENTITY_TALKTHROUGH, "The bell rings. Day $DAY begins."),
            new EventEngine.EventEntity { type = EVENT_ENTITY_DELAY, floatArg0 = 1 },
            Entity(EVENT_ENTITY_PLAYSOUND, asset: Asset<AudioClip>("bell")),
            Entity(EVENT_ENTITY_SHAKE, number: 2),
            Entity(EVENT_ENTITY_TALK, "$NAME, shall we go to the cafe after school?"),
            new EventEngine.EventEntity { type = EVENT_ENTITY_CHOICE, floatArg0 = 2,
                stringArg0 = "Sure! (after an ad)", intArg0 = 6, boolArg0 = true, stringArg1 = "Sorry, not today", intArg1 = 8 },
            Entity(EVENT_ENTITY_FAVORABILITY, number: 10),
            Entity(EVENT_ENTITY_JUMP, number: 9),
            Entity(EVENT_ENTITY_FAVORABILITY, number: -5),
            Entity(EVENT_ENTITY_TALK, "See you tomorrow, $NAME."),
            Entity(EVENT_ENTITY_ENDDAY) });
        // The favorability entry is written out to set intArg1 to 1 with intArg0 left at 0, which
        // the Entity helper cannot express.
        morning.entities.AddRange(new[] {
            Entity(EVENT_ENTITY_PLAYBGM, asset: music),
            new EventEngine.EventEntity { type = EVENT_ENTITY_FAVORABILITY, intArg1 = 1 },
            Entity(EVENT_ENTITY_TALK, "Good morning, $NAME. It is day $DAY."),
            Entity(EVENT_ENTITY_FINISH) });
        ending.entities.AddRange(new[] {
            Entity(EVENT_ENTITY_TALK, "She holds your hand. Happy end!"),
            Entity(EVENT_ENTITY_CHECK_ENDINGCOLLECTION, number: 1),
            Entity(EVENT_ENTITY_SHOW_ENDINGCOLLECTION),
            Entity(EVENT_ENTITY_TALK, "Thank you for playing, $NAME."),
            Entity(EVENT_ENTITY_ENDGAME) });
        park.entities.AddRange(new[] {
            Entity(EVENT_ENTITY_BACKGROUND_CHANGE, "Park", asset: Asset<Sprite>("park")),
            Entity(EVENT_ENTITY_TALK, "We take a walk in the park."),
            Entity(EVENT_ENTITY_FAVORABILITY, number: 15),
            Entity(EVENT_ENTITY_ENDDAY) });
        // Counting from 0, the choice's targets 3 and 6 are the too-soon talk that leads to
        // GAMEOVER and the +20 favorability entry.
        cafe.entities.AddRange(new[] {
            Entity(EVENT_ENTITY_BACKGROUND_CHANGE, "Cafe", asset: Asset<Sprite>("cafe")),
            Entity(EVENT_ENTITY_TALK, "At the cafe she smiles at you."),
            new EventEngine.EventEntity { type = EVENT_ENTITY_CHOICE, floatArg0 = 2,
                stringArg0 = "Tell her how you feel", intArg0 = 3, stringArg1 = "Wait for the right moment", intArg1 = 6 },
            Entity(EVENT_ENTITY_TALK, "It is too soon. She walks away... GAME OVER"),
            Entity(EVENT_ENTITY_CHECK_ENDINGCOLLECTION, number: 2),
            Entity(EVENT_ENTITY_GAMEOVER),
            Entity(EVENT_ENTITY_FAVORABILITY, number: 20),
            Entity(EVENT_ENTITY_ENDDAY) });
        confession.entities.AddRange(new[] {
            Entity(EVENT_ENTITY_CHARACTER_CHANGE, asset: Asset<Sprite>("girl_smiling")),
            Entity(EVENT_ENTITY_TALK, "Under the cherry tree you tell her how you feel."),
            Entity(EVENT_ENTITY_GOTO, asset: ending.gameObject) });
        festival.entities.AddRange(new[] {
            Entity(EVENT_ENTITY_BACKGROUND_CHANGE, "Festival", asset: Asset<Sprite>("festival")),
            Entity(EVENT_ENTITY_TALK, "At the festival she takes your hand."),
            Entity(EVENT_ENTITY_GOTO, asset: ending.gameObject) });
    }

    private static void Dialogs(AudioClip click)
    {
        Make("MainCanvas").AddComponent<CanvasGroup>();
        Sound();
        Make("LanguageManager").AddComponent<LanguageManager>();
        var box = Make("MessageBox").AddComponent<MessageBox>();
        box.clickSound = click;
        box.questionText = Label("QuestionText", "", box.gameObject).gameObject;
        // Yes and No get null actions, so AddButton attaches no listener here and they only get
        // labels.
        box.yesButton = AddButton("YesButton", null, "YES", box.gameObject);
        box.noButton = AddButton("NoButton", null, "NO", box.gameObject);
        var toast = Make("Toast").AddComponent<Toast>();
        toast.toastSound = Asset<AudioClip>("toast");
        toast.toastText = Label("ToastText", "", toast.gameObject).gameObject;
        Make("ToastManager").AddComponent<ToastManager>().toast = toast.gameObject;
    }

    private static void Sound()
    {
        var audio = Make("AudioManager");
        audio.AddComponent<AudioSource>();
        audio.AddComponent<AudioManager>();
    }

    /// <summary>
    /// The clip lasts 0.5 seconds, which is 25 frames at the host's fixed 0.02-second step.
    /// </summary>
    private static void Shaking(string name)
    {
        var shaking = Make(name);
        shaking.AddComponent<Animator>().clip = new AnimationClip { name = "shake", length = 0.5f };
        shaking.AddComponent<BackgroundAnimator>();
    }

    private static EventEngine Scene(GameObject events, string name, int favorMin = 0, int favorMax = 0)
    {
        var scene = Make(name, events).AddComponent<EventEngine>();
        scene.favorMin = favorMin;
        scene.favorMax = favorMax;
        return scene;
    }

    /// <summary>
    /// Only type, stringArg0, intArg0 and objectArg0 can be set here; entries that need floatArg0,
    /// boolArg0, intArg1 or stringArg1, such as CHOICE and DELAY, are written out with an object
    /// initializer.
    /// </summary>
    private static EventEngine.EventEntity Entity(EventEngine.EntityType type, string text = "", int number = 0, Object asset = null)
        => new EventEngine.EventEntity { type = type, stringArg0 = text, intArg0 = number, objectArg0 = asset };

    /// <summary>
    /// Each call makes a new blank object with only a name, and Object == compares references, so
    /// two calls with one name give unequal assets.
    /// </summary>
    private static T Asset<T>(string name) where T : Object, new() => new T { name = name };

    /// <summary>
    /// The GameObject constructor already registers the object with Host, and while a scene is
    /// being built Host.Wake returns at once, so Awake waits until Host.Load wakes the finished
    /// scene.
    /// </summary>
    private static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var made = new GameObject(name);
        if (parent != null)
        {
            made.transform.SetParent(parent.transform);
        }
        made.SetActive(active);
        return made;
    }

    private static Text Label(string name, string text, GameObject parent = null)
    {
        var label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static Text Localized(string name, string key, GameObject parent = null)
    {
        var label = Label(name, "", parent);
        label.gameObject.AddComponent<TextChanger>().key = key;
        return label;
    }

    /// <summary>
    /// A null onClick adds no listener, and a null key adds no label child; otherwise the label is
    /// named after the button plus Label.
    /// </summary>
    private static Button AddButton(string name, UnityAction onClick, string key = null, GameObject parent = null)
    {
        var button = Make(name, parent).AddComponent<Button>();
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        if (key != null)
        {
            Localized(name + "Label", key, button.gameObject);
        }
        return button;
    }
}
