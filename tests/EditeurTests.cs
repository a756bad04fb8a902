// The catalogue, the modules on the ground, the ground, the view and the menus.
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;
using Xunit;

/// <summary>
/// Each test drives the editor scene through command strings and checks the modules, the selection,
/// the ground, the cameras and the menus.
/// </summary>
public class EditeurTests : Essai
{
    /// <summary>
    /// Returns whether each object named prefixe followed by 0 to n − 1 is active; for example,
    /// liste0 to liste3 for n = 4.
    /// </summary>
    static bool[] Actifs(string prefixe, int n) => Enumerable.Range(0, n).Select(i => Actif(prefixe + i)).ToArray();
    /// <summary>
    /// Gives the world position of the module at this index in Modules3D.
    /// </summary>
    static Vector3 Position(int module) => Modules3D[module].transform.position;

    // the two modules 4 (z = 30) and 0 (z = 60), both selected by a rectangle drawn on the ground
    static void DeuxModulesSelectionnes()
    {
        Inserer(4);
        Inserer(0);
        // The 160 × 220 pixel rectangle from (400, 400) to (560, 620) covers both modules. The 40
        // × 20 rectangle in Selectionner_ParClic_ParRectangle_EtLeSolDeselectionne covers neither.
        Faire("mouse 400 400", "down", "mouse 560 620", "frames 2", "up");
    }

    [Fact]
    public void Catalogue_27ModulesDansLes4Listes_UnMenuRondOuvreSaListeEtFermeLesAutres()
    {
        // Each list is counted as its child count less one: 3 + 8 + 7 + 9 = 27 modules. listeNoms
        // still holds 27 names at the end of Fenetre_PleinEcranOu960x600_Quitter_Recommencer.
        Assert.Equal(new[] { 3, 8, 7, 9 }, Enumerable.Range(0, 4).Select(i => Obj("grilleListe" + i).transform.childCount - 1));
        // Toggles are named ToggleChoix-{list}-{module index}, so ToggleChoix-0-11 is module 11 in
        // list 0. Its image is the sprite named after that module's reference.
        Assert.Equal("95376.50", Comp<Image>("ToggleChoix-0-11").sprite.name);
        // The first child of a toggle takes the colour of the module's level, here level 2.
        Assert.Equal(Modules.tabCouleurNiveaux[2], Comp<Image>("ToggleChoix-2-13/0").color);

        Faire("click MenuRond2");
        Assert.True(Actif("conteneurMotion") && Actif("btnFermerMenu"));
        // MenuRond2 opens only liste2, along with the motion container and the close button.
        Assert.Equal(new[] { false, false, true, false }, Actifs("liste", 4));
        Faire("click MenuRond1");
        // Clicking MenuRond1 releases MenuRond2's toggle and state, and shows only liste1.
        Assert.Equal((false, false, true), (Comp<Toggle>("MenuRond2").isOn, Comp<MenuRond>("MenuRond2").Etat, Comp<MenuRond>("MenuRond1").Etat));
        Assert.Equal(new[] { false, true, false, false }, Actifs("liste", 4));
        Faire("click btnFermerMenu");
        Assert.False(Actif("conteneurMotion"));
        Assert.False(Comp<MenuRond>("MenuRond1").Etat);

        // Closing the 3D menu releases the catalogue toggle and hides the preview.
        Faire("click ToggleChoix-0-11", "Modules.fermerMenu3D");
        Assert.False(Comp<Toggle>("ToggleChoix-0-11").isOn);
        Assert.False(Actif("Demo3D"));
    }

    [Fact]
    public void Apercu3D_LeModuleTourneSeulOuALaSouris_AvecSesTextes_UnAutreToggleLeRemplace()
    {
        Faire("click ToggleChoix-1-4");
        Assert.True(Actif("Demo3D") && Actif("dragObjDemo3D") && Actif("boutonDemo3DInserer"));
        Assert.False(Actif("boutonDemo3DRemplacer"));
        // The preview shows the category, level, name and reference of module 4. The level text
        // takes that level's colour.
        Assert.Equal(new[] { "Lanceurs", "Initié", "Lanceur Courbe", "95374.15" }, new[] { "nomCatDemo3D", "nomNiveauDemo3D", "nomModuleDemo3D", "refModuleDemo3D" }.Select(Texte));
        Assert.Equal(Modules.tabCouleurNiveaux[1], Comp<Text>("nomNiveauDemo3D").color);
        Assert.StartsWith("Longueur totale : 3.47 m", Texte("descriptionModuleDemo3D"));
        Transform apercu = Obj("vueDemo3D/1").transform;
        Assert.Equal("95374.15(Clone)", apercu.name);
        // The second child of vueDemo3D is the module's clone. Of the clone's children, only
        // "modele" stays active in the preview.
        Assert.Equal(new[] { "modele" }, Enumerable.Range(0, apercu.childCount).Select(apercu.GetChild).Where(t => t.gameObject.activeSelf).Select(t => t.name));

        Quaternion avant = apercu.rotation;
        // Left alone, the preview turns over ten frames. Pressing the button stops that turning,
        // and a drag turns the model again.
        Faire("frames 10");
        Assert.NotEqual(avant, apercu.rotation);
        Faire("dragObjetDemo3D.onButtonDown");
        avant = apercu.rotation;
        Faire("frames 10");
        Assert.Equal(avant, apercu.rotation);
        Faire("mouse 300 300", "dragObjetDemo3D.onDrag", "dragObjetDemo3D.onButtonUp");
        Assert.NotEqual(avant, apercu.rotation);

        // Choosing module 5 releases module 4's toggle and swaps the clone, so vueDemo3D still has
        // two children.
        Faire("click ToggleChoix-1-5");
        Assert.False(Comp<Toggle>("ToggleChoix-1-4").isOn);
        Assert.Equal(2, Obj("vueDemo3D").transform.childCount);
        Assert.Equal("95374.20(Clone)", Obj("vueDemo3D/1").name);
    }

    [Fact]
    public void Inserer_DerriereLeDernierModule_EtRelacheLeToggle()
    {
        objet premier = Inserer(4), second = Inserer(0);
        // Each insert goes one step behind the last module: z 30, then z 60.
        Assert.Equal(new Vector3(0, 0, 30), premier.transform.position);
        Assert.Equal(new Vector3(0, 0, 60), second.transform.position);
        // The second module takes the name, description and reference of catalogue module 0.
        Assert.Equal(("Lanceur Droit Initiation", Modules.listeDescriptions[0], "95373.05"), (second.nom, second.description, second.reference));
        Assert.False(Comp<Toggle>("ToggleChoix-0-0").isOn);
        Assert.False(Actif("Demo3D"));
    }

    [Fact]
    public void Inserer_LaissentDeCoteUnModuleDeplaceALaMain()
    {
        Inserer(4);
        Inserer(0);
        // The first down/up selects module 1. The second down drags it 100 pixels to the right,
        // which moves x from 0 to 20 and sets bObjetDeplace.
        Faire("mouse 480 600", "down conteneurObjets3D/1", "up", "down conteneurObjets3D/1", "mouse 580 600", "up");
        Assert.True(Modules3D[1].bObjetDeplace);
        Assert.Equal(new Vector3(20, 0, 60), Position(1));
        // The moved module is left aside: module 11 goes behind module 4 (z 30), at z 60, where
        // module 1 stood before the move.
        Assert.Equal(new Vector3(0, 0, 60), Inserer(11).transform.position);
    }

    [Fact]
    public void Selectionner_ParClic_ParRectangle_EtLeSolDeselectionne()
    {
        Inserer(4);
        Inserer(8);
        // A click adds a module to the selection, and a second click on it takes it out again.
        // That hides the context menu, the module's frame and the arrow toggle.
        Cliquer(0);
        Assert.Equal(new[] { Modules3D[0] }, Global.listeObjetsSelectionnes);
        Assert.True(Actif("menuContextuel") && Modules3D[0].cadreSelection.activeSelf);
        Assert.Equal("95374.15", Texte("textRefContextuel"));
        Cliquer(0);
        Assert.Empty(Global.listeObjetsSelectionnes);
        Assert.False(Actif("menuContextuel") || Modules3D[0].cadreSelection.activeSelf || Obj("toggleFleche").activeInHierarchy);

        // A 40 × 20 pixel rectangle catches no module.
        Faire("mouse 400 400", "down", "mouse 440 420", "up");
        Assert.Empty(Global.listeObjetsSelectionnes);
        Faire("mouse 400 400", "down", "mouse 560 620", "frames 2", "up");
        Assert.Equal(2, Global.listeObjetsSelectionnes.Count);
        Assert.Equal("Groupe d'objets", Texte("textRefContextuel"));

        // The help text depends on whether any selected module offers a carenage: module 4 does
        // and module 8 does not.
        Faire("aides.afficheCarrenage");
        Assert.Equal("Ajouter les carrénages aux modules de votre sélection s'ils peuvent en proposer", Texte("texteAide"));
        // Clicking the ground empties the selection and shows the ground's outline and dimensions.
        // Selecting a module hides them again.
        Faire("mouse 10 10", "down sol", "up");
        Assert.Empty(Global.listeObjetsSelectionnes);
        Assert.True(Actif("outlineSol") && Actif("conteneurDimensions"));
        Assert.False(Actif("menuContextuel"));
        Cliquer(1);
        Assert.False(Actif("outlineSol"));
        Faire("aides.afficheCarrenage");
        Assert.Equal("Aucun module de votre sélection ne propose de carrénage", Texte("texteAide"));
        // A rectangle drawn after a click on the ground also hides the ground's outline and
        // dimensions.
        Faire("mouse 10 10", "down sol", "up", "mouse 400 400", "down", "mouse 560 620", "frames 2", "up");
        Assert.Equal(2, Global.listeObjetsSelectionnes.Count);
        Assert.False(Actif("outlineSol") || Actif("conteneurDimensions"));
    }

    [Fact]
    public void MenuContextuel_UnModule_UnGroupe_UnModuleSansCarrenage()
    {
        Inserer(4);
        Inserer(8);
        Cliquer(0);
        // With module 4 alone: product info enabled, carenage off but offered, template on, arrow
        // off.
        Assert.Equal((true, false, true, true, false), (Comp<Button>("btnInfoProduit").interactable, Comp<Toggle>("toggleCarrenage").isOn,
            Comp<Toggle>("toggleCarrenage").interactable, Comp<Toggle>("toggleGabarit").isOn, Comp<Toggle>("toggleFleche").isOn));
        Cliquer(1);
        // Adding module 8 makes a group, so product info is disabled. The carenage stays offered
        // because one of the two modules has one.
        Assert.Equal((false, false, true), (Comp<Button>("btnInfoProduit").interactable, Comp<Toggle>("toggleCarrenage").isOn, Comp<Toggle>("toggleCarrenage").interactable));
        Faire("click toggleCarrenage", "Global.majBoutons true");
        Assert.True(Comp<Toggle>("toggleCarrenage").isOn);
        // The group's carenage goes on module 4 only, since module 8 has none.
        Assert.Equal(new[] { true, false }, Modules3D.Select(m => m.carrenage.activeSelf));
        // Clicking module 4 again takes it out, leaving module 8 (95360.05) alone, and module 8
        // offers no carenage.
        Cliquer(0);
        Assert.Equal("95360.05", Texte("textRefContextuel"));
        Assert.Equal((false, false), (Comp<Toggle>("toggleCarrenage").isOn, Comp<Toggle>("toggleCarrenage").interactable));
    }

    [Fact]
    public void Deplacer_EnTranslationPuisEnRotationAutourDuCentre_LesPictosSuivent()
    {
        DeuxModulesSelectionnes();
        // In translation mode, the 50-pixel drag moves both selected modules 10 units along x.
        Faire("Global.switchModeDeplacement true", "mouse 480 450", "down conteneurObjets3D/0", "mouse 530 450", "frames 2", "up");
        Assert.Equal((new Vector3(10, 0, 30), new Vector3(10, 0, 60)), (Position(0), Position(1)));
        Assert.True(Modules3D.All(m => m.bObjetDeplace));
        Assert.True(Actif("pictoTranslation"));
        // The translation picto sits at the cursor's x and 75 pixels above its y: the cursor at
        // (530, 450) puts the picto at (530, 525).
        Assert.Equal(new Vector3(530, 525, 0), Obj("pictoTranslation").transform.position);

        // In rotation mode, the 90-pixel drag turns the group 90° about its centre (10, 45).
        // Module 0's offset (0, −15) becomes (−15, 0), putting it at x −5, z 45, and module 1 goes
        // to x 25.
        Faire("Global.switchModeDeplacement false", "down conteneurObjets3D/0", "mouse 620 450", "frames 2", "up");
        Assert.True(Actif("pictoRotation") && !Actif("pictoTranslation"));
        Assert.Equal(-5, Position(0).x, 3);
        Assert.Equal(45, Position(0).z, 3);
        Assert.Equal(25, Position(1).x, 3);
        Assert.Equal(90, Modules3D[1].transform.eulerAngles.y, 3);

        // The context menu follows the drag, 60 pixels below the cursor: a cursor y of 200 puts it
        // at 140.
        Faire("mouse 100 200", "mouvementContextuel.onDrag");
        Assert.Equal(new Vector3(100, 140, 0), Obj("menuContextuel").transform.position);
    }

    [Fact]
    public void Supprimer_LaSelection()
    {
        Inserer(4);
        Inserer(0);
        Cliquer(0);
        // Deleting the selected module 4 leaves module 0 and hides both the menu and the picto.
        Faire("Global.supprimerSelection");
        Assert.Equal(new[] { "95373.05" }, Modules3D.Select(m => m.reference));
        Assert.Empty(Global.listeObjetsSelectionnes);
        Assert.False(Actif("menuContextuel") || Actif("pictoTranslation"));
    }

    [Fact]
    public void Dupliquer_UneLongueurPlusLoinDansSaDirection_LaCopieSelectionnee()
    {
        Inserer(4);
        Cliquer(0);
        // Module 4 is turned 90° by a 90-pixel drag in rotation mode and given its carenage before
        // it is duplicated.
        Faire("Global.switchModeDeplacement false", "mouse 480 450", "down conteneurObjets3D/0", "mouse 570 450", "frames 2", "up", "click toggleCarrenage", "Global.dupliquerSelection");
        objet original = Modules3D[0], copie = Modules3D[1];
        // The copy goes one module length, 30, further along the turned direction: from (0, 0, 30)
        // to (30, 0, 30).
        Assert.Equal(30, copie.transform.position.x, 3);
        Assert.Equal(30, copie.transform.position.z, 3);
        Assert.Equal(new[] { copie }, Global.listeObjetsSelectionnes);
        // Only the copy is selected and framed, and it carries the original's carenage.
        Assert.Equal((false, true, true), (original.cadreSelection.activeSelf, copie.cadreSelection.activeSelf, copie.bCarrenage));
        Assert.False(Global.bSelecPossible);

        // The first click on the fresh copy restores bSelecPossible and clears bDuplique. Unlike a
        // normal second click, it keeps the copy selected.
        Faire("mouse 630 450", "down conteneurObjets3D/1", "up");
        Assert.True(Global.bSelecPossible);
        Assert.False(copie.bDuplique);
        Assert.Equal(new[] { copie }, Global.listeObjetsSelectionnes);
    }

    [Fact]
    public void Remplacer_LaSelectionALaMemePlace()
    {
        Inserer(4);
        Cliquer(0);
        // With the replace toggle on, choosing a module shows the replace button instead of the
        // insert button.
        Faire("click toggleRemplacerModule", "click ToggleChoix-1-8");
        Assert.True(Actif("boutonDemo3DRemplacer"));
        Assert.False(Actif("boutonDemo3DInserer"));
        Faire("click boutonDemo3DRemplacer");
        objet nouveau = Assert.Single(Modules3D);
        // Module 8 takes module 4's place at (0, 0, 30) and becomes the selection. The replace
        // toggle is released, and inserting is back on.
        Assert.Equal(("95360.05", new Vector3(0, 0, 30)), (nouveau.reference, nouveau.transform.position));
        Assert.Equal(new[] { nouveau }, Global.listeObjetsSelectionnes);
        Assert.Equal("95360.05", Texte("textRefContextuel"));
        Assert.False(Comp<Toggle>("toggleRemplacerModule").isOn);
        Assert.True(Modules.bInserer);
    }

    [Fact]
    public void CarrenageGabaritFleches_SurLaSelection_EtPourTousLesModules()
    {
        DeuxModulesSelectionnes();
        // The template is on by default, so clicking its toggle turns it off, while carenage and
        // arrows go on. The selected modules' safety zone stays off.
        Faire("click toggleCarrenage", "click toggleGabarit", "click toggleFleche");
        Assert.True(Modules3D.All(m => m.carrenage.activeSelf && !m.gabarit.activeSelf && m.fleche.activeSelf && !m.zoneElan.activeSelf));
        Assert.False(Modules3D[0].GetComponentInChildren<zoneSecu>(true).gameObject.activeSelf);

        // The global switches act on every module, and the menu toggles follow them. The reception
        // zones stay active until their own switch turns them off.
        Faire("Global.majGabaritGlobal true", "Global.majZoneSecuGlobal false", "Global.majZoneElanGlobal false", "Global.majFlecheGlobal false");
        Assert.True(Modules3D.All(m => m.gabarit.activeSelf && !m.fleche.activeSelf && !m.zoneElan.activeSelf && m.zoneRecep.activeSelf));
        Assert.False(Modules3D[1].GetComponentInChildren<zoneSecu>(true).gameObject.activeSelf);
        Assert.Equal((true, false), (Comp<Toggle>("toggleGabarit").isOn, Comp<Toggle>("toggleFleche").isOn));
        Faire("Global.majZoneRecepGlobal false");
        Assert.False(Modules3D[0].zoneRecep.activeSelf);
    }

    [Fact]
    public void InfoProduit_DuModuleSelectionne()
    {
        Inserer(4);
        Cliquer(0);
        Faire("Global.afficheInfoProduit");
        // The info panel shows module 4's reference, description and name. Its picto is the sprite
        // named after the reference.
        Assert.Equal(new[] { "Ref. 95374.15", Modules.listeDescriptions[4], "MODULE Lanceur Courbe" }, new[] { "refInfoProduit", "descriptionInfoProduit", "nomInfoProduit" }.Select(Texte));
        Assert.Equal("95374.15", Comp<Image>("pictoInfoProduit").sprite.name);
    }

    [Fact]
    public void Sol_DimensionsAuClavierEtALaSouris_TroisMetresAuMoins()
    {
        // 2.5 is under the 3-metre minimum, so the length stays 10 and its input shows 10 again.
        // The ground's scale equals its width and length in metres.
        Faire("Sol.changeLargeurPF 12", "Sol.changeLongueurPF 2.5");
        Assert.Equal(("12 m", "10 m", "10"), (Texte("CartoucheLargeurPF"), Texte("CartoucheLongueurPF"), Texte("inputLongueur")));
        Assert.Equal(new Vector3(12, 1, 10), Obj("sol").transform.localScale);
        // An empty width is refused, and the field shows 12 again.
        Faire("type inputLargeur", "Sol.changeLargeurPF");
        Assert.Equal("12", Texte("inputLargeur"));

        // The 50-pixel drag to the right widens the ground from 12 to 17 m.
        Faire("mouse 0 0", "Sol.lanceRedimX true", "mouse 50 0", "Sol.lanceRedimX false");
        Assert.Equal("17 m", Texte("CartoucheLargeurPF"));
        // The drag along z ends at 12 m, and the larger move to y 200 also leaves 12 m.
        Faire("Sol.lanceRedimZ true", "mouse 50 -20", "mouse 50 80", "Sol.lanceRedimZ false");
        Assert.Equal(("17 m", "12 m", 12f), (Texte("CartoucheLargeurPF"), Texte("CartoucheLongueurPF"), Global.dimTerrainY));
        Faire("Sol.lanceRedimZ true", "mouse 50 200", "Sol.lanceRedimZ false");
        Assert.Equal("12 m", Texte("CartoucheLongueurPF"));
        // A comma is read as the decimal point, so "12,5" gives 12.5 m. "abc" is refused and the
        // width field shows 17 again.
        Faire("Sol.changeLongueurPF 12,5", "type inputLargeur abc", "Sol.changeLargeurPF abc");
        Assert.Equal(("17", "12.5 m"), (Texte("inputLargeur"), Texte("CartoucheLongueurPF")));
    }

    [Fact]
    public void TerrainLibre_LeSolSuitLesZonesDeSecurite()
    {
        // Free ground brings both dimensions down to 3 m and disables the width input and the
        // resize arrows.
        Faire("click toggleTerrainLibre");
        Assert.Equal(("3 m", "3 m"), (Texte("CartoucheLargeurPF"), Texte("CartoucheLongueurPF")));
        Assert.False(Comp<InputField>("inputLargeur").interactable || Actif("flecheLargeur") || Actif("flecheLongueur"));
        Inserer(4);
        Faire("frames 1");
        // After one frame the ground fits module 4's safety zone: 4 by 5 m, centred at z 25 while
        // the module stands at z 30.
        Assert.Equal(("4 m", "5 m"), (Texte("CartoucheLargeurPF"), Texte("CartoucheLongueurPF")));
        Assert.Equal(new Vector3(0, 0, 25), Obj("sol").transform.position);

        // Turning free ground off puts the ground back at the origin and enables the input and
        // arrows again.
        Faire("click toggleTerrainLibre");
        Assert.Equal(Vector3.zero, Obj("sol").transform.position);
        Assert.True(Comp<InputField>("inputLargeur").interactable && Actif("flecheLargeur"));
    }

    [Fact]
    public void Vue_Camera2DOu3D_LePlanSeDeplace_SaufBloque_LaGrille()
    {
        Inserer(4);
        Cliquer(0);
        Faire("Global.switchCamera true");
        // The 3D view makes Camera3D the main camera, shows the background and turns off the grid
        // renderer. It also fades the round menu, hides the width arrow and the context menu, and
        // empties the selection.
        Assert.Equal((true, false, true, false), (Actif("Camera3D"), Actif("Camera2D"), Actif("CanvasBackground"), Comp<MeshRenderer>("planGrille").enabled));
        Assert.Equal(Comp<Camera>("Camera3D"), Camera.main);
        Assert.Equal((0f, false, false), (Comp<CanvasGroup>("canvasMenuRond").alpha, Actif("flecheLargeur"), Actif("menuContextuel")));
        Assert.Empty(Global.listeObjetsSelectionnes);
        Faire("Global.switchCamera false");
        Assert.Equal((true, 1f, true), (Actif("Camera2D"), Comp<CanvasGroup>("canvasMenuRond").alpha, Actif("flecheLargeur")));

        Camera plan = Comp<Camera>("Camera2D");
        // topCamera subtracts wheel × 5 from orthographicSize, so a wheel of 2 ending at 50 means
        // the size was 60 before. The pan moves x and z back by (60, 30) × 2 × 50 / Screen.height,
        // which gives −10 and −5 for a screen 600 pixels high.
        Faire("wheel 2", "mouse 0 0", "rdown", "mouse 60 30", "rup");
        Assert.Equal(50, plan.orthographicSize);
        Assert.Equal(new Vector3(-10, 100, -5), plan.transform.position);
        // Once the camera is blocked, neither the wheel nor the drag changes the size or the
        // position.
        Faire("importTexture.bloquerCamera true", "wheel 2", "rdown", "mouse 0 0", "rup");
        Assert.Equal((50f, -10f), (plan.orthographicSize, plan.transform.position.x));

        // gridLine is private, so it is read by reflection. VectorLine keeps its points and its
        // active flag, so the 2000 points and the hide/show state can be checked.
        var ligne = (VectorLine)typeof(grille).GetField("gridLine", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Comp<grille>("grille"));
        Assert.Equal((2000, true), (ligne.points3.Length, ligne.active));
        Faire("grille.hideGrid");
        Assert.False(ligne.active);
        Faire("grille.MakeGrid");
        Assert.True(ligne.active);
    }

    [Fact]
    public void ImageDeFond_AlerteSansDroits_PuisUnPNGOuUnJPEGEnFond()
    {
        // Without admin rights no browser opens; instead an alert appears in the alerts panel,
        // which is made visible.
        Faire("importTexture.openBrowser");
        Assert.Equal((1f, true, false), (Comp<CanvasGroup>("PanneauAlertes").alpha, Actif("panneauAlerte"), Global.bAdmin));

        // The two temporary files hold only image headers. Loading one by path shows it as the
        // background, and the sprite takes the sizes checked below.
        string png = Path.GetTempFileName(), jpeg = Path.GetTempFileName();
        File.WriteAllBytes(png, new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 1, 64, 0, 0, 0, 240, 8, 2, 0 });
        File.WriteAllBytes(jpeg, new byte[] { 0xFF, 0xD8, 0xFF, 0xC0, 0, 17, 8, 0, 120, 0, 160, 3, 0, 0, 0, 0, 0, 0, 0, 0 });
        Faire("importTexture.LoadJPGPNG0 " + png);
        Image fond = Comp<Image>("monImageFond");
        Assert.Equal((true, 320f, 240f), (fond.enabled, fond.sprite.rect.width, fond.sprite.rect.height));
        Assert.True(Comp<importTexture>("importTexture").isImagefondAffichee());
        Assert.True(Actif("panneauSliders") && Actif("texteEffacer") && !Actif("texteImporter"));
        // A second load replaces the first sprite.
        Faire("importTexture.LoadJPGPNG0 " + jpeg);
        Assert.Equal((160f, 120f), (fond.sprite.rect.width, fond.sprite.rect.height));

        // The height control puts cibleCamera at the given value and Camera3D at 80 minus it: 10
        // gives 70 and 10, and 0 gives 80 and 0.
        Faire("importTexture.changeHauteurCamera 10");
        Assert.Equal((70f, 10f), (Obj("Camera3D").transform.position.y, Obj("cibleCamera").transform.position.y));
        Faire("importTexture.changeHauteurCamera 20", "importTexture.changeHauteurCamera 0");
        Assert.Equal((80f, 0f), (Obj("Camera3D").transform.position.y, Obj("cibleCamera").transform.position.y));
        File.Delete(png);
        File.Delete(jpeg);
    }

    [Fact]
    public void CapteursSnap_ToutCoupes_OuActifsHorsSelection()
    {
        Inserer(4);
        Inserer(0);
        Cliquer(0);
        // With false, every module's snap sensor is off. With true, only the modules outside the
        // selection get theirs back, so the selected module 0 stays without one.
        Faire("Global.activerCapteursSnap false");
        Assert.True(Modules3D.All(m => !m.GetComponentInChildren<capteurSnap>(true).gameObject.activeSelf));
        Faire("Global.activerCapteursSnap true");
        Assert.Equal(new[] { false, true }, Modules3D.Select(m => m.GetComponentInChildren<capteurSnap>(true).gameObject.activeSelf));
        // The active sensor of module 1 points back to module 1 through ModuleParent.
        Assert.Equal(Modules3D[1], Modules3D[1].GetComponentInChildren<capteurSnap>().ModuleParent);
    }

    [Fact]
    public void Fenetre_PleinEcranOu960x600_Quitter_Recommencer()
    {
        // Each call switches between full screen at 1920 × 1080 and a 960 × 600 window.
        Faire("Global.swithGlobal");
        Assert.Equal((true, 1920, 1080), (Screen.fullScreen, Screen.width, Screen.height));
        Faire("Global.swithGlobal");
        Assert.Equal((false, 960, 600), (Screen.fullScreen, Screen.width, Screen.height));
        Faire("Global.QuitterAppli");
        Assert.True(Engine.quitte);

        NouveauProjet();
        Inserer(4);
        // Restarting returns to the welcome panel, removes the modules and clears the telephone
        // and postal code, while the catalogue keeps its 27 names.
        Faire("Global.restartGame");
        Assert.True(Actif("panneauAccueil") && Actif("CanvasAccueil"));
        Assert.Empty(Modules3D);
        Assert.Equal((0, "0", 27), (accueil.telephone, accueil.CodePostal, Modules.listeNoms.Count));
    }

    [Fact]
    public void MenuRond_SeDeplace_DoubleClicLeMasqueOuLAffiche_MenusDeroulants()
    {
        // Dragging moves the round menu's canvas to the cursor.
        Faire("mouse 200 150", "dragRond.OnDrag");
        Assert.Equal(new Vector3(200, 150, 0), Obj("canvasMenuRond").transform.position);
        Animation anim = Obj("MenuRond0").transform.parent.GetComponent<Animation>();
        // Clicks 30 frames apart make no double click, so no clip plays.
        Faire("dragRond.OnPointerEnter", "down", "up", "frames 30", "down", "up", "frames 30");
        Assert.Null(anim.clipJoue);
        // While the pointer is over the menu, a quick double click plays the hiding clip (scale
        // 0), and the next one plays the showing clip (scale 1).
        Faire("down", "up", "down", "up");
        Assert.Equal(("AnimationMasquer", Vector3.zero), (anim.clipJoue, anim.transform.localScale));
        Faire("down", "up", "down", "up");
        Assert.Equal(("AnimationAfficher", Vector3.one), (anim.clipJoue, anim.transform.localScale));
        // Once the pointer has left, a double click plays nothing new.
        Faire("dragRond.OnPointerExit", "down", "up", "down", "up");
        Assert.Equal("AnimationAfficher", anim.clipJoue);

        // Opening the drop-down menus plays the forward clip and lets them take clicks; closing
        // them plays the reverse clip and stops that.
        Faire("accueil.ouvrirAppli", "OpenCloseMenus.lancerAnim true");
        Assert.Equal(("AnimMenusDeroulants", true), (Comp<Animation>("deroulantsHeader").clipJoue, Comp<CanvasGroup>("deroulantsHeader").blocksRaycasts));
        Faire("OpenCloseMenus.lancerAnim false");
        Assert.Equal(("AnimMenusDeroulantsReverse", false), (Comp<Animation>("deroulantsHeader").clipJoue, Comp<CanvasGroup>("deroulantsHeader").blocksRaycasts));
    }

    [Fact]
    public void FPS_TempsDeLaFrameEtCadence()
    {
        // After 200 frames the counter shows a single label: 16.7 ms per frame, which is 60 fps.
        Faire("frames 200");
        Assert.Equal(new[] { "16.7 ms (60 fps)" }, Engine.labels);
    }
}
