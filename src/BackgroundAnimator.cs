using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundAnimator : MonoBehaviour {
	Vector2 backupPosition;

	// Use this for initialization
	void Start () {
		Animator animator = GetComponent<Animator>();
		// The animator stays off until a shake, and the resting position is saved so it can be put
		// back afterwards.
		animator.enabled = false;

		backupPosition = GetComponent<RectTransform>().anchoredPosition;
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void ShakeAnimation(int count, EventEngine eventEngine)
	{
		StartCoroutine("ShakeAnimationCoroutine", new object[]{count, eventEngine});
	}

	IEnumerator ShakeAnimationCoroutine(object[] args)
    {
		int count = (int)args[0];
		EventEngine eventEngine = (EventEngine)args[1];
		Animator animator = GetComponent<Animator>();
		animator.enabled = true;
		// The clip info is empty until the animator has been evaluated in a frame.
		yield return null;

		// Waits one clip length per shake. For example, a 0.5 s clip with a count of 3 waits 1.5
		// s.
		yield return new WaitForSeconds(animator.GetCurrentAnimatorClipInfo(0)[0].clip.length*count);

		animator.enabled = false;

		// Turning the animator off leaves the last animated offset in place, so the saved position
		// is restored.
		GetComponent<RectTransform>().anchoredPosition = backupPosition;

		eventEngine.OnShakeDone();

        yield break;
    }
}
