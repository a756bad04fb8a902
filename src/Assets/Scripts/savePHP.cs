/*
 * Talks to the project server through HTTP form posts: registering a project, checking and
 * resending its code, saving and reloading settings and 3D modules, and emailing a screenshot
 * link. Each request method fills the shared urlEnvoyee and form, then starts a coroutine that
 * posts them. StartCoroutine runs a coroutine up to its first yield at once, so each request's
 * data is read before the next request replaces it. Opening a project chains testCode, openProjet
 * with openModules, then openGlobales, ouvrirAppli and, a second later, accueil.rafficherModules.
 * Values travel through accueil's static fields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using System;

public class savePHP : MonoBehaviour
{
    public Global scriptGlobal;
    public string url = "http://app-server.example/";

    private string urlEnvoyee;

    private WWWForm form;

    /// <summary>
    /// Reused by every saveModules call and cleared at its start.
    /// </summary>
    private JSONObject j = new JSONObject(JSONObject.Type.OBJECT);
    private JSONObject jGrilles = new JSONObject(JSONObject.Type.OBJECT);
    private JSONObject jPoteaux = new JSONObject(JSONObject.Type.OBJECT);

    public accueil scriptAccueil;

    public CanvasGroup PanneauAlertes;
    public GameObject AlerteSave;
    public GameObject AlerteSaveEtQuit;
    public Toggle toggleBNouveau;

    /// <summary>
    /// Set from the typed code in testCode or from the third part of the new-project reply; shown
    /// in the header by majUI(0).
    /// </summary>
    public string codeProjet = "";

    /// <summary>
    /// Static; sent as imgURL by sendEmail.
    /// </summary>
    public static string lastScreenshotURL;

    public GameObject panelMailERROR;
    public GameObject panelMailOK;
    public InputField inputScreenEmail;
    private string email = "";
    public GameObject paneauMercidePatienter;

    public Scrollbar scrollWait;
    public GameObject btnRenvoiCode;

    public Transform conteneurObjets3D;
    public Sol scriptSol;
    public Toggle toggleTerrainLibre;
    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// Reads the recall panel's fields by object name; the phone field joins dial code and number,
    /// e.g. "33" and "612345678" give "33612345678".
    /// </summary>
    public void recoverCode()
    {
        urlEnvoyee = url + "recoverCode2.php";
        form = new WWWForm();
        form.AddField("telephone", GameObject.Find("InputRappelTelephoneInternational").GetComponent<InputField>().text + GameObject.Find("InputRappelTel").GetComponent<InputField>().text);
        form.AddField("CP", GameObject.Find("InputRappelCP").GetComponent<InputField>().text);
        StartCoroutine(PostData());
    }

    public void saveProject()
    {
        // The lock makes repeated clicks do nothing until a reply arrives; PostDataNouveau
        // releases it when the reply is unusable.
        if (Global.bBloquerNouveau == false)
        {
            Global.bBloquerNouveau = true;
            urlEnvoyee = url + "saveProject2.php";
            form = new WWWForm();
            form.AddField("telephone", accueil.international + accueil.telephone);
            form.AddField("CP", accueil.CodePostal);
            form.AddField("ville", accueil.ville);
            GameObject.Find("CartoucheVilleCP").GetComponent<Text>().text = accueil.ville + " - " + accueil.CodePostal;
            StartCoroutine(PostDataNouveau());
        }

    }

    public void renvoiCodeProject()
    {
        urlEnvoyee = url + "renvoiCodeProject2.php";
        form = new WWWForm();
        form.AddField("telephone", accueil.international + accueil.telephone);
        form.AddField("CP", accueil.CodePostal);
        form.AddField("ville", accueil.ville);
        StartCoroutine(PostData());
        btnRenvoiCode.SetActive(false);
    }


    /// <summary>
    /// Reads the code from the "TextCode" text and stores it as codeProjet before the server has
    /// answered.
    /// </summary>
    public void testCode(bool bNouveau)
    {
        string codeEntree = GameObject.Find("TextCode").GetComponent<Text>().text;
        urlEnvoyee = url + "testCode.php";
        codeProjet = codeEntree;
        form = new WWWForm();
        form.AddField("code", codeEntree);
        form.AddField("TEST", "TESTOO");
        StartCoroutine(PostDataCode(bNouveau));
    }


    private void openProjet()
    {
        urlEnvoyee = url + "openProjet.php";
        form = new WWWForm();
        form.AddField("id_projet", accueil.id_projet);
        StartCoroutine(PostDataProjet());
    }

    public void saveGlobales()
    {
        urlEnvoyee = url + "saveGlobales.php";
        form = new WWWForm();
        form.AddField("id_projet", accueil.id_projet);
        // The dimensions are turned into text with the current culture's number format.
        form.AddField("dimTerrainX", (scriptGlobal.dimTerrainX) + "");
        form.AddField("dimTerrainY", (scriptGlobal.dimTerrainY) + "");
        form.AddField("bTerrainLibre", boolToInt(scriptGlobal.bTerrainLibre));
        // Postal code and town are sent only when the settings mark them as changed.
        if (scriptGlobal.bCPVIlleMiodifie == true)
        {
            form.AddField("cp", (accueil.CodePostal != null ? accueil.CodePostal : ""));
            form.AddField("ville", (accueil.ville != null ? accueil.ville : ""));
        }
        form.AddField("nbSave", Global.nbSave);
        StartCoroutine(PostData());
    }
    private void openGlobales()
    {
        Debug.Log("open globales");
        urlEnvoyee = url + "openGlobales.php";
        form = new WWWForm();
        form.AddField("id_projet", accueil.id_projet);
        StartCoroutine(PostDataGlobales());
    }

    /// <summary>
    /// Builds one JSON entry per objet under conteneurObjets3D. The entry's positionY holds the
    /// world z coordinate, which rafficherModules reads back as z.
    /// </summary>
    public void saveModules()
    {
        j.Clear();

        objet[] toutLesObjets = conteneurObjets3D.GetComponentsInChildren<objet>();
        foreach (objet module in toutLesObjets)
        {
            //Instanciation d'un Cast en ARRAY
            JSONObject Cast = new JSONObject(JSONObject.Type.ARRAY);
            j.Add(Cast);
            Cast.AddField("indiceModule", module.indiceObjet);
            Cast.AddField("positionX", module.transform.position.x);
            Cast.AddField("positionY", module.transform.position.z);

            Cast.AddField("rotation", module.transform.eulerAngles.y / 180); // en demi-tours, comme le relit accueil.rafficherModules
            Cast.AddField("bCarrenage", boolToInt(module.bCarrenage));
        }
        // With no modules in the scene, no request is sent.
        if (j.Count > 0)
        {
            urlEnvoyee = url + "saveModules.php";
            form = new WWWForm();
            form.AddField("id_projet", accueil.id_projet);
            string Acc = j.Print(false);
            form.AddField("Acc", Acc);
            StartCoroutine(PostData());
        }


    }

    public void openModules()
    {
        urlEnvoyee = url + "openModules.php";
        form = new WWWForm();
        form.AddField("id_projet", accueil.id_projet);
        StartCoroutine(PostDataModules());
    }

    /// <summary>
    /// Both requests start at once, so their replies can arrive in either order.
    /// </summary>
    private void ouvertureProjet()
    {
        toggleBNouveau.isOn = false;
        openProjet();
        openModules();
    }

    public void sauvegardeProjet()
    {
        // Incremented before saveGlobales so the saved count matches the revision label.
        Global.nbSave++;
        // Example: "- Code X .rev3" splits into "- Code X", which becomes "- Code X .rev4".
        string[] nCode = Regex.Split(GameObject.Find("CartoucheCodeProjet").GetComponent<Text>().text, " .rev");
        GameObject.Find("CartoucheCodeProjet").GetComponent<Text>().text = nCode[0] + " .rev" + Global.nbSave;
        saveGlobales();
        saveModules();
        afficheAlerte();
    }



    /// <summary>
    /// Runs right after the requests are started, not after their replies. In save-and-quit mode it
    /// shows the other alert and calls QuitterAppli.
    /// </summary>
    private void afficheAlerte()
    {
        if (Global.saveAndQuit == false)
        {
            PanneauAlertes.alpha = 1;
            PanneauAlertes.interactable = true;
            PanneauAlertes.blocksRaycasts = true;
            AlerteSave.SetActive(true);
        }
        else
        {
            PanneauAlertes.alpha = 1;
            PanneauAlertes.interactable = true;
            PanneauAlertes.blocksRaycasts = true;
            AlerteSaveEtQuit.SetActive(true);
            scriptGlobal.QuitterAppli();
        }
    }

    private int boolToInt(bool valeur)
    {
        int bValeur = 0;
        if (valeur == true)
        {
            bValeur = 1;
        }
        return bValeur;
    }

    /// <summary>
    /// Only "0" gives false; any other text, empty included, gives true.
    /// </summary>
    private bool stringToBool(string valeur)
    {
        bool bValeur = true;
        if (valeur == "0")
        {
            bValeur = false;
        }
        return bValeur;
    }

    /// <summary>
    /// Shared post for requests whose reply is only logged; the form content type is added when
    /// WWWForm's headers lack one.
    /// </summary>
    private IEnumerator PostData()
    {
        byte[] data = form.data;
        Dictionary<string, string> headers = form.headers;
        if (!headers.ContainsKey("Content-Type"))
        {
            headers.Add("Content-Type", "application/x-www-form-urlencoded");
        }
        WWW www = new WWW(urlEnvoyee, data, headers);
        yield return www;
        Debug.Log(urlEnvoyee);
        Debug.Log(www.text); //reponse du hck
    }

    private IEnumerator PostDataNouveau()
    {
        byte[] data = form.data;
        Dictionary<string, string> headers = form.headers;
        if (!headers.ContainsKey("Content-Type"))
        {
            headers.Add("Content-Type", "application/x-www-form-urlencoded");
        }

        WWW www = new WWW(urlEnvoyee, data, headers);
        yield return www;


        Debug.Log(urlEnvoyee);
        Debug.Log(www.text); //reponse du hck
        // Expected reply is "id///known///code". Fewer than three parts or a non-integer id counts
        // as failure and unlocks saveProject.
        string[] separateurProjet = Regex.Split(www.text, "///");
        if (separateurProjet.Length < 3 || !int.TryParse(separateurProjet[0], out int idProjet))
        {
            Debug.Log("ECHEC");
            Global.bBloquerNouveau = false;
            yield break;
        }
        // "true" in the second part means the server already knows this project, so validerInfos
        // gets false and skips the SMS step.
        bool bNouveau = true;
        if (separateurProjet[1] == "true")
        {
            bNouveau = false;
        }
        if (separateurProjet[2] != null)
        {
            codeProjet = separateurProjet[2];
        }
        accueil.id_projet = idProjet;


        // Runs before validerInfos so the header shows the code first.
        majUI(0);
        scriptAccueil.validerInfos(bNouveau);
    }

    /// <summary>
    /// Any reply other than "FAIL" is parsed as the project id, and a non-number throws and ends
    /// the coroutine. bNouveau true opens the app empty, and false loads the saved project.
    /// </summary>
    private IEnumerator PostDataCode(bool bNouveau)
    {
        byte[] data = form.data;
        Dictionary<string, string> headers = form.headers;
        if (!headers.ContainsKey("Content-Type"))
        {
            headers.Add("Content-Type", "application/x-www-form-urlencoded");
        }

        WWW www = new WWW(urlEnvoyee, data, headers);
        yield return www;

        Debug.Log(www.text + " , " + urlEnvoyee); //reponse du hck

        if (www.text != "FAIL")
        {
            Debug.Log(www.text);
            accueil.id_projet = int.Parse(www.text);
            if (bNouveau == true)
            {
                scriptAccueil.ouvrirAppli();
            }
            else
            {
                ouvertureProjet();
            }

        }
        else
        {
            Debug.Log("ECHEC");
        }
    }



    /// <summary>
    /// Expected reply is "town/-/postal code/-/phone". toutesValeurs is indexed up to 2 without a
    /// length check, so a shorter reply throws.
    /// </summary>
    private IEnumerator PostDataProjet()
    {

        byte[] data = form.data;
        Dictionary<string, string> headers = form.headers;
        if (!headers.ContainsKey("Content-Type"))
        {
            headers.Add("Content-Type", "application/x-www-form-urlencoded");
        }

        WWW www = new WWW(urlEnvoyee, data, headers);
        yield return www;

        Debug.Log(www.text); //reponse du hck

        if (www.text != "FAIL")
        {
            string[] toutesValeurs = Regex.Split(www.text, "/-/");
            accueil.ville = toutesValeurs[0];
            accueil.CodePostal = toutesValeurs[1];

            // Ten or more characters are split into a two-character dial code and the number, e.g.
            // "33612345678" gives "33" and 612345678; shorter values are taken as a number under
            // "33".
            if (toutesValeurs[2].Length >= 10)
            {
                string numeroSansInternational = toutesValeurs[2];
                string internationalM = numeroSansInternational.Substring(0, 2);
                string numT = numeroSansInternational.Substring(2);
                accueil.international = internationalM;
                accueil.telephone = int.Parse(numT);
            }
            else
            {
                accueil.international = "33";
                accueil.telephone = int.Parse(toutesValeurs[2]);
            }

            majUI(1);

        }
        else
        {
            Debug.Log("ECHEC");
        }



    }

    /// <summary>
    /// Expected reply is "x/-/y/-/free/-/save count". Parts past the fourth are ignored, and
    /// missing parts leave their values unchanged.
    /// </summary>
    private IEnumerator PostDataGlobales()
    {
        byte[] data = form.data;
        Dictionary<string, string> headers = form.headers;
        if (!headers.ContainsKey("Content-Type"))
        {
            headers.Add("Content-Type", "application/x-www-form-urlencoded");
        }

        WWW www = new WWW(urlEnvoyee, data, headers);
        yield return www;
        Debug.Log(www.text); //reponse du hck

        if (www.text != "FAIL")
        {
            string[] toutesValeurs = Regex.Split(www.text, "/-/");
            for (int i = 0; i < toutesValeurs.Length; i++)
            {
                switch (i)
                {
                    case 0:
                        scriptGlobal.dimTerrainX = float.Parse(toutesValeurs[i]);
                        break;
                    case 1:
                        scriptGlobal.dimTerrainY = float.Parse(toutesValeurs[i]);
                        break;
                    case 2:
                        toggleTerrainLibre.isOn = stringToBool(toutesValeurs[i]);
                        break;
                    case 3:
                        Global.nbSave = int.Parse(toutesValeurs[i]);
                        break;
                }
                majUI(0);
                scriptSol.modifCotesTerrain(new Vector3(scriptGlobal.dimTerrainX, 1, scriptGlobal.dimTerrainY));
            }
            scriptAccueil.ouvrirAppli();

        }
        else
        {
            Debug.Log("ECHEC");
        }
    }

    void majUIGlobales()
    {

    }

    /// <summary>
    /// Modules are separated by "//--//", and the last piece after the final separator is skipped.
    /// Each module has five "/-/" fields, e.g. "3/-/1.5/-/2/-/0.5/-/1//--//" queues one row. A
    /// module with fewer fields throws.
    /// </summary>
    private IEnumerator PostDataModules()
    {
        byte[] data = form.data;
        Dictionary<string, string> headers = form.headers;
        if (!headers.ContainsKey("Content-Type"))
        {
            headers.Add("Content-Type", "application/x-www-form-urlencoded");
        }

        WWW www = new WWW(urlEnvoyee, data, headers);
        yield return www;
        Debug.Log(www.text); //reponse du hck

        if (www.text != "FAIL")
        {
            string[] toutesValeurs = Regex.Split(www.text, "//--//");
            for (int i = 0; i < toutesValeurs.Length - 1; i++)
            {
                string[] module = Regex.Split(toutesValeurs[i], "/-/");
                string[] tableau = { module[0], module[1], module[2], module[3], module[4] };
                scriptAccueil.resultat3.Add(tableau);
            }
            openGlobales();
        }
        else
        {
            Debug.Log("ECHEC");
        }

        // Started on both paths, so rafficherModules also runs after a "FAIL" reply, with whatever
        // is queued.
        StartCoroutine(attendreEtLancer());
    }

    /// <summary>
    /// After one second the progress bar is set to 0.8, bRechargeUI is set and the queued modules
    /// are rebuilt.
    /// </summary>
    IEnumerator attendreEtLancer()
    {
        yield return new WaitForSeconds(1);
        scrollWait.size = 0.8f;
        Global.bRechargeUI = true;
        scriptAccueil.rafficherModules();

    }

    /// <summary>
    /// 0 writes the code and then appends date and revision through 2. 1 copies town and postal
    /// code into the header fields and the label. 2 appends to the current text, so each call adds
    /// another date and revision.
    /// </summary>
    public void majUI(int laquelle)
    {
        if (laquelle == 0)
        {
            GameObject.Find("CartoucheCodeProjet").GetComponent<Text>().text = "- Code " + codeProjet;
            majUI(2);
        }
        else if (laquelle == 1)
        {
            string villeCp = "";
            if (accueil.ville != null)
            {
                GameObject.Find("InputFieldVilleHeader").GetComponent<InputField>().text = accueil.ville;
                villeCp = villeCp + accueil.ville;
            }
            if (accueil.CodePostal != null)
            {
                GameObject.Find("InputFieldCPHeader").GetComponent<InputField>().text = accueil.CodePostal;
                villeCp = villeCp + " - " + accueil.CodePostal;
            }

            if (villeCp != "")
            {
                GameObject.Find("CartoucheVilleCP").GetComponent<Text>().text = villeCp;
            }

        }
        else if (laquelle == 2)
        {
            // Day, month and year, e.g. "dd/MM/yyyy" order.
            string dtjrd = DateTime.Now.ToString("dd/MM/yyyy");
            GameObject.Find("CartoucheCodeProjet").GetComponent<Text>().text = GameObject.Find("CartoucheCodeProjet").GetComponent<Text>().text + " du " + dtjrd + " .rev" + Global.nbSave;
        }

    }

    public void sendEmail()
    {

        // The check uses the address stored by majEmail, while the posted address is read from
        // inputScreenEmail; the check only asks for a non-empty value containing "@".
        if (email != "" && email.Contains("@"))
        {
            urlEnvoyee = url + "sendEmail.php";
            form = new WWWForm();
            form.AddField("email", inputScreenEmail.text);
            form.AddField("imgURL", lastScreenshotURL);
            form.AddField("Ville", accueil.ville);
            paneauMercidePatienter.SetActive(true);
            StartCoroutine(PostDataEmail());
        }
        else
        {
            panelMailERROR.SetActive(true);
        }


    }

    private IEnumerator PostDataEmail()
    {
        byte[] data = form.data;
        Dictionary<string, string> headers = form.headers;
        if (!headers.ContainsKey("Content-Type"))
        {
            headers.Add("Content-Type", "application/x-www-form-urlencoded");
        }

        WWW www = new WWW(urlEnvoyee, data, headers);
        yield return www;

        paneauMercidePatienter.SetActive(false);
        Debug.Log(urlEnvoyee);
        Debug.Log(www.text); //reponse du hck

        // Any reply containing "ERROR" shows the error panel, and every other reply shows the
        // success panel.
        if (www.text.Contains("ERROR"))
        {
            panelMailERROR.SetActive(true);
        }
        else
        {
            panelMailOK.SetActive(true);
        }
    }

    public void majEmail(string emailInput)
    {
        email = emailInput;
    }
}
