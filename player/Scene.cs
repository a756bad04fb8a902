// The scene, built in code as the engine would load it: the objects that the scripts' fields, GameObject.Find and Resources.Load name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Read once by Construire into savePHP.url; Main may replace it from its first argument before
    /// that.
    /// </summary>
    public static string url = "http://127.0.0.1:5080/";

    // one object a script, in this order (selectionRectangle reads Global.bDetectionFrame before Global.Update clears it)
    static readonly Type[] scripts =
    {
        typeof(selectionRectangle), typeof(Global), typeof(accueil), typeof(savePHP), typeof(Modules), typeof(Sol), typeof(selecSol),
        typeof(importTexture), typeof(aides), typeof(grille), typeof(topCamera), typeof(dragObjetDemo3D), typeof(dragRond),
        typeof(doubleClickRondNewBehaviourScript), typeof(switchDifficulteNewBehaviourScript), typeof(mouvementContextuel),
        typeof(OpenCloseMenus), typeof(FPSDisplay),
    };

    // the object that carries a script, where it is not named after the script
    static readonly Dictionary<Type, string> porteurs = new Dictionary<Type, string>
    {
        [typeof(Sol)] = "sol", [typeof(selecSol)] = "sol", [typeof(topCamera)] = "Camera2D", [typeof(dragObjetDemo3D)] = "dragObjDemo3D",
        [typeof(doubleClickRondNewBehaviourScript)] = "dragRond", [typeof(mouvementContextuel)] = "menuContextuel",
        [typeof(OpenCloseMenus)] = "deroulantsHeader",
    };

    // one object where two scripts name the same thing differently
    static readonly Dictionary<string, string> alias = new Dictionary<string, string>
    {
        ["accueil.imputRappelTelInternational"] = "InputRappelTelephoneInternational", ["accueil.imputRappelTel"] = "InputRappelTel",
        ["accueil.imputRappelCP"] = "InputRappelCP", ["accueil.inputVille"] = "InputVille",
        ["Global.inputCP"] = "InputFieldCPHeader", ["Global.inputVille"] = "InputFieldVilleHeader",
        ["conteneurObjets"] = "conteneurObjets3D", ["conteneurModules3D"] = "conteneurObjets3D", ["Sol.grille"] = "planGrille",
        ["toggleRemplacer"] = "toggleRemplacerModule", ["toggleFleches"] = "toggleFleche", ["toggleGabarits"] = "toggleGabarit",
        ["conteneurAlerte"] = "PanneauAlertes", ["canvaAlertes"] = "PanneauAlertes", ["cameraMain"] = "Camera3D",
        ["btnFermer"] = "btnFermerMenu", ["conteneurDemo3D"] = "Demo3D", ["animMasquer"] = "boutonsMenuRond",
    };

    /// <summary>
    /// Deactivated at the end of Construire, after the wiring, so fields found by name still point
    /// at them; Obj creates any that no earlier step made.
    /// </summary>
    static readonly string[] cachesAuDebut =
    {
        "panneauInfos", "panneauSMS", "panneauOuvrir", "panneauRappel", "menuContextuel", "Demo3D", "dragObjDemo3D", "Camera3D",
        "AlerteSave", "AlerteSaveEtQuit", "panneauAlerte", "panelMailERROR", "panelMailOK", "paneauMercidePatienter", "panneauWait",
        "panneauSliders", "texteEffacer", "CanvasBackground", "pictoRotation", "pictoTranslation", "btnFermerMenu", "conteneurMotion",
        "outlineSol", "conteneurDimensions", "boutonsHeader", "deroulantsHeader", "Prefabs",
    };

    /// <summary>
    /// One object per name: a later Obj or Comp with a known name returns the existing object and
    /// ignores the parent it is given.
    /// </summary>
    static Dictionary<string, GameObject> objets;
    /// <summary>
    /// Charger's cache, keyed by full path, so each resource is built once.
    /// </summary>
    static Dictionary<string, UnityEngine.Object> ressources;

    /// <summary>
    /// A missing parent is created too, recursively, and becomes a root object when no parent is
    /// named for it; e.g. Obj("socleDemo3D", "vueDemo3D") reuses vueDemo3D, which sits under
    /// Demo3D.
    /// </summary>
    static GameObject Obj(string nom, string parent = null)
    {
        if (!objets.TryGetValue(nom, out GameObject g))
        {
            objets[nom] = g = new GameObject(nom);
            if (parent != null) g.transform.SetParent(Obj(parent).transform);
        }
        return g;
    }

    /// <summary>
    /// An existing component of that type is reused, so repeated calls share it.
    /// </summary>
    static Component Comp(string nom, Type type, string parent = null)
    {
        GameObject g = Obj(nom, parent);
        return g.GetComponent(type) ?? g.AddComponent(type);
    }

    static T Comp<T>(string nom, string parent = null) where T : Component => (T)Comp(nom, typeof(T), parent);

    public static void Construire()
    {
        // Fresh tables on each build: Engine.Recharger destroys every object and then calls this
        // method again through Engine.scene, so no name may map to a destroyed object.
        objets = new Dictionary<string, GameObject>();
        ressources = new Dictionary<string, UnityEngine.Object>();
        Engine.scene = Construire;
        // Resources.Load in the scripts is answered by Charger.
        Engine.ressources = Charger;

        // the cameras: the 2D plan seen from above, the 3D view
        Camera camera2D = Comp<Camera>("Camera2D");
        // Looks straight down from 100 above the origin; orthographicSize 60 is half the view
        // height, so 120 units show from top to bottom.
        camera2D.orthographic = true;
        camera2D.orthographicSize = 60;
        camera2D.transform.position = new Vector3(0, 100, 0);
        camera2D.transform.rotation = Quaternion.Euler(90, 0, 0);
        Camera camera3D = Comp<Camera>("Camera3D");
        camera3D.fieldOfView = 45;
        // The 3D view starts disabled and, through cachesAuDebut, inactive.
        camera3D.enabled = false;
        camera3D.transform.position = new Vector3(0, 80, -120);
        camera3D.transform.rotation = Quaternion.Euler(30, 0, 0);

        // the structures that the scripts walk
        foreach (string panneau in new[] { "panneauAccueil", "panneauInfos", "panneauSMS", "panneauOuvrir", "panneauRappel" }) Obj(panneau, "CanvasAccueil");
        Comp<MeshRenderer>("sol").transform.localScale = new Vector3(10, 1, 10);
        Comp<BoxCollider>("sol");
        Obj("panelSelection", "conteneurMotion");
        // liste i holds grilleListe i, which holds groupeListe i; switchDifficulte's
        // majListeOuverte shows one liste by its index among panelSelection's children.
        for (int i = 0; i < 4; i++)
        {
            Obj("liste" + i, "panelSelection");
            Comp<GridLayoutGroup>("grilleListe" + i, "liste" + i);
            Comp<ToggleGroup>("groupeListe" + i, "grilleListe" + i);
        }
        // Demo3D's child 0 and its two children: the second is the module the preview shows
        Obj("vueDemo3D", "Demo3D");
        Obj("socleDemo3D", "vueDemo3D");
        Obj("objetDemo3D", "vueDemo3D");
        Obj("ficheInfoProduit", "conteneurInfoProduit");
        Comp<Text>("refInfoProduit", "ficheInfoProduit");
        Comp<Text>("descriptionInfoProduit", "ficheInfoProduit");
        Obj("cadrePictoInfoProduit", "ficheInfoProduit");
        Comp<Image>("pictoInfoProduit", "cadrePictoInfoProduit");
        Obj("titreInfoProduit", "conteneurInfoProduit");
        Comp<Text>("nomInfoProduit", "titreInfoProduit");
        Comp<Animation>("deroulantsHeader");
        Comp<CanvasGroup>("deroulantsHeader");
        Obj("dragRond", "canvasMenuRond");
        // the holder of the round menu's four buttons, which a double click hides or shows: its clips are missing art, each keeps its end state
        Animation menuRond = Comp<Animation>("boutonsMenuRond", "canvasMenuRond");
        menuRond.AddClip(new AnimationClip { echelleFinale = Vector3.zero }, "AnimationMasquer");
        menuRond.AddClip(new AnimationClip { echelleFinale = Vector3.one }, "AnimationAfficher");
        // the pictos follow their parent, the contextual menu's controls stand in it
        foreach (string nom in new[] { "pictoTranslation", "pictoRotation" }) Obj(nom, "parentPictos");
        foreach (string nom in new[] { "textRefContextuel", "btnInfoProduit", "toggleCarrenage", "toggleGabarit", "toggleFleche" }) Obj(nom, "menuContextuel");
        Obj("Prefabs");
        // The template of a list button: Toggle, difficulte and Image, plus a child traitSelec
        // with imageTraitSelec and an Image; Prefabs is hidden at start.
        GameObject bouton = Obj("prefabBouton", "Prefabs");
        bouton.AddComponent<Toggle>();
        bouton.AddComponent<difficulte>();
        bouton.AddComponent<Image>();
        Comp<imageTraitSelec>("traitSelec", "prefabBouton").gameObject.AddComponent<Image>();
        foreach (string nom in new[] { "CartoucheVilleCP", "CartoucheCodeProjet", "TextCode", "CartoucheLongueurPF", "CartoucheLargeurPF" }) Comp<Text>(nom);
        foreach (string nom in new[] { "InputFieldCPHeader", "InputFieldVilleHeader", "InputRappelTelephoneInternational", "InputRappelTel", "InputRappelCP", "InputVille" }) Comp<InputField>(nom);

        var instances = new Dictionary<Type, MonoBehaviour>();
        // Each script goes on its porteurs object, or else on one named after its type: Sol and
        // selecSol share 'sol', and Global sits on 'Global'.
        foreach (Type type in scripts) instances[type] = (MonoBehaviour)Comp(porteurs.TryGetValue(type, out string p) ? p : type.Name, type);

        // the four round menus, each knowing the three others
        var menus = new MenuRond[4];
        for (int i = 0; i < 4; i++)
        {
            menus[i] = Comp<MenuRond>("MenuRond" + i, "boutonsMenuRond");
            menus[i].indiceMenu = i;
            menus[i].imgBoutonOn = Comp<Image>("imgBoutonOn" + i, "MenuRond" + i);
            menus[i].imgBoutonOn.gameObject.AddComponent<CanvasRenderer>();
            menus[i].gameObject.AddComponent<Toggle>().onValueChanged.AddListener(menus[i].changeEtatDirect);
        }
        for (int i = 0; i < 4; i++)
        {
            menus[i].ceBtn = menus[i];
            // Neighbours wrap around: menu 1 gets menus 2, 3 and 0, and menu 3 gets 0, 1 and 2.
            menus[i].autreBtn1 = menus[(i + 1) % 4];
            menus[i].autreBtn2 = menus[(i + 2) % 4];
            menus[i].autreBtn3 = menus[(i + 3) % 4];
        }

        // each public field: the single instance of the script it names, else the object of its name
        foreach (MonoBehaviour script in instances.Values.Concat(menus))
            foreach (FieldInfo champ in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                // Only Unity object fields that are still null are filled, so the menu references
                // set above stay; the field Objet3D and inherited fields are left alone.
                if (!typeof(UnityEngine.Object).IsAssignableFrom(champ.FieldType) || champ.GetValue(script) != null || champ.Name == "Objet3D") continue;
                // Script.field is looked up first, then the field name alone, then the name
                // itself: Global.inputCP becomes InputFieldCPHeader, and any conteneurObjets
                // becomes conteneurObjets3D.
                string nom = alias.GetValueOrDefault(script.GetType().Name + "." + champ.Name) ?? alias.GetValueOrDefault(champ.Name) ?? champ.Name;
                // A field typed as one of the scripts gets that script's single instance;
                // GameObject and Transform fields get the named object, and a Sprite field gets a
                // new sprite of that name; any other type gets the named object's component, added
                // if absent, e.g. a Toggle field toggleFleches gets the Toggle of toggleFleche.
                object valeur = instances.TryGetValue(champ.FieldType, out MonoBehaviour instance) ? instance
                    : champ.FieldType == typeof(GameObject) ? Obj(nom)
                    : champ.FieldType == typeof(Sprite) ? new Sprite { name = nom }
                    : champ.FieldType == typeof(Transform) ? Obj(nom).transform : Comp(nom, champ.FieldType);
                champ.SetValue(script, valeur);
            }

        var global = (Global)instances[typeof(Global)];
        var sol = (Sol)instances[typeof(Sol)];
        ((savePHP)instances[typeof(savePHP)]).url = url;

        // the listeners that the scripts fire by setting isOn or calling Invoke
        global.toggleCarrenage.onValueChanged.AddListener(global.majCarrenage);
        global.toggleGabarit.onValueChanged.AddListener(global.majGabarit);
        global.toggleFleche.onValueChanged.AddListener(global.majFleche);
        global.toggleRemplacerModule.onValueChanged.AddListener(global.activerBRemplacer);
        Comp<Toggle>("toggleTerrainLibre").onValueChanged.AddListener(sol.switchBTerrainLibre);
        // Menus are switched off through their Toggle, so its listener changeEtatDirect runs for
        // each one, before the 3D menu closes and the button hides.
        global.btnFermerMenu.onClick.AddListener(() =>
        {
            foreach (MenuRond menu in menus.Where(m => m.Etat)) menu.GetComponent<Toggle>().isOn = false;
            ((Modules)instances[typeof(Modules)]).fermerMenu3D();
            global.btnFermerMenu.gameObject.SetActive(false);
        });

        // the start state
        foreach (string nom in cachesAuDebut) Obj(nom).SetActive(false);
        // Not interactable at start, so a click command on it only prints that.
        Comp<Button>("boutonValiderInfos").interactable = false;
        Comp<Image>("monImageFond").enabled = false;
        CanvasGroup alertes = Comp<CanvasGroup>("PanneauAlertes");
        alertes.alpha = 0;
        alertes.interactable = alertes.blocksRaycasts = false;
    }

    // Resources.Load: a blank placeholder for each module of the catalogue and its picto (the art is missing)
    static UnityEngine.Object Charger(string chemin)
    {
        // The reference is the last path segment, '3D/Pictos/ABC' giving 'ABC'; a reference absent
        // from Modules.listeRefs gives null and is not cached.
        string reference = chemin.Substring(chemin.LastIndexOf('/') + 1);
        if (!Modules.listeRefs.Contains(reference)) return null;
        if (!ressources.TryGetValue(chemin, out UnityEngine.Object ressource))
            ressources[chemin] = ressource = chemin.StartsWith("3D/Modules/") ? Module(reference) : chemin.StartsWith("3D/Pictos/") ? new Sprite { name = reference } : null;
        return ressource;
    }

    static GameObject Module(string reference)
    {
        // The template sits under Prefabs, which cachesAuDebut deactivates, so its own scripts run
        // in no frame.
        GameObject module = Obj(reference, "Prefabs");
        module.AddComponent<BoxCollider>().size = new Vector3(20, 30, 10);
        objet script = module.AddComponent<objet>();
        // Parts are plain new objects kept out of the name table, so every module gets its own
        // 'gabarit' and the other parts without clashing in Obj.
        GameObject Partie(string nom)
        {
            GameObject partie = new GameObject(nom);
            partie.transform.SetParent(module.transform);
            return partie;
        }
        script.carrenage = Partie("carrenage");
        // Carrenage and the selection frame start hidden; the other parts stay active until
        // objet's updateInfos and majAffichageZones set them from the flags.
        script.carrenage.SetActive(false);
        script.gabarit = Partie("gabarit");
        script.fleche = Partie("fleche");
        script.zoneElan = Partie("zoneElan");
        // Not one of objet's fields: majAffichageZones finds it as the child that carries
        // zoneSecu.
        GameObject zone = Partie("zoneSecu");
        zone.AddComponent<zoneSecu>();
        zone.AddComponent<MeshRenderer>();
        zone.transform.localScale = new Vector3(40, 40, 40);
        script.zoneRecep = Partie("zoneRecep");
        script.cadreSelection = Partie("cadreSelection");
        script.cadreSelection.SetActive(false);
        // This reference lies inside the module's own hierarchy, so the copy made by Instantiate
        // points its sensor at the copy's objet, not at the template's.
        Partie("capteurSnap").AddComponent<capteurSnap>().ModuleParent = script;
        Partie("modele").AddComponent<bDemo3D>();
        module.transform.rotation = Quaternion.Euler(-90, 0, 0);
        return module;
    }
}
