/*
 * Holds the player's progress (name, favorability, day and the favorability scale) and saves,
 * loads and clears it in PlayerPrefs under four keys; it also stores the BGM and effect-sound
 * toggles. The saved event is the current EventEngine's GameObject name, which EventRunner.Start
 * finds again by name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class GameData : MonoBehaviour {
    public const string KEY_EVENT_NAME = "_EVENT_NAME";
    public const string KEY_PLAYER_NAME = "_PLAYER_NAME";
    public const string KEY_FAVORABILITY = "_FAVORABILITY";
    public const string KEY_DAY = "_DAY";

    public AudioClip clickSound;

    [HideInInspector]
    public string playerName;
    [HideInInspector]
    public int favorability = 0;
    [HideInInspector]
    public int day = 0;
    [HideInInspector]
    public float amountScale;

    // Use this for initialization
    void Start () {
        amountScale = 1.0f;
        // Seeds Unity's random generator from the clock; the tick count is truncated to int.
        Random.InitState((int)System.DateTime.Now.Ticks);
    }
	
	// Update is called once per frame
	void Update () {
	}

    public void SaveInformation()
    {
        AudioManager.GetInstance().PlayEffectSound(clickSound);

        Debug.Log("Saved Event: " + GameObject.Find("Engine").GetComponent<EventRunner>().GetCurrentEventName());
        PlayerPrefs.SetString(KEY_EVENT_NAME, GameObject.Find("Engine").GetComponent<EventRunner>().GetCurrentEventName());
        PlayerPrefs.SetString(KEY_PLAYER_NAME, playerName);
        PlayerPrefs.SetInt(KEY_FAVORABILITY, favorability);
        PlayerPrefs.SetInt(KEY_DAY, day);

        ToastManager.Instance.ShowToast(LanguageManager.Instance().GetLanguage("SAVED"));
    }

    public void LoadInformation(out string eventName)
    {
        AudioManager.GetInstance().PlayEffectSound(clickSound);

        // Missing keys fall back to defaults: WelcomeEvent, favorability 0 and day 0, with a fixed
        // default name.
        eventName = PlayerPrefs.GetString(KEY_EVENT_NAME, "WelcomeEvent");
        Debug.Log("Loaded Event: " + eventName);
        playerName = PlayerPrefs.GetString(KEY_PLAYER_NAME, "훈상");
        favorability = PlayerPrefs.GetInt(KEY_FAVORABILITY, 0);
        day = PlayerPrefs.GetInt(KEY_DAY, 0);
    }

    public void ClearInformation()
    {
        AudioManager.GetInstance().PlayEffectSound(clickSound);
        // Nothing is deleted until the Yes button runs OnResetYes.
        MessageBox.GetInstance().Show(LanguageManager.Instance().GetLanguage("RESETQUESTION"), OnResetYes, null);
    }

    public void OnResetYes()
    {
        PlayerPrefs.DeleteKey(KEY_EVENT_NAME);
        PlayerPrefs.DeleteKey(KEY_PLAYER_NAME);
        PlayerPrefs.DeleteKey(KEY_FAVORABILITY);
        PlayerPrefs.DeleteKey(KEY_DAY);
        // Reloading FrontScene restarts from the cleared state.
        SceneManager.LoadScene("FrontScene");
    }

    public void OnBGM()
    {
        bool isOn = GameObject.Find("BGMToggle").GetComponent<Toggle>().isOn;
        // Stored as 1 or 0 under BGM, the key Option.Start reads with a default of 1.
        PlayerPrefs.SetInt("BGM", isOn == true ? 1 : 0);
        if(isOn == false)
        {
            AudioManager.GetInstance().StopBGM();
        }
        else
        {
            AudioManager.GetInstance().ResumeBGM();
        }
        AudioManager.GetInstance().PlayEffectSound(clickSound);
    }

    public void OnEffectSound()
    {
        bool isOn = GameObject.Find("EffectSoundToggle").GetComponent<Toggle>().isOn;
        // Only the preference is written here; no sound is started or stopped.
        PlayerPrefs.SetInt("FXSOUND", isOn == true ? 1 : 0);
        AudioManager.GetInstance().PlayEffectSound(clickSound);
    }
}
