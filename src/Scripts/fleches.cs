using UnityEngine;

// marque les deux flèches de redimensionnement du sol (leurs pointer down et up appellent Sol.lanceRedimX et lanceRedimZ)
public class fleches : MonoBehaviour
{
}
