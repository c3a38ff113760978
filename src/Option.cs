/*
 * Settings panel that sets its toggles from saved preferences, then hides until opened.
 */
using UnityEngine;
using UnityEngine.UI;

public class Option : MonoBehaviour {
    public AudioClip clickAudio;

	// Use this for initialization
	void Start () {
        // Both settings count as on (1) when never saved, and the panel hides only after the
        // toggles are set.
        GameObject.Find("BGMToggle").GetComponent<Toggle>().isOn = (PlayerPrefs.GetInt("BGM", 1) == 1 ? true : false);
		GameObject.Find("EffectSoundToggle").GetComponent<Toggle>().isOn = (PlayerPrefs.GetInt("FXSOUND", 1) == 1 ? true : false);
		gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void OnOpenOption()
    {
        AudioManager.GetInstance().PlayEffectSound(clickAudio);
        gameObject.SetActive(true);
    }

    public void OnCloseOption()
    {
        AudioManager.GetInstance().PlayEffectSound(clickAudio);
        gameObject.SetActive(false);
    }
}
