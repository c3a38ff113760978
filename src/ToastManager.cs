using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/** 토스트 생성 및 토스트 출력 요청 수행 */
public class ToastManager : MonoBehaviour
{
    public GameObject toast;
    public static ToastManager Instance { get; set; }

    private void Awake()
    {
        // The last ToastManager to wake becomes the one that every caller reaches.
        Instance = this;
    }

    // Use this for initialization
    void Start ()
    {
        // Hidden until a request arrives. A request made before this Start runs is hidden again
        // here.
        toast.SetActive(false);
    }
	
    /** 토스트 출력 요청 */
    public void ShowToast(string message)
    {
        toast.GetComponent<Toast>().SetToastText(message);  // 메세지 변경
        StopCoroutine("ToastCoroutine");  // an earlier request no longer hides this one early
        StartCoroutine("ToastCoroutine");
    }

    /** 토스트 보여주기 */
    IEnumerator ToastCoroutine()
    {
        toast.SetActive(true);
        // Each request keeps the toast visible for 1.5 seconds.
        yield return new WaitForSeconds(1.5f);
        toast.SetActive(false);
    }
}
