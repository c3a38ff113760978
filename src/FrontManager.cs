/*
 * Runs the title screen: it starts the front BGM and, on StartGame, plays a click, then fades
 * MainCanvas to transparent before loading the LoadingMain scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FrontManager : MonoBehaviour {
	public AudioClip frontBGM;
	public AudioClip clickAudioClip;

	// Use this for initialization
	void Start () {
		AudioManager.GetInstance().PlayBGM(frontBGM);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void StartGame()
	{
		AudioManager.GetInstance().PlayEffectSound(clickAudioClip);

		StartCoroutine("StartGameCoroutine");
	}

	IEnumerator StartGameCoroutine()
    {
		CanvasGroup cg = GameObject.Find("MainCanvas").GetComponent<CanvasGroup>();
		
		// Each pass waits one fixed update and lowers alpha by one fixed timestep.
		while(cg.alpha > 0)
		{
			cg.alpha -= Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}

		SceneManager.LoadScene("LoadingMain");
		
        yield break;
    }
}
