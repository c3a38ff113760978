/*
 * Hides the remove-ad button at scene start when PlayerPrefs holds RemoveAd as 1, and logs either
 * state.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class CheckPurchsed : MonoBehaviour {
	public GameObject removeAdButton;

	// Use this for initialization
	void Start () {
		if (PlayerPrefs.GetInt("RemoveAd", 0) == 1)
		{
			removeAdButton.SetActive(false);
			Debug.Log("Purchased");
		}
		else
		{
			Debug.Log("Not Purchased");
		}
	}
}
