/*
 * Builds a flat grid with Vectrosity, centred on the origin in the XZ plane and 500 by 500 units,
 * with one line per unit. Start creates the VectorLine and draws it. MakeGrid can be called again
 * to show the grid, while hideGrid only deactivates it.
 */
using UnityEngine;
using Vectrosity;

public class grille : MonoBehaviour
{
    private int gridPixels = 1, altitude, largeur = 500, longueur = 500;

    VectorLine gridLine;

    // Start is called before the first frame update
    void Start()
    {
        gridLine = new VectorLine("Grid", new Vector3[0], null, 1.0f);
        gridLine.color = new Color(0.7f, 0.9f, 0.7f);
        gridLine.rectTransform.anchoredPosition = (new Vector3(0.5f, altitude, 0.5f));
        MakeGrid();
    }

    public void MakeGrid()
    {
        gridLine.active = true;
        int increment = Mathf.RoundToInt(gridPixels);
        // Each line needs two points. With a size of 500 and a step of 1, that is (500+500)*2 =
        // 2000 points, which the two loops fill exactly.
        int steps = (largeur / increment + longueur / increment) * 2;
        // The line must be resized before points3 is written, or the indexes below would fall
        // outside the array.
        gridLine.Resize(steps);
        int count = 0;
        for (int i = -largeur/2; i < largeur/2; i += increment)
        {
            gridLine.points3[count++] = new Vector3(i, 0, -longueur/2);
            gridLine.points3[count++] = new Vector3(i, 0, longueur/2);
        }
        for (int i = longueur/2; i > -longueur/2; i -= increment)
        {
            gridLine.points3[count++] = new Vector3(-largeur/2, 0, i);
            gridLine.points3[count++] = new Vector3(largeur/2, 0, i);
        }
        gridLine.Draw3D();
    }

    public void hideGrid() {
        gridLine.active = false;
    }
}
