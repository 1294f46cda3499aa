/*
 * Carries a ModelConditionDeDeclenchement record in SQLite form and converts it in both directions
 * by plain field-by-field assignment. SQLiteConverter casts the argument, lets SQLiteModelBase
 * copy the base fields, then pulls every declared property from the model. SQLServerConverter
 * follows the same order but pushes the values into the model instead. The two methods assign the
 * same set of properties, so a round trip reproduces them unchanged. A property added to one
 * method but not the other would be lost on that leg without any error.
 */
using data;

namespace SQLite
{
  public class SQLiteModelConditionDeDeclenchement : SQLiteModelBase
  {
    /// <summary>
    /// These flags and bounds are copied as they are. Neither converter checks that BorneMin is
    /// below BorneMax or that JourDuMois is a valid day, so any such range rule must be enforced by
    /// the code that reads these values.
    /// </summary>
    public bool BaseEnCombientieme { get; set; }
    public bool BaseEnSemaine { get; set; }
    public decimal BorneMax { get; set; }
    public decimal BorneMin { get; set; }
    public bool DeclenchementSurOff { get; set; }
    public bool FrequenceMini { get; set; }
    public int JourDuMois { get; set; }
    public int PeriodiciteCalendaire { get; set; }
    public int PeriodiciteCompteur { get; set; }
    /// <summary>
    /// Seven weekday flags are followed by twelve month flags. Each one is an independent bool, so
    /// any combination, including none set or all set, round-trips unchanged.
    /// </summary>
    public bool Dimanche { get; set; }
    public bool Lundi { get; set; }
    public bool Mardi { get; set; }
    public bool Mercredi { get; set; }
    public bool Jeudi { get; set; }
    public bool Vendredi { get; set; }
    public bool Samedi { get; set; }
    public bool Janvier { get; set; }
    public bool Fevrier { get; set; }
    public bool Mars { get; set; }
    public bool Avril { get; set; }
    public bool Mai { get; set; }
    public bool Juin { get; set; }
    public bool Juillet { get; set; }
    public bool Aout { get; set; }
    public bool Septembre { get; set; }
    public bool Octobre { get; set; }
    public bool Novembre { get; set; }
    public bool Decembre { get; set; }
    /// <summary>
    /// Identifiers of related records are kept as strings and are not looked up here. A null value
    /// stays null in both directions.
    /// </summary>
    public string CibleId { get; set; }
    public string CombientiemeId { get; set; }
    public string CompteurMesureId { get; set; }
    public string ConditionModeleId { get; set; }
    public string JourDeSemaineId { get; set; }
    public string MoisId { get; set; }
    public string TypeConditionDeclenchementId { get; set; }
    public string UniteCalendaireId { get; set; }

    public override void SQLiteConverter(ModelBase sqlServerChildObject)
    {
      // The cast comes before the base call, so an argument of any other ModelBase subtype throws
      // InvalidCastException before either object is modified.
      ModelConditionDeDeclenchement child = (ModelConditionDeDeclenchement)sqlServerChildObject;
      base.SQLiteConverter(sqlServerChildObject);
      BaseEnCombientieme = child.BaseEnCombientieme;
      BaseEnSemaine = child.BaseEnSemaine;
      BorneMax = child.BorneMax;
      BorneMin = child.BorneMin;
      DeclenchementSurOff = child.DeclenchementSurOff;
      FrequenceMini = child.FrequenceMini;
      JourDuMois = child.JourDuMois;
      PeriodiciteCalendaire = child.PeriodiciteCalendaire;
      PeriodiciteCompteur = child.PeriodiciteCompteur;
      Dimanche = child.Dimanche;
      Lundi = child.Lundi;
      Mardi = child.Mardi;
      Mercredi = child.Mercredi;
      Jeudi = child.Jeudi;
      Vendredi = child.Vendredi;
      Samedi = child.Samedi;
      Janvier = child.Janvier;
      Fevrier = child.Fevrier;
      Mars = child.Mars;
      Avril = child.Avril;
      Mai = child.Mai;
      Juin = child.Juin;
      Juillet = child.Juillet;
      Aout = child.Aout;
      Septembre = child.Septembre;
      Octobre = child.Octobre;
      Novembre = child.Novembre;
      Decembre = child.Decembre;
      CibleId = child.CibleId;
      CombientiemeId = child.CombientiemeId;
      CompteurMesureId = child.CompteurMesureId;
      ConditionModeleId = child.ConditionModeleId;
      JourDeSemaineId = child.JourDeSemaineId;
      MoisId = child.MoisId;
      TypeConditionDeclenchementId = child.TypeConditionDeclenchementId;
      UniteCalendaireId = child.UniteCalendaireId;
    }

    public override void SQLServerConverter(ModelBase sqlServerChildObject)
    {
      ModelConditionDeDeclenchement child = (ModelConditionDeDeclenchement)sqlServerChildObject;
      // Base fields are written into the target first. The assignments below then set only the
      // properties this class declares.
      base.SQLServerConverter(sqlServerChildObject);
      child.BaseEnCombientieme = BaseEnCombientieme;
      child.BaseEnSemaine = BaseEnSemaine;
      child.BorneMax = BorneMax;
      child.BorneMin = BorneMin;
      child.DeclenchementSurOff = DeclenchementSurOff;
      child.FrequenceMini = FrequenceMini;
      child.JourDuMois = JourDuMois;
      child.PeriodiciteCalendaire = PeriodiciteCalendaire;
      child.PeriodiciteCompteur = PeriodiciteCompteur;
      child.Dimanche = Dimanche;
      child.Lundi = Lundi;
      child.Mardi = Mardi;
      child.Mercredi = Mercredi;
      child.Jeudi = Jeudi;
      child.Vendredi = Vendredi;
      child.Samedi = Samedi;
      child.Janvier = Janvier;
      child.Fevrier = Fevrier;
      child.Mars = Mars;
      child.Avril = Avril;
      child.Mai = Mai;
      child.Juin = Juin;
      child.Juillet = Juillet;
      child.Aout = Aout;
      child.Septembre = Septembre;
      child.Octobre = Octobre;
      child.Novembre = Novembre;
      child.Decembre = Decembre;
      child.CibleId = CibleId;
      child.CombientiemeId = CombientiemeId;
      child.CompteurMesureId = CompteurMesureId;
      child.ConditionModeleId = ConditionModeleId;
      child.JourDeSemaineId = JourDeSemaineId;
      child.MoisId = MoisId;
      child.TypeConditionDeclenchementId = TypeConditionDeclenchementId;
      child.UniteCalendaireId = UniteCalendaireId;
    }
  }
}
