// Stands in for the company back-end's database: the stored models, one JSON file per shape type
// in the data folder (Intervention.json holds ModelIntervention objects), plus users.json (user
// code -> password), options.json, config.json, recapitulatif.json (the summary filters),
// operations.json (operations received) and files/ (documents served by GetFile).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace BinarySyncServer
{
    public class DataStore
    {
        readonly object _lock = new object();
        readonly Dictionary<string, List<ModelBase>> _models = new Dictionary<string, List<ModelBase>>(StringComparer.OrdinalIgnoreCase);

        public string Folder { get; }
        public Dictionary<string, string> Users { get; private set; }
        public Dictionary<string, string> Options { get; private set; }
        public Dictionary<string, string> Config { get; private set; }
        public JArray Recapitulatif { get; private set; }
        public JArray Operations { get; private set; }

        /// <summary>
        /// Plain JSON on disk: every public read-write property, whatever DataContract says, and no
        /// default values, so seed files stay short.
        /// </summary>
        public static readonly JsonSerializerSettings DiskSettings = new JsonSerializerSettings
        {
            ContractResolver = new PlainResolver(),
            DefaultValueHandling = DefaultValueHandling.Ignore,
            NullValueHandling = NullValueHandling.Ignore,
            Formatting = Formatting.Indented,
            DateTimeZoneHandling = DateTimeZoneHandling.Local,
        };

        class PlainResolver : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                var props = base.CreateProperties(type, MemberSerialization.OptOut).Where(p => p.Writable && p.Readable).ToList();
                // UniqueId reads as the Id when the record has none of its own.
                foreach (var p in props.Where(p => p.PropertyName == "UniqueId" && typeof(ModelBase).IsAssignableFrom(type)))
                    p.ShouldSerialize = o => ((ModelBase)o).UniqueId != ((ModelBase)o).Id;
                return props;
            }
        }

        public DataStore(string folder)
        {
            Folder = Path.GetFullPath(folder);
            Directory.CreateDirectory(Folder);
            Users = ReadDictionary("users.json");
            Options = ReadDictionary("options.json");
            Config = ReadDictionary("config.json");
            Recapitulatif = ReadArray("recapitulatif.json");
            Operations = ReadArray("operations.json");
            foreach (string file in Directory.GetFiles(Folder, "*.json"))
            {
                string shape = Path.GetFileNameWithoutExtension(file);
                Type type = ModelType(shape);
                if (type == null) continue;
                var listType = typeof(List<>).MakeGenericType(type);
                var list = (System.Collections.IEnumerable)JsonConvert.DeserializeObject(File.ReadAllText(file), listType, DiskSettings);
                _models[shape] = list?.Cast<ModelBase>().ToList() ?? new List<ModelBase>();
            }
            // A joined model (LigneDepense's SousLigneDepenseDB) is the stored one, so its changes
            // show wherever it is joined.
            foreach (var model in _models.Values.SelectMany(l => l))
                foreach (var p in model.GetType().GetProperties().Where(p => p.GetCustomAttribute<ModelDescAttribute>()?.Joined == true))
                    if (p.GetValue(model) is ModelBase lie) p.SetValue(model, Find(p.GetCustomAttribute<ModelDescAttribute>().ShapeType, lie.Id) ?? lie);
        }

        /// <summary>
        /// The model class of a shape type, "Intervention" giving data.ModelIntervention; null when
        /// ZenriVan has none.
        /// </summary>
        public static Type ModelType(string shape)
        {
            if (string.IsNullOrEmpty(shape)) return null;
            Type type = typeof(ModelBase).Assembly.GetType("data.Model" + shape, false, true);
            return type != null && typeof(ModelBase).IsAssignableFrom(type) && !type.IsAbstract ? type : null;
        }

        Dictionary<string, string> ReadDictionary(string name)
        {
            string path = Path.Combine(Folder, name);
            if (!File.Exists(path)) return new Dictionary<string, string>();
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>();
        }

        JArray ReadArray(string name)
        {
            string path = Path.Combine(Folder, name);
            return File.Exists(path) ? JArray.Parse(File.ReadAllText(path)) : new JArray();
        }

        /// <summary>The shape types stored.</summary>
        public List<string> Shapes { get { lock (_lock) return _models.Keys.ToList(); } }

        /// <summary>A snapshot of the stored models of a shape type.</summary>
        public List<ModelBase> All(string shape)
        {
            lock (_lock)
            {
                return _models.TryGetValue(shape, out var list) ? list.ToList() : new List<ModelBase>();
            }
        }

        public ModelBase Find(string shape, string id)
        {
            if (string.IsNullOrEmpty(id)) return null;
            var all = All(shape);
            return all.FirstOrDefault(m => m.Id == id) ?? all.FirstOrDefault(m => string.Equals(m.Id, id, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Adds or replaces a model (same Id) and writes its shape's file.</summary>
        public void Put(string shape, ModelBase model)
        {
            lock (_lock)
            {
                if (!_models.TryGetValue(shape, out var list)) _models[shape] = list = new List<ModelBase>();
                int index = list.FindIndex(m => m.Id == model.Id);
                if (index >= 0) list[index] = model; else list.Add(model);
                WriteShape(shape, list);
            }
        }

        public bool Remove(string shape, string id)
        {
            lock (_lock)
            {
                if (!_models.TryGetValue(shape, out var list)) return false;
                int n = list.RemoveAll(m => string.Equals(m.Id, id, StringComparison.OrdinalIgnoreCase));
                if (n > 0) WriteShape(shape, list);
                return n > 0;
            }
        }

        /// <summary>An id not used yet in the shape type: "ITV" style prefix plus a number.</summary>
        public string NewId(string shape)
        {
            lock (_lock)
            {
                var ids = new HashSet<string>(_models.TryGetValue(shape, out var list) ? list.Select(m => m.Id) : new string[0], StringComparer.OrdinalIgnoreCase);
                string prefix = shape.ToUpperInvariant();
                int n = ids.Count + 1;
                while (ids.Contains(prefix + n)) n++;
                return prefix + n;
            }
        }

        void WriteShape(string shape, List<ModelBase> list)
        {
            Type type = ModelType(shape);
            var typed = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
            foreach (var m in list) typed.Add(m);
            File.WriteAllText(Path.Combine(Folder, shape + ".json"), JsonConvert.SerializeObject(typed, DiskSettings));
        }

        public void SaveUsers()
        {
            lock (_lock) File.WriteAllText(Path.Combine(Folder, "users.json"), JsonConvert.SerializeObject(Users, Formatting.Indented));
        }

        public void RecordOperation(JObject entry)
        {
            lock (_lock)
            {
                Operations.Add(entry);
                File.WriteAllText(Path.Combine(Folder, "operations.json"), Operations.ToString(Formatting.Indented));
            }
        }

        /// <summary>
        /// The summary filters, read from recapitulatif.json into ZenriVan's Filtre (Id, Libelle,
        /// ShapeType, Name, Categorie and Attributes as the client builds them).
        /// </summary>
        public List<Filtre> FiltresRecapitulatif()
        {
            var res = new List<Filtre>();
            foreach (JObject o in Recapitulatif.OfType<JObject>())
            {
                var f = new Filtre((string)o["ShapeType"]) { Id = (string)o["Id"], Libelle = (string)o["Libelle"], Name = (string)o["Name"], Categorie = (string)o["Categorie"], Recapitulatif = true };
                foreach (var p in (o["Attributes"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
                {
                    var a = p.Value as JObject;
                    f.AddFiltreAttribute(p.Name, (string)a?["InfValue"], (string)a?["Value"], (string)a?["SupValue"], (bool?)a?["Reverse"] ?? false);
                }
                res.Add(f);
            }
            return res;
        }

        public string FilePath(string fileId)
        {
            string dir = Path.Combine(Folder, "files");
            if (string.IsNullOrEmpty(fileId) || !Directory.Exists(dir)) return null;
            string name = Path.GetFileName(fileId);
            string exact = Path.Combine(dir, name);
            if (File.Exists(exact)) return exact;
            return Directory.GetFiles(dir, name + ".*").FirstOrDefault();
        }
    }
}
