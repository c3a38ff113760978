/*
 * Replaces the attached Text with one segment of its own content split on ##, chosen by the device
 * language.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocaleSplitter : MonoBehaviour {
	/*
	KOR##JPN##EN##CN
	*/

	// Use this for initialization
	void Start () {
		string[] splitResults = GetComponent<Text>().text.Split(new string[]{"##"}, System.StringSplitOptions.None);

		switch(Application.systemLanguage){
			case SystemLanguage.Korean:
				GetComponent<Text>().text = splitResults[0];
				break;
			case SystemLanguage.Japanese:
				GetComponent<Text>().text = splitResults[1];
				break;
			case SystemLanguage.Chinese:
			case SystemLanguage.ChineseSimplified:
			case SystemLanguage.ChineseTraditional:
				// Chinese takes the fourth segment and English the third, following the
				// KOR##JPN##EN##CN order above; text with fewer segments throws
				// IndexOutOfRangeException here.
				GetComponent<Text>().text = splitResults[3];
				break;
			default: 
				GetComponent<Text>().text = splitResults[2];
				break;
		}
	}
}
