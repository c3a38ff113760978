/*
 * Chooses which EventEngine runs and drives it: Update passes each frame to the current engine,
 * clicks and name entry are routed to it, and engines call back here to switch events. Start
 * restores the saved event, and MoveRandomEvent later draws the next event by weight among those
 * whose favorability range holds the current value.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EventRunner : MonoBehaviour {
    public GameObject inputName;
    public GameObject inputNameText;
    public GameObject choicePrefab;
    public GameObject imagePrefab;
    public AudioClip clickAudioClip;
    public AudioClip buttonAudioClip;

    private GameObject events;
    private EventEngine currentEvent;
    private GameData gameData;
    private string reserveEvent = string.Empty;
    private int lastEventNum = -1;
    private int eventCount;
    /// <summary>
    /// One weight per random-pool event, starting at 800; the array lasts for the whole scene and
    /// weights only shrink.
    /// </summary>
    private int[] weightData;

    // Use this for initialization
    void Start () {
        events = GameObject.Find("Events");
        gameData = GameObject.Find("Engine").GetComponent<GameData>();
        string eventName = string.Empty;
        gameData.LoadInformation(out eventName);

        GameObject firstEvent = null;
        // A save made at any other event resumes through MorningEvent: the saved name is reserved
        // so MoveRandomEvent runs it next, and day is lowered by one first.
        if (eventName == "WelcomeEvent" || eventName == "PrologueEvent")
        {
            firstEvent = GameObject.Find(eventName);
        }
        else
        {
            reserveEvent = eventName;
            firstEvent = GameObject.Find("MorningEvent");
            gameData.day--;
        }

        // The first four children of Events are left out of the random pool, so pool index i is
        // child i + 4; ten children give six events.
        eventCount = events.transform.childCount - 4;
        Debug.Log("Event count: " + eventCount);

        weightData = new int[eventCount];
        for(int i=0; i<eventCount; i++)
        {
            weightData[i] = 800;
        }

        currentEvent = firstEvent.GetComponent<EventEngine>();
        currentEvent.Reset();
        currentEvent.NextEvent();
    }
	
	// Update is called once per frame
	void Update () {
        currentEvent.UpdateFromRunner();
    }

    public string GetCurrentEventName()
    {
        return currentEvent.gameObject.name;
    }

    public void MoveEvent(EventEngine eventEngine)
    {
        currentEvent = eventEngine;
        currentEvent.Reset();
        currentEvent.NextEvent();
    }

    public void MoveRandomEvent()
    {
        if(reserveEvent.Length > 0)
        {
            var reserved = GameObject.Find(reserveEvent);
            currentEvent = reserved.GetComponent<EventEngine>();
            currentEvent.Reset();
            currentEvent.NextEvent();

            reserveEvent = string.Empty;
            return;
        }

        int overflowCount = 0;
        // Every failed draw counts, whether the event is out of its favorability range or repeats
        // the last one; 10000 failures end in the error text.
        while (overflowCount < 10000)
        {
            int eventNum = WeightedRandom();
            var eventObject = events.transform.GetChild(eventNum + 4).gameObject;
            var eventEngine = eventObject.GetComponent<EventEngine>();
            float favor = GetComponent<GameData>().favorability;
            if (favor >= eventEngine.favorMin && favor <= eventEngine.favorMax)
            {
                Debug.Log("Event num: " + eventNum);

                // The same event never runs twice in a row; if the only eligible event is the last
                // one run, every draw is rejected.
                if (eventNum == lastEventNum)
                {
                    overflowCount++;
                    continue;
                }

                lastEventNum = eventNum;
                // Integer quartering: 800, 200, 50, 12, 3, then 0, after which WeightedRandom no
                // longer picks it.
                weightData[eventNum] /= 4;
                currentEvent = eventEngine;
                currentEvent.Reset();
                currentEvent.NextEvent();
                break;
            }
            overflowCount++;
        }

        if (overflowCount == 10000)
        {
            GameObject.Find("TalkText").GetComponent<Text>().text = "Error: Cannot find runnable event!!";
        }
    }

    public void OnClick()
    {
        // Clicks count only while the engine waits on a TALK entity.
        if(currentEvent.IsWaitingTouch() == false)
        {
            return;
        }
        AudioManager.GetInstance().PlayEffectSound(clickAudioClip);

        currentEvent.NextEvent();
    }

    public void OnInputName()
    {
        AudioManager.GetInstance().PlayEffectSound(buttonAudioClip);
        GetComponent<GameData>().playerName = inputNameText.GetComponent<Text>().text;
        inputName.SetActive(false);

        // Resume clears the stop set by INPUTNAME, and NextEvent moves past that entity.
        currentEvent.Resume();
        currentEvent.NextEvent();
    }

    /// <summary>
    /// Draws from [0, total) and picks the index whose share of that range holds the draw, so a
    /// weight of 0 is never picked. A total of 0 falls through to the last index.
    /// </summary>
    public int WeightedRandom()
    {
        int weight = 0;
        for(int i = 0; i < eventCount; i++)
        {
            weight += weightData[i];
        }

        int rand = UnityEngine.Random.Range(0, weight);
        for (int i = 0; i < eventCount; i++)
        {
            rand -= weightData[i];
            if (rand < 0)
            {
                return i;
            }
        }
        return eventCount - 1;
    }
}
