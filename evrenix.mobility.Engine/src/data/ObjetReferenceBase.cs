namespace data
{
    /// <summary>
    /// Base of the reference catalogues (Referentiel): the codes, statuses and labels the
    /// application knows by name.
    /// </summary>
    public class ObjetReferenceBase
    {
    }
}
