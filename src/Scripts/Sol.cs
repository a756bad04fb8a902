/*
 * Lets the user size the rectangular floor either by dragging arrows, by typing width and length,
 * or, in free-terrain mode, automatically every frame from the combined bounds of the placed
 * modules. Each path ends in modifCotesTerrain, which applies the scale to the floor, outline and
 * grid and refreshes the text fields, labels, arrows and marker. The chosen size is stored in
 * scriptGlobal.dimTerrainX and dimTerrainY, where dimTerrainY holds the z extent. Drag resizing
 * depends on lanceRedimX or lanceRedimZ recording the mouse position before the flags are read in
 * Update.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class Sol : MonoBehaviour
{
    /// <summary>
    /// Mouse positions from the previous and current frame, so each frame applies only the movement
    /// since the last one.
    /// </summary>
    Vector2 posSourisPrec = Vector2.zero,posSourisNext = Vector2.zero;
    /// <summary>
    /// Smallest allowed scale on x and z, enforced for dragging, typed values and the automatic
    /// fit.
    /// </summary>
    float minLargeurHauteur = 3;
    public bool bRedimX, bRedimZ;
    public Transform flecheLargeur,flecheLongueur,sol;
    public MeshRenderer grille;
    public Transform outlineSol;

    public InputField inputLargeur, inputLongueur;
    public Global scriptGlobal;
    public Transform conteneurModules3D;
    public Transform tCote1m;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (!scriptGlobal.bTerrainLibre)
        {
            // X takes priority, so if both flags are set only the width changes.
            if (bRedimX) {
                posSourisNext = Input.mousePosition;
                // The pixel delta is rounded to hundredths, then scaled by 0.1, so a 25.3 px move
                // to the right adds 2.53 to the scale.
                float longueurSouris = Mathf.RoundToInt((posSourisNext - posSourisPrec).x*100)/100f;
                float coefReduction = 0.1f;
                longueurSouris = longueurSouris * coefReduction;

                Vector3 scaleSol = sol.localScale;
                scaleSol.x += longueurSouris;

                // A step that would go below the minimum is dropped, not clamped, and the mouse
                // reference still advances below.
                if (scaleSol.x >= minLargeurHauteur) {
                    scriptGlobal.dimTerrainX = scaleSol.x;
                    modifCotesTerrain(scaleSol);
                }

                posSourisPrec = posSourisNext;
            } else if(bRedimZ) {
                posSourisNext = Input.mousePosition;
                // The y delta is negated, so dragging downward lengthens the floor.
                float longueurSouris = Mathf.RoundToInt((-(posSourisNext - posSourisPrec)).y*100)/100f;
                float coefReduction = 0.1f;
                longueurSouris = longueurSouris * coefReduction;

                Vector3 scaleSol = sol.localScale;
                scaleSol.z += longueurSouris;

                if (scaleSol.z >= minLargeurHauteur) {
                    scriptGlobal.dimTerrainY = scaleSol.z;
                    modifCotesTerrain(scaleSol);
                }
                posSourisPrec = posSourisNext;
            }
        } else {
            // In free-terrain mode the floor is refitted every frame, ignoring any drag flags.
            calculeTerrain();
        }
    }

    void calculeTerrain() {
        // Bounds start at 0, so the origin always lies inside the fitted area.
        float maxx= 0, maxy=0, minx=0, miny=0;
        foreach (objet o in conteneurModules3D.GetComponentsInChildren<objet>()) {
            maxx = Mathf.Max(maxx, o.GetComponentInChildren<zoneSecu>(true).GetComponent<MeshRenderer>().bounds.max.x);
            minx = Mathf.Min(minx, o.GetComponentInChildren<zoneSecu>(true).GetComponent<MeshRenderer>().bounds.min.x);
            maxy = Mathf.Max(maxy, o.GetComponentInChildren<zoneSecu>(true).GetComponent<MeshRenderer>().bounds.max.z);
            miny = Mathf.Min(miny, o.GetComponentInChildren<zoneSecu>(true).GetComponent<MeshRenderer>().bounds.min.z);
        }
        // A span under 30 units (3 × 10) is replaced by -15..15 centred on the origin, not on the
        // modules.
        if ((maxx - minx) / 10 < minLargeurHauteur) {
            maxx = minLargeurHauteur * 10 / 2;
            minx = -minLargeurHauteur * 10 / 2;
        }
        if ((maxy - miny) / 10 < minLargeurHauteur) {
            maxy = minLargeurHauteur * 10 / 2;
            miny = -minLargeurHauteur * 10 / 2;
        }

        Vector3 solPos = sol.position;
        // Example: x bounds -20..40 give centre 10 and scale (40 + 20) / 10 = 6.
        solPos.x = (maxx + minx) / 2;
        solPos.z = (maxy + miny) / 2;

        Vector3 scaleSol = sol.localScale;
        scaleSol.x = (maxx - minx) / 10;
        scaleSol.z = (maxy - miny) / 10;

        sol.position = solPos;

        Vector3 posOutline = outlineSol.position;
        posOutline.x = solPos.x;
        posOutline.z = solPos.z;
        outlineSol.position = posOutline;

        Vector3 gridPos = grille.transform.position;
        gridPos.x = solPos.x;
        gridPos.z = solPos.z;
        grille.transform.position = gridPos;

        scriptGlobal.dimTerrainX = scaleSol.x;
        scriptGlobal.dimTerrainY = scaleSol.z;

        modifCotesTerrain(scaleSol);
    }

    public void lanceRedimX(bool bRedim) {
        // The start position is taken before the flag is set, so the first frame's delta is
        // measured from the press point.
        posSourisPrec = Input.mousePosition;
        bRedimX = bRedim;
    }

    public void lanceRedimZ(bool bRedim) {
        posSourisPrec = Input.mousePosition;
        bRedimZ = bRedim;
    }

    public void switchBTerrainLibre(bool bTerrainLibre) {
        // Only acts when the mode actually changes.
        if (bTerrainLibre != scriptGlobal.bTerrainLibre) {
            scriptGlobal.bTerrainLibre = bTerrainLibre;
            if (!bTerrainLibre) {
                //remettre le pf au centre en 0,0
                Vector3 posSol = sol.position;
                posSol.x = posSol.z = 0;
                sol.position = posSol;

                Vector3 posOutline = outlineSol.position;
                posOutline.x = posOutline.z = 0;
                outlineSol.position = posOutline;

                Vector3 gridPos = grille.transform.position;
                gridPos.x = gridPos.z = 0;
                grille.transform.position = gridPos;

                // Manual inputs and arrows are enabled only outside free mode, since in free mode
                // calculeTerrain overwrites the size each frame.
                inputLargeur.interactable = true;
                inputLongueur.interactable = true;
                flecheLargeur.gameObject.SetActive(true);
                flecheLongueur.gameObject.SetActive(true);
            } else {
                inputLargeur.interactable = false;
                inputLongueur.interactable = false;
                flecheLargeur.gameObject.SetActive(false);
                flecheLongueur.gameObject.SetActive(false);
            }
        }
    }

    public void changeLargeurPF(string largeur) {
        if(largeur != "") {
            // le point ou la virgule, quelle que soit la langue du poste
            if (float.TryParse(largeur.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out float fnewlarg) && fnewlarg >= minLargeurHauteur) {
                scriptGlobal.dimTerrainX = fnewlarg;

                // The y scale is set to 1 here, whereas the other paths keep the floor's existing
                // y scale.
                Vector3 scaleSol = new Vector3(scriptGlobal.dimTerrainX, 1, scriptGlobal.dimTerrainY);
                modifCotesTerrain(scaleSol);
            } else {
                inputLargeur.text = "" + scriptGlobal.dimTerrainX;
            }
        } else
            inputLargeur.text = "" + scriptGlobal.dimTerrainX;
    }

    public void changeLongueurPF(string longueur) {
        if (longueur != "") {
            if (float.TryParse(longueur.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out float fnewlong) && fnewlong >= minLargeurHauteur) {
                scriptGlobal.dimTerrainY = fnewlong;

                Vector3 scaleSol = new Vector3(scriptGlobal.dimTerrainX, 1, scriptGlobal.dimTerrainY);
                modifCotesTerrain(scaleSol);
            } else {
                inputLongueur.text = "" + scriptGlobal.dimTerrainY;
            }
        } else
            inputLongueur.text = "" + scriptGlobal.dimTerrainY;
    }

    public void modifCotesTerrain(Vector3 scaleSol) {

        // Fields show the scale rounded to two decimals, e.g. 2.567 shows as 2.57.
        inputLargeur.text = ""+Mathf.Round(scaleSol.x*100)/100;
        inputLongueur.text = "" + Mathf.Round(scaleSol.z * 100) / 100;
        // The label objects are looked up by name on every call.
        GameObject.Find("CartoucheLongueurPF").GetComponent<Text>().text = inputLongueur.text + " m";
        GameObject.Find("CartoucheLargeurPF").GetComponent<Text>().text = inputLargeur.text + " m";

        sol.localScale = scaleSol;
        // The floor texture repeats once per 2 scale units.
        sol.GetComponent<MeshRenderer>().material.mainTextureScale = new Vector2(scaleSol.x / 2, scaleSol.z / 2);

        Vector3 solOutlineScale = scaleSol;
        // The outline is 0.2 larger than the floor on each axis so it shows around its edge.
        solOutlineScale.x += 0.2f;
        solOutlineScale.z += 0.2f;
        outlineSol.localScale = solOutlineScale;

        Vector3 flecheLargeurPos = flecheLargeur.position;
        Vector3 flecheLongueurPos = flecheLongueur.position;
        // Example: scale x 6 puts the width arrow at x = 6 / 2 × 10 + 20 = 50; these positions do
        // not include the floor's own position.
        flecheLargeurPos.x = scaleSol.x / 2 * 10 + 20;
        flecheLongueurPos.z = -scaleSol.z / 2*10 -20;

        flecheLargeur.position = flecheLargeurPos;
        flecheLongueur.position = flecheLongueurPos;

        grille.transform.localScale = scaleSol;
        // The grid texture repeats once per scale unit, twice as dense as the floor texture.
        grille.material.mainTextureScale = new Vector2(sol.localScale.x, sol.localScale.z);

        Vector3 tCote1mPos = tCote1m.position;
        float halfX = scaleSol.x / 2;
        float halfZ = scaleSol.z / 2;
        // Unlike the arrows, this marker follows the floor position: floor at x 10 with scale 6
        // gives 10 + 30 - 5.7 = 34.3.
        tCote1mPos.x = sol.position.x+halfX * 10 -5.7f;
        tCote1mPos.z = sol.position.z+halfZ * 10 -5.7f;
        tCote1m.position = tCote1mPos;
    }
}
