/*
 * Keeps one placed module's catalogue data and display flags, shows its parts from them, and lets
 * the mouse select, move and turn it in 2D mode. The selection is the static
 * Global.listeObjetsSelectionnes, which afficheSelec updates along with bSelec; a drag on a
 * selected module moves or turns every module in that list. OnMouseDown stores the press position,
 * OnMouseUp then toggles selection only for a click, and OnMouseDrag applies each frame's mouse
 * movement.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class objet : MonoBehaviour
{
	/// <summary>
	/// Index into Modules.listeNoms and listeDescriptions for updateInfos, so it must lie within
	/// both lists.
	/// </summary>
	public int indiceObjet;
	public string reference;
	public string nom;
	public string description;

	/// <summary>
	/// These gate the switch methods: when one is false, its switch changes neither the part nor
	/// the matching display flag.
	/// </summary>
	public bool bCarrenagepossible;
	public bool bGabaritPossible;
	public bool bFlechePossible;

	public bool bCarrenage = false;
	public bool bAfficheGabarit = false;
	public bool bAfficheFleche = false;

	public bool bSelec = false;
	public bool bDuplique = false;
	public bool bObjetDeplace = false;

	// les parties du module, dans son prefab (la zone de sécurité est l'enfant qui porte zoneSecu)
	public GameObject carrenage;
	public GameObject gabarit;
	public GameObject fleche;
	public GameObject zoneElan;
	public GameObject zoneRecep;
	public GameObject cadreSelection;

	private Global scriptGlobal;
	Vector2 positionClic;
	Vector3 posSourisPrec;

	void Start()
	{
		scriptGlobal = FindObjectOfType<Global>();
	}

	public void updateInfos()
	{
		nom = Modules.listeNoms[indiceObjet];
		description = Modules.listeDescriptions[indiceObjet];
		switchCarrenage(bCarrenage);
		switchGabarit(Global.bAfficheGabarits);
		switchFleche(Global.bAfficheFleches);
		majAffichageZones();
	}

	public void switchCarrenage(bool bAffiche)
	{
		if (bCarrenagepossible)
		{
			bCarrenage = bAffiche;
			carrenage.SetActive(bAffiche);
		}
	}

	public void switchGabarit(bool bAffiche)
	{
		if (bGabaritPossible)
		{
			bAfficheGabarit = bAffiche;
			gabarit.SetActive(bAffiche);
			majAffichageZones();
		}
	}

	public void switchFleche(bool bAffiche)
	{
		if (bFlechePossible)
		{
			bAfficheFleche = bAffiche;
			fleche.SetActive(bAffiche);
		}
	}

	public void majAffichageZones()
	{
		// The true argument lets GetComponentInChildren find the zoneSecu child even while it is
		// inactive.
		GetComponentInChildren<zoneSecu>(true).gameObject.SetActive(bAfficheGabarit && Global.bAfficheZoneSecu);
		zoneElan.SetActive(bAfficheGabarit && Global.bAfficheZoneElan);
		zoneRecep.SetActive(bAfficheGabarit && Global.bAfficheZoneRecep);
	}

	public void afficheSelec(bool bAffiche)
	{
		bSelec = bAffiche;
		cadreSelection.SetActive(bAffiche);
		if (!bAffiche)
		{
			Global.listeObjetsSelectionnes.Remove(this);
		}
		else if (!Global.listeObjetsSelectionnes.Contains(this))
		{
			Global.listeObjetsSelectionnes.Add(this);
		}
	}

	public void razCetObjet(bool bMasquerMenu)
	{
		afficheSelec(false);
		if (bMasquerMenu && Global.listeObjetsSelectionnes.Count == 0)
		{
			scriptGlobal.majBoutons(false);
			scriptGlobal.pictoRotation.SetActive(false);
			scriptGlobal.pictoTranslation.SetActive(false);
		}
	}

	private void OnMouseDown()
	{
		// bDetectionFrame tells selectionRectangle that this press hit a module, so no rectangle
		// starts from it.
		if ((Global.bMode2D) && (!EventSystem.current.IsPointerOverGameObject()))
		{
			Global.bDetectionFrame = true;
			positionClic = Input.mousePosition;
			posSourisPrec = Input.mousePosition;
		}
	}

	private void OnMouseUp()
	{
		if ((Global.bMode2D) && (!EventSystem.current.IsPointerOverGameObject()))
		{
			Vector2 positionActu = Input.mousePosition;
			// A click is a release less than one pixel from the press: going from (100,200) to
			// (100.5,200) toggles selection, while a drag does not.
			if ((Vector2.Distance(positionActu, positionClic) < 1f) && (Global.bSelecPossible))
			{
				if (bSelec)
				{
					razCetObjet(true);
				}
				else
				{
					afficheSelec(true);
				}
				scriptGlobal.switchSelecSol(false);
				if (Global.listeObjetsSelectionnes.Count > 0)
				{
					scriptGlobal.majBoutons(true);
				}
			}
		}
		if (bDuplique)
		{
			foreach (objet monObjet in Global.listeObjetsSelectionnes)
			{
				monObjet.bDuplique = false;
			}
			bDuplique = false;
			Global.bSelecPossible = true;
		}
	}

	private void OnMouseDrag()
	{
		if (bSelec)
		{
			Vector3 posSouris = Input.mousePosition;
			// The object's screen depth projects both mouse points onto its own plane; the
			// vertical part of the move is then dropped.
			float profondeur = Camera.main.WorldToScreenPoint(transform.position).z;
			if (!Global.bRotation)
			{
				// la sélection suit la souris sur le sol
				Vector3 deplacement = Camera.main.ScreenToWorldPoint(new Vector3(posSouris.x, posSouris.y, profondeur)) - Camera.main.ScreenToWorldPoint(new Vector3(posSourisPrec.x, posSourisPrec.y, profondeur));
				deplacement.y = 0;
				foreach (objet monObjet in Global.listeObjetsSelectionnes)
				{
					monObjet.transform.position = monObjet.transform.position + deplacement;
					monObjet.bObjetDeplace = true;
				}
			}
			else
			{
				// la sélection tourne autour de son centre avec le mouvement horizontal de la souris
				float angle = posSouris.x - posSourisPrec.x;
				// The centre is read as a screen point and projected to the object's depth; the
				// angle in degrees equals the horizontal pixels moved, so 10 pixels turn every
				// selected object 10° about the vertical axis through the centre and on itself.
				Vector3 centre = Camera.main.ScreenToWorldPoint(new Vector3(Global.centreGraviteSelection.x, Global.centreGraviteSelection.y, profondeur));
				foreach (objet monObjet in Global.listeObjetsSelectionnes)
				{
					Vector3 decalage = monObjet.transform.position - centre;
					decalage.y = 0;
					Vector3 nouvellePosition = centre + Quaternion.Euler(0, angle, 0) * decalage;
					nouvellePosition.y = monObjet.transform.position.y;
					monObjet.transform.position = nouvellePosition;
					monObjet.transform.Rotate(0, angle, 0, Space.World);
					monObjet.bObjetDeplace = true;
				}
			}
			// Only the movement since the previous drag frame is applied; the first one starts
			// from the press position stored by OnMouseDown.
			posSourisPrec = posSouris;
		}
	}
}
