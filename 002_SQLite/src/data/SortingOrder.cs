namespace data
{
    /// <summary>
    /// A sort on one property, as configured for lists (property name and direction).
    /// </summary>
    public class SortingOrder
    {
        public string PropertyName { get; set; }
        public SortOrder Order { get; set; }
    }
}
