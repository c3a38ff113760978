/*
 * Loads the device-language variant of the main scene in the background and shows its progress on
 * the attached Text, holding activation until loading finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingMain : MonoBehaviour {

	private Text loadingText;

	// Use this for initialization
	void Start ()
	{
		loadingText = GetComponent<Text>();

		StartCoroutine("LoadCoroutine");
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	IEnumerator LoadCoroutine()
    {
		yield return new WaitForSeconds(0.2f);

		AsyncOperation op = null;

		switch(Application.systemLanguage){
			case SystemLanguage.Korean:
				op = SceneManager.LoadSceneAsync("MainScene");
				break;
			case SystemLanguage.Japanese:
				op = SceneManager.LoadSceneAsync("MainScene_ja");
				break;
			case SystemLanguage.Chinese:
			case SystemLanguage.ChineseSimplified:
			case SystemLanguage.ChineseTraditional:
				op = SceneManager.LoadSceneAsync("MainScene_zh-CN");
				break;
			default: 
				op = SceneManager.LoadSceneAsync("MainScene_en");
				break;
		}
		
		// While activation is held, progress stops at 0.9, which is why the loop below exits
		// there.
		op.allowSceneActivation = false;

		loadingText.text = "Loading...0%";
        while (op.progress < 0.9f)
        {
			// Adding 0.1 lets the shown value reach 100 at 0.9; for example, progress 0.4 gives
			// (0.4+0.1)*100 = 50%.
			loadingText.text = "Loading..." + (int)((op.progress+0.1f)*100) + "%";
			yield return null;
        }

		loadingText.text = "Loading...100%";
		op.allowSceneActivation = true;

        yield break;
    }
}
