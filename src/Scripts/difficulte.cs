/*
 * Stores a public difficulty integer, zero by default, for other scripts.
 */
using UnityEngine;

public class difficulte : MonoBehaviour
{
    public int diff = 0;
}
