/*
 * Presents a RelReleveCompteur entity as bindable properties for a view, and every property setter
 * goes through SetProperty. BindToView copies entity values into these properties, splitting each
 * reference (Compteur, NatureReleve, Operation, ProprieteDesc) into an id string and a display
 * label. BindToEntity copies the editable values back and rebuilds each reference from its id
 * through DomainObjectFactory. Both bind methods do nothing while Entity is null. CheckMandatory
 * tests the current property values against the Required flags held in Personnalisation.
 */
using System;
using System.Threading.Tasks;
using evrenix.mobility.Touch.ViewModels.Common;
using dao;

namespace evrenix.mobility.Touch.ViewModels
{
    /// <summary>
    /// Classe ViewModel pour RelReleveCompteur
    /// </summary>
    public class RelReleveCompteurViewModel : EntityViewModel<RelReleveCompteur>
    {
        // Property Personnalisation
        private PersonnalisationRelReleveCompteur _personnalisation = new PersonnalisationRelReleveCompteur();
        /// <summary>
        /// Holds the per-field rules that CheckMandatory reads. It starts as a new instance, so it
        /// is not null unless a caller assigns null.
        /// </summary>
        public PersonnalisationRelReleveCompteur Personnalisation
        {
            get { return _personnalisation; }
            set { SetProperty(ref _personnalisation, value); }
        }

        // Property NumeroOrdre
        private int _numeroOrdre;
        /// <summary>
        /// CheckMandatory treats zero or a negative value as missing when this field is required.
        /// </summary>
        public int NumeroOrdre
        {
            get { return _numeroOrdre; }
            set { SetProperty(ref _numeroOrdre, value); }
        }

        // Property ReleveObligatoire
        private bool _releveObligatoire;
        public bool ReleveObligatoire
        {
            get { return _releveObligatoire; }
            set { SetProperty(ref _releveObligatoire, value); }
        }
        
        /// <summary>
        /// Display-only label filled by BindToView. BindToEntity never writes it back; only the
        /// Compteur id is written back.
        /// </summary>
        private string _compteurLibelle;

        /// <summary>
        /// Libellé sur la référence Compteur du RelReleveCompteur
        /// </summary>
        public string CompteurLibelle
        {
            get => _compteurLibelle;
            set => SetProperty(ref _compteurLibelle, value);
        }

        /// <summary>
        /// Id of the referenced counter. BindToEntity uses it to look up the object, and
        /// CheckMandatory checks it for null or empty.
        /// </summary>
        private string _compteur;
        public string Compteur
        {
            get => _compteur;
            set => SetProperty(ref _compteur, value);
        }

        private string _natureReleveLibelle;
        
        /// <summary>
        /// Libellé sur la référence NatureReleve du RelReleveCompteur
        /// </summary>
        public string NatureReleveLibelle
        {
            get => _natureReleveLibelle;
            set => SetProperty(ref _natureReleveLibelle, value);
        }

        private string _natureReleve;
        public string NatureReleve
        {
            get => _natureReleve;
            set => SetProperty(ref _natureReleve, value);
        }

        private string _operationLibelle;
        
        /// <summary>
        /// Libellé sur la référence Operation du RelReleveCompteur
        /// </summary>
        public string OperationLibelle
        {
            get => _operationLibelle;
            set => SetProperty(ref _operationLibelle, value);
        }

        private string _operation;
        public string Operation
        {
            get => _operation;
            set => SetProperty(ref _operation, value);
        }

        private string _proprieteDescLibelle;
        
        /// <summary>
        /// Libellé sur la référence ProprieteDesc du RelReleveCompteur
        /// </summary>
        public string ProprieteDescLibelle
        {
            get => _proprieteDescLibelle;
            set => SetProperty(ref _proprieteDescLibelle, value);
        }

        private string _proprieteDesc;
        public string ProprieteDesc
        {
            get => _proprieteDesc;
            set => SetProperty(ref _proprieteDesc, value);
        }

        // Property DateDerniereSynchro
        private DateTime _dateDerniereSynchro;
        /// <summary>
        /// CheckMandatory counts this as missing when its year is 1901 or earlier, so the default
        /// DateTime (year 1) fails when required.
        /// </summary>
        public DateTime DateDerniereSynchro
        {
            get { return _dateDerniereSynchro; }
            set { SetProperty(ref _dateDerniereSynchro, value); }
        }

        // Property Libelle
        private string _libelle;
        public string Libelle
        {
            get { return _libelle; }
            set { SetProperty(ref _libelle, value); }
        }

        /// <summary>
        /// Initialisation du ViewModel avec un DAO
        /// </summary>
        /// <param name="dao">Objet métier associé</param>
        /// <returns>Task de l'initialisation</returns>
        public override Task Init(RelReleveCompteur dao)
        {
            // Adds nothing to the base initialisation. It stays as the place for any
            // entity-specific setup.
            return base.Init(dao);
        }

        #region PROPAGATION VERS ET DEPUIS LES VUES
        /// <summary>
        /// Fonction de liaison vers la vue appelée à chaque propagation d'informations de l'entité vers la vue
        /// </summary>
        public override void BindToView()
        {
            // Without an entity there is nothing to copy, so the properties keep their current
            // values.
            if (Entity != null)
            {
                NumeroOrdre = Entity.NumeroOrdre;
                ReleveObligatoire = Entity.ReleveObligatoire;
                // A missing reference gives an empty label instead of null, so the view always
                // gets a string. The id on the next line is copied as it is and may still be null.
                CompteurLibelle = Entity.Compteur?.Libelle ?? "";
                Compteur = Entity.CompteurId;
                NatureReleveLibelle = Entity.NatureReleve?.Libelle ?? "";
                NatureReleve = Entity.NatureReleveId;
                OperationLibelle = Entity.Operation?.Libelle ?? "";
                Operation = Entity.OperationId;
                ProprieteDescLibelle = Entity.ProprieteDesc?.Libelle ?? "";
                ProprieteDesc = Entity.ProprieteDescId;
                DateDerniereSynchro = Entity.DateDerniereSynchro;
                Libelle = Entity.Libelle;
            }
        }
        
        /// <summary>
        /// Fonction de liaison vers l'entité appelée à chaque propagation d'informations de la vue vers l'entité
        /// </summary>
        public override void BindToEntity()
        {
            // When Entity is null, edits stay only in the view model.
            if (Entity != null)
            {
                Entity.NumeroOrdre = NumeroOrdre;
                Entity.ReleveObligatoire = ReleveObligatoire;
                // The reference is rebuilt from the id string instead of kept from BindToView, so
                // a changed id points the entity at a different counter. The label properties play
                // no part here.
                Entity.Compteur = DomainObjectFactory.GetObject<dao.CompteurMesure>(Compteur);
                Entity.NatureReleve = DomainObjectFactory.GetObject<NatureReleve>(NatureReleve);
                Entity.Operation = DomainObjectFactory.GetObject<dao.OperationMaintenance>(Operation);
                Entity.ProprieteDesc = DomainObjectFactory.GetObject<ProprieteDesc>(ProprieteDesc);
                Entity.DateDerniereSynchro = DateDerniereSynchro;
                Entity.Libelle = Libelle;
            }
        }
        #endregion

        /// <summary>
        /// Méthode pour valider les champs obligatoires de la ViewModel en fonction de la Personnalisation associée
        /// </summary>
        /// <returns>Booléen pour indiquer succès/échec de l'opération</returns>
        public bool CheckMandatory()
        {
            // The checks run in a fixed order and return false at the first required field that is
            // empty. For example, with NumeroOrdre required and set to 0, the result is false
            // before Compteur is looked at. ReleveObligatoire and the label properties are never
            // checked.
            if (Personnalisation.NumeroOrdre.Required && !(NumeroOrdre > 0)) return false;
            else if (Personnalisation.Compteur.Required && string.IsNullOrEmpty(Compteur)) return false;
            else if (Personnalisation.NatureReleve.Required && string.IsNullOrEmpty(NatureReleve)) return false;
            else if (Personnalisation.Operation.Required && string.IsNullOrEmpty(Operation)) return false;
            else if (Personnalisation.ProprieteDesc.Required && string.IsNullOrEmpty(ProprieteDesc)) return false;
            else if (Personnalisation.DateDerniereSynchro.Required && !(DateDerniereSynchro.Year > 1901)) return false;
            else if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle)) return false;

            // Reached only when no required field is empty, including the case where no field is
            // marked required.
            return true;
        }
    }
}
