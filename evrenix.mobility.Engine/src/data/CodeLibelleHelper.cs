/*
 * Looks up a CodeLibelle by class and code joined as "classe#code", and never returns null.
 */
using dao;

namespace data
{
    public class CodeLibelleHelper
    {
        public static CodeLibelle GetObject(string classe, string code)
        {
            string id = classe + "#" + code;
            CodeLibelle value = DomainObjectFactory.GetObject<CodeLibelle>(id);
            if (value == null)
            {
                // When nothing is found, the code is passed for both remaining constructor
                // arguments, e.g. ("PAYS", "FR") gives id "PAYS#FR".
                return new CodeLibelle(id, code, code);
            }
            return value;
        }
    }
}
