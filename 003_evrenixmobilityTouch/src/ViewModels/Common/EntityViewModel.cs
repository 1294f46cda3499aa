using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using core;
using dao;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.UIKit.Dialogs;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// View model of one stored object: Init keeps the object as Entity and copies its fields into
    /// the view model (BindToView); BindToEntity copies them back before a save.
    /// </summary>
    public abstract class EntityViewModel<T> : ViewModelBase where T : class
    {
        private T _entity;

        public T Entity
        {
            get { return _entity; }
            set { SetProperty(ref _entity, value); }
        }

        public virtual Task Init(T dao)
        {
            Entity = dao;
            BindToView();
            return Task.FromResult(true);
        }

        public virtual void BindToView()
        {
        }

        public virtual void BindToEntity()
        {
        }

        /// <summary>
        /// Deletes the object from the local store (queued for the next sync); with notifyUser the
        /// user confirms first, and a refusal deletes nothing and returns false.
        /// </summary>
        public virtual async Task<bool> Delete(DomainObject objToDeleted, bool notifyUser = true)
        {
            if (objToDeleted == null)
                return false;

            if (notifyUser && !await Dialog.ShowQuestionAsync(Trad.avertissement.UpperFirstChar(), Trad.ask_confirm_suppression.UpperFirstChar(), Trad.oui, Trad.non))
                return false;

            return objToDeleted.Delete(string.Empty);
        }

        /// <summary>
        /// Field rules of a shape type, read from the personalisation settings
        /// "personnalisation.{shapeType}.{field}.{visible|readonly|required|backcolor|forecolor}"
        /// (keys in lower case). form holds the object's values by field name ("Id" dropped): it
        /// gives the fields their exact names. When the right named by droit is refused, every
        /// field is read-only. Subclasses adjust the list in ProcessPersonnalisation.
        /// </summary>
        protected List<PersonnalisationModel> LoadPersonnalisation(string shapeType, IDictionary<string, string> form, string droit = "")
        {
            var list = new List<PersonnalisationModel>();
            string prefix = ("personnalisation." + shapeType + ".").ToLowerInvariant();
            IDictionary<string, string> settings = ConfigurationManagerAccess.Manager.Personnalisations ?? new Dictionary<string, string>();

            foreach (KeyValuePair<string, string> setting in settings.Where(x => x.Key != null && x.Key.ToLowerInvariant().StartsWith(prefix)))
            {
                string rest = setting.Key.Substring(prefix.Length);
                int dot = rest.LastIndexOf('.');
                if (dot <= 0)
                    continue;

                string field = rest.Substring(0, dot);
                string flag = rest.Substring(dot + 1).ToLowerInvariant();
                field = form?.Keys.FirstOrDefault(k => string.Equals(k, field, StringComparison.OrdinalIgnoreCase)) ?? field;

                PersonnalisationModel model = list.FirstOrDefault(x => string.Equals(x.Property, field, StringComparison.OrdinalIgnoreCase));
                if (model == null)
                {
                    model = new PersonnalisationModel { Property = field };
                    list.Add(model);
                }

                string value = setting.Value?.Trim() ?? string.Empty;
                bool flagValue = value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
                switch (flag)
                {
                    case "visible": model.Visible = flagValue; break;
                    case "readonly": model.ReadOnly = flagValue; break;
                    case "required": model.Required = flagValue; break;
                    case "backcolor": model.BackColor = value; break;
                    case "forecolor": model.ForeColor = value; break;
                }
            }

            bool modelReadonly = !string.IsNullOrEmpty(droit) && !ConfigurationManagerAccess.Manager.GetBoolPersonnalisation(droit, true);
            ProcessPersonnalisation(list, modelReadonly, form);
            return list;
        }

        /// <summary>
        /// Applies the loaded rules' last adjustments: a read-only model locks every field of the
        /// form.
        /// </summary>
        protected virtual void ProcessPersonnalisation(List<PersonnalisationModel> personnalisation, bool modelReadonly, IDictionary<string, string> form)
        {
            if (modelReadonly && form != null)
            {
                ProcessFields(personnalisation, new PersonnalisationModel() { ReadOnly = true }, form.Keys.ToArray());
            }
        }

        /// <summary>
        /// Sets on each named field the flags the given model holds (a null flag leaves the
        /// field's own), adding the field to the list when it has no rule yet.
        /// </summary>
        protected void ProcessFields(List<PersonnalisationModel> personnalisation, PersonnalisationModel values, params string[] fields)
        {
            foreach (string field in fields)
            {
                PersonnalisationModel model = personnalisation.FirstOrDefault(x => x.Property == field);
                if (model == null)
                {
                    model = new PersonnalisationModel { Property = field };
                    personnalisation.Add(model);
                }
                if (values.Visible.HasValue) model.Visible = values.Visible;
                if (values.ReadOnly.HasValue) model.ReadOnly = values.ReadOnly;
                if (values.Required.HasValue) model.Required = values.Required;
            }
        }
    }
}
