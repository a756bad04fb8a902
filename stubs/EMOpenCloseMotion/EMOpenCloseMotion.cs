// Stand-in of the EMOpenCloseMotion library (asset store): the end state of the motion, its container open (active) or closed.
using UnityEngine;

public class EMOpenCloseMotion : MonoBehaviour
{
    public void OpenClose(bool open)
    {
        gameObject.SetActive(open);
    }
}
