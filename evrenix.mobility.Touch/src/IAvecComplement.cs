namespace evrenix.mobility.Touch
{
    /// <summary>
    /// A model carrying complements, seen through its status.
    /// </summary>
    public interface IAvecComplement
    {
        string Statut { get; set; }
    }
}
