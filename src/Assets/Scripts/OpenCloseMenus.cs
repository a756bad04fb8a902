/*
 * Plays the drop-down menu animation forward to open or in reverse to close. It lets the menu's
 * CanvasGroup catch pointer events only while open, so a closed menu lets clicks reach the UI
 * beneath.
 */
using UnityEngine;

public class OpenCloseMenus : MonoBehaviour
{
    private CanvasGroup canvasRaycast;

    // Use this for initialization
    void Start()
    {
        canvasRaycast = gameObject.GetComponent<CanvasGroup>();
    }

    public void lancerAnim(bool bOuvrir)
    {
        if (bOuvrir == true)
        {
            GetComponent<Animation>().Play("AnimMenusDeroulants");
        }
        else
        {
            GetComponent<Animation>().Play("AnimMenusDeroulantsReverse");
        }
        if (canvasRaycast != null)
        {
            canvasRaycast.blocksRaycasts = bOuvrir;
        }
    }
}
