using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;

namespace data
{
    /// <summary>
    /// A server operation (for example "operation.intervention.enregistrer") with its named
    /// parameters, queued in AppData or attached to a ModificationState.
    /// </summary>
    [Serializable, DataContract]
    public class OperationState : SaveState
    {
        /// <summary>
        /// Formatter of a parameter that names a stored object as "ShapeType.Id".
        /// </summary>
        public const string PERSISTENT_FORMATTER = "evrenix.antenna.batch.CPersistentBatchParam,evrenix.antenna.business";

        [DataMember]
        public string Operation { get; set; }

        /// <summary>
        /// The object the operation runs on, as "ShapeType.Id".
        /// </summary>
        [DataMember]
        public string BoPersistent { get; set; }

        [DataMember]
        public List<OperationParametre> Parametres { get; set; } = new List<OperationParametre>();

        [DataMember]
        public List<OperationParametre> Flag { get; set; }

        public OperationState()
        {
            Id = Guid.NewGuid().ToString();
            DateCreation = DateTime.Now;
        }

        public OperationState(string operation) : this(operation, null, null)
        {
        }

        public OperationState(string operation, ModelBase persistent) : this(operation, persistent, null)
        {
        }

        public OperationState(string operation, ModelBase persistent, string boPersistent) : this()
        {
            Operation = operation;
            Persistent = persistent;
            BoPersistent = boPersistent ?? (persistent != null ? PersistentValue(null, persistent) : null);
        }

        /// <summary>
        /// Adds a plain parameter; dates go in the sortable "s" form and numbers in the invariant
        /// culture, as in the modified properties, file contents in base64. A stored object is sent as "ShapeType.Id".
        /// </summary>
        public OperationParametre AddParametre(string nom, object value, string formatter = null)
        {
            if (formatter == null && IsPersistent(value))
                return AddPersistentParametre(nom, value);

            string val;
            if (value == null)
                val = null;
            else if (value is DateTime)
                val = ((DateTime)value).ToString("s");
            else if (value is byte[])
                val = Convert.ToBase64String((byte[])value);
            else if (value is bool)
                val = ((bool)value) ? "true" : "false";
            else
                val = Convert.ToString(value, CultureInfo.InvariantCulture);

            var p = new OperationParametre { Nom = nom, Value = val, Formatter = formatter };
            Parametres.Add(p);
            return p;
        }

        /// <summary>
        /// Adds a parameter naming a stored object (a model or a domain object) as "ShapeType.Id";
        /// with no object the value is "ShapeType." (no object), the shape taken from the name.
        /// </summary>
        public OperationParametre AddPersistentParametre(string nom, object persistent = null)
        {
            var p = new OperationParametre { Nom = nom, Value = PersistentValue(nom, persistent), Formatter = PERSISTENT_FORMATTER };
            Parametres.Add(p);
            return p;
        }

        private static bool IsPersistent(object o)
        {
            return o is ModelBase || (o != null && o.GetType().GetRuntimeProperty("ShapeType") != null && o.GetType().GetRuntimeProperty("Id") != null);
        }

        private static string PersistentValue(string nom, object o)
        {
            if (o == null)
                return string.IsNullOrEmpty(nom) ? "." : char.ToUpperInvariant(nom[0]) + nom.Substring(1) + ".";

            ModelBase model = o as ModelBase;
            if (model != null)
            {
                string name = model.GetType().Name;
                return (name.StartsWith("Model") ? name.Substring(5) : name) + "." + model.Id;
            }

            Type t = o.GetType();
            string shape = t.GetRuntimeProperty("ShapeType")?.GetValue(o) as string;
            MethodInfo uniqueId = t.GetRuntimeMethod("GetUniqueId", new Type[0]);
            string id = uniqueId != null ? uniqueId.Invoke(o, null) as string : t.GetRuntimeProperty("Id")?.GetValue(o) as string;
            return shape + "." + id;
        }
    }
}
