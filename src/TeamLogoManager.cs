/*
 * Shows a splash logo: hides LogoImage, plays a sound, fades the logo in, holds it, fades it out,
 * then loads FrontScene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/** 제작팀 로고 표시 */
public class TeamLogoManager : MonoBehaviour {
    private bool ready;
    public AudioClip logoSound;

    // Use this for initialization
    void Start ()
    {
        // Starts at zero alpha so the later CrossFadeAlpha to 1 fades in from invisible.
        GameObject.Find("LogoImage").GetComponent<CanvasRenderer>().SetAlpha(0.0f);
        StartCoroutine("TeamLogoCoroutine");
        AudioManager.GetInstance().PlayEffectSound(logoSound);
	}

    IEnumerator TeamLogoCoroutine()
    {
        GameObject.Find("LogoImage").GetComponent<Image>().CrossFadeAlpha(1.0f, 0.25f, false);
        // The 3 seconds include the 0.25-second fade-in.
        yield return new WaitForSeconds(3);
        GameObject.Find("LogoImage").GetComponent<Image>().CrossFadeAlpha(0.0f, 0.5f, false);
        // Matches the 0.5-second fade-out, so the logo is gone before the scene changes.
        yield return new WaitForSeconds(0.5f);

        SceneManager.LoadScene("FrontScene");                               // 다음 씬 불러오기
    }
}
