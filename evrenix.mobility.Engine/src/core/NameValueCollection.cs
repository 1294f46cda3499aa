/*
 * A serializable string-to-string dictionary with no added behaviour.
 */
using System.Collections.Generic;

namespace core
{
    [System.Serializable]
    public class NameValueCollection : Dictionary<string, string>
    {
      
        public NameValueCollection() : base()
        {
        }

    }
}
