/*
 * Handles main-scene menu actions. Save and load ask for confirmation through MessageBox and act
 * only in the yes callbacks. Endings are flagged in PlayerPrefs, and load or quit fades MainCanvas
 * out before switching scenes. GameData is fetched from the same object in Start, so ResetData and
 * OnSaveYes depend on Start having run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Engine : MonoBehaviour {
	public AudioClip clickSound;
    public GameObject curtain;
	
	public GameObject endingCollection;

	GameData gameData;

	// Use this for initialization
	void Start () {
		gameData = GetComponent<GameData>();
		Debug.Log("GameData: "+gameData);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SaveData()
	{
		AudioManager.GetInstance().PlayEffectSound(clickSound);
		
		MessageBox.GetInstance().Show(LanguageManager.Instance().GetLanguage("SAVEQUESTION"), OnSaveYes, null);
	}

	public void LoadData()
	{
		AudioManager.GetInstance().PlayEffectSound(clickSound);
		
		MessageBox.GetInstance().Show(LanguageManager.Instance().GetLanguage("LOADQUESTION"), OnLoadYes, null);
	}

	public void ResetData()
	{
		gameData.ClearInformation();
	}

	public void OnSaveYes()
	{
		gameData.SaveInformation();
	}

	public void OnLoadYes()
	{
		curtain.SetActive(true);

		StartCoroutine("LoadCoroutine");		
	}

	public void EndingCollection()
	{
		AudioManager.GetInstance().PlayEffectSound(clickSound);
		
		endingCollection.SetActive(true);
	}

	public void CheckEndCollection(int number){
		// Stores 1 under the key EndingCollection plus the number, for example EndingCollection3;
		// EndingCollectionChecker treats any stored value as a collected ending.
		PlayerPrefs.SetInt("EndingCollection"+number.ToString(), 1);
	}

	public void EndGame()
	{
		curtain.SetActive(true);

		StartCoroutine("EndGameCoroutine");
	}

	IEnumerator LoadCoroutine()
    {
		CanvasGroup cg = GameObject.Find("MainCanvas").GetComponent<CanvasGroup>();
		
		// Alpha drops by the fixed timestep on each physics step, so with a 0.02 s step the fade
		// takes 50 steps, about one second; the scene loads once alpha reaches 0.
		while(cg.alpha > 0)
		{
			cg.alpha -= Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}

		SceneManager.LoadScene("MainScene");
		
        yield break;
    }

	IEnumerator EndGameCoroutine()
    {
		CanvasGroup cg = GameObject.Find("MainCanvas").GetComponent<CanvasGroup>();
		
		while(cg.alpha > 0)
		{
			cg.alpha -= Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}

		SceneManager.LoadScene("FrontScene");
		
        yield break;
    }

	public void CloseEndingCollection()
	{
		AudioManager.GetInstance().PlayEffectSound(clickSound);
		
		endingCollection.SetActive(false);
	}
	
}
