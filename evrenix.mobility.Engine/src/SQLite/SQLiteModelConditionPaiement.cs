/*
 * Converts a ModelConditionPaiement record to and from its SQLite form. The argument is cast,
 * SQLiteModelBase handles the base fields, and then the five declared properties are copied in the
 * chosen direction.
 */
using data;

namespace SQLite
{
  public class SQLiteModelConditionPaiement : SQLiteModelBase
  {
    public bool FinDeMois { get; set; }
    public int Quantite { get; set; }
    public int LeCombien { get; set; }
    public string Note { get; set; }
    public string UniteCalendaireId { get; set; }

    public override void SQLiteConverter(ModelBase sqlServerChildObject)
    {
      // An argument of any other ModelBase subtype makes this cast throw InvalidCastException
      // before the base copy runs.
      ModelConditionPaiement child = (ModelConditionPaiement)sqlServerChildObject;
      base.SQLiteConverter(sqlServerChildObject);
      FinDeMois = child.FinDeMois;
      Quantite = child.Quantite;
      LeCombien = child.LeCombien;
      Note = child.Note;
      UniteCalendaireId = child.UniteCalendaireId;
    }

    public override void SQLServerConverter(ModelBase sqlServerChildObject)
    {
      ModelConditionPaiement child = (ModelConditionPaiement)sqlServerChildObject;
      base.SQLServerConverter(sqlServerChildObject);
      child.FinDeMois = FinDeMois;
      child.Quantite = Quantite;
      child.LeCombien = LeCombien;
      child.Note = Note;
      child.UniteCalendaireId = UniteCalendaireId;
    }
  }
}
