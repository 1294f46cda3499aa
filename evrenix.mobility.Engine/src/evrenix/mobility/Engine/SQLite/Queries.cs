/*
 * Supplies a raw SQLite query string for unrealised expense lines flagged as on-call.
 */
namespace evrenix.mobility.Engine.SQLite
{
    public class Queries
    {
        public static string GetAstreintes() 
        {
            // strftime('%s') compares both dates as Unix seconds, keeping rows dated from the
            // start of yesterday onward.
            return @"SELECT * FROM SQLiteModelLigneDepense LDep LEFT JOIN SQLiteModelSousLigneDepense SLDep ON LDep.SousLigneDepenseId = SLDep.Id WHERE LDep.TypeMouvementId = 'TYPE-MOUVEMENT#T40'
AND LDep.Realise = '0' AND CAST(strftime('%s', LDep.DateAchatVente)  AS  integer) >= CAST(strftime('%s', date('now','-1 day'))  AS  integer) AND SLDep.Astreinte = '1'";
        }
    }
}
