/*
 * Holds a ModelGeoPositionnement record in SQLite form. SQLiteConverter fills this object from the
 * model and SQLServerConverter writes it back, each after SQLiteModelBase has handled the shared
 * fields. Both methods copy the same declared properties and do no conversion or validation of
 * coordinates or time.
 */
using data;

namespace SQLite
{
  public class SQLiteModelGeoPositionnement : SQLiteModelBase
  {
    public string Note { get; set; }
    /// <summary>
    /// Coordinates and altitude are decimal, so the assignments move them without floating-point
    /// rounding.
    /// </summary>
    public decimal Longitude { get; set; }
    public decimal Latitude { get; set; }
    public decimal Altitude { get; set; }
    /// <summary>
    /// DateTime is a struct, so the timestamp is copied together with its Kind. Neither method
    /// converts between local time and UTC.
    /// </summary>
    public System.DateTime DateHeure { get; set; }
    public bool MesureFaite { get; set; }
    public string Origine { get; set; }
    public string CodeParc { get; set; }
    public string PersonneId { get; set; }
    public string InterventionId { get; set; }
    public string TypePositionId { get; set; }
    public string DemandeInterventionId { get; set; }
    public string ParcId { get; set; }

    public override void SQLiteConverter(ModelBase sqlServerChildObject)
    {
      ModelGeoPositionnement child = (ModelGeoPositionnement)sqlServerChildObject;
      base.SQLiteConverter(sqlServerChildObject);
      Note = child.Note;
      Longitude = child.Longitude;
      Latitude = child.Latitude;
      Altitude = child.Altitude;
      DateHeure = child.DateHeure;
      MesureFaite = child.MesureFaite;
      Origine = child.Origine;
      CodeParc = child.CodeParc;
      PersonneId = child.PersonneId;
      InterventionId = child.InterventionId;
      TypePositionId = child.TypePositionId;
      DemandeInterventionId = child.DemandeInterventionId;
      ParcId = child.ParcId;
    }

    public override void SQLServerConverter(ModelBase sqlServerChildObject)
    {
      ModelGeoPositionnement child = (ModelGeoPositionnement)sqlServerChildObject;
      base.SQLServerConverter(sqlServerChildObject);
      child.Note = Note;
      child.Longitude = Longitude;
      child.Latitude = Latitude;
      child.Altitude = Altitude;
      child.DateHeure = DateHeure;
      child.MesureFaite = MesureFaite;
      child.Origine = Origine;
      child.CodeParc = CodeParc;
      child.PersonneId = PersonneId;
      child.InterventionId = InterventionId;
      child.TypePositionId = TypePositionId;
      child.DemandeInterventionId = DemandeInterventionId;
      child.ParcId = ParcId;
    }
  }
}
