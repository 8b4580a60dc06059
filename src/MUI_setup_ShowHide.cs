/*
 * Activates the show list unless hiding is requested, and always deactivates the hide list, both
 * at Start and on each MUISetupHideAll call.
 */
using UnityEngine;

public class MUI_setup_ShowHide : MonoBehaviour
{
    public GameObject[] objectToShow;
    public GameObject[] objectToHide;

    /// <summary>
    /// Remembers the last MUISetupHideAll value, so a call made before Start is still honoured.
    /// </summary>
    protected bool hideAllCall = false;

    void Start()
    {
        for (int i = 0; i < objectToShow.Length; i++)
            objectToShow[i].SetActive(!hideAllCall);

        for (int i = 0; i < objectToHide.Length; i++)
            objectToHide[i].SetActive(false);
    }


    void MUISetupHideAll(bool hide)
    {
        hideAllCall = hide;

        for (int i = 0; i < objectToShow.Length; i++)
            objectToShow[i].SetActive(!hide);

        for (int i = 0; i < objectToHide.Length; i++)
            objectToHide[i].SetActive(false);
    }
}
