using UnityEngine;

public class capteurSnap : MonoBehaviour
{
    // le module auquel appartient ce capteur, dans son prefab
    public objet ModuleParent;
}
