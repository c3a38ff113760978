/*
 * Plays looping background music and one-shot effects through a single AudioSource reached via a
 * static instance that the first Awake sets. PlayBGM stores the clip before checking the
 * PlayerPrefs BGM flag, so ResumeBGM can replay it once music is turned back on.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {
	private static AudioManager instance = null;

	private AudioSource audioSource;
	private AudioClip lastBGM;

	public static AudioManager GetInstance(){
		return instance;
	}

	void Awake(){
		if(instance == null){
			instance = this;
		}

		// AudioSource initialization
		audioSource = GetComponent<AudioSource>();
		audioSource.loop = true;
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void PlayBGM(AudioClip clip)
	{
		lastBGM = clip;

		if ( PlayerPrefs.GetInt("BGM", 1) == 0 )
		{
			return;
		}

		// A clip with the same name as the current one keeps playing instead of restarting;
		// StopBGM nulls the clip, so this check no longer matches afterwards.
		if (audioSource.clip != null && clip != null && audioSource.clip.name == clip.name )
		{
			return;
		}

		audioSource.clip = clip;
		audioSource.Play();
	}

	public void PlayEffectSound(AudioClip clip)
	{
		if ( PlayerPrefs.GetInt("FXSOUND", 1) == 0 )
		{
			return;
		}

		audioSource.PlayOneShot(clip);
	}

	public void StopBGM()
	{
		audioSource.clip = null;
		audioSource.Stop();
	}

	public void ResumeBGM()
	{
		PlayBGM(lastBGM);
	}
}
