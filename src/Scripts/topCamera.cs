using UnityEngine;

public class topCamera : MonoBehaviour
{
    Vector3 posSourisPrec;
    Camera maCamera;

    // Start is called before the first frame update
    void Start()
    {
        maCamera = GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!Global.bBloquerCamera)
        {
            // la molette zoome
            if (Input.mouseScrollDelta.y != 0)
            {
                maCamera.orthographicSize = Mathf.Max(5f, maCamera.orthographicSize - Input.mouseScrollDelta.y * 5f);
            }
            // le bouton droit déplace le plan
            if (Input.GetMouseButtonDown(1))
            {
                posSourisPrec = Input.mousePosition;
            }
            else if (Input.GetMouseButton(1))
            {
                Vector3 deplacement = (Input.mousePosition - posSourisPrec) * (2f * maCamera.orthographicSize / Screen.height);
                transform.position = transform.position - new Vector3(deplacement.x, 0, deplacement.y);
                posSourisPrec = Input.mousePosition;
            }
        }
    }
}
