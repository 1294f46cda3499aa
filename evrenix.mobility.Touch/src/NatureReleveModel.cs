/*
 * Exposes the wrapped entity's code, or null when Entity is null.
 */
using dao;

namespace evrenix.mobility.Touch
{
    public class NatureReleveModel : EditModel<NatureReleve>
    {
        public string Code { get => Entity?.Code; }
    }
}
