/*
 * Holds the display and state data shared by application items, optionally built from a persistent
 * DomainObject, and gives each item an identity used for sorting, equality and hashing. Ordering
 * uses SortKey alone, while equality and hash codes take the first usable key among SortKey, Tag
 * and Id, falling back to reference identity. Only Focused raises PropertyChanged, and only when
 * its value actually changes.
 */
using System;
using System.ComponentModel;
using dao;
using Newtonsoft.Json;

namespace core
{
    /// <summary>
    ///     Classe de base de tous les éléments manipulés par l'application, avec des propriétés
    ///     dites "cosmétiques" comme CSSName, ForeColor ou BackColor.
    /// </summary>
    public class ModelItem : IComparable, IEquatable<ModelItem>, INotifyPropertyChanged
    {
        private bool _focused;

        /// <summary>
        /// The setter turns null into an empty string and the backing field starts empty, so
        /// SortKey is never null, which CompareTo and Equals rely on.
        /// </summary>
        public string SortKey
        {
            get { return sortKey; }
            set
            {
                if (value == null)
                    value = "";
                sortKey = value;
            }
        }

        public bool Visible { get; set; } = true;

        public virtual string Title { get; set; } = "";

        public string SubTitle { get; set; } = "";

        public string Description { get; set; } = "";


        public bool ReadOnly { get; set; }

        public string Statut { get; set; } = "";

        /// <summary>
        ///     Nom des cellules CSS permettant de définir l'affichage
        /// </summary>
        public string CSSName { get; set; } = "";

        public string SousStatut { get; set; } = "";

        public string CouleurStatut { get; set; } = "";

        public string ForeColor { get; set; } = "";

        public string BackColor { get; set; } = "";


        /// <summary>
        ///     The persistent object
        /// </summary>
        [JsonIgnore]
        public virtual DomainObject Persistent { get; set; }

        public virtual string Id { get; set; } = "";

        public bool Focused
        {
            get => _focused;
            set
            {
                // Skipping equal assignments keeps bound listeners from being notified when
                // nothing changed.
                if (_focused == value) return;
                _focused = value;
                OnPropertyChanged(nameof(Focused));
            }
        }

        public bool IsFirst { get; set; } = false;
        public bool IsLast { get; set; } = false;

        /// <summary>
        /// With a non-null object, SortKey and Id both take its unique id and Title takes its
        /// Libelle; with null, all three keep their empty defaults.
        /// </summary>
        public ModelItem(DomainObject persistent)
        {
            this.Persistent = persistent;
            if (persistent != null)
            {
                sortKey = persistent.GetUniqueId();
                Id = persistent.GetUniqueId();
                Title = persistent.Libelle;
            }
        }

        public ModelItem()
        {
        }

        /// <summary>
        /// Comparaison
        /// </summary>
        /// <param name="obj">l'objet à comparer</param>
        /// <returns>0 si equivalent</returns>
        public virtual int CompareTo(object obj)
        {
            // Null or any object that is not a ModelItem yields 1, placing this item after it.
            if (!(obj is ModelItem s)) return 1;
            // Uses string comparison on the keys, so keys "A" and "B" give a negative result and
            // "A" sorts first.
            return SortKey.CompareTo(s.SortKey);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ModelItem);
        }

        public bool Equals(ModelItem other)
        {
            // An empty SortKey, as after the parameterless constructor, skips to Tag and then to
            // Id, which defaults to "" and so matches any other item whose Id is also "".
            if (!string.IsNullOrEmpty(SortKey) && other != null) return SortKey.Equals(other.SortKey);
            if (Tag != null && other != null) return Tag.Equals(other.Tag);
            if (Id != null && other != null) return Id.Equals(other.Id);
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            // Same key order as Equals, so equal items share a hash code.
            if (!string.IsNullOrEmpty(SortKey)) return SortKey.GetHashCode();
            if (Tag != null) return Tag.GetHashCode();
            if (Id != null) return Id.GetHashCode();
            // Reached only when Id has been set to null, matching the reference comparison at the
            // end of Equals.
            return base.GetHashCode();
        }

        public string ShapeType { get; set; } = "";

        public int State { get; set; }

        public int Image { get; set; }


        public object Tag { get; set; }

        public bool Check { get; set; }


        /// <summary>
        /// Backing field for SortKey, initialized so that a default item has an empty, non-null
        /// key.
        /// </summary>
        private string sortKey = "";
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


    }
}
