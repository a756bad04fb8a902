/*
 * Rotates a 3D object about the world Z axis. While active and not dragged, it spins slowly; a
 * drag turns it in fixed steps driven by horizontal mouse movement.
 */
using UnityEngine;

public class dragObjetDemo3D : MonoBehaviour
{
    Vector2 precPosSouris = Vector2.zero;
    public Transform Objet3D;
    public GameObject conteneurDemo3D;
    public bool bActif,isDrag;
    Vector2 posBouton3D,angleInit;
    // Start is called before the first frame update
    void Start()
    {
        posBouton3D = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Spins 20 degrees per second, independent of frame rate through deltaTime.
        if(bActif && !isDrag)
            Objet3D.Rotate(0, 0, 20*Time.deltaTime,Space.World);
    }

    public void activerDemo3D(bool bActiver) {
        gameObject.SetActive(bActiver);
        bActif = bActiver;
    }

    public void onButtonDown() {
        isDrag = true;
        posBouton3D = transform.position;
    }

    public void onButtonUp() {
        isDrag = false;
    }

    public void onDrag() {
        Vector2 posSouris = Input.mousePosition;
        // precPosSouris only updates once the mouse has moved more than 5 pixels, so small moves
        // add up until they pass that threshold.
        if (Vector2.Distance(precPosSouris, posSouris) > 5) {
            angleInit.x = Objet3D.localEulerAngles.x;
            angleInit.y = Objet3D.localEulerAngles.z;

            float yAxis = 0;

            float xAxis = 0;

            if (Mathf.Abs(posSouris.x - precPosSouris.x) > 5)
                xAxis = 5f * Mathf.Abs(posSouris.x - precPosSouris.x) / (posSouris.x - precPosSouris.x);

            Objet3D.Rotate(0, yAxis, -xAxis, Space.World);
            precPosSouris = posSouris;
        }
    }
}
