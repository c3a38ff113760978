using UnityEngine;
using UnityEngine.UI;

/** 안내 메세지를 출력하는 토스터 */
public class Toast : MonoBehaviour
{
    /** 토스트 메세지 텍스트 필드 */
    public GameObject toastText;
    /** 토스트 등장 사운드 */
    public AudioClip toastSound;

    /** 토스트 메세지 설정 후 실행 */
    public void SetToastText(string message)
    {
        // toastText must carry a Text component.
        toastText.GetComponent<Text>().text = message;
        // The sound plays on every call, including while a toast is already showing.
        AudioManager.GetInstance().PlayEffectSound(toastSound);
    }
}
