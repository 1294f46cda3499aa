/*
 * Holds a ModelRelArticleEtablissement record in SQLite form and copies it both ways.
 * SQLiteConverter casts the model, lets SQLiteModelBase take the shared fields, then reads each
 * declared property. SQLServerConverter does the same but writes into the model.
 */
using data;

namespace SQLite
{
  public class SQLiteModelRelArticleEtablissement : SQLiteModelBase
  {
    public string Designation { get; set; }
    public string ReferenceFournisseur { get; set; }
    /// <summary>
    /// Quantities, prices and Remise are decimal and are moved exactly. No price is derived from
    /// them here.
    /// </summary>
    public decimal QuantiteDeConditionnement { get; set; }
    public decimal PrixUnitaire { get; set; }
    public decimal Remise { get; set; }
    public string UniteId { get; set; }
    public string ArticleId { get; set; }
    public string ClientId { get; set; }
    public string FournisseurId { get; set; }
    public int Delai { get; set; }
    /// <summary>
    /// Both dates are non-nullable DateTime values copied with their Kind, so neither can be empty.
    /// </summary>
    public System.DateTime DateValidite { get; set; }
    public System.DateTime DateMajPrix { get; set; }
    /// <summary>
    /// This flag is copied per row only. Nothing here ensures there is a single preferred supplier
    /// per article.
    /// </summary>
    public bool FournisseurPreferentiel { get; set; }

    public override void SQLiteConverter(ModelBase sqlServerChildObject)
    {
      // The cast runs before the base call, so a wrong ModelBase subtype throws
      // InvalidCastException before anything is copied.
      ModelRelArticleEtablissement child = (ModelRelArticleEtablissement)sqlServerChildObject;
      base.SQLiteConverter(sqlServerChildObject);
      Designation = child.Designation;
      ReferenceFournisseur = child.ReferenceFournisseur;
      QuantiteDeConditionnement = child.QuantiteDeConditionnement;
      PrixUnitaire = child.PrixUnitaire;
      Remise = child.Remise;
      UniteId = child.UniteId;
      ArticleId = child.ArticleId;
      ClientId = child.ClientId;
      FournisseurId = child.FournisseurId;
      Delai = child.Delai;
      DateValidite = child.DateValidite;
      DateMajPrix = child.DateMajPrix;
      FournisseurPreferentiel = child.FournisseurPreferentiel;
    }

    public override void SQLServerConverter(ModelBase sqlServerChildObject)
    {
      ModelRelArticleEtablissement child = (ModelRelArticleEtablissement)sqlServerChildObject;
      base.SQLServerConverter(sqlServerChildObject);
      child.Designation = Designation;
      child.ReferenceFournisseur = ReferenceFournisseur;
      child.QuantiteDeConditionnement = QuantiteDeConditionnement;
      child.PrixUnitaire = PrixUnitaire;
      child.Remise = Remise;
      child.UniteId = UniteId;
      child.ArticleId = ArticleId;
      child.ClientId = ClientId;
      child.FournisseurId = FournisseurId;
      child.Delai = Delai;
      child.DateValidite = DateValidite;
      child.DateMajPrix = DateMajPrix;
      child.FournisseurPreferentiel = FournisseurPreferentiel;
    }
  }
}
