using UnityEngine;
using UnityEngine.UI;

public class EndingCollectionChecker : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Text numberText = GetComponent<Text>();

		// The label text is the ending number. Engine.CheckEndCollection stores 1 under the same
		// key, so -1 means not reached yet.
		int number = PlayerPrefs.GetInt("EndingCollection"+numberText.text, -1);

		if ( number == -1 )
		{
			numberText.color = Color.gray * 0.5f;
		}
		else
		{
			numberText.color = Color.white;
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
