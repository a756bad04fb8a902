using UnityEngine;

public class OpenCloseMenus : MonoBehaviour
{
    private CanvasGroup canvasRaycast;

    // Use this for initialization
    void Start()
    {
        canvasRaycast = gameObject.GetComponent<CanvasGroup>();
    }

    public void lancerAnim(bool toto)
    {
        if (toto == true)
        {
            GetComponent<Animation>().Play("AnimMenusDeroulants");
        }
        else
        {
            GetComponent<Animation>().Play("AnimMenusDeroulantsReverse");
        }
        if (canvasRaycast != null)
        {
            canvasRaycast.blocksRaycasts = toto;
        }
    }
}
