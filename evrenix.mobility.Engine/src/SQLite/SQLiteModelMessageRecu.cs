/*
 * Converts a ModelMessageRecu to and from SQLite form. SQLiteModelBase handles the base fields,
 * then the Lu flag and the two identifier strings are assigned across. Nothing checks that those
 * identifiers point to existing rows.
 */
using data;

namespace SQLite
{
  public class SQLiteModelMessageRecu : SQLiteModelBase
  {
    public bool Lu { get; set; }
    public string DestinataireId { get; set; }
    public string MessageId { get; set; }

    public override void SQLiteConverter(ModelBase sqlServerChildObject)
    {
      ModelMessageRecu child = (ModelMessageRecu)sqlServerChildObject;
      base.SQLiteConverter(sqlServerChildObject);
      Lu = child.Lu;
      DestinataireId = child.DestinataireId;
      MessageId = child.MessageId;
    }

    public override void SQLServerConverter(ModelBase sqlServerChildObject)
    {
      ModelMessageRecu child = (ModelMessageRecu)sqlServerChildObject;
      base.SQLServerConverter(sqlServerChildObject);
      child.Lu = Lu;
      child.DestinataireId = DestinataireId;
      child.MessageId = MessageId;
    }
  }
}
