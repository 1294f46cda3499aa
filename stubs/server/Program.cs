// Stands in for the company back-end's REST sync service ("{url}/v2/EvrenixBinarySync/<Method>"),
// which can't be had: sign-in (GenerateToken, RefreshToken, Ping), options and configuration,
// queries answered by evaluating each Filtre on the stored models, saves, deletions, operations
// and files, with the data kept in a folder (see DataStore.cs). Bodies the client reads through
// AppManager.DeserializeObject are BinaryFormatter over the ZenriVan types; JSON where the client
// reads JSON. It grants no licence: no Protocol header, no "licence" configuration key.
//
//   dotnet run --project stubs/server -- --urls http://127.0.0.1:5000 --data stubs/server/data
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading.Tasks;
using data;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BinarySyncServer
{
    public static class SyncServer
    {
        public static void Main(string[] args)
        {
            Create(args).Run();
        }

        /// <summary>
        /// Builds the server from the command line: --urls http://127.0.0.1:PORT --data FOLDER.
        /// </summary>
        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            string folder = builder.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "data");
            var store = new DataStore(folder);
            var app = builder.Build();
            var api = new SyncApi(store);

            app.MapGet("/EvrenixBinarySync/SecurityProviders", () => Json("[]"));
            var v2 = app.MapGroup("/v2/EvrenixBinarySync");
            v2.MapGet("/SecurityProviders", () => Json("[]"));
            v2.MapGet("/Alive", () => Json("true"));
            v2.MapPost("/GenerateToken", api.GenerateToken);
            v2.MapPost("/RefreshToken", api.RefreshToken);
            v2.MapGet("/Ping", (HttpContext ctx) => api.Authorized(ctx, user => Json("true")));
            v2.MapGet("/GetServerUrl", (HttpContext ctx) => api.Authorized(ctx, user => Results.Text(ctx.Request.Scheme + "://" + ctx.Request.Host + "/v2/EvrenixBinarySync", "text/plain")));
            v2.MapGet("/CheckLatestVersion", (HttpContext ctx) => api.Authorized(ctx, user => Results.NoContent()));
            v2.MapGet("/GetConfigProperties", (HttpContext ctx) => api.Authorized(ctx, user => Binary(new Dictionary<string, string>(store.Config))));
            v2.MapGet("/GetOptions", (HttpContext ctx) => api.Authorized(ctx, user => Binary(new Dictionary<string, string>(store.Options))));
            v2.MapGet("/GetOptionsGroups", (HttpContext ctx) => api.Authorized(ctx, user => Binary(api.OptionsGroups(ctx.Request.Query["groups"]))));
            v2.MapGet("/GetObjectById", (HttpContext ctx) => api.Authorized(ctx, user => Binary(store.Find(ctx.Request.Query["shapetype"], ctx.Request.Query["id"]))));
            v2.MapGet("/GetFiltresRecapitulatif", (HttpContext ctx) => api.Authorized(ctx, user => Binary(store.FiltresRecapitulatif())));
            v2.MapPost("/GetObjects", (HttpContext ctx) => api.Query(ctx, (ev, r, list) => Binary(list)));
            v2.MapPost("/GetObject", (HttpContext ctx) => api.Query(ctx, (ev, r, list) => Binary(api.First(r, list))));
            v2.MapPost("/GetObjectsIds", (HttpContext ctx) => api.Query(ctx, (ev, r, list) => Binary(ev.Ids(r, list))));
            v2.MapPost("/GetCount", (HttpContext ctx) => api.Query(ctx, (ev, r, list) => Json(list.Count.ToString(CultureInfo.InvariantCulture))));
            v2.MapPost("/GetObjectsPage", (HttpContext ctx) => api.Query(ctx, (ev, r, list) => Binary(api.Page(list, ctx.Request.Query["page"], ctx.Request.Query["nb"]))));
            v2.MapPost("/SaveObjects", (HttpContext ctx) => api.Authorized(ctx, user => Binary(api.SaveObjects(user, ReadBody(ctx)))));
            v2.MapPost("/Delete", (HttpContext ctx) => api.Authorized(ctx, user => Json(api.Delete(user, JObject.Parse(ReadBody(ctx))) ? "true" : "false")));
            v2.MapPost("/RunOperation", (HttpContext ctx) => api.Authorized(ctx, user => Binary(api.RunOperation(user, ctx.Request.Query["operationId"], JObject.Parse(ReadBody(ctx)), null))));
            v2.MapGet("/GetFile", (HttpContext ctx) => api.Authorized(ctx, user => api.GetFile(ctx.Request.Query["fileId"])));
            v2.MapPost("/SendLogMobilite", (HttpContext ctx) => api.Authorized(ctx, user => Json(api.SendLog(user, ctx.Request.Query, ReadBody(ctx)) ? "true" : "false")));
            return app;
        }

        internal static IResult Json(string json)
        {
            return Results.Text(json, "application/json");
        }

        internal static IResult Binary(object value)
        {
            if (value == null) return Results.Bytes(new byte[0], "application/octet-stream");
            using var ms = new MemoryStream();
            new BinaryFormatter().Serialize(ms, value);
            return Results.Bytes(ms.ToArray(), "application/octet-stream");
        }

        internal static string ReadBody(HttpContext ctx)
        {
            using var reader = new StreamReader(ctx.Request.Body, Encoding.UTF8);
            return reader.ReadToEndAsync().GetAwaiter().GetResult();
        }

        /// <summary>A refusal as the client reads it: 4xx plus the EvrenixMessage header.</summary>
        internal static IResult Refuse(HttpContext ctx, int status, string message)
        {
            ctx.Response.Headers["EvrenixMessage"] = message;
            return Results.Text(message, "text/plain", statusCode: status);
        }
    }

    public class SyncApi
    {
        readonly DataStore _store;
        readonly object _saveLock = new object();
        readonly HashSet<string> _requetesPaginees = new HashSet<string>();

        public SyncApi(DataStore store)
        {
            _store = store;
        }

        #region Sign-in

        public IResult GenerateToken(HttpContext ctx)
        {
            var body = JObject.Parse(SyncServer.ReadBody(ctx));
            string user = (string)body["User"] ?? "";
            string key = _store.Users.Keys.FirstOrDefault(k => k.Equals(user, StringComparison.OrdinalIgnoreCase));
            if (key == null) return SyncServer.Refuse(ctx, 401, "User not found");
            if (_store.Users[key] != ((string)body["Mdp"] ?? "")) return SyncServer.Refuse(ctx, 401, "Bad password");
            var personne = _store.Find("Personne", key) as ModelPersonne;
            if (personne == null) return SyncServer.Refuse(ctx, 401, "User not found");
            if (!personne.Ressource) return SyncServer.Refuse(ctx, 403, "User not resource");
            if (!personne.Actif) return SyncServer.Refuse(ctx, 403, "User locked");
            return IssueToken(ctx, personne.Id);
        }

        public IResult RefreshToken(HttpContext ctx)
        {
            string refresh = ctx.Request.Cookies["X-Refresh-Token"];
            var claims = Tokens.Read(refresh);
            if (claims == null || (string)claims["typ"] != "refresh" || !_store.Users.ContainsKey((string)claims["sub"] ?? ""))
                return SyncServer.Refuse(ctx, 401, "Authentification failed");
            if (Tokens.Expired(claims)) return SyncServer.Refuse(ctx, 401, "Token expired");
            return IssueToken(ctx, (string)claims["sub"]);
        }

        IResult IssueToken(HttpContext ctx, string user)
        {
            ctx.Response.Cookies.Append("X-Refresh-Token", Tokens.Create(user, TimeSpan.FromDays(7), "refresh"), new CookieOptions { Path = "/", HttpOnly = true });
            return SyncServer.Json(JsonConvert.SerializeObject(Tokens.Create(user, TimeSpan.FromHours(1), "access")));
        }

        /// <summary>
        /// Runs the call for the bearer's user; an unknown bearer is refused, an expired one gets
        /// "Token expired", which makes the client refresh it.
        /// </summary>
        public IResult Authorized(HttpContext ctx, Func<string, IResult> call)
        {
            string header = ctx.Request.Headers.Authorization.ToString();
            var claims = header.StartsWith("Bearer ") ? Tokens.Read(header.Substring(7).Trim()) : null;
            string user = (string)claims?["sub"];
            if (claims == null || (string)claims["typ"] != "access" || user == null || !_store.Users.ContainsKey(user))
                return SyncServer.Refuse(ctx, 401, "Authentification failed");
            if (Tokens.Expired(claims)) return SyncServer.Refuse(ctx, 401, "Token expired");
            try
            {
                return call(user);
            }
            catch (Exception e)
            {
                Console.WriteLine(ctx.Request.Path + ": " + e);
                return Results.Text(e.Message, "text/plain", statusCode: 500);
            }
        }

        #endregion

        #region Queries

        public IResult Query(HttpContext ctx, Func<FiltreEvaluator, Requete, List<ModelBase>, IResult> answer)
        {
            return Authorized(ctx, user =>
            {
                var requete = Requete.Parse(JObject.Parse(SyncServer.ReadBody(ctx)));
                var evaluator = new FiltreEvaluator(_store, user);
                return answer(evaluator, requete, evaluator.Evaluate(requete));
            });
        }

        /// <summary>
        /// GetObject: the first match; with Select, only the selected properties, in the
        /// ExtendedProperties of an ExtendedModelBase.
        /// </summary>
        public ModelBase First(Requete r, List<ModelBase> list)
        {
            var model = list.FirstOrDefault();
            if (model == null || r.Select == null || r.Select.Length == 0) return model;
            var res = new ExtendedModelBase { Id = model.Id, Libelle = model.Libelle, ExtendedProperties = new Dictionary<string, object>() };
            foreach (string name in r.Select)
            {
                var p = FiltreEvaluator.Property(model.GetType(), name);
                if (p != null) res.ExtendedProperties[p.Name] = p.GetValue(model);
            }
            return res;
        }

        /// <summary>Page numbers start at 0: page p of size nb holds items p*nb to p*nb+nb-1.</summary>
        public List<ModelBase> Page(List<ModelBase> list, string page, string nb)
        {
            int p = int.TryParse(page, out int pp) ? Math.Max(pp, 0) : 0;
            int n = int.TryParse(nb, out int nn) && nn > 0 ? nn : 100;
            return list.Skip(p * n).Take(n).ToList();
        }

        public Dictionary<string, string> OptionsGroups(string[] groups)
        {
            var res = new Dictionary<string, string>();
            foreach (var kvp in _store.Options)
            {
                if (groups.Length == 0 || groups.Any(g => kvp.Key.StartsWith(g + ".", StringComparison.OrdinalIgnoreCase) || kvp.Key == g))
                    res[kvp.Key] = kvp.Value;
            }
            return res;
        }

        #endregion

        #region Saves

        /// <summary>
        /// Applies each ModificationState: a creation (no Identifiant) makes a new model whose id
        /// comes back in ValeurRetour, an update changes the stored one; their operations then run.
        /// A later state of the batch may name a created object by its local id (its UniqueId).
        /// A saved delivery line counts on its order line; a created quote is numbered; a done
        /// reading dates its counter's last value.
        /// Nothing is written when a state refers to an unknown shape type or object.
        /// </summary>
        public EvrenixServiceResult SaveObjects(string user, string body)
        {
            var states = JArray.Parse(body).OfType<JObject>().ToList();
            lock (_saveLock)
            {
                var locaux = new HashSet<string>(states.Where(s => string.IsNullOrEmpty((string)s["Identifiant"])).Select(s => (string)s["ModifiedProperties"]?["UniqueId"]).Where(x => x != null));
                foreach (var s in states)
                {
                    string shape = (string)s["ShapeType"];
                    if (DataStore.ModelType(shape) == null)
                        return new EvrenixServiceResult { Resultat = false, MessageRetour = "Type inconnu : " + shape };
                    string id = (string)s["Identifiant"];
                    if (!string.IsNullOrEmpty(id) && !locaux.Contains(id) && _store.Find(shape, id) == null)
                        return new EvrenixServiceResult { Resultat = false, MessageRetour = "Objet introuvable : " + shape + " " + id };
                }
                var nouveauxIds = new Dictionary<string, string>();
                var ids = new List<string>();
                foreach (var s in states)
                {
                    string shape = (string)s["ShapeType"];
                    string id = (string)s["Identifiant"];
                    DateTime now = DateTime.Now;
                    ModelBase model;
                    if (string.IsNullOrEmpty(id))
                    {
                        model = (ModelBase)Activator.CreateInstance(DataStore.ModelType(shape));
                        model.Id = _store.NewId(shape);
                        model.DateCreation = now;
                        model.UserCreationId = user;
                        ids.Add(model.Id);
                        if ((string)s["ModifiedProperties"]?["UniqueId"] is string local) nouveauxIds[local] = model.Id;
                    }
                    else
                    {
                        model = _store.Find(shape, nouveauxIds.TryGetValue(id, out string nouvelId) ? nouvelId : id);
                    }
                    ModelProperties.Apply(model, s["ModifiedProperties"] as JObject, _store, nouveauxIds);
                    // A record is created active, whatever the client's new object held.
                    if (string.IsNullOrEmpty(id)) model.Actif = true;
                    if (string.IsNullOrEmpty(id) && model is ModelDevis devis) NumeroteDevis(devis);
                    model.DateModif = now;
                    model.UserModifId = user;
                    _store.Put(shape, model);
                    if (model is ModelLigneLivraisonAchat livree) Receptionne(user, livree.LigneCommandeId);
                    // A done reading not older than its counter's last one becomes the counter's last value and date.
                    if (model is ModelHistoriqueCompteurMesure releve && releve.ReleveFait && _store.Find("CompteurMesure", releve.CompteurMesureId) is ModelCompteurMesure compteur && releve.DateHeure >= compteur.DateHeureReleve)
                    {
                        compteur.DateHeureReleve = releve.DateHeure;
                        compteur.ValeurLue = releve.ValeurLue;
                        Modifie(user, "CompteurMesure", compteur);
                    }
                    foreach (JObject op in (s["Operations"] as JArray)?.OfType<JObject>() ?? Enumerable.Empty<JObject>())
                    {
                        var res = RunOperation(user, (string)op["Operation"], op, model);
                        if (!res.Resultat) return res;
                    }
                }
                return new EvrenixServiceResult { Resultat = true, ValeurRetour = string.Join(";", ids) };
            }
        }

        /// <summary>
        /// A created quote with no number gets the next one of its year ("D26-0103" after the
        /// highest stored "D26-"), at index 1 when it has none.
        /// </summary>
        void NumeroteDevis(ModelDevis devis)
        {
            if (!string.IsNullOrEmpty(devis.Code)) return;
            string prefixe = "D" + devis.DateCreation.ToString("yy", CultureInfo.InvariantCulture) + "-";
            int numero = _store.All("Devis").OfType<ModelDevis>().Select(d => d.Code ?? "").Where(c => c.StartsWith(prefixe))
                .Select(c => int.TryParse(c.Substring(prefixe.Length), out int n) ? n : 0).DefaultIfEmpty(0).Max() + 1;
            devis.Code = prefixe + numero.ToString("0000", CultureInfo.InvariantCulture);
            if (devis.Indice == 0) devis.Indice = 1;
        }

        /// <summary>
        /// Deletes the stored object of a SuppressionState and leaves a "D" HistoryTrace, which
        /// the client's next sync reads to delete its copy. A deleted delivery line is taken off
        /// its order line's count.
        /// </summary>
        public bool Delete(string user, JObject state)
        {
            string shape = (string)state["ShapeType"];
            string id = (string)state["Identifiant"] ?? (string)state["Id"];
            var supprime = DataStore.ModelType(shape) == null ? null : _store.Find(shape, id);
            if (DataStore.ModelType(shape) == null || !_store.Remove(shape, id)) return false;
            if (supprime is ModelLigneLivraisonAchat livree) Receptionne(user, livree.LigneCommandeId);
            var trace = new ModelHistoryTrace
            {
                Id = _store.NewId("HistoryTrace"),
                Actif = true,
                Shapetype = shape,
                Identifiant = id,
                TypeAction = "D",
                DateAction = DateTime.Now,
                CodeUtilisateur = user,
                DateCreation = DateTime.Now,
                DateModif = DateTime.Now,
                UserCreationId = user,
            };
            _store.Put("HistoryTrace", trace);
            return true;
        }

        #endregion

        #region Operations

        /// <summary>
        /// Records the operation in operations.json (a name given several times keeps each value,
        /// in order, as an array), then does what the client reads back: a password change, paged
        /// requests, the list of files changed since their download, a return to stock, a move of
        /// equipment.
        /// </summary>
        public EvrenixServiceResult RunOperation(string user, string operationId, JObject state, ModelBase persistent)
        {
            operationId = string.IsNullOrEmpty(operationId) ? (string)state["Operation"] : operationId;
            var parametres = ((state["Parametres"] as JArray)?.OfType<JObject>() ?? Enumerable.Empty<JObject>()).ToLookup(p => (string)p["Nom"] ?? "", p => (string)p["Value"]);
            _store.RecordOperation(new JObject
            {
                ["Date"] = DateTime.Now,
                ["Utilisateur"] = user,
                ["Operation"] = operationId,
                ["Objet"] = persistent?.Id,
                ["Parametres"] = new JObject(parametres.Select(g => new JProperty(g.Key, g.Count() == 1 ? g.First() : new JArray(g)))),
            });

            switch (operationId)
            {
                case "operation.personne.modifierMotDePAsse":
                    return ChangePassword(user, parametres);
                case "operation.synchro.requetePaginee":
                    lock (_requetesPaginees) _requetesPaginees.Add(Param(parametres, "requeteId"));
                    return new EvrenixServiceResult { Resultat = true };
                case "operation.synchro.libererRequetePaginee":
                    lock (_requetesPaginees) return new EvrenixServiceResult { Resultat = _requetesPaginees.Remove(Param(parametres, "requeteId")) };
                case "operation.fichier.majMobilite":
                    return new EvrenixServiceResult { Resultat = true, ValeurRetour = FichiersModifies(Param(parametres, "remoteFiles")) };
                case "operation.achatWeb.enregistrerSortie.enregistrer":
                    // A return to stock: its quantity is returned on the issue line it names.
                    if (Objet(Param(parametres, "sortie")) is ModelLigneDepense sortie && persistent is ModelLigneDepense retour)
                    {
                        sortie.QuantiteReintegree += retour.QuantiteAchatVente;
                        Modifie(user, "LigneDepense", sortie);
                    }
                    return new EvrenixServiceResult { Resultat = true };
                case "operation.ElementParcWeb.deplacer":
                    return Deplacer(user, Objet(Param(parametres, "origine")), Objet(Param(parametres, "destination")));
                case "operation.elementParc.transfertReparableAtelierMobilite":
                    return TransfertAteliers(user, parametres["elementParc"].Select(v => (v ?? "").Split('|', StringSplitOptions.RemoveEmptyEntries)).ToList());
                default:
                    if (persistent is ModelRelDocumentFichier rel && Param(parametres, "fichier") is string contenu)
                        return StoreFile(user, rel, contenu, Param(parametres, "nomFichier"));
                    return new EvrenixServiceResult { Resultat = true };
            }
        }

        /// <summary>
        /// A document's file sent with its save (base64 "fichier", "nomFichier"): kept in files/
        /// under a new Fichier, which the saved link then points to. The Fichier is in base
        /// (EnBase), named with the file's extension (the link's local name gives it when the sent
        /// name has none), and the copy in files/ carries that extension too.
        /// </summary>
        EvrenixServiceResult StoreFile(string user, ModelRelDocumentFichier rel, string contenu, string nom)
        {
            byte[] bytes;
            try { bytes = Convert.FromBase64String(contenu); }
            catch (FormatException) { return new EvrenixServiceResult { Resultat = false, MessageRetour = "Contenu du fichier illisible" }; }
            var fichier = _store.Find("Fichier", rel.FichierId) as ModelFichier;
            if (fichier == null)
            {
                fichier = new ModelFichier { Id = _store.NewId("Fichier"), Actif = true, DateCreation = DateTime.Now, UserCreationId = user };
                rel.FichierId = fichier.Id;
                _store.Put("RelDocumentFichier", rel);
            }
            fichier.Nom = string.IsNullOrEmpty(nom) ? fichier.Nom : nom;
            if (!Path.HasExtension(fichier.Nom)) fichier.Nom += Path.GetExtension(rel.NomFichierLocal);
            fichier.Libelle = fichier.Nom;
            fichier.EnBase = true;
            fichier.DateModif = DateTime.Now;
            fichier.UserModifId = user;
            Directory.CreateDirectory(Path.Combine(_store.Folder, "files"));
            foreach (string ancien in Directory.GetFiles(Path.Combine(_store.Folder, "files"), fichier.Id + ".*")) File.Delete(ancien);
            File.WriteAllBytes(Path.Combine(_store.Folder, "files", fichier.Id + Path.GetExtension(fichier.Nom)), bytes);
            _store.Put("Fichier", fichier);
            return new EvrenixServiceResult { Resultat = true };
        }

        static string Param(ILookup<string, string> parametres, string nom)
        {
            return parametres[nom].FirstOrDefault();
        }

        /// <summary>The stored object a persistent parameter names ("ElementParc.PARC7"); null when none.</summary>
        ModelBase Objet(string reference)
        {
            int dot = reference?.IndexOf('.') ?? -1;
            return dot < 0 ? null : _store.Find(reference.Substring(0, dot), reference.Substring(dot + 1));
        }

        /// <summary>
        /// Moves the equipment under its destination, as the app did locally (PereId), with a code
        /// of its own under the destination's (the next free 4-digit number, where the app's
        /// "0000" marked the move as pending) and its level; its descendants follow (code prefix,
        /// level), and so do the other records that carry its code and the quotes charged to it.
        /// The new code comes back in ValeurRetour: the client reloads the moved branch.
        /// </summary>
        EvrenixServiceResult Deplacer(string user, ModelBase origine, ModelBase destination)
        {
            if (!(origine is ModelElementParc parc) || !(destination is ModelElementParc pere) || (pere.CodeParc ?? "").StartsWith(parc.CodeParc ?? ""))
                return new EvrenixServiceResult { Resultat = false, MessageRetour = "Déplacement impossible" };
            var tous = _store.All("ElementParc").Cast<ModelElementParc>().ToList();
            int numero = 1;
            while (tous.Any(e => e != parc && e.CodeParc == pere.CodeParc + numero.ToString("0000"))) numero++;
            string ancien = parc.CodeParc, code = pere.CodeParc + numero.ToString("0000");
            int decalage = pere.Niveau + 1 - parc.Niveau;
            parc.PereId = pere.Id;
            foreach (var e in tous.Where(e => e.CodeParc != null && e.CodeParc.StartsWith(ancien)))
            {
                e.CodeParc = code + e.CodeParc.Substring(ancien.Length);
                e.Niveau += decalage;
                e.DateModif = DateTime.Now;
                e.UserModifId = user;
                _store.Put("ElementParc", e);
            }
            // The records that carry the branch's code (its counters, ...) follow it.
            foreach (string shape in _store.Shapes)
                foreach (var m in _store.All(shape))
                    if (m.GetType().GetProperty("CodeParc") is var p && p?.GetValue(m) is string c && c.StartsWith(ancien))
                    {
                        p.SetValue(m, code + c.Substring(ancien.Length));
                        Modifie(user, shape, m);
                    }
            // A quote charged to the branch ("A#B#", each code followed by '#') takes its codes' new form.
            foreach (var devis in _store.All("Devis").Cast<ModelDevis>().Where(d => d.ImputationsCodeParc != null))
            {
                string codes = string.Join("#", devis.ImputationsCodeParc.Split('#').Select(c => c.StartsWith(ancien) ? code + c.Substring(ancien.Length) : c));
                if (codes != devis.ImputationsCodeParc)
                {
                    devis.ImputationsCodeParc = codes;
                    Modifie(user, "Devis", devis);
                }
            }
            return new EvrenixServiceResult { Resultat = true, ValeurRetour = code };
        }

        /// <summary>A delivery line counts on the order line it names, which has received what its delivery lines hold.</summary>
        void Receptionne(string user, string ligneCommandeId)
        {
            if (_store.Find("LigneCommandeAchat", ligneCommandeId) is ModelLigneCommandeAchat commandee)
            {
                commandee.QuantiteReceptionnee = _store.All("LigneLivraisonAchat").Cast<ModelLigneLivraisonAchat>().Where(l => l.LigneCommandeId == commandee.Id).Sum(l => l.QuantiteAchatVente);
                Modifie(user, "LigneCommandeAchat", commandee);
            }
        }

        /// <summary>Stores a record the server changed, dated so that the next sync brings it.</summary>
        void Modifie(string user, string shape, ModelBase model)
        {
            model.DateModif = DateTime.Now;
            model.UserModifId = user;
            _store.Put(shape, model);
        }

        /// <summary>
        /// The repairables sent to the workshops: the first "elementParc" lists the workshops, the
        /// second the repairables ("ElementParc.Id|..."), row by row; each repairable is moved under
        /// its row's workshop.
        /// </summary>
        EvrenixServiceResult TransfertAteliers(string user, List<string[]> listes)
        {
            if (listes.Count < 2 || listes[0].Length == 0)
                return new EvrenixServiceResult { Resultat = false, MessageRetour = "Atelier ou réparable manquant" };
            for (int i = 0; i < listes[1].Length; i++)
            {
                var res = Deplacer(user, Objet(listes[1][i]), Objet(listes[0][Math.Min(i, listes[0].Length - 1)]));
                if (!res.Resultat) return res;
            }
            return new EvrenixServiceResult { Resultat = true };
        }

        EvrenixServiceResult ChangePassword(string user, ILookup<string, string> parametres)
        {
            string nouveau = Param(parametres, "nouveauMDP");
            if (_store.Users[user] != (Param(parametres, "ancienMDP") ?? ""))
                return new EvrenixServiceResult { Resultat = false, MessageRetour = "L'ancien mot de passe n'est pas le bon" };
            if (string.IsNullOrEmpty(nouveau) || nouveau != Param(parametres, "confirmationMDP"))
                return new EvrenixServiceResult { Resultat = false, MessageRetour = "La confirmation ne correspond pas au nouveau mot de passe" };
            _store.Users[user] = nouveau;
            _store.SaveUsers();
            if (_store.Find("Personne", user) is ModelPersonne personne)
            {
                personne.DateChangementMDP = DateTime.Now;
                _store.Put("Personne", personne);
            }
            return new EvrenixServiceResult { Resultat = true };
        }

        /// <summary>
        /// "id|date;id|date": the ids whose file in files/ changed after the given download date,
        /// joined with '|'.
        /// </summary>
        string FichiersModifies(string remoteFiles)
        {
            var res = new List<string>();
            foreach (string item in (remoteFiles ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = item.Split('|');
                string path = _store.FilePath(parts[0]);
                if (path != null && parts.Length > 1 && FiltreEvaluator.TryDate(parts[1], out DateTime date) && File.GetLastWriteTime(path) > date)
                    res.Add(parts[0]);
            }
            return string.Join("|", res);
        }

        #endregion

        public IResult GetFile(string fileId)
        {
            string path = _store.FilePath(fileId);
            if (path == null) return Results.NotFound();
            return Results.Bytes(File.ReadAllBytes(path), "application/octet-stream");
        }

        public bool SendLog(string user, IQueryCollection query, string body)
        {
            string dir = Path.Combine(_store.Folder, "logs");
            Directory.CreateDirectory(dir);
            var entry = new JObject { ["Date"] = DateTime.Now, ["Utilisateur"] = user, ["Sujet"] = query["subject"].ToString(), ["Message"] = query["message"].ToString(), ["Fichiers"] = JToken.Parse(string.IsNullOrEmpty(body) ? "null" : body) };
            File.WriteAllText(Path.Combine(dir, DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".json"), entry.ToString());
            return true;
        }
    }
}
