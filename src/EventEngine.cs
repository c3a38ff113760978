/*
 * Runs one scripted scene as an ordered list of entities, each a typed record whose argument slots
 * mean different things per type. EventRunner calls UpdateFromRunner every frame, which starts the
 * next entity unless the engine is stopped, counting down a delay, or waiting for a touch.
 * NextEvent carries out the entity at the new index, and blocking types set one of those flags,
 * which a touch, a clicked choice, a finished coroutine, a shake callback or name entry later
 * clears. Running past the last entity, or a FINISH entity, hands control back to the runner to
 * pick the next event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

[Serializable]
public class EventEngine : MonoBehaviour {
    /// <summary>
    /// One step of a scene; type alone decides which slots are read, such as stringArg0 for TALK,
    /// floatArg0 for DELAY, objectArg0 for GOTO, audio and image changes, and intArg0 for JUMP.
    /// </summary>
    [Serializable]
    public class EventEntity
    {
        public EntityType type;

        public bool boolArg0;
        public bool boolArg1;
        public bool boolArg2;
        public bool boolArg3;

        public int intArg0;
        public int intArg1;
        public int intArg2;
        public int intArg3;

        public float floatArg0;
        public float floatArg1;
        public float floatArg2;
        public float floatArg3;

        public string stringArg0;
        public string stringArg1;
        public string stringArg2;
        public string stringArg3;

        public UnityEngine.Object objectArg0;
        public UnityEngine.Object objectArg1;
        public UnityEngine.Object objectArg2;
        public UnityEngine.Object objectArg3;

        /// <summary>
        /// Puts the record back to a TALK entity with every slot cleared; strings become empty
        /// rather than null.
        /// </summary>
        public void Reset()
        {
            type = EntityType.EVENT_ENTITY_TALK;

            boolArg0 = boolArg1 = boolArg2 = boolArg3 = false;
            intArg0 = intArg1 = intArg2 = intArg3 = 0;
            floatArg0 = floatArg1 = floatArg2 = floatArg3 = 0.0f;
            stringArg0 = stringArg1 = stringArg2 = stringArg3 = string.Empty;
            objectArg0 = objectArg1 = objectArg2 = objectArg3 = null;
        }
    }

    /// <summary>
    /// Unity stores enum fields as their integer value, so inserting a member in the middle changes
    /// the type of already serialized entities.
    /// </summary>
    public enum EntityType
    {
        EVENT_ENTITY_TALK,
        EVENT_ENTITY_TALKTHROUGH,
        EVENT_ENTITY_DELAY,
        EVENT_ENTITY_GOTO,
        EVENT_ENTITY_FINISH,
        EVENT_ENTITY_SHAKE,
        EVENT_ENTITY_PLAYBGM,
        EVENT_ENTITY_PLAYSOUND,
        EVENT_ENTITY_CHOICE,
        EVENT_ENTITY_INPUTNAME,
        EVENT_ENTITY_CHARACTER_CHANGE,
        EVENT_ENTITY_BACKGROUND_CHANGE,
        EVENT_ENTITY_FAVORABILITY,
        EVENT_ENTITY_ENDDAY,
        EVENT_ENTITY_JUMP,
        EVENT_ENTITY_GAMEOVER,
        EVENT_ENTITY_CHECK_ENDINGCOLLECTION,
        EVENT_ENTITY_SHOW_ENDINGCOLLECTION,
        EVENT_ENTITY_ENDGAME
    }

    /// <summary>
    /// Inclusive favorability range within which EventRunner.MoveRandomEvent may pick this event.
    /// </summary>
    public int favorMin;
    public int favorMax;
    private Engine engine;

    private GameData gameData;
    private EventRunner runner;
    private GameObject character;
    private GameObject background;
    private GameObject morningEvent;
    private GameObject talkImage;

    /// <summary>
    /// The flags that hold UpdateFromRunner back: bWaitTouch until a touch, bStop until something
    /// clears it, bDelay while delayTime counts down.
    /// </summary>
    private bool bWaitTouch;
    private bool bDelay;
    private bool bStop;
    private float delayTime;

    public string description = "Enter description here";
    public List<EventEntity> entities = new List<EventEntity>();
    /// <summary>
    /// Index of the running entity; -1 means none yet, so the first NextEvent moves to 0.
    /// </summary>
    private int currentEntityIndex = -1;

    /// <summary>
    /// Looks up shared scene objects by name; a missing object leaves its field null and the entity
    /// types that use it then fail.
    /// </summary>
    void Start () {
        engine = GameObject.Find("Engine").GetComponent<Engine>();
        gameData = GameObject.Find("Engine").GetComponent<GameData>();
        background = GameObject.Find("Background");
        character = GameObject.Find("Character");
        talkImage = GameObject.Find("TalkImage");
        runner = GameObject.Find("Engine").GetComponent<EventRunner>();
        morningEvent = GameObject.Find("MorningEvent");
    }

    /// <summary>
    /// Stop takes priority over delay, and delay over waiting; only when none holds does the next
    /// entity start, so non-blocking entities such as PLAYBGM or FAVORABILITY run at one per frame.
    /// </summary>
    public void UpdateFromRunner()
    {
        if (bStop == true)
        {
            return;
        }

        if (bDelay == true)
        {
            delayTime -= Time.deltaTime;
            // The frame on which the delay runs out still returns, so the next entity starts a
            // frame later; a floatArg0 of 0.5 at 60 frames per second holds about 30 frames.
            if (delayTime <= 0.0f)
            {
                bDelay = false;
            }

            return;
        }

        if (bWaitTouch == true)
        {
            return;
        }

        NextEvent();
    }

    public void Resume()
    {
        bStop = false;
    }

    /// <summary>
    /// Rewinds to before the first entity and clears every flag; EventRunner calls it before each
    /// switch because this component keeps its index from earlier runs.
    /// </summary>
    public void Reset()
    {
        currentEntityIndex = -1;
        bWaitTouch = bStop = bDelay = false;
    }

    /// <summary>
    /// Subtracting one lets NextEvent's increment land on index: MoveEntity(5) sets 4, then entity
    /// 5 runs. An index at or past the end hands control to runner.MoveRandomEvent.
    /// </summary>
    public void MoveEntity(int index)
    {
        currentEntityIndex = index - 1;
        NextEvent();
    }

    public void NextEvent()
    {
        currentEntityIndex++;
        bWaitTouch = false;

        if (currentEntityIndex >= entities.Count)
        {
            runner.MoveRandomEvent();
            return;
        }

        switch (entities[currentEntityIndex].type)
        {
            case EntityType.EVENT_ENTITY_INPUTNAME:
                {
                    // Shows the runner's name panel and stops; EventRunner.OnInputName resumes the
                    // engine and moves on.
                    runner.inputName.SetActive(true);
                    bStop = true;
                }
                break;

            case EntityType.EVENT_ENTITY_TALK:
                {
                    // $NAME is replaced before $DAY, so a player name containing $DAY is replaced
                    // too; with day 3, "Day $DAY" shows "Day 3". The touch wait then holds the
                    // line until EventRunner.OnClick.
                    GameObject.Find("TalkText").GetComponent<Text>().text = entities[currentEntityIndex].stringArg0.Replace("$NAME", gameData.playerName);
                    GameObject.Find("TalkText").GetComponent<Text>().text = GameObject.Find("TalkText").GetComponent<Text>().text.Replace("$DAY", gameData.day.ToString());
                    bWaitTouch = true;
                }
                break;

            case EntityType.EVENT_ENTITY_TALKTHROUGH:
                {
                    // Same text as TALK but with no touch wait, so the next entity starts on the
                    // next frame and may overwrite this line at once unless it blocks.
                    GameObject.Find("TalkText").GetComponent<Text>().text = entities[currentEntityIndex].stringArg0.Replace("$NAME", gameData.playerName);
                    GameObject.Find("TalkText").GetComponent<Text>().text = GameObject.Find("TalkText").GetComponent<Text>().text.Replace("$DAY", gameData.day.ToString());
                }
                break;

            case EntityType.EVENT_ENTITY_DELAY:
                {
                    delayTime = entities[currentEntityIndex].floatArg0;
                    bDelay = true;
                }
                break;

            case EntityType.EVENT_ENTITY_SHAKE:
                {
                    // Both the background and the talk image are shaken with intArg0 and handed
                    // this engine; progress stays halted until bStop is cleared, as OnShakeDone
                    // does.
                    bStop = true;
                    background.GetComponent<BackgroundAnimator>().ShakeAnimation(entities[currentEntityIndex].intArg0, this);
                    talkImage.GetComponent<BackgroundAnimator>().ShakeAnimation(entities[currentEntityIndex].intArg0, this);
                }
                break;

            case EntityType.EVENT_ENTITY_PLAYBGM:
                {
                    AudioManager.GetInstance().PlayBGM(entities[currentEntityIndex].objectArg0 as AudioClip);
                }
                break;

            case EntityType.EVENT_ENTITY_PLAYSOUND:
                {
                    AudioManager.GetInstance().PlayEffectSound(entities[currentEntityIndex].objectArg0 as AudioClip);
                }
                break;

            case EntityType.EVENT_ENTITY_CHOICE:
                {
                    Transform buttons = GameObject.Find("ChoiceButtons").transform;
                    // floatArg0 truncated to int is the button count; buttons numbered 4 or more
                    // keep the prefab's text and second child.
                    for (int i = 0; i < (int)entities[currentEntityIndex].floatArg0; i++)
                    {
                        GameObject button = Instantiate(GameObject.Find("Engine").GetComponent<EventRunner>().choicePrefab, Vector3.zero, Quaternion.identity) as GameObject;
                        // SetParent keeps world transforms by default, so localScale is reset to 1
                        // to undo scale picked up from the parent.
                        button.transform.SetParent(buttons);
                        button.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                        // Copies taken per iteration, because a lambda capturing the for-loop
                        // variable would see its final value in every listener.
                        int choiceEntityIndex = currentEntityIndex;
                        int choice = i;

                        if (i == 0)
                        {
                            button.transform.GetChild(0).GetComponent<Text>().text = entities[currentEntityIndex].stringArg0;
                            // The button's second child stays visible only when that choice's bool
                            // is set and the RemoveAd preference is not 1; OnChoice uses the same
                            // bool to show a rewarded ad.
                            if (entities[currentEntityIndex].boolArg0 == false || PlayerPrefs.GetInt("RemoveAd", 0) == 1)
                            {
                                button.transform.GetChild(1).gameObject.SetActive(false);
                            }
                        }

                        if (i == 1)
                        {
                            button.transform.GetChild(0).GetComponent<Text>().text = entities[currentEntityIndex].stringArg1;
                            if (entities[currentEntityIndex].boolArg1 == false || PlayerPrefs.GetInt("RemoveAd", 0) == 1)
                            {
                                button.transform.GetChild(1).gameObject.SetActive(false);
                            }
                        }

                        if (i == 2)
                        {
                            button.transform.GetChild(0).GetComponent<Text>().text = entities[currentEntityIndex].stringArg2;
                            if (entities[currentEntityIndex].boolArg2 == false || PlayerPrefs.GetInt("RemoveAd", 0) == 1)
                            {
                                button.transform.GetChild(1).gameObject.SetActive(false);
                            }
                        }

                        if (i == 3)
                        {
                            button.transform.GetChild(0).GetComponent<Text>().text = entities[currentEntityIndex].stringArg3;
                            if (entities[currentEntityIndex].boolArg3 == false || PlayerPrefs.GetInt("RemoveAd", 0) == 1)
                            {
                                button.transform.GetChild(1).gameObject.SetActive(false);
                            }
                        }

                        button.GetComponent<Button>().onClick.AddListener(() => { OnChoice(choiceEntityIndex, choice); });
                    }
                    // Stops until a button is clicked; OnChoice clears bStop and jumps.
                    bStop = true;
                }
                break;

            case EntityType.EVENT_ENTITY_CHARACTER_CHANGE:
                {
                    // Started by name, so it runs up to its first yield inside this call and sets
                    // bStop before the next frame.
                    StartCoroutine("CharacterChangeCoroutine");
                }
                break;

            case EntityType.EVENT_ENTITY_BACKGROUND_CHANGE:
                {
                    StartCoroutine("BackgroundChangeCoroutine");
                }
                break;

            case EntityType.EVENT_ENTITY_GOTO:
                {
                    // objectArg0 must be a GameObject with an EventEngine; the runner resets that
                    // engine and starts its first entity.
                    runner.MoveEvent((entities[currentEntityIndex].objectArg0 as GameObject).GetComponent<EventEngine>());
                }
                break;

            case EntityType.EVENT_ENTITY_FINISH:
                {
                    runner.MoveRandomEvent();
                }
                break;

            case EntityType.EVENT_ENTITY_FAVORABILITY:
                {
                    // intArg0 is scaled and truncated toward zero: 3 at scale 1.5 gives 4, -3
                    // gives -4. The total is clamped at 0 below with no upper bound, and intArg1
                    // is added to day.
                    gameData.favorability += (int)(entities[currentEntityIndex].intArg0 * gameData.amountScale);
                    if(gameData.favorability < 0)
                    {
                        gameData.favorability = 0;
                    }
                    gameData.day += entities[currentEntityIndex].intArg1;
                    Debug.Log("Favorability: " + gameData.favorability);
                }
                break;

            case EntityType.EVENT_ENTITY_ENDDAY:
                {
                    runner.MoveEvent(morningEvent.GetComponent<EventEngine>());
                }
                break;

            case EntityType.EVENT_ENTITY_JUMP:
                {
                    // MoveEntity calls NextEvent, so the target entity runs within this same call.
                    MoveEntity(entities[currentEntityIndex].intArg0);
                }
                break;

            case EntityType.EVENT_ENTITY_GAMEOVER:
                {
                    // Halts the engine with no callback queued to clear bStop.
                    bStop = true;
                }
                break;

            case EntityType.EVENT_ENTITY_CHECK_ENDINGCOLLECTION:
                {
                    engine.CheckEndCollection(entities[currentEntityIndex].intArg0);
                }
                break;

            case EntityType.EVENT_ENTITY_SHOW_ENDINGCOLLECTION:
                {
                    engine.EndingCollection();
                }
                break;

            case EntityType.EVENT_ENTITY_ENDGAME:
                {
                    // Halts first, so no further entity runs in later frames.
                    bStop = true;
                    engine.EndGame();
                }
                break;
        }
    }

    /// <summary>
    /// Cross-fades the background to the sprite in objectArg0 over 0.7 seconds and sets the
    /// location text from stringArg0. bStop keeps currentEntityIndex fixed across the yields, so
    /// later reads still refer to this entity.
    /// </summary>
    private IEnumerator BackgroundChangeCoroutine()
    {
        // A sprite of the same name is already showing: only the location text changes, with no
        // fade and no stop.
        if(
            (background.transform.childCount > 0) &&
            (entities[currentEntityIndex].objectArg0 != null) &&
            (background.transform.GetChild(0).GetComponent<Image>().sprite.name == entities[currentEntityIndex].objectArg0.name))
        {
            GameObject.Find("LocationText").GetComponent<Text>().text = entities[currentEntityIndex].stringArg0;
            yield break;
        }

        float duration = 0.70f;
        bool needDestroy = false;
        bStop = true;
        // The new image is appended after the old one, so child 0 is still the old image when it
        // is destroyed at the end.
        if (background.transform.childCount > 0)
        {
            background.transform.GetChild(0).GetComponent<Image>().CrossFadeAlpha(0.0f, duration, false);
            needDestroy = true;
        }

        // A null objectArg0 fades the old background out and leaves none.
        if (entities[currentEntityIndex].objectArg0 != null)
        {
            GameObject item = Instantiate<GameObject>(runner.imagePrefab, Vector3.zero, Quaternion.identity, background.transform);
            Debug.Log("Instanciated..." + background.transform.childCount);
            item.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
            item.GetComponent<Image>().sprite = entities[currentEntityIndex].objectArg0 as Sprite;
            // Starting at alpha 0 makes CrossFadeAlpha fade the new image in instead of showing it
            // at once.
            item.GetComponent<CanvasRenderer>().SetAlpha(0.0f);
            item.GetComponent<Image>().CrossFadeAlpha(1.0f, duration, false);
        }

        // The location text switches halfway, at 0.35 seconds, while both images are half faded.
        yield return new WaitForSeconds(duration / 2.0f);
        GameObject.Find("LocationText").GetComponent<Text>().text = entities[currentEntityIndex].stringArg0;
        yield return new WaitForSeconds(duration / 2.0f);

        if(needDestroy)
        {
            Destroy(background.transform.GetChild(0).gameObject);
            Debug.Log("Destroyed.." + background.transform.childCount);
        }

        bStop = false;
    }

    /// <summary>
    /// Same cross-fade as BackgroundChangeCoroutine, on the character object, with no location text
    /// and a single 0.7-second wait.
    /// </summary>
    private IEnumerator CharacterChangeCoroutine()
    {
        // A sprite of that name is already showing, so nothing changes and bStop is left as it is.
        if (
            (character.transform.childCount > 0) &&
            (entities[currentEntityIndex].objectArg0 != null) &&
            (character.transform.GetChild(0).GetComponent<Image>().sprite.name == entities[currentEntityIndex].objectArg0.name))
        {
            yield break;
        }

        float duration = 0.70f;
        bool needDestroy = false;
        bStop = true;
        if (character.transform.childCount > 0)
        {
            character.transform.GetChild(0).GetComponent<Image>().CrossFadeAlpha(0.0f, duration, false);
            needDestroy = true;
        }

        if (entities[currentEntityIndex].objectArg0 != null)
        {
            GameObject item = Instantiate<GameObject>(runner.imagePrefab, Vector3.zero, Quaternion.identity, character.transform);
            item.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
            item.GetComponent<Image>().sprite = entities[currentEntityIndex].objectArg0 as Sprite;
            item.GetComponent<CanvasRenderer>().SetAlpha(0.0f);
            item.GetComponent<Image>().CrossFadeAlpha(1.0f, duration, false);
        }

        yield return new WaitForSeconds(duration);
        if (needDestroy)
        {
            Destroy(character.transform.GetChild(0).gameObject);
        }

        bStop = false;
    }

    public void OnShakeDone()
    {
        bStop = false;
    }

    /// <summary>
    /// Read by EventRunner.OnClick so touches only advance a TALK entity.
    /// </summary>
    public bool IsWaitingTouch()
    {
        return bWaitTouch;
    }

    /// <summary>
    /// Runs on a choice click, with index the CHOICE entity and choice the button number. Destroy
    /// is deferred to the end of the frame, so childCount stays fixed while the loop removes every
    /// button. bStop is cleared before MoveEntity because the target entity may set it again.
    /// </summary>
    public void OnChoice(int index, int choice)
    {
        Transform buttons = GameObject.Find("ChoiceButtons").transform;
        for (int i = 0; i < buttons.childCount; i++)
        {
            Destroy(buttons.GetChild(i).gameObject);
        }
        bStop = false;

        if (choice == 0)
        {
            // intArgN holds the entity index that choice N jumps to, and the jump runs before the
            // ad. A set boolArgN is cleared so its ad shows only the first time that choice is
            // taken while this component lives.
            MoveEntity(entities[index].intArg0);
            if (entities[index].boolArg0 == true)
            {
                entities[index].boolArg0 = false;
                ShowRewardedAd();
            }
        }
        else if (choice == 1)
        {
            MoveEntity(entities[index].intArg1);
            if (entities[index].boolArg1 == true)
            {
                entities[index].boolArg1 = false;
                ShowRewardedAd();
            }
        }
        else if (choice == 2)
        {
            MoveEntity(entities[index].intArg2);
            if (entities[index].boolArg2 == true)
            {
                entities[index].boolArg2 = false;
                ShowRewardedAd();
            }
        }
        else if (choice == 3)
        {
            MoveEntity(entities[index].intArg3);
            if (entities[index].boolArg3 == true)
            {
                entities[index].boolArg3 = false;
                ShowRewardedAd();
            }
        }
    }

    /// <summary>
    /// Shows the Unity Ads placement rewardedVideo only when the RemoveAd preference is 0 and the
    /// placement is ready; otherwise it only logs.
    /// </summary>
    public void ShowRewardedAd()
    {
        if (PlayerPrefs.GetInt("RemoveAd", 0) == 0)
        {
            if (Advertisement.IsReady("rewardedVideo"))
            {
                var options = new ShowOptions { resultCallback = HandleShowResult };
                Advertisement.Show("rewardedVideo", options);
            }
            else
            {
                Debug.Log("rewardedVideo is not ready");
            }
        }
    }

    /// <summary>
    /// Only logs the outcome; nothing is granted here.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
