/*
 * Shows the panelSelection child at the given index and hides the others; an out-of-range index
 * hides them all.
 */
using UnityEngine;

public class switchDifficulteNewBehaviourScript : MonoBehaviour
{
    public Transform panelSelection;

    public void majListeOuverte(int indice)
    {
        for (int i = 0; i < panelSelection.childCount; i++)
        {
            panelSelection.GetChild(i).gameObject.SetActive(i == indice);
        }
    }
}
