/*
 * Wraps a dao.CompteurMesure entity in bindable properties, one per entity field, each stored in
 * its own backing field through SetProperty. BindToView copies the entity's values into these
 * properties, and BindToEntity writes them back. A related object is kept as two strings: a
 * display label and an id. Only the id goes back to the entity, where dao.DomainObjectFactory
 * turns it into an object. CheckMandatory uses the Required flags in Personnalisation to decide
 * whether the form can be accepted. Both bind methods do nothing while Entity is null, so the base
 * class must have an entity set before binding has any effect.
 */
using System;

namespace evrenix.mobility.Touch.ViewModels
{
    /// <summary>
    /// Every public property here follows one pattern: the getter returns the backing field and the
    /// setter goes through SetProperty. A new field needs a property, one line in each bind method
    /// and, if it can be required, a check in CheckMandatory.
    /// </summary>
    public class CompteurMesureViewModel : Common.EntityViewModel<dao.CompteurMesure>
    {
        /// <summary>
        /// Holds the per-field Required flags that CheckMandatory reads. It starts as a new
        /// instance, so the checks work before anything is assigned. If null is assigned,
        /// CheckMandatory throws NullReferenceException at its first test.
        /// </summary>
        public Common.PersonnalisationCompteurMesure Personnalisation
        {
            get
            {
                return _personnalisation;
            }
            set
            {
                SetProperty<Common.PersonnalisationCompteurMesure>(ref _personnalisation, value);
            }
        }
        
        private Common.PersonnalisationCompteurMesure _personnalisation = new Common.PersonnalisationCompteurMesure();
        /// <summary>
        /// CodeParc and CodeBarreExterne count as missing in CheckMandatory when they are null or
        /// empty.
        /// </summary>
        public string CodeParc
        {
            get
            {
                return _codeParc;
            }
            set
            {
                SetProperty<string>(ref _codeParc, value);
            }
        }

        private string _codeParc;
        public string CodeBarreExterne
        {
            get
            {
                return _codeBarreExterne;
            }
            set
            {
                SetProperty<string>(ref _codeBarreExterne, value);
            }
        }

        private string _codeBarreExterne;
        /// <summary>
        /// Neither this flag nor SuiviHistorique is tested in CheckMandatory, because a bool has no
        /// empty state to detect. Both are only copied in each direction.
        /// </summary>
        public bool SensValeurRelevee
        {
            get
            {
                return _sensValeurRelevee;
            }
            set
            {
                SetProperty<bool>(ref _sensValeurRelevee, value);
            }
        }

        private bool _sensValeurRelevee;
        public bool SuiviHistorique
        {
            get
            {
                return _suiviHistorique;
            }
            set
            {
                SetProperty<bool>(ref _suiviHistorique, value);
            }
        }

        private bool _suiviHistorique;
        /// <summary>
        /// Like BorneMin, BorneMax, ValeurLue and LimiteCompteur, this decimal counts as missing in
        /// CheckMandatory when it is zero or negative. So a required value of 0 is rejected, and
        /// 0.01 is accepted.
        /// </summary>
        public decimal ValeurReelle
        {
            get
            {
                return _valeurReelle;
            }
            set
            {
                SetProperty<decimal>(ref _valeurReelle, value);
            }
        }

        private decimal _valeurReelle;
        public decimal BorneMin
        {
            get
            {
                return _borneMin;
            }
            set
            {
                SetProperty<decimal>(ref _borneMin, value);
            }
        }

        private decimal _borneMin;
        public decimal BorneMax
        {
            get
            {
                return _borneMax;
            }
            set
            {
                SetProperty<decimal>(ref _borneMax, value);
            }
        }

        private decimal _borneMax;
        public decimal ValeurLue
        {
            get
            {
                return _valeurLue;
            }
            set
            {
                SetProperty<decimal>(ref _valeurLue, value);
            }
        }

        private decimal _valeurLue;
        public decimal LimiteCompteur
        {
            get
            {
                return _limiteCompteur;
            }
            set
            {
                SetProperty<decimal>(ref _limiteCompteur, value);
            }
        }

        private decimal _limiteCompteur;
        /// <summary>
        /// CheckMandatory treats any year up to 1901 as unset. An unassigned DateTime has year 1,
        /// so it fails when the field is required.
        /// </summary>
        public DateTime DateHeureReleve
        {
            get
            {
                return _dateHeureReleve;
            }
            set
            {
                SetProperty<DateTime>(ref _dateHeureReleve, value);
            }
        }

        private DateTime _dateHeureReleve;
        public string ConsigneProchainRelevage
        {
            get
            {
                return _consigneProchainRelevage;
            }
            set
            {
                SetProperty<string>(ref _consigneProchainRelevage, value);
            }
        }

        private string _consigneProchainRelevage;
        public string Note
        {
            get
            {
                return _note;
            }
            set
            {
                SetProperty<string>(ref _note, value);
            }
        }

        private string _note;
        public string Lieu
        {
            get
            {
                return _lieu;
            }
            set
            {
                SetProperty<string>(ref _lieu, value);
            }
        }

        private string _lieu;
        /// <summary>
        /// Display label of the related unit. BindToView sets it to "" when the entity has no
        /// related object. BindToEntity never reads it, so editing it changes nothing on save.
        /// </summary>
        public string UniteComptageMesureLibelle
        {
            get
            {
                return _uniteComptageMesureLibelle;
            }
            set
            {
                SetProperty<string>(ref _uniteComptageMesureLibelle, value);
            }
        }
        /// <summary>
        /// Id of the related unit, copied from UniteComptageMesureId. This id, not the label, is
        /// what BindToEntity resolves and what CheckMandatory tests.
        /// </summary>
        public string UniteComptageMesure
        {
            get
            {
                return _uniteComptageMesure;
            }
            set
            {
                SetProperty<string>(ref _uniteComptageMesure, value);
            }
        }

        private string _uniteComptageMesureLibelle;
        private string _uniteComptageMesure;
        /// <summary>
        /// GrandeurPhysique, TypeCompteur and SousTypeCompteur use the same label and id pair. On
        /// save, BindToEntity resolves each id as a dao.CodeLibelle.
        /// </summary>
        public string GrandeurPhysiqueLibelle
        {
            get
            {
                return _grandeurPhysiqueLibelle;
            }
            set
            {
                SetProperty<string>(ref _grandeurPhysiqueLibelle, value);
            }
        }
        public string GrandeurPhysique
        {
            get
            {
                return _grandeurPhysique;
            }
            set
            {
                SetProperty<string>(ref _grandeurPhysique, value);
            }
        }

        private string _grandeurPhysiqueLibelle;
        private string _grandeurPhysique;
        public string TypeCompteurLibelle
        {
            get
            {
                return _typeCompteurLibelle;
            }
            set
            {
                SetProperty<string>(ref _typeCompteurLibelle, value);
            }
        }
        public string TypeCompteur
        {
            get
            {
                return _typeCompteur;
            }
            set
            {
                SetProperty<string>(ref _typeCompteur, value);
            }
        }

        private string _typeCompteurLibelle;
        private string _typeCompteur;
        public string SousTypeCompteurLibelle
        {
            get
            {
                return _sousTypeCompteurLibelle;
            }
            set
            {
                SetProperty<string>(ref _sousTypeCompteurLibelle, value);
            }
        }
        public string SousTypeCompteur
        {
            get
            {
                return _sousTypeCompteur;
            }
            set
            {
                SetProperty<string>(ref _sousTypeCompteur, value);
            }
        }

        private string _sousTypeCompteurLibelle;
        private string _sousTypeCompteur;
        /// <summary>
        /// Label and id pair that BindToEntity resolves as a dao.NatureReleve, not a
        /// dao.CodeLibelle.
        /// </summary>
        public string DerniereNatureReleveeLibelle
        {
            get
            {
                return _derniereNatureReleveeLibelle;
            }
            set
            {
                SetProperty<string>(ref _derniereNatureReleveeLibelle, value);
            }
        }
        public string DerniereNatureRelevee
        {
            get
            {
                return _derniereNatureRelevee;
            }
            set
            {
                SetProperty<string>(ref _derniereNatureRelevee, value);
            }
        }

        private string _derniereNatureReleveeLibelle;
        private string _derniereNatureRelevee;
        /// <summary>
        /// Label and id pair that BindToEntity resolves as a dao.ElementParc.
        /// </summary>
        public string ElementParcLibelle
        {
            get
            {
                return _elementParcLibelle;
            }
            set
            {
                SetProperty<string>(ref _elementParcLibelle, value);
            }
        }
        public string ElementParc
        {
            get
            {
                return _elementParc;
            }
            set
            {
                SetProperty<string>(ref _elementParc, value);
            }
        }

        private string _elementParcLibelle;
        private string _elementParc;
        /// <summary>
        /// Uses the same year 1901 threshold as DateHeureReleve when it is required.
        /// </summary>
        public DateTime DateDerniereSynchro
        {
            get
            {
                return _dateDerniereSynchro;
            }
            set
            {
                SetProperty<DateTime>(ref _dateDerniereSynchro, value);
            }
        }

        private DateTime _dateDerniereSynchro;
        public string Libelle
        {
            get
            {
                return _libelle;
            }
            set
            {
                SetProperty<string>(ref _libelle, value);
            }
        }

        private string _libelle;
        /// <summary>
        /// Adds nothing to the base Init. It only passes the entity to base.Init and returns that
        /// task.
        /// </summary>
        public override System.Threading.Tasks.Task Init(dao.CompteurMesure dao)
        {
            return base.Init(dao);
        }

        /// <summary>
        /// Fills every property from Entity. Each related object fills two properties: its Libelle,
        /// or "" when it is null, and the separate id property the entity exposes. When Entity is
        /// null, the properties keep their previous values.
        /// </summary>
        public override void BindToView()
        {
            if (Entity != null)
            {
                CodeParc = Entity.CodeParc;
                CodeBarreExterne = Entity.CodeBarreExterne;
                SensValeurRelevee = Entity.SensValeurRelevee;
                SuiviHistorique = Entity.SuiviHistorique;
                ValeurReelle = Entity.ValeurReelle;
                BorneMin = Entity.BorneMin;
                BorneMax = Entity.BorneMax;
                ValeurLue = Entity.ValeurLue;
                LimiteCompteur = Entity.LimiteCompteur;
                DateHeureReleve = Entity.DateHeureReleve;
                ConsigneProchainRelevage = Entity.ConsigneProchainRelevage;
                Note = Entity.Note;
                Lieu = Entity.Lieu;
                // The ?. and ?? make an unloaded related object show as an empty label instead of
                // throwing. The id on the next line is copied regardless.
                UniteComptageMesureLibelle = Entity.UniteComptageMesure?.Libelle ?? "";
                this.UniteComptageMesure = Entity.UniteComptageMesureId;
                GrandeurPhysiqueLibelle = Entity.GrandeurPhysique?.Libelle ?? "";
                GrandeurPhysique = Entity.GrandeurPhysiqueId;
                TypeCompteurLibelle = Entity.TypeCompteur?.Libelle ?? "";
                TypeCompteur = Entity.TypeCompteurId;
                SousTypeCompteurLibelle = Entity.SousTypeCompteur?.Libelle ?? "";
                SousTypeCompteur = Entity.SousTypeCompteurId;
                DerniereNatureReleveeLibelle = Entity.DerniereNatureRelevee?.Libelle ?? "";
                DerniereNatureRelevee = Entity.DerniereNatureReleveeId;
                ElementParcLibelle = Entity.ElementParc?.Libelle ?? "";
                ElementParc = Entity.ElementParcId;
                DateDerniereSynchro = Entity.DateDerniereSynchro;
                Libelle = Entity.Libelle;
            }
        }

        /// <summary>
        /// Copies the properties back onto Entity. Plain values are assigned directly. Related
        /// objects are rebuilt from the stored id strings, and the label properties are ignored.
        /// </summary>
        public override void BindToEntity()
        {
            if (Entity != null)
            {
                Entity.CodeParc = CodeParc;
                Entity.CodeBarreExterne = CodeBarreExterne;
                Entity.SensValeurRelevee = SensValeurRelevee;
                Entity.SuiviHistorique = SuiviHistorique;
                Entity.ValeurReelle = ValeurReelle;
                Entity.BorneMin = BorneMin;
                Entity.BorneMax = BorneMax;
                Entity.ValeurLue = ValeurLue;
                Entity.LimiteCompteur = LimiteCompteur;
                Entity.DateHeureReleve = DateHeureReleve;
                Entity.ConsigneProchainRelevage = ConsigneProchainRelevage;
                Entity.Note = Note;
                Entity.Lieu = Lieu;
                // Assigns the navigation object that the factory returns for the id, rather than
                // setting UniteComptageMesureId. Whatever GetObject gives for a null or empty id
                // is what the entity receives.
                Entity.UniteComptageMesure = dao.DomainObjectFactory.GetObject<dao.CodeLibelle>(this.UniteComptageMesure);
                Entity.GrandeurPhysique = dao.DomainObjectFactory.GetObject<dao.CodeLibelle>(this.GrandeurPhysique);
                Entity.TypeCompteur = dao.DomainObjectFactory.GetObject<dao.CodeLibelle>(this.TypeCompteur);
                Entity.SousTypeCompteur = dao.DomainObjectFactory.GetObject<dao.CodeLibelle>(this.SousTypeCompteur);
                Entity.DerniereNatureRelevee = dao.DomainObjectFactory.GetObject<dao.NatureReleve>(this.DerniereNatureRelevee);
                Entity.ElementParc = dao.DomainObjectFactory.GetObject<dao.ElementParc>(this.ElementParc);
                Entity.DateDerniereSynchro = DateDerniereSynchro;
                Entity.Libelle = Libelle;
            }
        }
        /// <summary>
        /// Runs the tests in declaration order and returns false at the first required field that
        /// is empty, so the caller learns only that some field failed, not which one. It returns
        /// true when nothing is required or every required field has a value. It does not test the
        /// label properties or the two bool flags.
        /// </summary>
        public bool CheckMandatory()
        {
            if (Personnalisation.CodeParc.Required && string.IsNullOrEmpty(CodeParc))
                return false;
            if (Personnalisation.CodeBarreExterne.Required && string.IsNullOrEmpty(CodeBarreExterne))
                return false;
            // For example, with ValeurReelle required and set to -3, the test -3 <= 0 holds and
            // the method returns false. With 12.5 it moves on to BorneMin.
            if (Personnalisation.ValeurReelle.Required && ValeurReelle <= 0)
                return false;
            if (Personnalisation.BorneMin.Required && BorneMin <= 0)
                return false;
            if (Personnalisation.BorneMax.Required && BorneMax <= 0)
                return false;
            if (Personnalisation.ValeurLue.Required && ValeurLue <= 0)
                return false;
            if (Personnalisation.LimiteCompteur.Required && LimiteCompteur <= 0)
                return false;
            // Example: with the relevé date still at its default value, whose Year is 1, the test
            // 1 <= 1901 holds and the method returns false. A date in 1902 passes.
            if (Personnalisation.DateHeureReleve.Required && DateHeureReleve.Year <= 1901)
                return false;
            if (Personnalisation.ConsigneProchainRelevage.Required && string.IsNullOrEmpty(ConsigneProchainRelevage))
                return false;
            if (Personnalisation.Note.Required && string.IsNullOrEmpty(Note))
                return false;
            if (Personnalisation.Lieu.Required && string.IsNullOrEmpty(Lieu))
                return false;
            if (Personnalisation.UniteComptageMesure.Required && string.IsNullOrEmpty(UniteComptageMesure))
                return false;
            if (Personnalisation.GrandeurPhysique.Required && string.IsNullOrEmpty(GrandeurPhysique))
                return false;
            if (Personnalisation.TypeCompteur.Required && string.IsNullOrEmpty(TypeCompteur))
                return false;
            if (Personnalisation.SousTypeCompteur.Required && string.IsNullOrEmpty(SousTypeCompteur))
                return false;
            if (Personnalisation.DerniereNatureRelevee.Required && string.IsNullOrEmpty(DerniereNatureRelevee))
                return false;
            if (Personnalisation.ElementParc.Required && string.IsNullOrEmpty(ElementParc))
                return false;
            if (Personnalisation.DateDerniereSynchro.Required && DateDerniereSynchro.Year <= 1901)
                return false;
            if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle))
                return false;
            return true;
        }
    }
}
