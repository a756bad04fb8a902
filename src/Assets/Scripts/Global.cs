/*
 * Runs the scene for a layout editor that has a 2D plan view and a 3D view. It keeps the selected
 * placed objects in a static list that other scripts share, together with static display and mode
 * flags, and it drives the context menu, the selection pictos, the 3D preview panel and the camera
 * switch. Each frame, Update recomputes the selection's screen-space centre, and that step also
 * places the rotation or translation picto. Insertion and replacement both go through the preview
 * panel: its buttons call insererObjetCreation or remplacerSelection, and both build objects with
 * insererObjet from the parallel Modules lists, all read at the same index. restartGame resets the
 * static flags here and in Modules before it reloads scene 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Global : MonoBehaviour
{
	public static bool bAdmin = false;
	public float dimTerrainX = 10.0f;
	public float dimTerrainY = 10.0f;
	public static float echelle;
	public static bool bRechargeUI = false;
	public static bool bBloquerNouveau = false;
	public static bool bNouveauProjet = false;


	public static bool saveAndQuit = false;


	public static bool bEasy = true;
	public static bool bMedium = true;
	public static bool bHard = true;

	public static int moduleSelec = 0; // 0 Rien - 1 3 plots - 2 4 plots - 3 autonome
	public Toggle toggleCarrenage;
	public Toggle toggleGabarit;
	public Toggle toggleFleche;
	public Toggle toggleRemplacerModule;
	public GameObject menuContextuel;
	public Text textRefContextuel;

	public static bool bSelecPossible = true;
	/// <summary>
	/// Being static, this list is shared by every Global instance and survives a scene load;
	/// switchCamera and restartGame replace it with a new list instead of clearing it.
	/// </summary>
	public static List<objet> listeObjetsSelectionnes = new List<objet>();
	/// <summary>
	/// Screen-space average of the selection, refreshed only while the list is not empty, so it
	/// keeps its last value once the selection empties.
	/// </summary>
	public static Vector2 centreGraviteSelection;
	public Transform conteneurObjets3D;

	public static bool bAfficheFleches = false;
	public static bool bAfficheGabarits = true;
	public static bool bAfficheZoneElan = true;
	public static bool bAfficheZoneSecu = true;
	public static bool bAfficheZoneRecep = true;


	public static bool bRotation = false;
	/// <summary>
	/// While true, majCarrenage, majGabarit and majFleche do nothing; majBoutons raises it while it
	/// writes isOn on the toggles.
	/// </summary>
	public static bool bBloquePropagation = false;

	public Camera Camera2D;
	public Camera Camera3D;

	public static bool bMode2D = true;
	public static bool bREmplacementEnCours = false;

	public GameObject dragObjDemo3D;
	public GameObject Demo3D;
	public topCamera ScriptCamera2D;
	public dragObjetDemo3D scriptObjetDemo3D;
	public Button boutonDemo3DInserer;
	public Button boutonDemo3DRemplacer;
	public Text nomCatDemo3D;
	public Text nomNiveauDemo3D;
	public Text nomModuleDemo3D;
	public Text refModuleDemo3D;
	public Text descriptionModuleDemo3D;

	public GameObject pictoRotation;
	public GameObject pictoTranslation;
	public Transform parentPictos;
	public GameObject planGrille;

	public static bool bDetectionFrame = false;
	public selectionRectangle scriptVectrosity;
	public bool bTerrainLibre;
	public selecSol scriptSelecSol;
	public GameObject conteneurObjets;

	public static int nbSave = 0;

	public InputField inputCP;
	public InputField inputVille;
	public bool bCPVIlleMiodifie = false;

	public Canvas CanvasBackground;


	public GameObject panneauSliders;

	public importTexture scriptImportTexture;

	public static bool bBloquerCamera = false;


	private void Start()
	{
		scriptVectrosity.majCamera();
	}

	// Update is called once per frame
	void Update()
	{
		// Reset at the start of every frame, so a value set during a frame lasts only until the
		// next Update.
		bDetectionFrame = false;
		if (listeObjetsSelectionnes.Count > 0)
		{
			centreGraviteSelection = getCentreGravite();
		}
	}

	/// <summary>
	/// Destroy is deferred to the end of the frame, so every object is still reachable while the
	/// loop runs. On an empty selection the menu and pictos are left as they are.
	/// </summary>
	public void supprimerSelection()
	{
		if (listeObjetsSelectionnes.Count > 0)
		{
			for (int i = 0; i < listeObjetsSelectionnes.Count; i++)
			{
				Destroy(listeObjetsSelectionnes[i].gameObject);
			}

			listeObjetsSelectionnes.Clear();
			menuContextuel.SetActive(false);
			pictoRotation.SetActive(false);
			pictoTranslation.SetActive(false);
		}
	}

	/// <summary>
	/// Applies to the selection only and is ignored while majBoutons is writing the toggle states.
	/// </summary>
	public void majCarrenage(bool bAffiche)
	{
		if (!bBloquePropagation)
		{
			if (listeObjetsSelectionnes.Count > 0)
			{
				for (var i = 0; i < listeObjetsSelectionnes.Count; i++)
				{
					listeObjetsSelectionnes[i].switchCarrenage(bAffiche);
				}
			}
		}
	}
	public void majGabarit(bool bAffiche)
	{
		if (!bBloquePropagation)
		{
			if (listeObjetsSelectionnes.Count > 0)
			{
				for (var i = 0; i < listeObjetsSelectionnes.Count; i++)
				{
					listeObjetsSelectionnes[i].switchGabarit(bAffiche);
				}
			}
		}
	}
	public void majFleche(bool bAffiche)
	{
		if (!bBloquePropagation)
		{
			if (listeObjetsSelectionnes.Count > 0)
			{
				for (var i = 0; i < listeObjetsSelectionnes.Count; i++)
				{
					listeObjetsSelectionnes[i].switchFleche(bAffiche);
				}
			}
		}
	}

	/// <summary>
	/// Acts on every objet under conteneurObjets3D, not only the selected ones, and then refreshes
	/// the menu so its toggles match the new state.
	/// </summary>
	public void majGabaritGlobal(bool bAffiche)
	{
		foreach (objet objet in conteneurObjets3D.GetComponentsInChildren<objet>())
		{
			objet.switchGabarit(bAffiche);
		}
		if (listeObjetsSelectionnes.Count > 0)
		{
			majBoutons(true);
		}
	}
	/// <summary>
	/// The zone flags, unlike gabarit and fleche, are stored in statics, and each object then
	/// re-reads them through majAffichageZones.
	/// </summary>
	public void majZoneSecuGlobal(bool bAffiche)
	{
		bAfficheZoneSecu = bAffiche;
		foreach (objet objet in conteneurObjets3D.GetComponentsInChildren<objet>())
		{
			objet.majAffichageZones();
		}
	}
	public void majZoneElanGlobal(bool bAffiche)
	{
		bAfficheZoneElan = bAffiche;
		foreach (objet objet in conteneurObjets3D.GetComponentsInChildren<objet>())
		{
			objet.majAffichageZones();
		}
	}
	public void majZoneRecepGlobal(bool bAffiche)
	{
		bAfficheZoneRecep = bAffiche;
		foreach (objet objet in conteneurObjets3D.GetComponentsInChildren<objet>())
		{
			objet.majAffichageZones();
		}
	}
	public void majFlecheGlobal(bool bAffiche)
	{
		foreach (objet objet in conteneurObjets3D.GetComponentsInChildren<objet>())
		{
			objet.switchFleche(bAffiche);
		}

		if (listeObjetsSelectionnes.Count > 0)
		{
			majBoutons(true);
		}
	}
	/// <summary>
	/// Makes the menu's toggles reflect the selection. With several objects it aggregates their
	/// states, with one it copies that object's state, and with none it leaves the menu active with
	/// its previous contents.
	/// </summary>
	public void majBoutons(bool bAfficheMenu)
	{
		if (bAfficheMenu)
		{
			menuContextuel.SetActive(true);
			bBloquePropagation = true;
			int nb = listeObjetsSelectionnes.Count;
			Debug.Log("raffichade " + nb);
			if (nb > 1)
			{
				btnInfoProduit.interactable = false;
				textRefContextuel.text = "Groupe d'objets";

				toggleCarrenage.interactable = true;
				toggleGabarit.interactable = true;
				toggleFleche.interactable = true;

				bool bCarrenageActif = true;
				bool bCarrenagePossible = false;
				bool bGabaritActif = true;
				bool bGabaritPossible = false;
				bool bFlecheActif = true;
				bool bFlechePossible = false;

				for (int i = 0; i < nb; i++)
				{
					// An option is possible for the group if any object allows it; it counts as
					// active only if every object that allows it has it on.
					bCarrenagePossible = bCarrenagePossible || listeObjetsSelectionnes[i].bCarrenagepossible;
					bGabaritPossible = bGabaritPossible || listeObjetsSelectionnes[i].bGabaritPossible;
					bFlechePossible = bFlechePossible || listeObjetsSelectionnes[i].bFlechePossible;
					// Example: A allows carénage and has it on, B does not allow it, so Possible
					// is true and Actif is true && true && (false || true) = true, and the toggle
					// shows on. If A had it off, Actif would be false.
					bCarrenageActif = bCarrenageActif && (listeObjetsSelectionnes[i].bCarrenage || !listeObjetsSelectionnes[i].bCarrenagepossible);
					bGabaritActif = bGabaritActif && (listeObjetsSelectionnes[i].bAfficheGabarit || !listeObjetsSelectionnes[i].bGabaritPossible);
					bFlecheActif = bFlecheActif && (listeObjetsSelectionnes[i].bAfficheFleche || !listeObjetsSelectionnes[i].bFlechePossible);
				}

				if (bCarrenagePossible)
				{
					if (bCarrenageActif)
					{
						toggleCarrenage.isOn = true;
					}
					else
					{
						toggleCarrenage.isOn = false;
					}
				}
				else
				{
					toggleCarrenage.interactable = false;
					toggleCarrenage.isOn = false;
				}
				if (bGabaritPossible)
				{
					if (bGabaritActif)
					{
						toggleGabarit.isOn = true;
					}
					else
					{
						toggleGabarit.isOn = false;
					}
				}
				else
				{
					toggleGabarit.interactable = false;
					toggleGabarit.isOn = false;
				}
				if (bFlechePossible)
				{
					if (bFlecheActif)
					{
						toggleFleche.isOn = true;
					}
					else
					{
						toggleFleche.isOn = false;
					}
				}
				else
				{
					toggleFleche.interactable = false;
					toggleFleche.isOn = false;
				}
			}
			else if (nb == 1)
			{
				// A single object has its own reference and product info, so the info button is
				// enabled only here.
				btnInfoProduit.interactable = true;

				textRefContextuel.text = listeObjetsSelectionnes[0].reference;

				if (!listeObjetsSelectionnes[0].bCarrenagepossible)
				{
					toggleCarrenage.isOn = false;
					toggleCarrenage.interactable = false;
				}
				else
				{
					toggleCarrenage.interactable = true;
					toggleCarrenage.isOn = listeObjetsSelectionnes[0].bCarrenage;
				}

				if (!listeObjetsSelectionnes[0].bGabaritPossible)
				{
					toggleGabarit.isOn = false;
					toggleGabarit.interactable = false;
				}
				else
				{
					toggleGabarit.interactable = true;
					toggleGabarit.isOn = listeObjetsSelectionnes[0].bAfficheGabarit;
				}

				if (!listeObjetsSelectionnes[0].bFlechePossible)
				{
					toggleFleche.isOn = false;
					toggleFleche.interactable = false;
				}
				else
				{
					toggleFleche.interactable = true;
					toggleFleche.isOn = listeObjetsSelectionnes[0].bAfficheFleche;
				}
			}
			// Lowered only after every isOn write, so callbacks fired by those writes do not
			// propagate back to the objects.
			bBloquePropagation = false;
		}
		else
		{
			menuContextuel.SetActive(false);
		}
	}

	/// <summary>
	/// Averages the objects' screen positions from Camera.main. Example: screen points (100,200)
	/// and (300,400) give (200,300). As a side effect it shows the picto chosen by bRotation at
	/// that point; with no objects it hides both and returns zero.
	/// </summary>
	Vector2 getCentreGravite()
	{
		Vector2 centre = Vector2.zero;
		int nbObjets = listeObjetsSelectionnes.Count;

		if (nbObjets > 0)
		{
			for (int i = 0; i < nbObjets; i++)
			{
				if (i == 0)
				{
					centre = (Vector2)Camera.main.WorldToScreenPoint(listeObjetsSelectionnes[i].transform.position);
				}
				else
				{
					centre += (Vector2)Camera.main.WorldToScreenPoint(listeObjetsSelectionnes[i].transform.position);
				}
			}

			centre = centre / nbObjets;
			if (bRotation)
			{
				pictoRotation.SetActive(true);
				pictoTranslation.SetActive(false);
			}
			else
			{
				pictoRotation.SetActive(false);
				pictoTranslation.SetActive(true);
			}
			parentPictos.position = centre;
		}
		else
		{
			pictoRotation.SetActive(false);
			pictoTranslation.SetActive(false);
		}
		return centre;
	}

	/// <summary>
	/// Each selected object is cloned one body length ahead along its own heading. Length is the
	/// BoxCollider size.y, and the offset is (L·sin θ, 0, L·cos θ). Example: L = 2 and θ = 90°
	/// gives (2, 0, 0). The original is deselected and the clone is flagged bDuplique and shown
	/// selected, but the list itself is not changed here.
	/// </summary>
	public void dupliquerSelection()
	{
		int nbObjets = listeObjetsSelectionnes.Count;
		if (nbObjets > 0)
		{
			for (int i = nbObjets - 1; i >= 0; i--)
			{
				objet monObjet = listeObjetsSelectionnes[i];
				float rotationObjet = monObjet.transform.rotation.eulerAngles.y * Mathf.Deg2Rad;
				float longueurObjet = monObjet.GetComponent<BoxCollider>().size.y;
				Vector3 possibleDecallage = new Vector3(0f, 0f, 0f);
				possibleDecallage.x = longueurObjet * Mathf.Sin(rotationObjet);
				possibleDecallage.z = longueurObjet * Mathf.Cos(rotationObjet);
				GameObject objetClone = Instantiate(monObjet.gameObject, monObjet.transform.position + possibleDecallage, monObjet.transform.rotation);
				objetClone.transform.SetParent(conteneurObjets3D);
				monObjet.bSelec = false;
				monObjet.afficheSelec(false);

				objet objetCloneScript = objetClone.GetComponent<objet>();
				objetCloneScript.bDuplique = true;
				objetCloneScript.afficheSelec(true);
				objetCloneScript.bCarrenage = monObjet.bCarrenage;
				objetCloneScript.bAfficheFleche = monObjet.bAfficheFleche;
				objetCloneScript.bAfficheGabarit = monObjet.bAfficheGabarit;
			}
			bSelecPossible = false;
			majBoutons(true);
		}
	}

	/// <summary>
	/// afficherDemo3DInserer reads Modules.bInserer to choose whether the preview shows the insert
	/// button or the replace button.
	/// </summary>
	public void activerBRemplacer(bool bRemplacer)
	{
		Modules.bInserer = !bRemplacer;
	}


	/// <summary>
	/// Each selected object is rebuilt as module indice with the same position and rotation and put
	/// into the same slot, so index i stays valid while walking backwards. insererObjet also closes
	/// the preview.
	/// </summary>
	public void remplacerSelection(int indice)
	{
		string reference = Modules.listeNoms[indice];
		int nbObjets = listeObjetsSelectionnes.Count;
		if (nbObjets > 0)
		{
			bREmplacementEnCours = true;
			for (int i = nbObjets - 1; i >= 0; i--)
			{
				Debug.Log("ON TRAITE " + i);
				Transform trSelec = listeObjetsSelectionnes[i].transform;
				Vector3 positionActu = trSelec.position;
				Quaternion rotationActu = trSelec.rotation;

				objet newObjet = insererObjet(indice);
				newObjet.transform.position = positionActu;
				newObjet.transform.rotation = rotationActu;

				listeObjetsSelectionnes[i] = newObjet;
				// DestroyImmediate removes the old object at once rather than at the end of the
				// frame, so later searches in this frame no longer find it.
				DestroyImmediate(trSelec.gameObject);
				newObjet.afficheSelec(true);
			}
			majBoutons(true);
			if (Modules.toggleSelecActu != null)
			{
				Modules.toggleSelecActu.isOn = false;
			}
		}
		// Switched off even when nothing was selected.
		toggleRemplacerModule.isOn = false;
	}

	/// <summary>
	/// bRotation decides which picto getCentreGravite shows.
	/// </summary>
	public void switchModeDeplacement(bool bTranslation)
	{
		bRotation = !bTranslation;
	}


	/// <summary>
	/// b3D true enters the 3D view. bloqueSelec stays on until LateUpdate clears it, so the
	/// selection rectangle ignores input for the rest of this frame. Entering 3D resets objects,
	/// menu, pictos and selection; majBoutons then runs only when a selection remains, which can
	/// happen only when returning to 2D.
	/// </summary>
	public void switchCamera(bool b3D)
	{
		scriptVectrosity.bloqueSelec = true;

		bSelecPossible = true;
		bMode2D = !b3D;
		if (bMode2D)
		{
			affMasque3D(true);
			panneauSliders.SetActive(false);
		}
		else
		{
			if (scriptImportTexture.isImagefondAffichee())
			{
				panneauSliders.SetActive(true);
			}
			// Invoking the button's click runs whatever closes the menu, exactly as a user click
			// would.
			if (btnFermerMenu.gameObject.activeSelf)
			{
				btnFermerMenu.onClick.Invoke();
			}

			scriptSelecSol.switchSelecSol(false);
			razTousObjets();
			// on masque le cadres de sélec 3D
			pictoRotation.SetActive(false);
			pictoTranslation.SetActive(false);
			majBoutons(false);
			affMasque3D(false);
			listeObjetsSelectionnes = new List<objet>();
		}

		Camera2D.enabled = !b3D;
		Camera2D.gameObject.SetActive(!b3D);
		Camera3D.enabled = b3D;
		Camera3D.gameObject.SetActive(b3D);
		CanvasBackground.gameObject.SetActive(b3D);
		planGrille.GetComponent<MeshRenderer>().enabled = !b3D;

		if (listeObjetsSelectionnes.Count > 0)
		{
			majBoutons(true);
		}
		// Called last, once the camera for the new mode is the active one.
		scriptVectrosity.majCamera();
	}

	void LateUpdate()
	{
		scriptVectrosity.bloqueSelec = false;
	}

	/// <summary>
	/// The new object is placed past the farthest unmoved object, and bObjetDeplace is cleared so
	/// later insertions can stack behind it.
	/// </summary>
	void insererObjetCreation(int indice)
	{
		objet newObjet = insererObjet(indice);
		Vector3 bonnePosition = checkPositionInsertion(newObjet);
		Debug.Log("on a checké la position " + bonnePosition);
		newObjet.transform.position = bonnePosition;
		newObjet.bObjetDeplace = false;
	}

	/// <summary>
	/// Scans the objets whose bObjetDeplace is false and, taking the one with the greatest z,
	/// places the new one edge to edge beyond it along z. Example: base at z = 3 with size.y 2 and
	/// new size.y 4 gives z = 3 + 1 + 2 = 6. If nothing qualifies, the result is the origin.
	/// </summary>
	Vector3 checkPositionInsertion(objet monObjet)
	{
		Vector3 unePosition = new Vector3(0f, 0f, 0f);
		var tabObjets = conteneurObjets3D.GetComponentsInChildren<objet>();
		Debug.Log(tabObjets.Length + " objets dans le conteneur");
		foreach (objet objetSurScene in tabObjets)
		{
			// Because the test is >=, a later object at the same z replaces the earlier candidate.
			if ((!objetSurScene.bObjetDeplace) && (objetSurScene.transform.position.z >= unePosition.z))
			{
				// test vertical en prenant l'axe Y comme hauteur
				float hauteurObjetBase = objetSurScene.GetComponent<BoxCollider>().size.y;
				float hauteurNouvelObjet = monObjet.GetComponent<BoxCollider>().size.y;
				float newPoint = (objetSurScene.transform.position.z + (hauteurObjetBase / 2f) + (hauteurNouvelObjet / 2f));
				unePosition = objetSurScene.transform.position;
				unePosition.z = newPoint;
			}
		}
		return unePosition;
	}

	/// <summary>
	/// Loads the prefab from Resources at "3D/Modules/" plus its reference and instantiates it at
	/// the origin with the prefab's rotation. It then copies that module's options from the Modules
	/// lists, which must all hold indice, and parents the result under conteneurObjets3D. Callers
	/// set the final position.
	/// </summary>
	public objet insererObjet(int indice)
	{
		afficherDemo3DInserer(indice, false);
		string reference = Modules.listeRefs[indice];
		GameObject ObjetCharge = Resources.Load("3D/Modules/" + reference) as GameObject;
		GameObject monObjet = Instantiate(ObjetCharge, Vector3.zero, ObjetCharge.transform.rotation);
		objet objetScript = monObjet.GetComponent<objet>();
		objetScript.indiceObjet = indice;
		objetScript.bCarrenagepossible = Modules.listeBCarrenagePossible[indice];
		objetScript.bFlechePossible = Modules.listeBFlechesPossible[indice];
		objetScript.bGabaritPossible = Modules.listeBGabaritsPossible[indice];
		objetScript.reference = Modules.listeRefs[indice];
		objetScript.updateInfos();
		monObjet.transform.SetParent(conteneurObjets3D);
		if (Modules.toggleSelecActu != null)
		{
			Modules.toggleSelecActu.isOn = false;
		}
		return objetScript;
	}

	/// <summary>
	/// While the preview is open, the 2D camera script and selection are disabled.
	/// </summary>
	public void afficherDemo3DInserer(int indiceObjet, bool bAfficher)
	{
		ScriptCamera2D.enabled = !bAfficher;
		Demo3D.SetActive(bAfficher);
		dragObjDemo3D.SetActive(bAfficher);
		bSelecPossible = !bAfficher;
		if (bAfficher)
		{
			// The previous preview model is expected at index 1 under the first child. The new one
			// is appended last, so after the deferred Destroy it takes that index again if only
			// one other child is present.
			Destroy(Demo3D.transform.GetChild(0).GetChild(1).gameObject);
			#region Objet 3D seul a droite
			string reference = Modules.listeRefs[indiceObjet];
			GameObject ObjetCharge = Resources.Load("3D/Modules/" + reference) as GameObject;
			GameObject monObjet = Instantiate(ObjetCharge, Vector3.zero, ObjetCharge.transform.rotation);
			monObjet.transform.SetParent(Demo3D.transform.GetChild(0));
			// The viewing distance is set per module.
			monObjet.transform.localPosition = new Vector3(0f, 0, Modules.listeDistance[indiceObjet]);
			monObjet.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
			monObjet.transform.localEulerAngles = new Vector3(290f, 190f, 130f);
			// on enlève les affichages des pictos liés aux zones de réception
			for (int i = 0; i < monObjet.transform.childCount; i++)
			{
				// Only children carrying bDemo3D stay visible in the preview.
				if (monObjet.transform.GetChild(i).GetComponent<bDemo3D>() == null)
				{
					monObjet.transform.GetChild(i).gameObject.SetActive(false);
				}
			}
			scriptObjetDemo3D.Objet3D = monObjet.transform;
			scriptObjetDemo3D.activerDemo3D(bAfficher);
			#endregion
			#region texte
			nomCatDemo3D.text = Modules.tabNomsCategories[Modules.listeCategories[indiceObjet]];
			nomCatDemo3D.color = Modules.tabCouleurNiveaux[Modules.listeNiveaux[indiceObjet]];

			nomNiveauDemo3D.text = Modules.tabNomsNiveaux[Modules.listeNiveaux[indiceObjet]];
			nomNiveauDemo3D.color = Modules.tabCouleurNiveaux[Modules.listeNiveaux[indiceObjet]];

			nomModuleDemo3D.text = Modules.listeNoms[indiceObjet];
			refModuleDemo3D.text = Modules.listeRefs[indiceObjet];

			descriptionModuleDemo3D.text = Modules.listeDescriptions[indiceObjet];
			boutonDemo3DInserer.gameObject.SetActive(Modules.bInserer);
			boutonDemo3DRemplacer.gameObject.SetActive(!Modules.bInserer);

			// Removing the old listeners keeps them from piling up across openings; otherwise one
			// click would insert or replace several times.
			boutonDemo3DInserer.onClick.RemoveAllListeners();
			boutonDemo3DInserer.onClick.AddListener(delegate { insererObjetCreation(indiceObjet); });

			boutonDemo3DRemplacer.onClick.RemoveAllListeners();
			boutonDemo3DRemplacer.onClick.AddListener(delegate { remplacerSelection(indiceObjet); });
			#endregion
		}
	}

	/// <summary>
	/// The true argument includes inactive sensors so they can be re-enabled. Sensors that belong
	/// to selected modules stay off when enabling.
	/// </summary>
	public void activerCapteursSnap(bool bActiver)
	{
		var tabCapteurs = conteneurObjets3D.GetComponentsInChildren<capteurSnap>(true);
		foreach (capteurSnap capteur in tabCapteurs)
		{
			if (!bActiver)
			{
				capteur.gameObject.SetActive(false);
			}
			else
			{
				if (!listeObjetsSelectionnes.Contains(capteur.ModuleParent))
				{
					capteur.gameObject.SetActive(true);
				}
			}
		}

	}

	public void switchSelecSol(bool bSelec)
	{
		if (scriptSelecSol.bSolSelec != bSelec)
		{
			scriptSelecSol.switchSelecSol(bSelec);
		}
	}

	/// <summary>
	/// Searches conteneurObjets, not conteneurObjets3D.
	/// </summary>
	public void razTousObjets()
	{
		var tabObjets = conteneurObjets.GetComponentsInChildren<objet>();
		foreach (objet monObjet in tabObjets)
		{
			Debug.Log("demande d'effacement objet");
			monObjet.razCetObjet(true);
		}
	}

	/// <summary>
	/// Only values of four or more characters are stored; anything shorter, such as "751", resets
	/// the field to the stored code. The caption is looked up by name on every change.
	/// </summary>
	public void MajCP(string cp)
	{
		if ((cp != "") && (cp.Length > 3))
		{
			accueil.CodePostal = cp;
			bCPVIlleMiodifie = true;
			GameObject.Find("CartoucheVilleCP").GetComponent<Text>().text = accueil.ville + " - " + accueil.CodePostal;
		}
		else
		{
			inputCP.text = accueil.CodePostal == null ? "" : accueil.CodePostal;
		}
	}

	/// <summary>
	/// Accepts 1 to 99 characters; otherwise the field reverts to the stored city.
	/// </summary>
	public void MajVille(string ville)
	{

		if ((ville != "") && (ville.Length < 100))
		{
			accueil.ville = ville;
			bCPVIlleMiodifie = true;
			GameObject.Find("CartoucheVilleCP").GetComponent<Text>().text = accueil.ville + " - " + accueil.CodePostal;
		}
		else
		{

			inputVille.text = accueil.ville == null ? "" : accueil.ville;
		}
	}



	public void switchSaveAndQuit()
	{
		saveAndQuit = !saveAndQuit;
	}

	#region menu principal
	/// <summary>
	/// Switches between fullscreen at the monitor's resolution and a 960×600 window.
	/// </summary>
	public void swithGlobal()
	{
		if (!Screen.fullScreen)
		{
			Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
		}
		else
		{
			Screen.SetResolution(960, 600, false);
		}
	}

	public void QuitterAppli()
	{
		Application.Quit();
	}

	/// <summary>
	/// Statics survive a scene load, so they are reset by hand here before scene 0 is reloaded;
	/// bRechargeUI is set so the reloaded UI knows to rebuild.
	/// </summary>
	public void restartGame()
	{

		bBloquerCamera = false;
		bNouveauProjet = false;
		bBloquerNouveau = false;
		bRechargeUI = true;
		accueil.international = "33";
		accueil.telephone = 0;
		accueil.CodePostal = "0";
		accueil.id_projet = 0;
		accueil.ville = "";
		bEasy = true;
		bMedium = true;
		bHard = true;
		moduleSelec = 0; // 0 Rien - 1 3 plots - 2 4 plots - 3 autonome
		bSelecPossible = true;
		listeObjetsSelectionnes = new List<objet>();
		bAfficheFleches = false;
		bAfficheGabarits = true;
		bAfficheZoneElan = true;
		bAfficheZoneSecu = true;
		bAfficheZoneRecep = true;


		bRotation = false;
		bBloquePropagation = false;
		bMode2D = true;
		bREmplacementEnCours = false;

		bDetectionFrame = false;
		nbSave = 0;

		Modules.listeNoms = new List<string>();
		Modules.listeRefs = new List<string>();
		Modules.listeDescriptions = new List<string>();
		Modules.listeCategories = new List<int>();
		Modules.listeNiveaux = new List<int>();
		Modules.listeBCarrenagePossible = new List<bool>();
		Modules.listeBFlechesPossible = new List<bool>();
		Modules.listeBGabaritsPossible = new List<bool>();
		Modules.listeDistance = new List<int>();
		Modules.toggleSelecActu = null;
		Modules.bInserer = true;
		// Sized for four categories and three levels; the entries hold default values until they
		// are filled again.
		Modules.tabNomsCategories = new string[4];
		Modules.tabNomsNiveaux = new string[3];
		Modules.tabCouleurNiveaux = new Color[3];

		saveAndQuit = false;

		Application.LoadLevel(0);
	}

	/// <summary>
	/// Works only when exactly one object is selected. The texts and image are found by fixed child
	/// indices, and the sprite is loaded from "3D/Pictos/" plus the reference.
	/// </summary>
	public void afficheInfoProduit()
	{
		if (listeObjetsSelectionnes.Count == 1)
		{
			objet monObjet = listeObjetsSelectionnes[0];
			conteneurInfoProduit.GetChild(0).GetChild(0).GetComponent<Text>().text = "Ref. " + monObjet.reference;
			conteneurInfoProduit.GetChild(0).GetChild(1).GetComponent<Text>().text = monObjet.description;
			Sprite newSprite = Resources.Load<Sprite>("3D/Pictos/" + monObjet.reference);
			conteneurInfoProduit.GetChild(0).GetChild(2).GetChild(0).GetComponent<Image>().sprite = newSprite;
			conteneurInfoProduit.GetChild(1).GetChild(0).GetComponent<Text>().text = "MODULE " + monObjet.nom;
		}
	}

	public Transform conteneurInfoProduit;
	public Button btnInfoProduit;


	/// <summary>
	/// The round menu is hidden through the CanvasGroup so it stays active. The size arrows appear
	/// only when showing and the terrain is not free; with a free terrain their state is left
	/// unchanged.
	/// </summary>
	private void affMasque3D(bool bAfficher)
	{
		canvasMenuRond.alpha = bAfficher ? 1 : 0;
		canvasMenuRond.interactable = bAfficher;
		canvasMenuRond.blocksRaycasts = bAfficher;
		if (!bAfficher)
		{
			flecheLargeur.gameObject.SetActive(false);
			flecheLongueur.gameObject.SetActive(false);
		}
		else if (!bTerrainLibre)
		{
			flecheLargeur.gameObject.SetActive(true);
			flecheLongueur.gameObject.SetActive(true);
		}
	}

	public Button btnFermerMenu;

	public CanvasGroup canvasMenuRond;
	public fleches flecheLargeur;
	public fleches flecheLongueur;
	#endregion

}
