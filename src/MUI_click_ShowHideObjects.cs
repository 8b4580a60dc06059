/*
 * When Click runs, it deactivates every objectToHide entry and activates every objectToShow entry.
 * The swap happens in one of three ways: immediately, between a MUI_Fade fade-out and fade-in, or
 * after a set number of frames. The busy flag makes clicks ignored while a delayed swap is
 * pending, and DisableClick can block clicks outright.
 */
using UnityEngine;
using System.Collections;

public class MUI_click_ShowHideObjects : MonoBehaviour
{
    public float fadeTime = 0.0f;
    public int delaySteps = 0;
    public GameObject[] objectToShow;
    public GameObject[] objectToHide;

    /// <summary>
    /// True from the start of either coroutine until its last line, so repeat clicks cannot queue
    /// overlapping swaps.
    /// </summary>
    protected bool busy = false;

    protected bool disabledClick = false;

    void Start()
    {
	}

    void Click()
    {
        if (busy)
            return;

        if (disabledClick)
            return;

        // fadeTime takes precedence over delaySteps, and with both at zero the swap is immediate.
        if (fadeTime > 0.0f)
        {
            StartCoroutine(HideShowWithFade());
        }
        else if (delaySteps > 0)
        {
            StartCoroutine(HideShowWithDelay());
        }
        else
        {
            HideShow();
        }
    }

    void OnDisable()
    {
        // Deactivating the object stops a running coroutine before it clears busy, so busy is
        // reset here to keep later clicks working.
        busy = false;
    }

    void DisableClick(bool d)
    {
        disabledClick = d;
    }

    protected IEnumerator HideShowWithFade()
    {
        busy = true;

        MUI_Fade.SetText(string.Empty);
        MUI_Fade.Out(fadeTime);

        // The swap runs 0.05 s before fadeTime has passed; for example, with fadeTime 1 it happens
        // at 0.95 s.
        yield return new WaitForSeconds(fadeTime - 0.05f);

        HideShow();

        MUI_Fade.In(fadeTime);

        busy = false;
    }

    protected IEnumerator HideShowWithDelay()
    {
        busy = true;

        int stepsDone = 0;
        // Waits one frame per step, so with delaySteps 3 the swap runs on the third frame after
        // the click.
        while (stepsDone < delaySteps)
        {
            yield return null;

            stepsDone++;
        }

        HideShow();

        busy = false;
    }

    protected void HideShow()
    {
        // Hiding runs before showing, so an object listed in both arrays ends up active.
        for (int i = 0; i < objectToHide.Length; i++)
            objectToHide[i].SetActive(false);

        for (int i = 0; i < objectToShow.Length; i++)
            objectToShow[i].SetActive(true);
    }

    public void SetObjectToShow(GameObject obj)
    {
        // Only the first slot is replaced, and an empty array is left unchanged.
        if (objectToShow.Length > 0)
        {
            objectToShow[0] = obj;
        }
    }
}
