using UnityEngine;

// marque la zone de sécurité d'un module (son MeshRenderer donne les limites de la zone)
public class zoneSecu : MonoBehaviour
{
}
