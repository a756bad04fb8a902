/*
 * Drives the start screens: starting a new project, opening an existing one with its code,
 * entering phone dial code, number, postal code and town, and asking for a forgotten code. Each
 * input handler checks its field and stores the accepted value in static fields that savePHP reads
 * when posting to the server. When a value is rejected, the handler writes the last accepted value
 * back into the field. Each handler then calls testerTousChamps, which enables or disables the
 * validate button. validerInfos and ouvrirAppli close the start panels, and rafficherModules
 * rebuilds the 3D modules that savePHP queued in resultat3.
 */
using CaptureAndSaveLib;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class accueil : MonoBehaviour
{
    /// <summary>
    /// Static so savePHP can read these values without a reference to this component; the dial code
    /// is stored without a plus sign.
    /// </summary>
    public static string international = "33";
    /// <summary>
    /// Zero means no number accepted yet, and testerPhone and testerTousChamps treat it as empty;
    /// being an int, it cannot keep a leading zero.
    /// </summary>
    public static int telephone = 0;
    /// <summary>
    /// "0" means no postal code accepted yet; kept as a string so the zero that testerCP prepends
    /// to four-digit codes survives.
    /// </summary>
    public static string CodePostal = "0";
    /// <summary>
    /// Set by savePHP from server replies and sent with every later save or open request.
    /// </summary>
    public static int id_projet = 0;
    public static string ville = "";

    public Global scriptGlobal;
    public GameObject panneauAccueil;
    public GameObject panneauInfos;
    public GameObject panneauSMS;
    public GameObject panneauOuvrir;
    public GameObject panneauRappel;

    /// <summary>
    /// Active phone pattern, switched by testerInternational: the 9-digit one for 33, 41 or an
    /// empty dial code, the 8-digit one for 32.
    /// </summary>
    private string phoneNumberRegex;
    /// <summary>
    /// None of these patterns is anchored, so a match only needs such a digit run somewhere in the
    /// text.
    /// </summary>
    private string phoneNumberRegex9 = @"([1-7][0-9]{8})";
    private string phoneNumberRegex8 = @"([1-7][0-9]{7})";
    private string CPRegex5 = @"([0-9]{5})";
    private string CPRegex4 = @"([0-9]{4})";

    public GameObject boutonValiderInfos;

    public GameObject boutonsHeader;
    public GameObject infosHeader;
    public GameObject deroulantsHeader;

    public savePHP scriptSave;

    public InputField imputRappelTelInternational;
    public InputField imputRappelTel;
    public InputField imputRappelCP;

    public InputField inputTelephoneInternational;
    public InputField inputTelephone;
    public InputField inputCP;
    public InputField inputVille;

    public InputField inputCodeSecret;

    public CanvasGroup conteneurAlerte;

    public GameObject panneauWait;
    public Scrollbar scrollWait;

    public ArrayList resultat = new ArrayList();
    public ArrayList resultat2 = new ArrayList();
    public ArrayList resultat3 = new ArrayList();

    // Start is called before the first frame update
    void Start()
    {
        // Starts on the 9-digit pattern to match the default dial code "33".
        phoneNumberRegex = phoneNumberRegex9;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void nouveauProjet()
    {
        // Clearing the flag lets savePHP.saveProject post one new-project request.
        Global.bBloquerNouveau = false;
        panneauAccueil.SetActive(false);
        panneauInfos.SetActive(true);
        inputTelephone.Select();
    }

    public void ouvrirProjet()
    {
        // Setting the flag makes savePHP.saveProject do nothing while an existing project is
        // opened; debutChargement and rafficherModules clear it again.
        Global.bBloquerNouveau = true;
        panneauAccueil.SetActive(false);
        panneauOuvrir.SetActive(true);
        inputCodeSecret.Select();
    }

    public void oubliCode()
    {
        panneauOuvrir.SetActive(false);
        panneauRappel.SetActive(true);
        imputRappelTel.Select();
    }

    public void tester1ercaracRappel(string tel)
    {
        tester1erCaracterePhone(tel, true);
    }

    public void tester1ercaracInit(string tel)
    {
        tester1erCaracterePhone(tel, false);
    }


    /// <summary>
    /// Empties the field when the only character typed is "0", because numbers are stored without
    /// it and the patterns need a first digit from 1 to 7; "06" is left alone since its length is
    /// 2.
    /// </summary>
    private void tester1erCaracterePhone(string tel, bool bRappel)
    {
        InputField input = inputTelephone;
        if (bRappel == true)
        {
            input = imputRappelTel;
        }
        if (tel.Length < 2 && tel.Length > 0)
        {
            if (tel == "0")
            {
                input.text = "";
            }
        }
    }

    public void testerPhone(string tel)
    {
        // Example: "612345678" matches the 9-digit pattern and parses, so telephone becomes
        // 612345678; text that is not all digits fails TryParse.
        if (Regex.Match(tel, phoneNumberRegex).Success && int.TryParse(tel, out int numero))
        {
            telephone = numero;
        }
        else
        {
            // Both the info and recall fields are rewritten so the two panels always show the same
            // last accepted number.
            if (telephone != 0)
            {
                inputTelephone.text = telephone + "";
                imputRappelTel.text = telephone + "";
            }
            else
            {
                inputTelephone.text = "";
                imputRappelTel.text = "";
            }
        }
        testerTousChamps();
        // Moves focus to the postal code field of whichever panel is currently shown.
        if (inputCP.gameObject.activeInHierarchy == true)
        {
            inputCP.Select();
        }
        else if (imputRappelCP.gameObject.activeInHierarchy == true)
        {
            imputRappelCP.Select();
        }
    }

    public void testerInternationalTel(string numInternational)
    {
        testerInternational(numInternational, "info");
        inputTelephone.Select();
    }
    public void testerInternationalRappel(string numInternational)
    {
        testerInternational(numInternational, "rappel");
    }
    /// <summary>
    /// Copies an accepted dial code into the other panel's dial field ("info" updates the recall
    /// field and the reverse). Any code other than 33, 41, 32 or empty leaves international and the
    /// pattern unchanged. testerTousChamps runs last because a pattern switch changes the required
    /// digit count.
    /// </summary>
    private void testerInternational(string numInternational, string from)
    {
        if (numInternational == "33" || numInternational == "41")
        {
            international = numInternational;
            phoneNumberRegex = phoneNumberRegex9;
            if (from == "info")
            {
                imputRappelTelInternational.text = international != null ? international : "";
            }
            else
            {
                inputTelephoneInternational.text = international != null ? international : "";
            }
        }
        else if (numInternational == "32")
        {
            international = numInternational;
            phoneNumberRegex = phoneNumberRegex8;
            if (from == "info")
            {
                imputRappelTelInternational.text = international != null ? international : "";
            }
            else
            {
                inputTelephoneInternational.text = international != null ? international : "";
            }

        }
        else if (numInternational == "")
        {
            phoneNumberRegex = phoneNumberRegex9;
            international = "33";
            inputTelephoneInternational.text = "33";
            imputRappelTelInternational.text = "33";
        }
        if (from == "info")
        {
            imputRappelTel.Select();
        }
        else
        {
            inputTelephone.Select();
        }
        testerTousChamps();
    }

    /// <summary>
    /// With dial code 33 only five digits are accepted; with any other code five or four digits are
    /// accepted. Example with 41: "1000" fails the 5-digit match, passes the 4-digit one, and is
    /// stored as "01000" while the field keeps "1000".
    /// </summary>
    public void testerCP(string cp)
    {
        Match m5 = Regex.Match(cp, CPRegex5);
        Match m4 = Regex.Match(cp, CPRegex4);
        bool bValidCP = false;
        if (international == "33")
        {
            if (m5.Success)
            {
                bValidCP = true;
            }
        }
        else
        {
            if (m5.Success)
            {
                bValidCP = true;
            }
            else if (m4.Success)
            {
                bValidCP = true;
                cp = "0" + cp;
            }
        }
        if (bValidCP == true)
        {
            CodePostal = cp;
        }
        else
        {
            if (CodePostal != "0")
            {
                inputCP.text = CodePostal != null ? CodePostal : "";
                imputRappelCP.text = CodePostal != null ? CodePostal : "";
            }
            else
            {
                inputCP.text = "";
                imputRappelCP.text = "";
            }
        }
        testerTousChamps();
        if (inputVille.gameObject.activeInHierarchy == true)
        {
            inputVille.Select();
        }

    }

    /// <summary>
    /// An empty entry restores the last accepted town into the object named "InputVille".
    /// </summary>
    public void entrerVille(string vil)
    {
        if (vil != "")
        {
            ville = vil;
        }
        else
        {
            GameObject.Find("InputVille").GetComponent<InputField>().text = ville;
        }
        testerTousChamps();
    }

    /// <summary>
    /// Needs town, postal code and number, then a digit count that fits the pattern: 9 digits with
    /// the 9-digit pattern, 8 with the 8-digit pattern, or 9 with the 8-digit pattern when the code
    /// is 32. Example: 32 and 471234567 give 9 digits, so the button is enabled. The count is taken
    /// from the int, so leading zeros never count.
    /// </summary>
    public void testerTousChamps()
    {
        if (ville != "" && CodePostal != "0" && telephone != 0)
        {
            if (((phoneNumberRegex == phoneNumberRegex8 && (telephone + "").Length == 9 && international == "32") || (phoneNumberRegex == phoneNumberRegex9 && (telephone + "").Length == 9) || (phoneNumberRegex == phoneNumberRegex8 && (telephone + "").Length == 8)))
            {
                Debug.Log("OK Nb Chiffres telephone");
                boutonValiderInfos.GetComponent<Button>().interactable = true;
            }
            else
            {
                boutonValiderInfos.GetComponent<Button>().interactable = false;
                Debug.Log("Pas OK Nb Chiffres telephone devrait etre égal au nombre requis pour +" + phoneNumberRegex9);
            }
        }
        else
        {
            boutonValiderInfos.GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// savePHP.PostDataNouveau passes true when the server reports a new project, which leads to
    /// the SMS panel. It passes false for a known project, which opens the app directly. Both paths
    /// first copy postal code and town into the header fields.
    /// </summary>
    public void validerInfos(bool bValider)
    {
        if (bValider == true)
        {
            if (ville != "" && CodePostal != "0")
            {
                GameObject.Find("InputFieldCPHeader").GetComponent<InputField>().text = CodePostal;
                GameObject.Find("InputFieldVilleHeader").GetComponent<InputField>().text = ville;
                scriptSave.majUI(1);
            }

            panneauRappel.SetActive(false);
            panneauInfos.SetActive(false);
            panneauSMS.SetActive(true);
        }
        else
        {
            if (ville != "" && CodePostal != "0")
            {
                GameObject.Find("InputFieldCPHeader").GetComponent<InputField>().text = CodePostal;
                GameObject.Find("InputFieldVilleHeader").GetComponent<InputField>().text = ville;
                scriptSave.majUI(1);
            }
            Global.bNouveauProjet = true;
            ouvrirAppli();
        }
    }

    /// <summary>
    /// The child panels are reset to home-visible before their parent is deactivated, so
    /// reactivating the parent shows the home panel.
    /// </summary>
    public void ouvrirAppli()
    {
        Debug.Log("OUVRIR APPLI !!!");
        Global.bRechargeUI = false;
        panneauAccueil.SetActive(true);
        panneauInfos.SetActive(false);
        panneauSMS.SetActive(false);
        panneauOuvrir.SetActive(false);
        panneauRappel.SetActive(false);
        panneauAccueil.transform.parent.gameObject.SetActive(false);
        boutonsHeader.SetActive(true);
        deroulantsHeader.SetActive(true);
    }

    /// <summary>
    /// Hides and disables the waiting alert, empties the progress bar and releases the new-project
    /// lock.
    /// </summary>
    public void debutChargement()
    {
        conteneurAlerte.alpha = 0;
        conteneurAlerte.interactable = false;
        conteneurAlerte.blocksRaycasts = false;
        panneauWait.SetActive(false);
        scrollWait.size = 0f;
        Global.bBloquerNouveau = false;
    }

    /// <summary>
    /// Each row holds module index, x, z, rotation in half turns and covering flag. Example:
    /// ["4","1.5","2","1","1"] inserts module 4 at x 1.5, z 2, rotated 180° about z after the -90°
    /// tilt on x, with covering on. Height comes from the inserted object. float.Parse uses the
    /// current culture.
    /// </summary>
    public void rafficherModules()
    {
        foreach (string[] tableau in resultat3)
        {
            objet obj = scriptGlobal.insererObjet(int.Parse(tableau[0]));
            obj.transform.position = new Vector3(float.Parse(tableau[1]), obj.transform.position.y, float.Parse(tableau[2]));
            obj.transform.rotation = Quaternion.Euler(-90, 0f, 180 * float.Parse(tableau[3]));
            if (int.Parse(tableau[4]) == 1)
            {
                obj.switchCarrenage(true);
            }

        }
        // Emptying the queue keeps a later call from inserting the same modules twice.
        resultat3.Clear();
        conteneurAlerte.alpha = 0;
        conteneurAlerte.interactable = false;
        conteneurAlerte.blocksRaycasts = false;
        panneauWait.SetActive(false);
        scrollWait.size = 0f;
        Global.bBloquerNouveau = false;
    }

    
}
