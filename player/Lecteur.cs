// The player: runs the scene's frames and turns the typed commands, one a line, into the clicks, typing and mouse moves of the scene.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Lecteur
{
    /// <summary>
    /// Object pressed by the last down, or null: it gets OnMouseDrag each frame the left button
    /// stays held, and OnMouseUp on up.
    /// </summary>
    static GameObject cible;

    public static void Main(string[] args)
    {
        // Invariant culture, so the numbers and vectors that show prints, and any number a script
        // parses, use a dot whatever the locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        if (args.Length > 0) Scene.url = args[0];
        Scene.Construire();
        // One frame first, so every active script has run Start before the first command.
        Frame();
        string ligne;
        while (!Engine.quitte && (ligne = Console.ReadLine()) != null) Executer(ligne);
        // the application stops once the requests in flight have ended
        while (WWW.EnVol) Frame();
        // A last frame lets coroutines waiting on the final request resume, since a finished WWW
        // is only noticed during a frame.
        Frame();
    }

    // one frame; the module held by the mouse gets OnMouseDrag
    static void Frame()
    {
        // Skipped in the frame of the press, where GetMouseButtonDown is still true and down has
        // already sent OnMouseDown.
        if (cible != null && Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0)) cible.SendMessage("OnMouseDrag");
        Engine.Frame();
        Thread.Sleep(1);
    }

    // NAME, or NAME/i for its child i
    public static GameObject Trouver(string nom)
    {
        string[] parties = nom.Split('/');
        // An active object of that name comes first, as false sorts before true; e.g. 'liste2/0'
        // takes liste2, then its child 0, grilleListe2.
        GameObject g = Engine.objets.Where(o => o.name == parties[0]).OrderBy(o => !o.activeInHierarchy).FirstOrDefault();
        // A segment that is not a valid child index makes the result null, and it stays null for
        // the later segments.
        foreach (string i in parties.Skip(1))
            g = g != null && int.TryParse(i, out int k) && k >= 0 && k < g.transform.childCount ? g.transform.GetChild(k).gameObject : null;
        if (g == null) Console.WriteLine("no object " + nom);
        return g;
    }

    // the numbers a command takes; a line without them says so and does nothing
    static float[] Nombres(string commande, string[] args, int n)
    {
        // Extra words are ignored; a missing or unreadable word becomes NaN and fails the check,
        // e.g. 'mouse 10 abc' gives [10, NaN].
        float[] nombres = args.Take(n).Select(a => float.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out float x) ? x : float.NaN).ToArray();
        if (nombres.Length == n && !nombres.Any(float.IsNaN)) return nombres;
        Console.WriteLine($"{commande} takes {n} number(s)");
        return null;
    }

    public static void Executer(string ligne)
    {
        // mots[0] is the command; reste keeps its inner spaces for type's text and for names; args
        // is reste cut into words.
        string[] mots = ligne.Trim().Split(' ', 2);
        string reste = mots.Length > 1 ? mots[1].Trim() : "";
        string[] args = reste.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Checked here because type reads args[0], which an empty argument would not have.
        if (args.Length == 0 && (mots[0] == "click" || mots[0] == "type" || mots[0] == "show")) { Console.WriteLine(mots[0] + " takes a NAME"); return; }
        switch (mots[0])
        {
            case "": return;
            case "click": Cliquer(Trouver(reste)); break;
            case "type":
                GameObject champ = Trouver(args[0]);
                // 'type InputVille Saint Malo' writes 'Saint Malo', everything after the name.
                string texte = reste.Substring(args[0].Length).Trim();
                if (champ?.GetComponent<InputField>() is InputField input) input.text = texte;
                else if (champ?.GetComponent<Text>() is Text t) t.text = texte;
                break;
            case "mouse": if (Nombres("mouse", args, 2) is float[] xy) Input.mousePosition = new Vector3(xy[0], xy[1], 0); break;
            case "down":
                cible = args.Length > 0 ? Trouver(args[0]) : null;
                // An unknown name ends the command here, with no press and no frame; down without
                // a name presses with no target.
                if (args.Length > 0 && cible == null) return;
                // The target counts as UI when it has a Selectable or a Graphic; this and the
                // button are set before OnMouseDown, so its handler sees both.
                EventSystem.current.pointerOverUI = cible?.GetComponent<Selectable>() != null || cible?.GetComponent<Graphic>() != null;
                Input.SetMouseButton(0, true);
                cible?.SendMessage("OnMouseDown");
                break;
            case "up":
                Input.SetMouseButton(0, false);
                cible?.SendMessage("OnMouseUp");
                cible = null;
                EventSystem.current.pointerOverUI = false;
                break;
            case "rdown": Input.SetMouseButton(1, true); break;
            case "rup": Input.SetMouseButton(1, false); break;
            case "wheel": if (Nombres("wheel", args, 1) is float[] roue) Input.mouseScrollDelta = new Vector2(0, roue[0]); break;
            // Runs n-1 frames because every command ends with one: 'frames 5' gives 4 plus 1, a
            // value of 1 or less gives only the closing frame, and 2.5 gives 2 plus 1.
            case "frames": if (Nombres("frames", args, 1) is float[] n) for (int i = 1; i < n[0]; i++) Frame(); break;
            case "wait":
                DateTime fin = DateTime.Now.AddSeconds(10);
                // At least one frame, then more while a coroutine waits on a request or a
                // WaitForSeconds, for up to 10 s of real time; a WaitForSeconds(1) needs 60
                // frames.
                do Frame(); while (Engine.Occupe && DateTime.Now < fin);
                break;
            case "show": Montrer(Trouver(reste)); break;
            case "quit": Engine.quitte = true; return;
            default: Appeler(mots[0], reste, args); break;
        }
        // Each command that reaches here gets one frame, so Update sees its effect before the next
        // line.
        Frame();
    }

    static void Cliquer(GameObject g)
    {
        // A Selectable that is not interactable only prints; otherwise a Button invokes onClick,
        // or else a Toggle flips isOn; anything else, or null, does nothing.
        if (g?.GetComponent<Selectable>() is Selectable s && !s.interactable) Console.WriteLine(g.name + " is not interactable");
        else if (g?.GetComponent<Button>() is Button b) b.onClick.Invoke();
        else if (g?.GetComponent<Toggle>() is Toggle t) t.isOn = !t.isOn;
    }

    // Type.method [args], or NAME.method [args] for the script of that object, as its button, field or toggle would call it
    static void Appeler(string commande, string reste, string[] args)
    {
        int point = commande.IndexOf('.');
        if (point < 0) { Console.WriteLine("unknown command " + commande); return; }
        string nom = commande.Substring(0, point), methode = commande.Substring(point + 1);
        // The part before the first dot is tried as a type of the scripts' assembly, then as an
        // object name, which Trouver reports when it is missing.
        Type type = typeof(Global).Assembly.GetType(nom);
        GameObject porteur = type == null ? Trouver(nom) : null;
        if (type == null && porteur == null) return;
        // A type gives its script on the first object carrying it, active ones first; an object
        // gives its first script with a public method of that name.
        MonoBehaviour script = type != null
            ? Engine.objets.Select(g => (MonoBehaviour)g.GetComponent(type)).Where(c => c != null).OrderBy(c => !c.gameObject.activeInHierarchy).FirstOrDefault()
            : porteur.GetComponents<MonoBehaviour>().FirstOrDefault(c => c.GetType().GetMethod(methode) != null);
        MethodInfo m = script?.GetType().GetMethods().FirstOrDefault(x => x.Name == methode);
        if (m == null) { Console.WriteLine("no method " + commande); return; }
        ParameterInfo[] parametres = m.GetParameters();
        // One parameter takes the whole rest, spaces included; otherwise word i feeds parameter i
        // and extra words are ignored, e.g. m(int, int) with '3 4 5' gets 3 and 4.
        string[] valeurs = parametres.Length == 1 ? new[] { reste } : args;
        object[] arguments;
        // Too few words, unreadable text, overflow or a type Convert cannot reach all print the
        // signature instead.
        try { arguments = parametres.Select((p, i) => Convert.ChangeType(valeurs[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray(); }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is OverflowException || e is InvalidCastException)
        {
            Console.WriteLine($"{commande} takes {string.Join(", ", parametres.Select(p => p.ParameterType.Name + " " + p.Name))}");
            return;
        }
        try { m.Invoke(script, arguments); }
        catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
    }

    static void Montrer(GameObject g)
    {
        if (g == null) return;
        Transform t = g.transform;
        Console.WriteLine($"{g.name}: active {g.activeSelf} (in hierarchy {g.activeInHierarchy}), position {t.position}, rotation {t.eulerAngles}, scale {t.localScale}");
        if (g.GetComponent<Text>() is Text texte) Console.WriteLine("  text: " + texte.text);
        if (g.GetComponent<InputField>() is InputField champ) Console.WriteLine("  text: " + champ.text);
        if (g.GetComponent<Toggle>() is Toggle toggle) Console.WriteLine("  isOn: " + toggle.isOn);
        if (g.GetComponent<Selectable>() is Selectable s) Console.WriteLine("  interactable: " + s.interactable);
        if (g.GetComponent<Image>() is Image image) Console.WriteLine($"  image: enabled {image.enabled}, sprite {image.sprite?.name} {image.sprite?.rect.width}x{image.sprite?.rect.height}");
        if (g.GetComponent<CanvasGroup>() is CanvasGroup groupe) Console.WriteLine("  alpha: " + groupe.alpha);
        if (g.GetComponent<Camera>() is Camera camera) Console.WriteLine($"  camera: enabled {camera.enabled}, size {camera.orthographicSize}, field of view {camera.fieldOfView}");
        if (g.GetComponent<Animation>() is Animation animation) Console.WriteLine("  animation played: " + animation.clipJoue);
        // FPSDisplay has no text of its own: its OnGUI labels, collected anew each frame, are
        // printed from the last frame.
        if (g.GetComponent<FPSDisplay>() != null) Console.WriteLine("  label: " + string.Join(" | ", Engine.labels));
        // Children are listed by the index that Trouver's NAME/i takes.
        for (int i = 0; i < t.childCount; i++) Console.WriteLine($"  child {i}: {t.GetChild(i).name}{(t.GetChild(i).gameObject.activeSelf ? "" : " (hidden)")}");
    }
}
