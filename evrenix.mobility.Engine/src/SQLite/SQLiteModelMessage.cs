/*
 * Converts a ModelMessage to and from SQLite form. The argument is cast, SQLiteModelBase copies
 * the base fields, and then the six declared properties move across in the chosen direction.
 */
using data;

namespace SQLite
{
  public class SQLiteModelMessage : SQLiteModelBase
  {
    public string Objet { get; set; }
    public string Corps { get; set; }
    public string EmetteurId { get; set; }
    public string TypeMessageId { get; set; }
    public bool Envoye { get; set; }
    /// <summary>
    /// This is a non-nullable DateTime, so a missing date cannot be represented. The source value,
    /// including default(DateTime), is copied as it is.
    /// </summary>
    public System.DateTime DateEnvoiReception { get; set; }

    public override void SQLiteConverter(ModelBase sqlServerChildObject)
    {
      ModelMessage child = (ModelMessage)sqlServerChildObject;
      base.SQLiteConverter(sqlServerChildObject);
      Objet = child.Objet;
      Corps = child.Corps;
      EmetteurId = child.EmetteurId;
      TypeMessageId = child.TypeMessageId;
      Envoye = child.Envoye;
      DateEnvoiReception = child.DateEnvoiReception;
    }

    public override void SQLServerConverter(ModelBase sqlServerChildObject)
    {
      ModelMessage child = (ModelMessage)sqlServerChildObject;
      base.SQLServerConverter(sqlServerChildObject);
      child.Objet = Objet;
      child.Corps = Corps;
      child.EmetteurId = EmetteurId;
      child.TypeMessageId = TypeMessageId;
      child.Envoye = Envoye;
      child.DateEnvoiReception = DateEnvoiReception;
    }
  }
}
