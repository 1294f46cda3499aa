/*
 * Converts a ModelRessource to and from SQLite form. After SQLiteModelBase copies the base fields,
 * Code and Note are assigned across in the chosen direction, including when they are null.
 */
using data;

namespace SQLite
{
  public class SQLiteModelRessource : SQLiteModelBase
  {
    public string Code { get; set; }
    public string Note { get; set; }

    public override void SQLiteConverter(ModelBase sqlServerChildObject)
    {
      ModelRessource child = (ModelRessource)sqlServerChildObject;
      base.SQLiteConverter(sqlServerChildObject);
      Code = child.Code;
      Note = child.Note;
    }

    public override void SQLServerConverter(ModelBase sqlServerChildObject)
    {
      ModelRessource child = (ModelRessource)sqlServerChildObject;
      base.SQLServerConverter(sqlServerChildObject);
      child.Code = Code;
      child.Note = Note;
    }
  }
}
