// What every test starts from: the server stand-in in-process on a free loopback port, and a fresh scene built by the player's code.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Essai
{
    static string url;
    /// <summary>
    /// It is pre-incremented, so the first project gets 600000001 and each later one a number the
    /// server has not seen.
    /// </summary>
    static int numero = 600000000;

    /// <summary>
    /// Expected texts such as "12.5 m" use a decimal point, so culture is fixed first.
    /// </summary>
    protected Essai()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The server starts once for the whole run. Port 0 lets the system choose a free port, and
        // the static url is shared by every test, which is why parallel runs are disabled.
        if (url == null)
        {
            WebApplication serveur = Serveur.Creer(new[] { "--urls", "http://127.0.0.1:0" });
            serveur.Start();
            url = serveur.Urls.First() + "/";
        }
        Scene.url = url;
        // QuitterAppli sets this flag, and it must not carry over to the next test.
        Engine.quitte = false;
        // restartGame resets the statics and builds the scene again
        if (UnityEngine.Object.FindObjectOfType<Global>() is Global global) global.restartGame();
        else Scene.Construire();
        // This runs one frame before the test begins.
        Faire("frames 1");
    }

    protected static void Faire(params string[] lignes)
    {
        foreach (string ligne in lignes) Lecteur.Executer(ligne);
    }

    // what the commands write to the console (the scripts' Debug.Log and the server's SMS and mails)
    protected static string Journal(params string[] lignes) => Journal(() => Faire(lignes));

    /// <summary>
    /// The console writer is restored even when the action throws.
    /// </summary>
    protected static string Journal(Action action)
    {
        TextWriter avant = Console.Out;
        var journal = new StringWriter();
        Console.SetOut(journal);
        try { action(); }
        finally { Console.SetOut(avant); }
        return journal.ToString();
    }

    protected static GameObject Obj(string nom) => Lecteur.Trouver(nom);
    protected static T Comp<T>(string nom) => Obj(nom).GetComponent<T>();
    /// <summary>
    /// Falls back to the InputField when the object has no Text.
    /// </summary>
    protected static string Texte(string nom) => Comp<Text>(nom)?.text ?? Comp<InputField>(nom).text;
    protected static bool Actif(string nom) => Obj(nom).activeSelf;
    protected static Global Global => UnityEngine.Object.FindObjectOfType<Global>();
    protected static objet[] Modules3D => Global.conteneurObjets3D.GetComponentsInChildren<objet>();

    // a new project through the welcome form, with a telephone the server has not seen
    protected static Projet NouveauProjet(string cp = "75001", string ville = "Paris", int telephone = 0)
    {
        telephone = telephone == 0 ? ++numero : telephone;
        Faire("accueil.nouveauProjet", "accueil.testerInternationalTel 33", "accueil.testerPhone " + telephone, "accueil.testerCP " + cp,
            "accueil.entrerVille " + ville, "savePHP.saveProject", "wait");
        // Server requests add to Projets on another thread, so it is read under its lock.
        lock (Serveur.Projets) return Serveur.Projets.Last();
    }

    protected static objet Inserer(int indice)
    {
        // The toggle name joins the module's level and index. For example, index 4 at level 1
        // gives ToggleChoix-1-4.
        Faire($"click ToggleChoix-{Modules.listeNiveaux[indice]}-{indice}", "click boutonDemo3DInserer");
        return Modules3D.Last();
    }

    /// <summary>
    /// Clicking a module toggles it in the selection.
    /// </summary>
    protected static void Cliquer(int module) => Faire("down conteneurObjets3D/" + module, "up");

    // the 2D plan: the camera above the origin, 5 pixels a unit, the centre of the screen at (480, 300)
    protected static string Souris(float x, float z) => $"mouse {480 + 5 * x} {300 + 5 * z}";
}
