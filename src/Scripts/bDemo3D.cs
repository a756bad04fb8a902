using UnityEngine;

public class bDemo3D : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
}
