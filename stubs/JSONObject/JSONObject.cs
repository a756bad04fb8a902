// Stand-in of the JSONObject library (asset store): builds a tree of objects and arrays and prints it as compact standard JSON.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class JSONObject
{
    public enum Type { OBJECT, ARRAY }

    public Type type;
    readonly List<string> cles = new List<string>();
    readonly List<object> valeurs = new List<object>();

    public JSONObject(Type t)
    {
        type = t;
    }

    public int Count => valeurs.Count;

    public void Clear()
    {
        cles.Clear();
        valeurs.Clear();
    }

    public void Add(JSONObject element)
    {
        type = Type.ARRAY;
        valeurs.Add(element);
    }

    public void AddField(string name, int val) => Champ(name, val);
    public void AddField(string name, float val) => Champ(name, val);

    void Champ(string name, object val)
    {
        type = Type.OBJECT;
        cles.Add(name);
        valeurs.Add(val);
    }

    /// <summary>
    /// The pretty flag is ignored in this stub, which always prints compact JSON, unlike the
    /// JSONObject library, which indents its output when pretty is true.
    /// </summary>
    public string Print(bool pretty)
    {
        var sb = new StringBuilder();
        Ecrire(sb);
        return sb.ToString();
    }

    void Ecrire(StringBuilder sb)
    {
        bool objet = type == Type.OBJECT;
        sb.Append(objet ? '{' : '[');
        for (int i = 0; i < valeurs.Count; i++)
        {
            if (i > 0) sb.Append(',');
            if (objet) sb.Append('"').Append(cles[i]).Append("\":");
            if (valeurs[i] is JSONObject j) j.Ecrire(sb);
            else sb.Append(Convert.ToString(valeurs[i], CultureInfo.InvariantCulture));
        }
        sb.Append(objet ? '}' : ']');
    }
}
