/*
 * A single shared yes/no dialog: Show fills in the question and rewires both buttons, and either
 * button closes it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MessageBox : MonoBehaviour
{
    private static MessageBox instance = null;

    public GameObject questionText;
    public Button yesButton;
    public Button noButton;
    public AudioClip clickSound;

    public void Awake()
    {
        // The first instance to wake becomes the shared one; later ones are not registered.
        if (instance == null)
        {
            instance = this;
        }
    }

    // Use this for initialization
    public void Start()
    {
        // Runs after Awake, so the instance is registered before the dialog hides.
        gameObject.SetActive(false);
    }

    public static MessageBox GetInstance()
    {
        return instance;
    }

    public void Show(string question, UnityAction yesAction, UnityAction noAction)
    {
        gameObject.SetActive(true);

        questionText.GetComponent<Text>().text = question;

        // Listeners are cleared each time so callbacks from an earlier Show do not fire; OnClose
        // is added after the action, so one click runs both.
        yesButton.onClick.RemoveAllListeners();
        if(yesAction != null)
        {
            yesButton.onClick.AddListener(yesAction);
        }
        yesButton.onClick.AddListener(OnClose);

        noButton.onClick.RemoveAllListeners();
        if(noAction != null)
        {
            noButton.onClick.AddListener(noAction);
        }
        noButton.onClick.AddListener(OnClose);
    }

    public void OnClose()
    {
        AudioManager.GetInstance().PlayEffectSound(clickSound);
        gameObject.SetActive(false);
    }
}
