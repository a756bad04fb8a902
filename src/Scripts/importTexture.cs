/*
 * Lets a user with admin rights load a JPG or PNG from disk and show it as a background sprite,
 * with sliders for camera height and field of view. openBrowser either locks the camera or, if an
 * image is already applied, replaces it with the plain pixel sprite and resets the camera.
 * LoadJPGPNG0 unlocks the camera and starts the load coroutine, and FileWindowClosed resets the
 * camera state. bDejaAppliquee records whether an image is in place and decides what the next
 * openBrowser call does.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class importTexture : MonoBehaviour
{
    string message = "";
    Texture2D matexture;
    public Image monImageFond;
    public Sprite pixelBleu;
    public GameObject texteImporter ,texteEffacer;

    float alpha = 1.0f;
    public Camera cameraMain;
    public GameObject cibleCamera;
    public Slider sliderHauteur, sliderFocale;
    public GameObject panneauSliders;

    private bool bDejaAppliquee;

    char pathChar = '/';

    // Start is called before the first frame update
    void Start()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            pathChar = '\\';
    }

    void FileWindowClosed() {
        print("File browser window was closed");

        bloquerCamera(false);

        bDejaAppliquee = false;
        Camera.main.fieldOfView = 45;
        sliderHauteur.value = 0;
        sliderFocale.value = 45;
        changeHauteurCamera(0);

        bloquerCamera(false);
    }

    // Update is called once per frame
    void Update()
    {
    }

    Sprite monSprite;
    public Global scriptglobal;
    private bool bActuAccessoireEffacable;

    public void openBrowser() {

        // Without admin rights only the alert panel is shown and the background is left unchanged.
        bool bRattaché = Global.bAdmin;
        if (!bRattaché) { 
            canvaAlertes.interactable = true;
            canvaAlertes.blocksRaycasts = true;
            canvaAlertes.alpha = 1f;
            panneauAlerte.SetActive(true);
        } else {
            // Nothing happens unless cameraMain is the active main camera.
            if (Camera.main == cameraMain) {
                monImageFond.enabled = false;
                if (!bDejaAppliquee)
                {
                    // The camera stays locked until LoadJPGPNG0 or FileWindowClosed releases it.
                    bloquerCamera(true);
                }
                else
                {
                    monSprite = pixelBleu;

                    panneauSliders.SetActive(false);
                    appliqueImageFond();
                    texteImporter.SetActive(true);
                    texteEffacer.SetActive(false);
                    bDejaAppliquee = false;

                    Camera.main.fieldOfView = 45;
                    sliderHauteur.value = 0;
                    sliderFocale.value = 45;
                    changeHauteurCamera(0);
                }
            }
        }
    }
    
    public void LoadJPGPNG0(string filePath){

        bloquerCamera(false);

        StartCoroutine(LoadJPGPNG(filePath));
    }

    public CanvasGroup canvaAlertes;
    public GameObject panneauAlerte;

    IEnumerator LoadJPGPNG(string filePath){
        bActuAccessoireEffacable = false;
        if (File.Exists(filePath))
        {
            // The flag is set before the load, so a file whose texture comes back null still
            // counts as applied and the next openBrowser clears it.
            bDejaAppliquee = true;
            monImageFond.enabled = true;
            WWW wwwImage = new WWW("file:///" + filePath);

            yield return wwwImage;

            if (wwwImage.texture != null)
            {
                matexture = wwwImage.texture;

                // Pivot at the centre, 128 pixels per unit.
                monSprite = Sprite.Create(matexture, new Rect(0, 0, matexture.width, matexture.height), new Vector2(0.5f, 0.5f), 128f);
                texteImporter.SetActive(false);
                texteEffacer.SetActive(true);
                panneauSliders.SetActive(true);
                appliqueImageFond();
            }

        }
    }

    void appliqueImageFond()
    {
        monImageFond.sprite = monSprite;
    }

    public void changeHauteurCamera(float valeur) {
        Vector3 posCible = cibleCamera.transform.position;
        Vector3 pos = cameraMain.transform.position;

        // Example: camera y 10, target y 2, slider 5 gives camera y 10 + 2 - 5 = 7 and target y 5.
        float hauteur = pos.y + posCible.y - valeur; // la cible est à la hauteur précédente

        cameraMain.transform.position = new Vector3(pos.x, hauteur, pos.z);
        cibleCamera.transform.position = new Vector3(posCible.x, valeur, posCible.z);
    }

    public void bloquerCamera(bool bBloquer) {
        Global.bBloquerCamera = bBloquer;
    }

    public bool isImagefondAffichee() {
        return monImageFond.enabled;
    }
}
