namespace evrenix.antenna.business.connector
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Item type declared among the known types of ITEM; it carries no field of its own.
    /// </summary>
    [DataContract]
    public class ITEM350 : ITEM
    {
    }

    /// <summary>
    /// Item type declared among the known types of ITEM; it carries no field of its own.
    /// </summary>
    [DataContract]
    public class ITEM800 : ITEM
    {
    }
}
