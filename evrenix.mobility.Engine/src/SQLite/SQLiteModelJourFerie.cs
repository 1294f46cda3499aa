/*
 * Converts a ModelJourFerie record to and from SQLite form. After SQLiteModelBase copies the base
 * fields, Jour and SiteId are assigned across, with Jour copied as a DateTime value and no
 * time-zone change.
 */
using data;

namespace SQLite
{
  public class SQLiteModelJourFerie : SQLiteModelBase
  {
    public System.DateTime Jour { get; set; }
    public string SiteId { get; set; }

    public override void SQLiteConverter(ModelBase sqlServerChildObject)
    {
      ModelJourFerie child = (ModelJourFerie)sqlServerChildObject;
      base.SQLiteConverter(sqlServerChildObject);
      Jour = child.Jour;
      SiteId = child.SiteId;
    }

    public override void SQLServerConverter(ModelBase sqlServerChildObject)
    {
      ModelJourFerie child = (ModelJourFerie)sqlServerChildObject;
      base.SQLServerConverter(sqlServerChildObject);
      child.Jour = Jour;
      child.SiteId = SiteId;
    }
  }
}
