// Stand-in of the Unity engine: objects, components, the hierarchy and the cameras. It draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool detruit;
        string nom;
        public virtual string name { get => nom; set => nom = value; }

        // a destroyed object compares equal to null
        public static bool operator ==(Object a, Object b)
        {
            bool aNul = a is null || a.detruit, bNul = b is null || b.detruit;
            return aNul || bNul ? aNul && bNul : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static GameObject Instantiate(GameObject original) => Engine.Copier(original);
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copie = Engine.Copier(original);
            copie.transform.position = position;
            copie.transform.rotation = rotation;
            return copie;
        }
        public static void Destroy(Object o) => Engine.aDetruire.Add(o);
        public static void DestroyImmediate(Object o) => Engine.Detruire(o);
        public static T FindObjectOfType<T>() where T : Object =>
            Engine.objets.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> composants = new List<Component>();
        internal bool actif = true;
        public Transform transform => (Transform)composants[0];

        public GameObject(string name)
        {
            this.name = name;
            AddComponent(typeof(Transform));
            Engine.objets.Add(this);
        }

        public bool activeSelf => actif;
        public bool activeInHierarchy => actif && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes in this stub, and no OnEnable or OnDisable is called; Unity calls
        /// those on the object's behaviours when it becomes active or inactive.
        /// </summary>
        public void SetActive(bool value) => actif = value;

        public static GameObject Find(string name) => Engine.objets.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public Component GetComponent(Type type) => composants.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => composants.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => composants.OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => transform.GetComponentsInChildren<T>(includeInactive);
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            composants.Add(c);
            if (c is MonoBehaviour b) Engine.comportements.Add(b);
            return c;
        }

        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour b in composants.OfType<MonoBehaviour>().ToList())
                Engine.Appeler(b, methodName);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var liste = new List<T>();
            Parcourir(transform, includeInactive, liste);
            return liste.ToArray();
        }
        static void Parcourir<T>(Transform t, bool inactifs, List<T> liste)
        {
            if (!inactifs && !t.gameObject.actif) return;
            liste.AddRange(t.gameObject.composants.OfType<T>());
            foreach (Transform enfant in t.enfants) Parcourir(enfant, inactifs, liste);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool demarre;

        public void StartCoroutine(IEnumerator routine) => Engine.Demarrer(this, routine);
        public void StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null));
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        [NonSerialized] internal Transform parent_;
        [NonSerialized] internal readonly List<Transform> enfants = new List<Transform>();

        public Transform parent => parent_;
        public int childCount => enfants.Count;
        public Transform GetChild(int index) => enfants[index];

        // keeps the world position, rotation and scale
        public void SetParent(Transform p)
        {
            Vector3 pos = position, echelle = lossyScale;
            Quaternion rot = rotation;
            parent_?.enfants.Remove(this);
            parent_ = p;
            p?.enfants.Add(this);
            position = pos;
            rotation = rot;
            Vector3 e = p == null ? Vector3.one : p.lossyScale;
            localScale = new Vector3(Diviser(echelle.x, e.x, localScale.x), Diviser(echelle.y, e.y, localScale.y), Diviser(echelle.z, e.z, localScale.z));
        }
        static float Diviser(float a, float b, float sinon) => b == 0 ? sinon : a / b;

        Vector3 Point(Vector3 p) => localPosition + localRotation * Vector3.Scale(localScale, p);
        Vector3 PointMonde(Vector3 p) => parent_ == null ? Point(p) : parent_.PointMonde(Point(p));
        Vector3 PointLocal(Vector3 monde)
        {
            Vector3 p = Quaternion.Inverse(localRotation) * ((parent_ == null ? monde : parent_.PointLocal(monde)) - localPosition);
            return new Vector3(Diviser(p.x, localScale.x, 0), Diviser(p.y, localScale.y, 0), Diviser(p.z, localScale.z, 0));
        }

        public Vector3 position
        {
            get => parent_ == null ? localPosition : parent_.PointMonde(localPosition);
            set => localPosition = parent_ == null ? value : parent_.PointLocal(value);
        }
        public Quaternion rotation
        {
            get => parent_ == null ? localRotation : parent_.rotation * localRotation;
            set => localRotation = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parent_ == null ? localScale : Vector3.Scale(parent_.lossyScale, localScale);

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            Quaternion r = Quaternion.Euler(xAngle, yAngle, zAngle);
            if (relativeTo == Space.Self) localRotation = localRotation * r;
            else rotation = r * rotation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60, orthographicSize = 5;
        public bool orthographic;

        /// <summary>
        /// Tags are ignored, so this returns the first enabled camera on any active object in
        /// creation order; Unity returns the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.objets.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        // pixels per world unit at the depth z
        float Echelle(float z) => Screen.height / 2f / (orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2));

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float k = Echelle(c.z);
            return new Vector3(Screen.width / 2f + c.x * k, Screen.height / 2f + c.y * k, c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            float k = Echelle(s.z);
            return transform.position + transform.rotation * new Vector3((s.x - Screen.width / 2f) / k, (s.y - Screen.height / 2f) / k, s.z);
        }
    }

    public class Material
    {
        public Vector2 mainTextureScale = new Vector2(1, 1);
        readonly Dictionary<string, Color> couleurs = new Dictionary<string, Color>();
        public void SetColor(string name, Color value) => couleurs[name] = value;
    }

    public class MeshRenderer : Behaviour
    {
        [NonSerialized] public Material material = new Material();
        /// <summary>
        /// The mesh is treated as a unit cube, so the box is the absolute lossyScale centred on the
        /// position, and rotation is ignored; Unity gives the world-space bounds of the real mesh
        /// after rotation.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Vector3 e = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(e.x), Math.Abs(e.y), Math.Abs(e.z)));
            }
        }
    }

    public class BoxCollider : Component
    {
        public Vector3 size = Vector3.one;
    }

    // a clip keeps only the scale it leaves its object at (the clips' art is missing)
    public class AnimationClip : Object
    {
        public Vector3 echelleFinale;
    }

    public class Animation : Behaviour
    {
        public string clipJoue;
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        public void AddClip(AnimationClip clip, string newName) => clips[newName] = clip;

        /// <summary>
        /// The clip's final scale is applied at once and nothing plays over later frames; Unity
        /// animates the clip over time.
        /// </summary>
        public void Play(string animation)
        {
            clipJoue = animation;
            if (clips.TryGetValue(animation, out AnimationClip clip)) transform.localScale = clip.echelleFinale;
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }

    public class CanvasRenderer : Component
    {
        public float alpha = 1;
        public void SetAlpha(float value) => alpha = value;
    }

    public class Canvas : Behaviour
    {
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        /// <summary>
        /// Pivot and pixelsPerUnit are dropped and the sprite takes the texture's name; Unity keeps
        /// both values on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, rect = rect, name = texture.name };
    }
}
