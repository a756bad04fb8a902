// The welcome form and the project on the server.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test drives the welcome screen and the saving code through command strings, then checks
/// what the in-process server keeps in Serveur.Projets or writes to the console.
/// </summary>
public class AccueilTests : Essai
{
    [Fact]
    public void NouveauProjet_EnvoieLeProjet_AfficheSonCode_PuisLePanneauSMS_OuLAppliPourUnTelephoneConnu()
    {
        // With no argument, the international code comes out as 33. A first character 0 leaves the
        // national number field empty, as the next two assertions check.
        Faire("accueil.nouveauProjet", "accueil.testerInternationalTel", "accueil.tester1ercaracInit 0");
        Assert.Equal("33", Texte("inputTelephoneInternational"));
        Assert.Equal("", Texte("inputTelephone"));
        // Once a valid number, a postal code and a town are entered, the validate button becomes
        // interactable.
        Faire("accueil.testerPhone 698765432", "accueil.testerCP 13001", "accueil.entrerVille Marseille");
        Assert.True(Comp<Button>("boutonValiderInfos").interactable);

        // a server that answers nothing logs ECHEC and lets the project be sent again
        savePHP save = Comp<savePHP>("savePHP");
        string url = save.url;
        // The server answers only at /name.php paths, so a url with an extra "absent/" folder gets
        // no page and the save logs ECHEC. Restoring the url lets the same project be sent again.
        save.url = url + "absent/";
        Assert.Contains("ECHEC", Journal("savePHP.saveProject", "wait"));
        save.url = url;
        Faire("savePHP.saveProject", "wait");
        // saveProject2 appends each new project, so the last one is the project just sent.
        Projet projet = Serveur.Projets.Last();
        // The stored telephone is the international code followed by the national number: "33" +
        // "698765432".
        Assert.Equal(("33698765432", "13001", "Marseille"), (projet.telephone, projet.CP, projet.ville));
        // The cartouche shows the six-digit code, today's date and rev0, since no save has been
        // made yet; one save gives rev1 in the tests below.
        Assert.Equal($"- Code {projet.code} du {DateTime.Now:dd/MM/yyyy} .rev0", Texte("CartoucheCodeProjet"));
        Assert.Equal("Marseille - 13001", Texte("CartoucheVilleCP"));
        // The server did not know this telephone and answered false in its second field, so the
        // SMS panel asks for the code.
        Assert.True(Actif("panneauSMS"));

        Faire("Global.restartGame");
        // The same telephone again: saveProject2 now finds it among the projects and answers true,
        // so the welcome canvas closes and the header opens without the SMS step.
        NouveauProjet(telephone: 698765432);
        Assert.False(Actif("CanvasAccueil"));
        Assert.True(Actif("boutonsHeader"));
    }

    [Fact]
    public void CodeSMS_LeBonOuvreLAppli_UnFauxEchoueEtReste_LeRenvoiCacheSonBouton()
    {
        Projet projet = NouveauProjet();
        // Codes are drawn from 100000 to 999999, so 999 can never match. testCode.php answers
        // FAIL, ECHEC is logged and the SMS panel stays.
        Assert.Contains("ECHEC", Journal("type TextCode 999", "savePHP.testCode true", "wait"));
        Assert.True(Actif("panneauSMS"));

        // The resend reaches renvoiCodeProject2.php, which takes the last project with this
        // telephone and CP and writes its code as an SMS line.
        string journal = Journal("savePHP.renvoiCodeProject", "wait");
        Assert.Contains($"SMS to {projet.telephone}: code {projet.code}", journal);
        Assert.False(Actif("btnRenvoiCode"));

        // The right code closes the welcome canvas and opens the editor.
        Faire("type TextCode " + projet.code, "savePHP.testCode true", "wait");
        Assert.False(Actif("CanvasAccueil"));
    }

    [Fact]
    public void OuvrirParLeCode_RemetVilleSolRevisionEtModules()
    {
        Projet projet = NouveauProjet("69002", "Lyon");
        Faire("type TextCode " + projet.code, "savePHP.testCode true", "wait");
        // Module 4 and then module 0 go to z 30 and z 60. The drag below, in rotation mode, turns
        // the selected module 0 by 45° for the 45-pixel move from 480 to 525.
        Inserer(4);
        Inserer(0);
        Cliquer(0);
        Faire("Global.switchModeDeplacement false", "mouse 480 450", "down conteneurObjets3D/0", "mouse 525 450", "frames 2", "up");
        // The carenage goes on the still selected module 0 only. The ground width becomes 12 and
        // free ground is turned on before the project is saved.
        Faire("click toggleCarrenage", "Sol.changeLargeurPF 12", "click toggleTerrainLibre", "savePHP.sauvegardeProjet", "wait");

        Faire("Global.restartGame");
        Faire("accueil.ouvrirProjet", "type TextCode " + projet.code, "savePHP.testCode false", "wait");
        Assert.Equal("Lyon - 69002", Texte("CartoucheVilleCP"));
        // The server's telephone is "33" followed by accueil.telephone, and the header's CP field
        // is filled from the reopened project.
        Assert.Equal(("33" + accueil.telephone, "69002"), (projet.telephone, Texte("InputFieldCPHeader")));
        // One save was made, so the revision suffix is now rev1.
        Assert.Equal($"- Code {projet.code} du {DateTime.Now:dd/MM/yyyy} .rev1", Texte("CartoucheCodeProjet"));
        Assert.True(Comp<Toggle>("toggleTerrainLibre").isOn);
        Assert.False(Actif("CanvasAccueil"));

        objet[] modules = Modules3D;
        // The modules come back in their saved order, each with its catalogue index, position,
        // rotation and carenage.
        Assert.Equal(new[] { 4, 0 }, modules.Select(m => m.indiceObjet));
        Assert.Equal(new Vector3(0, 0, 30), modules[0].transform.position);
        Assert.Equal(60, modules[1].transform.position.z);
        Assert.Equal(new[] { true, false }, modules.Select(m => m.carrenage.activeSelf));
        // The reopened module 4 has 270° about x and the 45° about y that the drag gave it.
        Assert.Equal(270, modules[0].transform.eulerAngles.x, 2);
        Assert.Equal(45, modules[0].transform.eulerAngles.y, 2);
    }

    [Fact]
    public void CodeOublie_LeServeurEnvoieLeCodeDeCeTelephoneEtCP()
    {
        Projet projet = NouveauProjet("33000", "Bordeaux");
        Faire("Global.restartGame");
        // Choosing the forgotten-code link from the open screen shows the reminder panel.
        Faire("accueil.ouvrirProjet", "accueil.oubliCode");
        Assert.True(Actif("panneauRappel"));
        // The national number is the stored telephone without its leading "33". recoverCode2.php
        // matches it together with CP 33000 and writes the SMS line with that project's code.
        string journal = Journal("type InputRappelTelephoneInternational 33", "type InputRappelTel " + projet.telephone.Substring(2),
            "type InputRappelCP 33000", "savePHP.recoverCode", "wait");
        Assert.Contains($"SMS to {projet.telephone}: code {projet.code}", journal);

        // No project has both this telephone and CP 33001, so the server answers FAIL and that
        // answer lands in the log.
        Assert.Contains("FAIL", Journal("type InputRappelCP 33001", "savePHP.recoverCode", "wait"));
    }

    [Fact]
    public void Sauvegarder_EnvoieSolVilleEtModules_PuisLAlerte_EtAvecSaveAndQuitQuitte()
    {
        Projet projet = NouveauProjet("59000", "Lille");
        Inserer(8);
        // The width 15, the town Roubaix and module 8 at z 30 are all sent by a single save.
        Faire("Sol.changeLargeurPF 15", "Global.MajVille Roubaix", "savePHP.sauvegardeProjet", "wait");
        Assert.EndsWith(" .rev1", Texte("CartoucheCodeProjet"));
        // saveGlobales stores width 15, the default length 10, bTerrainLibre 0 and nbSave 1. The
        // town becomes Roubaix and the CP stays 59000.
        Assert.Equal((15f, 10f, 0, 1, "Roubaix", "59000"), (projet.dimTerrainX, projet.dimTerrainY, projet.bTerrainLibre, projet.nbSave, projet.ville, projet.CP));
        // One module in the openModules format: index 8, positionX 0, positionY 30 (the module's
        // z), rotation 0 and carenage 0, closed by "//--//".
        Assert.Equal("8/-/0/-/30/-/0/-/0//--//", projet.modules);
        Assert.True(Actif("AlerteSave"));
        Assert.Equal(1, Comp<CanvasGroup>("PanneauAlertes").alpha);
        // A plain save shows the alert in the visible alerts panel but does not quit.
        Assert.False(Engine.quitte);

        // With save-and-quit on, the second save brings nbSave to 2, shows the other alert and
        // quits.
        Faire("Global.switchSaveAndQuit", "savePHP.sauvegardeProjet", "wait");
        Assert.Equal(2, projet.nbSave);
        Assert.True(Actif("AlerteSaveEtQuit"));
        Assert.True(Engine.quitte);
    }

    [Fact]
    public void Email_SansArobaseErreur_AvecAttenteDuServeurPuisOK_OuErreurQuandLeServeurRefuse()
    {
        // An address without '@' shows the error panel at once, and the waiting panel never
        // appears, so this check happens before any request.
        Faire("savePHP.majEmail nobody", "savePHP.sendEmail");
        Assert.True(Actif("panelMailERROR"));
        Assert.False(Actif("paneauMercidePatienter"));

        Faire("type inputScreenEmail club@ville.fr", "savePHP.majEmail club@ville.fr");
        Obj("panelMailERROR").SetActive(false);
        // The waiting panel is checked while the request runs. The wait then lets the answer hide
        // it and show the OK panel, and the server writes the MAIL line.
        string journal = Journal(() =>
        {
            Comp<savePHP>("savePHP").sendEmail();
            Assert.True(Actif("paneauMercidePatienter"));
            Faire("wait");
        });
        Assert.Contains("MAIL to club@ville.fr", journal);
        Assert.False(Actif("paneauMercidePatienter"));
        Assert.True(Actif("panelMailOK"));
        Assert.False(Actif("panelMailERROR"));

        // sendEmail.php answers ERROR when the email field has no '@'; the test name calls this
        // case the server's refusal.
        Faire("type inputScreenEmail club", "savePHP.sendEmail", "wait");
        Assert.True(Actif("panelMailERROR"));
    }

    [Fact]
    public void EnTete_CPEtVilleMisAJour_UneValeurRefuseeRemetLeChamp()
    {
        NouveauProjet("75001", "Paris");
        // Accepted values rewrite the "town - CP" cartouche and set bCPVIlleMiodifie.
        Faire("Global.MajCP 75010", "Global.MajVille Paris 10e");
        Assert.Equal("Paris 10e - 75010", Texte("CartoucheVilleCP"));
        Assert.True(Global.bCPVIlleMiodifie);

        // A three-digit CP and a 100-character town are refused, and each field is put back to its
        // last accepted value.
        Faire("type InputFieldCPHeader 750", "Global.MajCP 750", "type InputFieldVilleHeader x", "Global.MajVille " + new string('x', 100));
        Assert.Equal("75010", Texte("InputFieldCPHeader"));
        Assert.Equal("Paris 10e", Texte("InputFieldVilleHeader"));
        // MajVille with no argument leaves both the town and the cartouche as they were.
        Faire("Global.MajVille");
        Assert.Equal(("Paris 10e - 75010", "Paris 10e"), (Texte("CartoucheVilleCP"), Texte("InputFieldVilleHeader")));
    }

    [Fact]
    public void Telephone_IndicatifEtCodePostal_ReglesDuFormulaire()
    {
        Faire("accueil.nouveauProjet", "accueil.testerInternationalTel 41");
        Assert.Equal("41", Texte("InputRappelTelephoneInternational"));
        // 99 is refused as international code, so 41 stays. 812345678 is refused too, which leaves
        // telephone at 0 and the field empty.
        Faire("accueil.testerInternationalTel 99", "accueil.testerPhone 812345678");
        Assert.Equal(("41", 0, ""), (accueil.international, accueil.telephone, Texte("inputTelephone")));
        // The shorter "61" is refused, and the field gets the accepted 612345678 back.
        Faire("accueil.testerPhone 612345678", "type inputTelephone 61", "accueil.testerPhone 61");
        Assert.Equal(("612345678", 612345678), (Texte("inputTelephone"), accueil.telephone));
        // A ten-digit number and a first character "-" are refused without any exception reaching
        // the log, and the previous number stays.
        Assert.DoesNotContain("Exception", Journal("type inputTelephone 6123456789", "accueil.testerPhone 6123456789", "accueil.tester1ercaracInit -"));
        Assert.Equal(("612345678", 612345678), (Texte("inputTelephone"), accueil.telephone));

        Faire("accueil.testerCP 1200", "accueil.entrerVille Genève");
        // A four-digit postal code is padded with a leading zero to five digits.
        Assert.Equal("01200", accueil.CodePostal);
        Assert.True(Comp<Button>("boutonValiderInfos").interactable);

        // Under code 32 an eight-digit number is accepted, so which numbers pass depends on the
        // international code.
        Faire("accueil.testerInternationalTel 32", "accueil.testerPhone 21234567");
        Assert.Equal(21234567, accueil.telephone);
        Assert.True(Comp<Button>("boutonValiderInfos").interactable);

        Faire("type InputVille Genève", "accueil.testerInternationalTel", "accueil.testerCP 1200", "accueil.entrerVille");
        Assert.Equal(("33", "01200", "Genève"), (Texte("InputRappelTelephoneInternational"), Texte("inputCP"), Texte("InputVille")));
        // Back under 33, the eight-digit 21234567 kept from before no longer makes the form valid.
        // The nine-digit 612345678 then does.
        Assert.False(Comp<Button>("boutonValiderInfos").interactable);
        Faire("accueil.testerPhone 612345678");
        Assert.True(Comp<Button>("boutonValiderInfos").interactable);
    }

    [Fact]
    public void OuvrirUnCodeInconnu_EchecEtLeProjetNeSOuvrePas()
    {
        Faire("accueil.ouvrirProjet");
        // 12 is no project's code, so testCode.php answers FAIL. The open panel stays, id_projet
        // stays 0 and no module is loaded.
        Assert.Contains("ECHEC", Journal("type TextCode 12", "savePHP.testCode false", "wait"));
        Assert.True(Actif("panneauOuvrir"));
        Assert.Equal(0, accueil.id_projet);
        Assert.Empty(Modules3D);
    }
}
