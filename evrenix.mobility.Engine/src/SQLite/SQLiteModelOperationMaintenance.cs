/*
 * Holds a ModelOperationMaintenance record in SQLite form and converts it in both directions. Each
 * converter casts the argument to ModelOperationMaintenance, calls the SQLiteModelBase version for
 * the shared fields, then assigns every declared property one by one. SQLiteConverter reads from
 * the model, and SQLServerConverter writes into it. Both methods cover the same property set in
 * the same order, so a record survives a round trip unchanged. Adding a property therefore means
 * adding it to both methods.
 */
using data;

namespace SQLite
{
  public class SQLiteModelOperationMaintenance : SQLiteModelBase
  {
    public bool ArretNecessaire { get; set; }
    public string Code { get; set; }
    public string CodeParc { get; set; }
    /// <summary>
    /// This decimal is copied exactly, with no rounding or sign check.
    /// </summary>
    public decimal CoutPrevu { get; set; }
    /// <summary>
    /// Both dates are non-nullable DateTime, so a missing date cannot be represented. Whatever
    /// value the source holds, including default(DateTime), is copied unchanged along with its
    /// Kind.
    /// </summary>
    public System.DateTime DateDeBase { get; set; }
    public System.DateTime DateDerniereReal { get; set; }
    /// <summary>
    /// Each converter copies these flags independently, so no combination of values is rejected.
    /// </summary>
    public bool Declenchement { get; set; }
    public bool Recalage { get; set; }
    public string DescriptifCompteRendu { get; set; }
    public string DescriptifDemande { get; set; }
    /// <summary>
    /// This decimal is copied exactly, with no unit conversion.
    /// </summary>
    public decimal DureeArret { get; set; }
    public bool QrCodeObligatoire { get; set; }
    public int NumeroOrdre { get; set; }
    /// <summary>
    /// Identifiers of related records are kept as strings. Null and empty values pass through both
    /// converters unchanged and are not looked up.
    /// </summary>
    public string AdresseId { get; set; }
    public string AxeAnalytiqueId { get; set; }
    public string CentreProfitId { get; set; }
    public string ContratId { get; set; }
    public string CouleurId { get; set; }
    public string ElementParcId { get; set; }
    public string NatureTechniqueId { get; set; }
    public string NiveauMaintenanceId { get; set; }
    public string PrioriteId { get; set; }
    public string ResponsableId { get; set; }
    public string SectionBudgetaireId { get; set; }
    public string SousTypeMaintenanceId { get; set; }
    public string SpecialiteId { get; set; }
    public string TypeInterventionId { get; set; }
    public string TypeMaintenanceId { get; set; }
    public string MereId { get; set; }

    public override void SQLiteConverter(ModelBase sqlServerChildObject)
    {
      // Casting first means an argument of another ModelBase subtype throws InvalidCastException
      // before the base copy changes this object.
      ModelOperationMaintenance child = (ModelOperationMaintenance)sqlServerChildObject;
      base.SQLiteConverter(sqlServerChildObject);
      ArretNecessaire = child.ArretNecessaire;
      Code = child.Code;
      CodeParc = child.CodeParc;
      CoutPrevu = child.CoutPrevu;
      DateDeBase = child.DateDeBase;
      DateDerniereReal = child.DateDerniereReal;
      Declenchement = child.Declenchement;
      Recalage = child.Recalage;
      DescriptifCompteRendu = child.DescriptifCompteRendu;
      DescriptifDemande = child.DescriptifDemande;
      DureeArret = child.DureeArret;
      QrCodeObligatoire = child.QrCodeObligatoire;
      NumeroOrdre = child.NumeroOrdre;
      AdresseId = child.AdresseId;
      AxeAnalytiqueId = child.AxeAnalytiqueId;
      CentreProfitId = child.CentreProfitId;
      ContratId = child.ContratId;
      CouleurId = child.CouleurId;
      ElementParcId = child.ElementParcId;
      NatureTechniqueId = child.NatureTechniqueId;
      NiveauMaintenanceId = child.NiveauMaintenanceId;
      PrioriteId = child.PrioriteId;
      ResponsableId = child.ResponsableId;
      SectionBudgetaireId = child.SectionBudgetaireId;
      SousTypeMaintenanceId = child.SousTypeMaintenanceId;
      SpecialiteId = child.SpecialiteId;
      TypeInterventionId = child.TypeInterventionId;
      TypeMaintenanceId = child.TypeMaintenanceId;
      MereId = child.MereId;
    }

    public override void SQLServerConverter(ModelBase sqlServerChildObject)
    {
      ModelOperationMaintenance child = (ModelOperationMaintenance)sqlServerChildObject;
      // The base copy writes the shared fields into the target before the declared properties
      // below. Those assignments do not depend on one another, so their order carries no meaning.
      base.SQLServerConverter(sqlServerChildObject);
      child.ArretNecessaire = ArretNecessaire;
      child.Code = Code;
      child.CodeParc = CodeParc;
      child.CoutPrevu = CoutPrevu;
      child.DateDeBase = DateDeBase;
      child.DateDerniereReal = DateDerniereReal;
      child.Declenchement = Declenchement;
      child.Recalage = Recalage;
      child.DescriptifCompteRendu = DescriptifCompteRendu;
      child.DescriptifDemande = DescriptifDemande;
      child.DureeArret = DureeArret;
      child.QrCodeObligatoire = QrCodeObligatoire;
      child.NumeroOrdre = NumeroOrdre;
      child.AdresseId = AdresseId;
      child.AxeAnalytiqueId = AxeAnalytiqueId;
      child.CentreProfitId = CentreProfitId;
      child.ContratId = ContratId;
      child.CouleurId = CouleurId;
      child.ElementParcId = ElementParcId;
      child.NatureTechniqueId = NatureTechniqueId;
      child.NiveauMaintenanceId = NiveauMaintenanceId;
      child.PrioriteId = PrioriteId;
      child.ResponsableId = ResponsableId;
      child.SectionBudgetaireId = SectionBudgetaireId;
      child.SousTypeMaintenanceId = SousTypeMaintenanceId;
      child.SpecialiteId = SpecialiteId;
      child.TypeInterventionId = TypeInterventionId;
      child.TypeMaintenanceId = TypeMaintenanceId;
      child.MereId = MereId;
    }
  }
}
