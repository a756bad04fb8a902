using UnityEngine;
using UnityEngine.EventSystems;

public class mouvementContextuel : MonoBehaviour
{
    Vector3 decallage = new Vector3(0,-60,0);

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void onDrag()
    {
        transform.position = Input.mousePosition + decallage;
    }
}
