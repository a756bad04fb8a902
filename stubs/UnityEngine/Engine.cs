// Stand-in of the Unity engine: the frame loop, the coroutines, the input, the screen, the application and the requests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    // what the engine does between the scene and the scripts: the player and the tests run the frames through it
    public static class Engine
    {
        public static readonly List<GameObject> objets = new List<GameObject>();
        internal static readonly List<MonoBehaviour> comportements = new List<MonoBehaviour>();
        internal static readonly List<Object> aDetruire = new List<Object>();
        static readonly List<Routine> routines = new List<Routine>();
        static int numeroFrame;

        public static Func<string, Object> ressources;
        public static readonly List<string> labels = new List<string>();
        public static Action scene;
        public static bool quitte;

        // a coroutine waits on a request or a WaitForSeconds, or has yet to resume after it
        public static bool Occupe => routines.Any(r => r.attente is WaitForSeconds || r.attente is WWW);

        public static void Frame()
        {
            // Every frame advances game time by exactly 1/60 s, unlike Unity, where deltaTime is
            // the measured length of the last frame; so WaitForSeconds(1) ends after 60 frames
            // whatever the clock says.
            Time.deltaTime = 1 / 60f;
            foreach (MonoBehaviour b in comportements.ToList())
                if (Actif(b) && !b.demarre)
                {
                    b.demarre = true;
                    Appeler(b, "Start");
                }
            Phase("Update");
            foreach (Routine r in routines.ToList())
                if (r.proprietaire == null || !r.proprietaire.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.Prete() && !r.Avancer()) routines.Remove(r);
            Phase("LateUpdate");
            labels.Clear();
            Phase("OnGUI");
            foreach (Object o in aDetruire.ToList()) Detruire(o);
            aDetruire.Clear();
            Time.time += Time.deltaTime;
            numeroFrame++;
            Input.FinFrame();
        }

        static bool Actif(MonoBehaviour b) => b != null && b.enabled && b.gameObject.activeInHierarchy;

        static void Phase(string message)
        {
            foreach (MonoBehaviour b in comportements.ToList())
                if (Actif(b) && b.demarre) Appeler(b, message);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methodes = new Dictionary<(Type, string), MethodInfo>();

        // an exception in a script is written to the console and the frame goes on
        internal static void Appeler(MonoBehaviour b, string nom)
        {
            Type type = b.GetType();
            if (!methodes.TryGetValue((type, nom), out MethodInfo m))
                methodes[(type, nom)] = m = type.GetMethod(nom, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try { m?.Invoke(b, null); }
            catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
        }

        internal static void Demarrer(MonoBehaviour proprietaire, IEnumerator e)
        {
            var r = new Routine { proprietaire = proprietaire };
            r.pile.Push(e);
            if (r.Avancer()) routines.Add(r);
        }

        class Routine
        {
            public MonoBehaviour proprietaire;
            public readonly Stack<IEnumerator> pile = new Stack<IEnumerator>();
            public object attente;
            float echeance;
            int frame;

            public bool Prete() => attente is WaitForSeconds ? Time.time >= echeance : attente is WWW w ? w.isDone : numeroFrame > frame;

            // runs up to the next yield; false once the coroutine has ended
            public bool Avancer()
            {
                try
                {
                    while (pile.Count > 0)
                    {
                        IEnumerator e = pile.Peek();
                        if (!e.MoveNext()) { pile.Pop(); continue; }
                        if (e.Current is IEnumerator sous) { pile.Push(sous); continue; }
                        attente = e.Current;
                        frame = numeroFrame;
                        if (attente is WaitForSeconds w) echeance = Time.time + w.secondes;
                        return true;
                    }
                }
                catch (Exception ex) { Console.WriteLine(ex); }
                return false;
            }
        }

        internal static void Detruire(Object o)
        {
            if (o is GameObject g)
            {
                foreach (Transform enfant in g.transform.enfants.ToList()) Detruire(enfant.gameObject);
                g.transform.parent_?.enfants.Remove(g.transform);
                objets.Remove(g);
                foreach (Component c in g.composants) Detruire(c);
            }
            else if (o is MonoBehaviour b) comportements.Remove(b);
            o.detruit = true;
        }

        // Application.LoadLevel(0): every object is destroyed and the registered scene is built again
        internal static void Recharger()
        {
            foreach (GameObject g in objets.ToList()) Detruire(g);
            routines.Clear();
            aDetruire.Clear();
            scene();
        }

        // Instantiate: the whole hierarchy, component by component and field by field
        internal static GameObject Copier(GameObject original)
        {
            var table = new Dictionary<Object, Object>();
            GameObject copie = Cloner(original.transform, null, table);
            foreach (var paire in table)
                if (paire.Key is Component c && !(c is Transform)) CopierChamps(c, (Component)paire.Value, table);
            copie.name = original.name + "(Clone)";
            return copie;
        }

        static GameObject Cloner(Transform t, Transform parent, Dictionary<Object, Object> table)
        {
            var g = new GameObject(t.gameObject.name) { actif = t.gameObject.actif };
            table[t.gameObject] = g;
            table[t] = g.transform;
            g.transform.localPosition = t.localPosition;
            g.transform.localRotation = t.localRotation;
            g.transform.localScale = t.localScale;
            g.transform.parent_ = parent;
            parent?.enfants.Add(g.transform);
            foreach (Component c in t.gameObject.composants.Skip(1)) table[c] = g.AddComponent(c.GetType());
            foreach (Transform enfant in t.enfants) Cloner(enfant, g.transform, table);
            return g;
        }

        // a reference inside the hierarchy points at its copy; the UI events are not shared ([NonSerialized])
        static void CopierChamps(Component de, Component vers, Dictionary<Object, Object> table)
        {
            // Private fields are copied too, unlike Unity's Instantiate, which copies only
            // serialized fields (public or marked SerializeField) and leaves the others at their
            // defaults.
            for (Type type = de.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)))
                    {
                        object valeur = f.GetValue(de);
                        f.SetValue(vers, valeur is Object o && table.TryGetValue(o, out Object copie) ? copie : valeur);
                    }
        }
    }

    public static class Time
    {
        public static float deltaTime, time;
    }

    public static class Input
    {
        static readonly bool[] enfonce = new bool[3], appuye = new bool[3], relache = new bool[3];
        /// <summary>
        /// Plain fields set by the player, unlike Unity, where mousePosition and mouseScrollDelta
        /// are read-only and come from the device.
        /// </summary>
        public static Vector3 mousePosition;
        public static Vector2 mouseScrollDelta;

        public static bool GetMouseButton(int button) => enfonce[button];
        public static bool GetMouseButtonDown(int button) => appuye[button];
        public static bool GetMouseButtonUp(int button) => relache[button];

        // the player presses or releases a button for the next frame
        public static void SetMouseButton(int button, bool pressed)
        {
            enfonce[button] = pressed;
            (pressed ? appuye : relache)[button] = true;
        }

        internal static void FinFrame()
        {
            Array.Clear(appuye);
            Array.Clear(relache);
            mouseScrollDelta = Vector2.zero;
        }
    }

    public static class Screen
    {
        public static int width = 960, height = 600;
        public static bool fullScreen;
        /// <summary>
        /// Fixed sizes here, unlike Unity, where Screen.width, height and currentResolution come
        /// from the window and the display.
        /// </summary>
        public static Resolution currentResolution = new Resolution { width = 1920, height = 1080 };

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer here, unlike Unity, which reports the platform it runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Only raises a flag that ends the player's command loop, unlike Unity, which closes the
        /// application.
        /// </summary>
        public static void Quit() => Engine.quitte = true;
        /// <summary>
        /// The index is ignored and the scene registered by Scene.Construire is rebuilt, unlike
        /// Unity, which loads the level of that index.
        /// </summary>
        public static void LoadLevel(int index) => Engine.Recharger();
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.ressources?.Invoke(path);
        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class GUI
    {
        /// <summary>
        /// Only stores the text in Engine.labels and draws nothing, unlike Unity, which draws the
        /// label.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) => Engine.labels.Add(text);
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class WaitForSeconds
    {
        internal readonly float secondes;
        public WaitForSeconds(float seconds) { secondes = seconds; }
    }

    public class WWWForm
    {
        readonly List<string> champs = new List<string>();
        public void AddField(string fieldName, string value) => champs.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", champs));
        /// <summary>
        /// Always empty here, unlike Unity, whose WWWForm.headers carries the form's Content-Type.
        /// </summary>
        public Dictionary<string, string> headers => new Dictionary<string, string>();
    }

    // a real HTTP request (POST with data, else GET), or the reading of a file:// url
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        internal static readonly List<Task> enVol = new List<Task>();
        readonly Task tache;
        string texte = "";
        public string error;
        public Texture2D texture;

        public WWW(string url, byte[] postData = null, Dictionary<string, string> headers = null)
        {
            if (url.StartsWith("file://")) texture = Image(File.ReadAllBytes(url.Substring(7)));
            else lock (enVol) enVol.Add(tache = Envoyer(url, postData, headers));
        }

        public static bool EnVol
        {
            get
            {
                lock (enVol)
                {
                    enVol.RemoveAll(t => t.IsCompleted);
                    return enVol.Count > 0;
                }
            }
        }
        public bool isDone => tache == null || tache.IsCompleted;
        public string text { get { tache?.Wait(); return texte; } }

        async Task Envoyer(string url, byte[] data, Dictionary<string, string> headers)
        {
            try
            {
                var requete = new HttpRequestMessage(data == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (data != null) requete.Content = new ByteArrayContent(data);
                foreach (var h in headers ?? new Dictionary<string, string>())
                    if (!requete.Headers.TryAddWithoutValidation(h.Key, h.Value)) requete.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                HttpResponseMessage reponse = await client.SendAsync(requete);
                texte = await reponse.Content.ReadAsStringAsync();
                if (!reponse.IsSuccessStatusCode) error = (int)reponse.StatusCode + " " + reponse.ReasonPhrase;
            }
            catch (Exception e) { error = e.Message; }
        }

        // width and height from the PNG or JPEG header
        static Texture2D Image(byte[] o)
        {
            if (o.Length > 24 && o[0] == 0x89 && o[1] == 'P')
                return new Texture2D(o[16] << 24 | o[17] << 16 | o[18] << 8 | o[19], o[20] << 24 | o[21] << 16 | o[22] << 8 | o[23]);
            for (int i = 2; o.Length > 1 && o[0] == 0xFF && o[1] == 0xD8 && i + 8 < o.Length; i += 2 + (o[i + 2] << 8 | o[i + 3]))
                if (o[i] == 0xFF && o[i + 1] >= 0xC0 && o[i + 1] <= 0xC3)
                    return new Texture2D(o[i + 7] << 8 | o[i + 8], o[i + 5] << 8 | o[i + 6]);
            return null;
        }
    }
}
