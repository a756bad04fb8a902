/*
 * Makes the ground selectable by a click in the 2D view. The press records the pointer position,
 * and a release less than one pixel away with no UI under it resets every object and selects the
 * ground, which turns on its outline, emission colour and dimensions panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class selecSol : MonoBehaviour
{
	public Sol scriptSol;
	public GameObject outlineSol;
	public Global scriptGlobal;
	public bool bSolSelec;
	public GameObject conteneurDimensions;
	Color emissiveSolBase = new Color(0, 0, 0);
	Color emissiveSolSelec = new Color(0.247f, 0.784f, 0.984f);


	Vector2 positionClic;
	private void OnMouseDown()
	{
		if ((Global.bMode2D) && (!EventSystem.current.IsPointerOverGameObject()))
		{
			positionClic = Input.mousePosition;
		}

	}

	private void OnMouseUp()
	{

		if ((Global.bMode2D) && (!EventSystem.current.IsPointerOverGameObject()))
		{
			Vector2 positionActu = Input.mousePosition;
			Debug.Log(Vector2.Distance(positionActu, positionClic));
			// A release this close to the press counts as a click, so drags do not select the
			// ground.
			if (Vector2.Distance(positionActu, positionClic) < 1f)
			{
				scriptGlobal.razTousObjets();
				switchSelecSol(true);
			}
		}
	}
	/// <summary>
	/// Does nothing when the ground is already in the requested state.
	/// </summary>
	public void switchSelecSol(bool bSelec)
	{
		if (bSolSelec != bSelec)
		{
			bSolSelec = bSelec;
			outlineSol.SetActive(bSelec);
			Color colorCalcul = bSelec ? emissiveSolSelec : emissiveSolBase;
			scriptSol.GetComponent<MeshRenderer>().material.SetColor("_EmissionColor", colorCalcul);
			conteneurDimensions.SetActive(bSelec);
		}
	}
}
