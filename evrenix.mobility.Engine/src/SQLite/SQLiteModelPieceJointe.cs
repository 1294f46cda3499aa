/*
 * Converts a ModelPieceJointe to and from SQLite form. SQLiteModelBase copies the base fields
 * first, then the declared properties are assigned across in the chosen direction.
 */
using data;

namespace SQLite
{
  public class SQLiteModelPieceJointe : SQLiteModelBase
  {
    public bool Entite { get; set; }
    public string Identifiant { get; set; }
    public string Shapetype { get; set; }
    public string NomFichier { get; set; }
    /// <summary>
    /// Data is an array, so assignment makes both objects share the same byte[] instance. A later
    /// change to its contents is visible on both sides.
    /// </summary>
    public byte[] Data { get; set; }
    public string MessageId { get; set; }

    public override void SQLiteConverter(ModelBase sqlServerChildObject)
    {
      ModelPieceJointe child = (ModelPieceJointe)sqlServerChildObject;
      base.SQLiteConverter(sqlServerChildObject);
      Entite = child.Entite;
      Identifiant = child.Identifiant;
      Shapetype = child.Shapetype;
      NomFichier = child.NomFichier;
      Data = child.Data;
      MessageId = child.MessageId;
    }

    public override void SQLServerConverter(ModelBase sqlServerChildObject)
    {
      ModelPieceJointe child = (ModelPieceJointe)sqlServerChildObject;
      base.SQLServerConverter(sqlServerChildObject);
      child.Entite = Entite;
      child.Identifiant = Identifiant;
      child.Shapetype = Shapetype;
      child.NomFichier = NomFichier;
      child.Data = Data;
      child.MessageId = MessageId;
    }
  }
}
