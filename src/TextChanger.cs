using UnityEngine;
using UnityEngine.UI;

public class TextChanger : MonoBehaviour {

    public string key;

	// Use this for initialization
	void Start ()
    {
        // The label is set only once, at start, so a later language change does not update it.
        this.GetComponent<Text>().text = LanguageManager.Instance().GetLanguage(key);
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
