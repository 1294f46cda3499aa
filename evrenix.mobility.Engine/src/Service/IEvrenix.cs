using core;

namespace service
{
    /// <summary>
    /// The companion web application, reached at the address set in "urlIEvrenix" (empty when
    /// there is none).
    /// </summary>
    public class IEvrenix
    {
        public string Adresse { get; }

        public IEvrenix()
        {
            Adresse = ConfigurationManagerAccess.Manager.GetValue("urlIEvrenix", "");
        }
    }
}
