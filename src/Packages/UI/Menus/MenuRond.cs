/*
 * Makes this round menu button one of four mutually exclusive toggles. Opening it fades in its
 * highlight, opens its container, records its index in the list script and shows the close button.
 * It also closes the other three buttons without touching the container.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuRond : MonoBehaviour
{
    public bool Etat = false;
    public Image imgBoutonOn;
    public EMOpenCloseMotion conteneurMotion;

    public MenuRond ceBtn;

    public MenuRond autreBtn1;
    public MenuRond autreBtn2;
    public MenuRond autreBtn3;

    public int indiceMenu;
    public switchDifficulteNewBehaviourScript listeScript;
    public GameObject btnFermer;

    // Use this for initialization
    void Start()
    {
        // The highlight starts invisible so that it can be cross-faded in later.
        imgBoutonOn.GetComponent<CanvasRenderer>().SetAlpha(0);
    }

    /// <summary>
    /// Opening always runs the full path. Closing closes the container and resets the open index to
    /// 0 only if this button was open.
    /// </summary>
    public void changeEtatDirect(bool bEtat)
    {
        if (bEtat == true)
        {
            changeEtat(bEtat, true);
        }
        else if (Etat == true)
        {
            changeEtat(bEtat, true);
        }
        else
        {
            changeEtat(bEtat, false);
        }
    }

    private void changeEtat(bool bEtat, bool bDirect)
    {
            Etat = bEtat;
            if (Etat == true)
            {
                imgBoutonOn.CrossFadeAlpha(1, 0.3f, false);
                listeScript.majListeOuverte(indiceMenu);
                conteneurMotion.OpenClose(true);
                // Passing false keeps the container open and leaves the index that was just set.
                autreBtn1.changeEtat(false,false);
                autreBtn2.changeEtat(false,false);
                autreBtn3.changeEtat(false,false);
                btnFermer.SetActive(true);
            }
            else
            {
                imgBoutonOn.CrossFadeAlpha(0, 0.15f, false);
                gameObject.GetComponent<Toggle>().isOn = false;
                if (bDirect == true)
                {
                    conteneurMotion.OpenClose(false);
                    listeScript.majListeOuverte(0);
                }
            }

    }
}
