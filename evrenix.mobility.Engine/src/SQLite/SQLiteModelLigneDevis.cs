/*
 * Stores a ModelLigneDevis line in SQLite form and copies it both ways. SQLiteConverter casts the
 * model, lets SQLiteModelBase take the shared fields, then reads each declared property.
 * SQLServerConverter repeats the same sequence but writes into the model. Amounts, prices, rates
 * and identifiers are moved exactly as they are, without being recomputed or checked.
 */
using data;

namespace SQLite
{
  public class SQLiteModelLigneDevis : SQLiteModelBase
  {
    public string Designation { get; set; }
    public string Numero { get; set; }
    public int NumeroOrdre { get; set; }
    public int Niveau { get; set; }
    public string CodeImputationParc { get; set; }
    public string ImputationParcId { get; set; }
    public string TypeAchatVenteId { get; set; }
    public string TypeLigneId { get; set; }
    /// <summary>
    /// Montant and MontantDevise are stored figures and are not derived here from PrixUnitaire,
    /// QuantiteAchatVente, Remise or TauxDevise. Code that changes one of those inputs must also
    /// update the amounts.
    /// </summary>
    public decimal Montant { get; set; }
    public decimal MontantDevise { get; set; }
    public string UniteAchatVenteId { get; set; }
    public decimal PrixUnitaire { get; set; }
    public decimal PrixUnitaireDevise { get; set; }
    public decimal QuantiteAchatVente { get; set; }
    public decimal Remise { get; set; }
    public decimal TauxDevise { get; set; }
    public string DeviseId { get; set; }
    public string EnteteId { get; set; }
    public string ArticleId { get; set; }
    public string ContratId { get; set; }
    public int Delai { get; set; }
    public string NoteCalculPrix { get; set; }
    public string StatutId { get; set; }
    public string SousStatutId { get; set; }
    /// <summary>
    /// MereId is copied as a plain string. No lookup checks that it refers to an existing row, and
    /// a null value passes through.
    /// </summary>
    public string MereId { get; set; }

    public override void SQLiteConverter(ModelBase sqlServerChildObject)
    {
      // Casting before the base call means a wrong ModelBase subtype throws InvalidCastException
      // while both objects are still untouched.
      ModelLigneDevis child = (ModelLigneDevis)sqlServerChildObject;
      base.SQLiteConverter(sqlServerChildObject);
      Designation = child.Designation;
      Numero = child.Numero;
      NumeroOrdre = child.NumeroOrdre;
      Niveau = child.Niveau;
      CodeImputationParc = child.CodeImputationParc;
      ImputationParcId = child.ImputationParcId;
      TypeAchatVenteId = child.TypeAchatVenteId;
      TypeLigneId = child.TypeLigneId;
      Montant = child.Montant;
      MontantDevise = child.MontantDevise;
      UniteAchatVenteId = child.UniteAchatVenteId;
      PrixUnitaire = child.PrixUnitaire;
      PrixUnitaireDevise = child.PrixUnitaireDevise;
      QuantiteAchatVente = child.QuantiteAchatVente;
      Remise = child.Remise;
      TauxDevise = child.TauxDevise;
      DeviseId = child.DeviseId;
      EnteteId = child.EnteteId;
      ArticleId = child.ArticleId;
      ContratId = child.ContratId;
      Delai = child.Delai;
      NoteCalculPrix = child.NoteCalculPrix;
      StatutId = child.StatutId;
      SousStatutId = child.SousStatutId;
      MereId = child.MereId;
    }

    public override void SQLServerConverter(ModelBase sqlServerChildObject)
    {
      ModelLigneDevis child = (ModelLigneDevis)sqlServerChildObject;
      // Base fields are written into the target first. The assignments that follow cover the same
      // properties that SQLiteConverter reads, which keeps the round trip symmetric.
      base.SQLServerConverter(sqlServerChildObject);
      child.Designation = Designation;
      child.Numero = Numero;
      child.NumeroOrdre = NumeroOrdre;
      child.Niveau = Niveau;
      child.CodeImputationParc = CodeImputationParc;
      child.ImputationParcId = ImputationParcId;
      child.TypeAchatVenteId = TypeAchatVenteId;
      child.TypeLigneId = TypeLigneId;
      child.Montant = Montant;
      child.MontantDevise = MontantDevise;
      child.UniteAchatVenteId = UniteAchatVenteId;
      child.PrixUnitaire = PrixUnitaire;
      child.PrixUnitaireDevise = PrixUnitaireDevise;
      child.QuantiteAchatVente = QuantiteAchatVente;
      child.Remise = Remise;
      child.TauxDevise = TauxDevise;
      child.DeviseId = DeviseId;
      child.EnteteId = EnteteId;
      child.ArticleId = ArticleId;
      child.ContratId = ContratId;
      child.Delai = Delai;
      child.NoteCalculPrix = NoteCalculPrix;
      child.StatutId = StatutId;
      child.SousStatutId = SousStatutId;
      child.MereId = MereId;
    }
  }
}
