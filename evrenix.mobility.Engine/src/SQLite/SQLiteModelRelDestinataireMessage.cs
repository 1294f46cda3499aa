/*
 * Converts a ModelRelDestinataireMessage to and from SQLite form. SQLiteModelBase copies the base
 * fields, then AdresseMail and the two identifier strings are assigned across. The address is
 * neither validated nor normalised, and null values pass through.
 */
using data;

namespace SQLite
{
  public class SQLiteModelRelDestinataireMessage : SQLiteModelBase
  {
    public string AdresseMail { get; set; }
    public string PersonneId { get; set; }
    public string MessageId { get; set; }

    public override void SQLiteConverter(ModelBase sqlServerChildObject)
    {
      ModelRelDestinataireMessage child = (ModelRelDestinataireMessage)sqlServerChildObject;
      base.SQLiteConverter(sqlServerChildObject);
      AdresseMail = child.AdresseMail;
      PersonneId = child.PersonneId;
      MessageId = child.MessageId;
    }

    public override void SQLServerConverter(ModelBase sqlServerChildObject)
    {
      ModelRelDestinataireMessage child = (ModelRelDestinataireMessage)sqlServerChildObject;
      base.SQLServerConverter(sqlServerChildObject);
      child.AdresseMail = AdresseMail;
      child.PersonneId = PersonneId;
      child.MessageId = MessageId;
    }
  }
}
