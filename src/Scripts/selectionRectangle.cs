/*
 * While the left button is held over empty space in 2D mode, draws a rubber-band rectangle with a
 * Vectrosity line. On release it adds to the selection every module under conteneurObjets3D whose
 * screen position falls inside. A press that objet.OnMouseDown marked with Global.bDetectionFrame
 * starts no rectangle.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Vectrosity;

public class selectionRectangle : MonoBehaviour
{
    public bool bloqueSelec = false;
    public Global scriptGlobal;

    VectorLine ligneSelection;
    Vector2 debutRectangle;
    bool bRectangleEnCours = false;

    // Start is called before the first frame update
    void Start()
    {
        // Five points, because the outline closes by returning to its first corner.
        ligneSelection = new VectorLine("Selection", new Vector3[5], null, 2.0f);
        ligneSelection.active = false;
    }

    public void majCamera()
    {
        VectorLine.SetCamera3D(Camera.main);
    }

    // Update is called once per frame
    void Update()
    {
        if (!Global.bMode2D || !Global.bSelecPossible || bloqueSelec)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject() && !Global.bDetectionFrame)
        {
            debutRectangle = Input.mousePosition;
            bRectangleEnCours = true;
        }
        if (!bRectangleEnCours)
        {
            return;
        }
        Vector2 finRectangle = Input.mousePosition;
        if (Input.GetMouseButton(0))
        {
            dessinerRectangle(debutRectangle, finRectangle);
        }
        else
        {
            bRectangleEnCours = false;
            ligneSelection.active = false;
            // Both sides must exceed 5 pixels: a 100 by 3 drag selects nothing.
            if (Mathf.Abs(finRectangle.x - debutRectangle.x) > 5 && Mathf.Abs(finRectangle.y - debutRectangle.y) > 5)
            {
                selectionner(debutRectangle, finRectangle);
            }
        }
    }

    void dessinerRectangle(Vector2 debut, Vector2 fin)
    {
        // The outline lies at the screen depth of the world origin.
        float profondeur = Camera.main.WorldToScreenPoint(Vector3.zero).z;
        Vector2[] coins = { debut, new Vector2(fin.x, debut.y), fin, new Vector2(debut.x, fin.y), debut };
        for (int i = 0; i < coins.Length; i++)
        {
            ligneSelection.points3[i] = Camera.main.ScreenToWorldPoint(new Vector3(coins[i].x, coins[i].y, profondeur));
        }
        ligneSelection.active = true;
        ligneSelection.Draw3D();
    }

    void selectionner(Vector2 debut, Vector2 fin)
    {
        float xMin = Mathf.Min(debut.x, fin.x), xMax = Mathf.Max(debut.x, fin.x);
        float yMin = Mathf.Min(debut.y, fin.y), yMax = Mathf.Max(debut.y, fin.y);
        foreach (objet monObjet in scriptGlobal.conteneurObjets3D.GetComponentsInChildren<objet>())
        {
            Vector3 point = Camera.main.WorldToScreenPoint(monObjet.transform.position);
            // Only each module's origin is tested; modules already selected stay selected, as
            // nothing here deselects.
            if (point.x >= xMin && point.x <= xMax && point.y >= yMin && point.y <= yMax)
            {
                monObjet.afficheSelec(true);
            }
        }
        if (Global.listeObjetsSelectionnes.Count > 0)
        {
            scriptGlobal.switchSelecSol(false);
            scriptGlobal.majBoutons(true);
        }
    }
}
