// Stand-in for the project's PHP server (which cannot be had): the same .php pages answering
// what savePHP.cs parses, the projects kept in memory; SMS and mails are written to the console.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

public static class Serveur
{
    // les projets, lisibles par les tests dans le même processus : lock (Projets) pour y toucher
    public static readonly List<Projet> Projets = new List<Projet>();

    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static readonly string[] ChampsModule = { "indiceModule", "positionX", "positionY", "rotation", "bCarrenage" };

    public static WebApplication Creer(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.ClearProviders();
        if (!args.Any(a => a.StartsWith("--urls")))
            builder.WebHost.UseUrls("http://127.0.0.1:5080");
        var app = builder.Build();

        Page(app, "saveProject2", f =>
        {
            string telephone = Champ(f, "telephone");
            bool connu = Projets.Exists(p => p.telephone == telephone);
            string code;
            do code = Random.Shared.Next(100000, 1000000).ToString(Inv);
            while (Projets.Exists(p => p.code == code));
            var projet = new Projet
            {
                id = Projets.Select(p => p.id).DefaultIfEmpty().Max() + 1,
                code = code, telephone = telephone, CP = Champ(f, "CP"), ville = Champ(f, "ville")
            };
            Projets.Add(projet);
            Sms(projet);
            return string.Create(Inv, $"{projet.id}///{(connu ? "true" : "false")}///{code}");
        });
        Page(app, "testCode", f => Projets.Find(p => p.code == Champ(f, "code"))?.id.ToString(Inv) ?? "FAIL");
        Page(app, "openProjet", f =>
        {
            var p = Trouver(f);
            return p == null ? "FAIL" : p.ville + "/-/" + p.CP + "/-/" + p.telephone;
        });
        Page(app, "saveGlobales", f =>
        {
            var p = Trouver(f);
            if (p == null) return "FAIL";
            float x = float.Parse(Champ(f, "dimTerrainX"), NumberStyles.Float, Inv);
            float y = float.Parse(Champ(f, "dimTerrainY"), NumberStyles.Float, Inv);
            int libre = int.Parse(Champ(f, "bTerrainLibre"), Inv), nbSave = int.Parse(Champ(f, "nbSave"), Inv);
            p.dimTerrainX = x; p.dimTerrainY = y; p.bTerrainLibre = libre; p.nbSave = nbSave;
            if (f.ContainsKey("cp")) p.CP = Champ(f, "cp");
            if (f.ContainsKey("ville")) p.ville = Champ(f, "ville");
            return "OK";
        });
        Page(app, "openGlobales", f =>
        {
            var p = Trouver(f);
            return p == null ? "FAIL" : string.Create(Inv, $"{p.dimTerrainX}/-/{p.dimTerrainY}/-/{p.bTerrainLibre}/-/{p.nbSave}");
        });
        Page(app, "saveModules", f =>
        {
            var p = Trouver(f);
            if (p == null) return "FAIL";
            using var doc = JsonDocument.Parse(Champ(f, "Acc"));
            p.modules = string.Concat(doc.RootElement.EnumerateArray().Select(m =>
                string.Join("/-/", ChampsModule.Select(c => m.GetProperty(c).GetSingle().ToString(Inv))) + "//--//"));
            return "OK";
        });
        Page(app, "openModules", f => Trouver(f)?.modules ?? "FAIL");
        Func<IFormCollection, string> renvoyerCode = f =>
        {
            var p = Projets.FindLast(q => q.telephone == Champ(f, "telephone") && q.CP == Champ(f, "CP"));
            if (p == null) return "FAIL";
            Sms(p);
            return "OK";
        };
        Page(app, "recoverCode2", renvoyerCode);
        Page(app, "renvoiCodeProject2", renvoyerCode);
        Page(app, "sendEmail", f =>
        {
            if (!Champ(f, "email").Contains('@')) return "ERROR";
            Console.WriteLine("MAIL to " + Champ(f, "email") + ": Ville " + Champ(f, "Ville") + ", image " + Champ(f, "imgURL"));
            return "OK";
        });
        return app;
    }

    public static void Main(string[] args) { Creer(args).Run(); }

    // une page .php : formulaire lu, réponse en text/plain, "FAIL" sur toute erreur
    static void Page(WebApplication app, string nom, Func<IFormCollection, string> traiter)
    {
        app.MapPost("/" + nom + ".php", async (HttpContext ctx) =>
        {
            var f = ctx.Request.HasFormContentType ? await ctx.Request.ReadFormAsync() : FormCollection.Empty;
            string reponse;
            lock (Projets)
            {
                try { reponse = traiter(f); }
                catch (Exception) { reponse = "FAIL"; }
            }
            return Results.Text(reponse);
        });
    }

    static string Champ(IFormCollection f, string nom) { return f[nom].ToString(); }

    static Projet Trouver(IFormCollection f)
    {
        return int.TryParse(Champ(f, "id_projet"), NumberStyles.Integer, Inv, out int id) ? Projets.Find(p => p.id == id) : null;
    }

    static void Sms(Projet p) { Console.WriteLine("SMS to " + p.telephone + ": code " + p.code); }
}

public class Projet
{
    public int id, bTerrainLibre, nbSave;
    public string code, telephone, CP, ville;
    public float dimTerrainX = 10, dimTerrainY = 10;
    // tels que openModules les renvoie : "indiceModule/-/positionX/-/positionY/-/rotation/-/bCarrenage//--//"...
    public string modules = "";
}
