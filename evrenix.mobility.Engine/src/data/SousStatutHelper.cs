/*
 * Looks up a sub-status by code in the offline data manager, using the type name "SousStatut" as
 * the collection key.
 */
using dao;

namespace data
{
    public class SousStatutHelper
    {
        public static SousStatut GetObject(string code)
        {
            return ((IDataManager)DataManager.Offline).GetObject<SousStatut>(typeof(SousStatut).Name, code);
        }
    }
}
