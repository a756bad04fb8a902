/*
 * Builds a catalogue of 27 skatepark modules as static parallel lists, one entry per module in
 * each list, and then creates one selectable button per module inside one of four category grids
 * under panelSelection. Entry i of every list describes the same module, so each list must get its
 * Add calls in the same order and number; Start only appends and never clears them. Each button's
 * toggle sends its index and on/off state through the private afficherDemo3DInserer to
 * scriptGlobal, and remembers the toggle last switched on in toggleSelecActu. fermerMenu3D later
 * uses that field to switch the current selection off.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Modules : MonoBehaviour
{
    public GameObject conteneurObjets;
    /// <summary>
    /// Children 0 to 3 each hold a GridLayoutGroup somewhere below them, and child k is the grid
    /// for category k; the first child of each grid must carry the ToggleGroup that links that
    /// grid's buttons.
    /// </summary>
    public Transform panelSelection;
    /// <summary>
    /// Each clone needs a Toggle, a difficulte component and at least one Image; any
    /// imageTraitSelec children get the level colour.
    /// </summary>
    public GameObject prefabBouton;

    /// <summary>
    /// Receives the module index and the on/off state every time a button's toggle changes.
    /// </summary>
    public Global scriptGlobal;

    private Color32 couleurExpert = new Color(238f / 255, 80f / 255, 47f / 255);


    /// <summary>
    /// Its Count sets how many buttons Start creates. Names repeat (three "Lanceur Droit" and
    /// several "Lanceur Courbe"), so only listeRefs tells those entries apart.
    /// </summary>
    public static List<string> listeNoms = new List<string>();
    /// <summary>
    /// Each reference also names the button picture, loaded from Resources at
    /// "3D/Pictos/&lt;ref&gt;".
    /// </summary>
    public static List<string> listeRefs = new List<string>();
    /// <summary>
    /// Multi-line text, with \n separating the lines, one block per module.
    /// </summary>
    public static List<string> listeDescriptions = new List<string>();
    /// <summary>
    /// Values 0 to 3 pick both the grid the button goes into and the entry in tabNomsCategories.
    /// Any other value falls through to grid 0.
    /// </summary>
    public static List<int> listeCategories = new List<int>();
    /// <summary>
    /// Values 0 to 2 index tabNomsNiveaux and tabCouleurNiveaux. A value outside that range throws
    /// when the colour is looked up for a button that has imageTraitSelec children.
    /// </summary>
    public static List<int> listeNiveaux = new List<int>();
    /// <summary>
    /// This flag and the two lists below are per-module booleans kept in step by index; this class
    /// fills them but never reads them.
    /// </summary>
    public static List<bool> listeBCarrenagePossible = new List<bool>();
    public static List<bool> listeBFlechesPossible = new List<bool>();
    public static List<bool> listeBGabaritsPossible = new List<bool>();
    /// <summary>
    /// One integer per module, from 6 to 14; it is not read in this class.
    /// </summary>
    public static List<int> listeDistance = new List<int>();

    /// <summary>
    /// Holds the toggle most recently switched on through afficherDemo3DInserer, and null once that
    /// toggle is switched off or before any toggle has been selected.
    /// </summary>
    public static Toggle toggleSelecActu = null;
    public static bool bInserer = true;  // savoir si la 3D demo est celle à l'intérieur d'une ressource ou toute seule
    /// <summary>
    /// The array sizes (4, 3 and 3) match the ranges allowed in listeCategories and listeNiveaux.
    /// </summary>
    public static string[] tabNomsCategories = new string[4];
    public static string[] tabNomsNiveaux = new string[3];
    public static Color[] tabCouleurNiveaux = new Color[3];

    // Start is called before the first frame update
    void Start()
    {
        // Remplissage des listes

        listeNoms.Add("Lanceur Droit Initiation");
        // Same name as the next entry, but a different reference: index 1 is 95373.20 and index 2
        // is 95373.30.
        listeNoms.Add("Lanceur Droit");
        listeNoms.Add("Lanceur Droit");
        listeNoms.Add("Lanceur Courbe Initiation");
        listeNoms.Add("Lanceur Courbe");
        listeNoms.Add("Lanceur Courbe");
        listeNoms.Add("Lanceur Courbe");
        listeNoms.Add("Lanceur Courbe et Droit à 90°");
        listeNoms.Add("Double Vague");
        listeNoms.Add("Slide 4.00 m");
        listeNoms.Add("Chin Courbe");
        listeNoms.Add("Mini Rampe");
        listeNoms.Add("Mini Rampe");
        listeNoms.Add("Mini Rampe");
        listeNoms.Add("Slide 6.00 m");
        listeNoms.Add("Slide Horizontal 6.00 m");
        listeNoms.Add("Slide Horizontal 2 Hauteurs");
        listeNoms.Add("Trottoir Simple");
        listeNoms.Add("Trottoir Simple Avec Coping");
        listeNoms.Add("Trottoir Double");
        listeNoms.Add("Tremplin Bas");
        listeNoms.Add("Muret Long à positionner contre un Chin bank");
        listeNoms.Add("1/2 Pyramide");
        listeNoms.Add("Spine");
        listeNoms.Add("Chin Droit");
        listeNoms.Add("Chin Bank Initiation");
        listeNoms.Add("Lanceur Droit");
        // References follow the order of listeNoms. For example, index 0 "Lanceur Droit
        // Initiation" maps to 95373.05 and index 26 "Lanceur Droit" maps to 95373.15.
        listeRefs.Add("95373.05");
        listeRefs.Add("95373.20");
        listeRefs.Add("95373.30");
        listeRefs.Add("95392.05");
        listeRefs.Add("95374.15");
        listeRefs.Add("95374.20");
        listeRefs.Add("95374.30");
        listeRefs.Add("95491.10");
        listeRefs.Add("95360.05");
        listeRefs.Add("95350.15");
        listeRefs.Add("95394.06");
        listeRefs.Add("95376.50");
        listeRefs.Add("95376.55");
        listeRefs.Add("95376.25");
        listeRefs.Add("95350.20");
        listeRefs.Add("95354.25");
        listeRefs.Add("95354.30");
        listeRefs.Add("95361.05");
        listeRefs.Add("95361.10");
        listeRefs.Add("95363.05");
        listeRefs.Add("95342.05");
        listeRefs.Add("95365.15");
        listeRefs.Add("95368.10");
        listeRefs.Add("95369.15");
        listeRefs.Add("95393.15");
        listeRefs.Add("95394.25");
        listeRefs.Add("95373.15");
        // Descriptions follow the same index order. Index 0 is the initiation straight launcher
        // with its 0.90 m platform.
        listeDescriptions.Add("Longueur : 3.20 m\nLargeur : 2.07 m\nLargeur plateforme : 1.20 m\nHauteur plateforme : 0.90 m\nHauteur rambarde partie arrière uniquement : 1.20 m\nHauteur totale : 2.10 m");
        listeDescriptions.Add("Longueur totale : 3.31 m\nLargeur : 3.00 m\nProfondeur plateforme : 1.20 m\nHauteur plateforme : 1.20 m\nHauteur rambarde : 1.20 m\nHauteur totale : 2.40 m");
        listeDescriptions.Add("Longueur totale : 3.96 m\nLargeur : 3.00 m\nProfondeur plateforme : 1.20 m\nHauteur plateforme : 1.50 m\nHauteur rambarde : 1.20 m\nHauteur totale : 2.70 m");
        listeDescriptions.Add("Longueur : 3.24 m\nLargeur : 2.07 m\nLargeur plateforme : 1.20 m\nHauteur plateforme : 0.90 m\nHauteur rambarde partie arrière uniquement : 1.20 m\nHauteur totale : 2.10 m");
        listeDescriptions.Add("Longueur totale : 3.47 m\nLargeur : 2.40 m\nProfondeur plateforme : 1.20 m\nHauteur plateforme : 1.20 m\nHauteur rambarde : 1.20 m\nHauteur totale : 2.40 m");
        listeDescriptions.Add("Longueur totale : 3.47 m\nLargeur : 3.00 m\nProfondeur plateforme : 1.20 m\nHauteur plateforme : 1.20 m\nHauteur rambarde : 1.20 m\nHauteur totale : 2.40 m");
        listeDescriptions.Add("Longueur totale : 3.62 m\nLargeur : 3.00 m\nProfondeur plateforme : 1.20 m\nHauteur plateforme : 1.50 m\nHauteur rambarde : 1.20 m\nHauteur totale : 2.70 m");
        listeDescriptions.Add("Longueur totale : 4.30 m\nLargeur : 4.30 m\nPlateforme : 2.40 x 2.40 m\nHauteur plateforme : 1.20 m\nHauteur rambarde : 1.20 m\nHauteur totale : 2.40 m");
        listeDescriptions.Add("Hauteur : 0.60 m\nLongueur totale : 8.00 m\nLargeur : 1.50 m");
        listeDescriptions.Add("Longueur totale : 4.00 m\nSection : 80 x 40 mm\nHauteur : 0.40 m");
        listeDescriptions.Add("Longueur totale : 4.90 m\nLargeur : 2.07 m\nHauteur table haute : 0.80 m\nDimensions table haute : 2.07 x 1.07 m\n1 INCLINE / 1 COURBE");
        listeDescriptions.Add("Longueur : 9.70 m\nLargeur : 3.00 m\nLargeur plateforme : 1.20 m\nHauteur plateforme : 1.20 m\nHauteur rambarde : 1.20 m\nHauteur totale : 2.40 m");
        listeDescriptions.Add("Longueur : 10.00 m\nLargeur : 3.00 m\nLargeur plateforme : 1.20 m\nHauteur plateforme : 1.50 m\nHauteur rambarde : 1.20 m\nHauteur totale : 2.70 m");   
        listeDescriptions.Add("Longueur : 10.50 m\nLargeur : 6.00 m\nLargeur plateforme : 1.20 m\nHauteur plateforme : 1.80 m\nHauteur rambarde : 1.20 m\nHauteur totale : 3.00 m");
        listeDescriptions.Add("Longueur totale : 6.00 m\nSection : 80 x 40 mm\nHauteur : 0.40 m\n2 pieds intermédiaires");
        listeDescriptions.Add("Longueur : 6.00 m\nHauteur : 0.40 m\nØ tube : 60 mm\n2 pieds intermédiaires\nExtrémités bouchées et scellées dans le sol");
        listeDescriptions.Add("Longueur : 4.00 m\nHauteur : 0.20 à 0.40 m\nØ tube : 60 mm\n2 pieds intermédiaires\nExtrémités bouchées et scellées dans le sol");
        listeDescriptions.Add("Longueur : 3.00 m\nLargeur : 0.60 m\nHauteur : 0.30 m");      
        listeDescriptions.Add("Longueur : 3.00 m\nLargeur : 0.60 m\nHauteur : 0.30 m\n2 coping : D.60 mm");
        listeDescriptions.Add("Longueur : 3.00 m\nLargeur : 0.90 m (0.60 + 0.30)\nHauteur : 0.30 et 0.60 m");
        listeDescriptions.Add("Longueur totale : 1.92 m\nLargeur : 1.20 m\nHauteur : 0.30 m"); 
        listeDescriptions.Add("Longueur : 5.80 m\nLargeur : 0.30 m\nHauteur totale : 1.10 m");
        listeDescriptions.Add("Longueur totale : 5.10 m\nLargeur : 4.10 m\nHauteur table haute : 0.80 m\nDimensions table haute : 2.07 x 1.07 m");
        listeDescriptions.Add("Longueur totale : 3.89 m\nLargeur totale : 2.00 m\nHauteur : 0.80 m");
        listeDescriptions.Add("Longueur totale : 5.10 m\nLargeur : 2.07 m\nHauteur table haute : 0.80 m\nDimensions table haute : 2.07 x 1.07 m\n2 INCLINES");
        listeDescriptions.Add("Longueur totale : 3.92 m\nLargeur : 2.07 m\nHauteur table : 0.50 m\nDimensions : 2.07 x 1.07 m\n1 INCLINE / 1 COURBE");
        listeDescriptions.Add("Longueur totale : 3.30 m\nLargeur : 2.40 m\nProfondeur plateforme : 1.20 m\nHauteur plateforme : 1.20 m\nHauteur rambarde : 1.20 m\nHauteur totale : 2.40 m");
        // For example, index 0 is level 0 (Débutant), index 1 is level 1 (Initié) and index 2 is
        // level 2 (Confirmé).
        listeNiveaux.Add(0);
        listeNiveaux.Add(1);
        listeNiveaux.Add(2);
        listeNiveaux.Add(0);
        listeNiveaux.Add(1);
        listeNiveaux.Add(1);
        listeNiveaux.Add(2);
        listeNiveaux.Add(1);
        listeNiveaux.Add(1);
        listeNiveaux.Add(0);
        listeNiveaux.Add(1);
        listeNiveaux.Add(0);
        listeNiveaux.Add(1);
        listeNiveaux.Add(2);
        listeNiveaux.Add(0);
        listeNiveaux.Add(1);
        listeNiveaux.Add(2);
        listeNiveaux.Add(0);
        listeNiveaux.Add(1);
        listeNiveaux.Add(2);
        listeNiveaux.Add(0);
        listeNiveaux.Add(2);
        listeNiveaux.Add(1);
        listeNiveaux.Add(2);
        listeNiveaux.Add(1);
        listeNiveaux.Add(0);
        listeNiveaux.Add(1);
        // False only at indices 8 and 9 and at 14 to 22. Those are the slides, curbs, kicker,
        // wall, half pyramid, double wave and 4.00 m slide.
        listeBCarrenagePossible.Add(true);
        listeBCarrenagePossible.Add(true);
        listeBCarrenagePossible.Add(true);
        listeBCarrenagePossible.Add(true);
        listeBCarrenagePossible.Add(true);
        listeBCarrenagePossible.Add(true);
        listeBCarrenagePossible.Add(true);
        listeBCarrenagePossible.Add(true);
        listeBCarrenagePossible.Add(false);
        listeBCarrenagePossible.Add(false);
        listeBCarrenagePossible.Add(true);
        listeBCarrenagePossible.Add(true);
        listeBCarrenagePossible.Add(true);
        listeBCarrenagePossible.Add(true);
        listeBCarrenagePossible.Add(false);
        listeBCarrenagePossible.Add(false);
        listeBCarrenagePossible.Add(false);
        listeBCarrenagePossible.Add(false);
        listeBCarrenagePossible.Add(false);
        listeBCarrenagePossible.Add(false);
        listeBCarrenagePossible.Add(false);
        listeBCarrenagePossible.Add(false);
        listeBCarrenagePossible.Add(false);
        listeBCarrenagePossible.Add(true);
        listeBCarrenagePossible.Add(true);
        listeBCarrenagePossible.Add(true);
        listeBCarrenagePossible.Add(true);

        // All 27 entries are true.
        listeBFlechesPossible.Add(true);
        listeBFlechesPossible.Add(true);
        listeBFlechesPossible.Add(true);
        listeBFlechesPossible.Add(true);
        listeBFlechesPossible.Add(true);
        listeBFlechesPossible.Add(true);
        listeBFlechesPossible.Add(true);
        listeBFlechesPossible.Add(true);
        listeBFlechesPossible.Add(true);
        listeBFlechesPossible.Add(true);
        listeBFlechesPossible.Add(true);
        listeBFlechesPossible.Add(true);
        listeBFlechesPossible.Add(true);
        listeBFlechesPossible.Add(true);
        listeBFlechesPossible.Add(true);
        listeBFlechesPossible.Add(true);
        listeBFlechesPossible.Add(true);
        listeBFlechesPossible.Add(true);
        listeBFlechesPossible.Add(true);
        listeBFlechesPossible.Add(true);
        listeBFlechesPossible.Add(true);
        listeBFlechesPossible.Add(true);
        listeBFlechesPossible.Add(true);
        listeBFlechesPossible.Add(true);
        listeBFlechesPossible.Add(true);
        listeBFlechesPossible.Add(true);
        listeBFlechesPossible.Add(true);

        // All 27 entries are true.
        listeBGabaritsPossible.Add(true);
        listeBGabaritsPossible.Add(true);
        listeBGabaritsPossible.Add(true);
        listeBGabaritsPossible.Add(true);
        listeBGabaritsPossible.Add(true);
        listeBGabaritsPossible.Add(true);
        listeBGabaritsPossible.Add(true);
        listeBGabaritsPossible.Add(true);
        listeBGabaritsPossible.Add(true);
        listeBGabaritsPossible.Add(true);
        listeBGabaritsPossible.Add(true);
        listeBGabaritsPossible.Add(true);
        listeBGabaritsPossible.Add(true);
        listeBGabaritsPossible.Add(true);
        listeBGabaritsPossible.Add(true);
        listeBGabaritsPossible.Add(true);
        listeBGabaritsPossible.Add(true);
        listeBGabaritsPossible.Add(true);
        listeBGabaritsPossible.Add(true);
        listeBGabaritsPossible.Add(true);
        listeBGabaritsPossible.Add(true);
        listeBGabaritsPossible.Add(true);
        listeBGabaritsPossible.Add(true);
        listeBGabaritsPossible.Add(true);
        listeBGabaritsPossible.Add(true);
        listeBGabaritsPossible.Add(true);
        listeBGabaritsPossible.Add(true);
        // Indices 0 to 7 and 26 are category 3, 8 and 9 and 14 to 19 are category 1, 10 and 20 to
        // 25 are category 2, and 11 to 13 are category 0. For example, the three "Mini Rampe"
        // entries land in "Rampes".
        listeCategories.Add(3);
        listeCategories.Add(3);
        listeCategories.Add(3);
        listeCategories.Add(3);
        listeCategories.Add(3);
        listeCategories.Add(3);
        listeCategories.Add(3);
        listeCategories.Add(3);
        listeCategories.Add(1);
        listeCategories.Add(1);
        listeCategories.Add(2);
        listeCategories.Add(0);
        listeCategories.Add(0);
        listeCategories.Add(0);
        listeCategories.Add(1);
        listeCategories.Add(1);
        listeCategories.Add(1);
        listeCategories.Add(1);
        listeCategories.Add(1);
        listeCategories.Add(1);
        listeCategories.Add(2);
        listeCategories.Add(2);
        listeCategories.Add(2);
        listeCategories.Add(2);
        listeCategories.Add(2);
        listeCategories.Add(2);
        listeCategories.Add(3);


        // SetValue(value, k) writes element k, just as the indexer does; the indices used here
        // must stay within the fixed array sizes.
        tabNomsCategories.SetValue("Rampes", 0);
        tabNomsCategories.SetValue("Modules de glisse", 1);
        tabNomsCategories.SetValue("Modules de saut", 2);
        tabNomsCategories.SetValue("Lanceurs", 3);
        tabNomsNiveaux.SetValue("Débutant", 0);
        tabNomsNiveaux.SetValue("Initié", 1);
        tabNomsNiveaux.SetValue("Confirmé", 2);
        // Each channel is a 0-255 value divided by 255 to get Unity's 0-1 range. Level 0 is (206,
        // 231, 41) and level 2 is (231, 73, 41) in 0-255 terms.
        tabCouleurNiveaux.SetValue(new Color(206f/255, 231f / 255, 41f/255), 0);
        tabCouleurNiveaux.SetValue(new Color(231f / 255, 162f / 255, 41f / 255), 1);
        tabCouleurNiveaux.SetValue(new Color(231f / 255, 73f / 255, 41f / 255), 2);

        // Most modules get 6. Index 7 (the 90° launcher), 8, 15, 16 and 22 get 8, indices 11 and
        // 12 get 12, and indices 13 and 14 get 14.
        listeDistance.Add(6);
        listeDistance.Add(6);
        listeDistance.Add(6);
        listeDistance.Add(6);
        listeDistance.Add(6);
        listeDistance.Add(6);
        listeDistance.Add(6);
        listeDistance.Add(8);
        listeDistance.Add(8);
        listeDistance.Add(6);
        listeDistance.Add(6);
        listeDistance.Add(12);
        listeDistance.Add(12);
        listeDistance.Add(14);
        listeDistance.Add(14);
        listeDistance.Add(8);
        listeDistance.Add(8);
        listeDistance.Add(6);
        listeDistance.Add(6);
        listeDistance.Add(6);
        listeDistance.Add(6);
        listeDistance.Add(6);
        listeDistance.Add(8);
        listeDistance.Add(6);
        listeDistance.Add(6);
        listeDistance.Add(6);
        listeDistance.Add(6);


        // Ne pas suivre la taille du panel, bien au contraire les Grid sont dans ScrollView
        GameObject conteneurCategorie0 = panelSelection.GetChild(0).GetComponentInChildren<GridLayoutGroup>().gameObject;
        // GetChild throws if panelSelection has fewer than four children. GetComponentInChildren
        // searches active objects only, so a grid that is inactive at Start yields null here.
        GameObject conteneurCategorie1 = panelSelection.GetChild(1).GetComponentInChildren<GridLayoutGroup>().gameObject;
        GameObject conteneurCategorie2 = panelSelection.GetChild(2).GetComponentInChildren<GridLayoutGroup>().gameObject;
        GameObject conteneurCategorie3 = panelSelection.GetChild(3).GetComponentInChildren<GridLayoutGroup>().gameObject;

        // Créer un bouton avec les noms et le toggleGroup
        for (int i = 0; i < listeNoms.Count; i++)
        {
            // Defaulting to grid 0 means any category other than 1, 2 or 3 ends up in grid 0.
            GameObject conteneurActu = conteneurCategorie0;
            if (listeCategories[i] == 1) { conteneurActu = conteneurCategorie1; }
            if (listeCategories[i] == 2) { conteneurActu = conteneurCategorie2; }
            if (listeCategories[i] == 3) { conteneurActu = conteneurCategorie3; }

            // The clone is created without a parent and then attached. SetParent keeps the world
            // transform by default, which can change the local scale under a scaled canvas, so the
            // next steps reset it to 1.
            GameObject nouvBouton = Instantiate(prefabBouton);
            nouvBouton.transform.SetParent(conteneurActu.transform);
            nouvBouton.transform.localScale = new Vector3(1, 1, 1);
            // A for-loop variable is shared by every closure made in the loop, so without this
            // per-iteration copy every listener would see the final value of i (27). nouvBouton is
            // declared inside the loop, so each closure keeps its own button.
            int indiceActu = i;
            // Drops any runtime listeners the clone already carries, so each toggle ends up with
            // just the one added next.
            nouvBouton.GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
            nouvBouton.GetComponent<Toggle>().onValueChanged.AddListener((on) =>
            {
                afficherDemo3DInserer(indiceActu, on, nouvBouton.GetComponent<Toggle>());
            });
            // Gives a name like "ToggleChoix-1-4" for index 4, which is level 1.
            nouvBouton.name = "ToggleChoix-" + listeNiveaux[i] + "-" + i;
            nouvBouton.GetComponent<difficulte>().diff = listeNiveaux[i];
            // Buttons in one grid share one ToggleGroup, so switching one on switches off the
            // other on that grid. Buttons in different grids use different groups and can be on at
            // the same time.
            nouvBouton.GetComponent<Toggle>().group = conteneurActu.transform.GetChild(0).GetComponent<ToggleGroup>();

            // Resources.Load returns null when no sprite exists at that path, so a missing picture
            // leaves the image without a sprite instead of throwing.
            Sprite imageBouton = Resources.Load<Sprite>("3D/Pictos/" + listeRefs[i]);
            // Takes the first Image in hierarchy order. That is the button's own Image if the root
            // has one, otherwise the first child Image.
            nouvBouton.GetComponentsInChildren<Image>()[0].sprite = imageBouton;
            // Passing true includes inactive children, so hidden selection outlines are coloured
            // too and show the right colour when they appear.
            foreach (imageTraitSelec traitSelec in nouvBouton.transform.GetComponentsInChildren<imageTraitSelec>(true))
            {
                traitSelec.GetComponent<Image>().color = tabCouleurNiveaux[listeNiveaux[i]];
            }
        }

    }
    /// <summary>
    /// Called from each button's toggle listener, with the index captured when the button was made.
    /// It forwards the change to scriptGlobal and keeps toggleSelecActu pointing at the selected
    /// toggle.
    /// </summary>
    private void afficherDemo3DInserer(int i, bool on, Toggle togglei)
    {
        // When a toggle switches on, its index goes to scriptGlobal and it becomes the current
        // selection. If a toggle on another grid was already on, it stays on, and this field now
        // refers only to the newer toggle.
        if ((on))
        {
            scriptGlobal.afficherDemo3DInserer(i, on);
            toggleSelecActu = togglei;
        }
        else
        {
            // The field is cleared only when the toggle going off is the recorded one. An off
            // event from any other toggle, such as one in the same group being switched off,
            // leaves the current selection intact.
            scriptGlobal.afficherDemo3DInserer(i, false);
            if (togglei == toggleSelecActu) { toggleSelecActu = null; }
        }
    }
    /// <summary>
    /// Switches off the recorded selection. Setting isOn to false fires the toggle's listener,
    /// which runs afficherDemo3DInserer with false, tells scriptGlobal and clears toggleSelecActu.
    /// </summary>
    public void fermerMenu3D()
    {
        // Nothing happens when no toggle is recorded or when the recorded one is already off.
        if ((toggleSelecActu != null) && (toggleSelecActu.isOn))
        {
            toggleSelecActu.isOn = false;
        } 
    }
}
