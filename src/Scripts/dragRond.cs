/*
 * Moves its parent to the mouse position while dragged, and records in bCurseurOn whether the
 * pointer is over this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class dragRond : MonoBehaviour
{
    private Transform tParent;

    public bool bCurseurOn;

    public selectionRectangle scriptSelection;
    // Start is called before the first frame update
    void Start()
    {
        tParent = transform.parent;    
    }

    public void OnDrag()
    {
        tParent.position = Input.mousePosition;
    }

    public void OnPointerEnter()
    {
        bCurseurOn = true;
    }

    public void OnPointerExit()
    {
        bCurseurOn = false;
    }

}
