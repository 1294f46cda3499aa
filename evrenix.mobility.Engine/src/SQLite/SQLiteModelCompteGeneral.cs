/*
 * Holds a ModelCompteGeneral record in the shape used for SQLite and copies it both ways.
 * SQLiteConverter reads the model into this object, and SQLServerConverter writes this object back
 * into a passed model. Each method first lets SQLiteModelBase handle the shared base fields, then
 * copies the four declared properties.
 */
using data;

namespace SQLite
{
  public class SQLiteModelCompteGeneral : SQLiteModelBase
  {
    public string SocieteId { get; set; }
    public string TypeCompteId { get; set; }
    public string RubriqueId { get; set; }
    public decimal TauxTva { get; set; }

    public override void SQLiteConverter(ModelBase sqlServerChildObject)
    {
      ModelCompteGeneral child = (ModelCompteGeneral)sqlServerChildObject;
      base.SQLiteConverter(sqlServerChildObject);
      SocieteId = child.SocieteId;
      TypeCompteId = child.TypeCompteId;
      RubriqueId = child.RubriqueId;
      TauxTva = child.TauxTva;
    }

    public override void SQLServerConverter(ModelBase sqlServerChildObject)
    {
      ModelCompteGeneral child = (ModelCompteGeneral)sqlServerChildObject;
      base.SQLServerConverter(sqlServerChildObject);
      child.SocieteId = SocieteId;
      child.TypeCompteId = TypeCompteId;
      child.RubriqueId = RubriqueId;
      child.TauxTva = TauxTva;
    }
  }
}
