/*
 * Writes a French help message into one UI text field, with one method per action. The
 * toggle-based methods read the toggle's current state. A toggle that can't be clicked gets a
 * message saying no selected module offers that feature. Otherwise the message describes what a
 * click would do next: add or show when the toggle is off, remove or hide when it is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class aides : MonoBehaviour
{
    public Text texteAide;
    public Toggle toggleCarrenage, toggleRemplacer,toggleFleches,toggleGabarits;


    /// <summary>
    /// The text depends on the static Modules.bInserer flag. When it is false, the text asks the
    /// user to pick a replacement module; when it is true, it asks them to pick actions for the
    /// selection.
    /// </summary>
    public void afficheRien() {
        if (!Modules.bInserer)
            texteAide.text = "Choisissez le Module qui remplacera les modules de votre sélection";
        else
            texteAide.text = "Choisissez les actions que vous souhaitez réaliser sur les modules sélectionnés";
    }

    public void afficheCarrenage() {
        if (toggleCarrenage.interactable) {
            if (!toggleCarrenage.isOn)
                texteAide.text = "Ajouter les carrénages aux modules de votre sélection s'ils peuvent en proposer";
            else
                texteAide.text = "Supprimer les carrénages des modules de votre sélection";
        } else {
            texteAide.text = "Aucun module de votre sélection ne propose de carrénage";
        }
    }

    public void afficheSupprimer() {
        texteAide.text = "Supprimer les modules de votre sélection";
    }

    public void afficheDupliquerr() {
        texteAide.text = "Dupliquer les modules de votre sélection";
    }

    /// <summary>
    /// Unlike the other toggle methods, this one doesn't check interactable, so the text only
    /// switches between starting and stopping replace mode.
    /// </summary>
    public void afficheRemplacer() {
        if (!toggleRemplacer.isOn)
            texteAide.text = "Cliquer pour choisir un module qui remplacera les modules de votre sélection";
        else
            texteAide.text = "Cliquer pour arréter le mode de remplacement de modules";
    }

    public void afficheFleches() {
        if (toggleFleches.interactable) {
            if (!toggleFleches.isOn)
                texteAide.text = "Afficher les flèches de sortie des modules de votre sélection";
            else
                texteAide.text = "Masquer les flèches de sortie des modules de votre sélection";
        } else {
            texteAide.text = "Aucun module de votre sélection ne permet d'afficher de flèche de sortie";
        }
    }

    public void afficheGabarits() {
        if (toggleGabarits.interactable) {
            if (!toggleGabarits.isOn)
                texteAide.text = "Afficher les gabarits des modules de votre sélection";
            else
                texteAide.text = "Masquer les gabarits des modules de votre sélection";
        } else {
            texteAide.text = "Aucun module de votre sélection ne permet d'afficher de gabarit";
        }
    }

    public void afficheInfos() {
        texteAide.text = "Afficher les informations sur le module sélectionné";
    }
}
