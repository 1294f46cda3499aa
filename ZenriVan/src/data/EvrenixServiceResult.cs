using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace data
{
    /// <summary>
    /// The server's answer to a save or an operation: success, returned values (the new Id of a
    /// creation first), messages and the exception text.
    /// </summary>
    [Serializable, DataContract]
    public class EvrenixServiceResult
    {
        [DataMember]
        public bool Resultat { get; set; }

        [DataMember]
        public string Exception { get; set; }

        [DataMember]
        public string MessageRetour { get; set; }

        /// <summary>
        /// The returned values joined with ';'.
        /// </summary>
        [DataMember]
        public string ValeurRetour { get; set; }

        [DataMember]
        public List<OperationMessage> OperationMessages { get; set; } = new List<OperationMessage>();

        /// <summary>
        /// The index-th value of ValeurRetour (split on ';'), or the whole of it with no index;
        /// null when there is no such value.
        /// </summary>
        public string GetValeurRetour(int index = -1)
        {
            if (ValeurRetour == null || index < 0)
                return ValeurRetour;
            string[] valeurs = ValeurRetour.Split(';');
            return index < valeurs.Length ? valeurs[index] : null;
        }

        /// <summary>
        /// The first error of the operation messages as a title and a message; else the returned
        /// message and the exception.
        /// </summary>
        public EvrenixMessage ToEvrenixMessage()
        {
            EvrenixMessage err = OperationMessages?.Where(m => m.Errors != null).SelectMany(m => m.Errors).FirstOrDefault();
            if (err != null)
                return new EvrenixMessage { Title = err.Title, Message = err.Corps, Causes = err.Causes };
            return new EvrenixMessage { Title = MessageRetour, Message = Exception };
        }
    }

    /// <summary>
    /// The messages the server gave for one operation.
    /// </summary>
    [Serializable, DataContract]
    public class OperationMessage
    {
        [DataMember]
        public string Operation { get; set; }

        [DataMember]
        public List<EvrenixMessage> Errors { get; set; }
    }

    /// <summary>
    /// One message of the server: a title, its text (Corps) and the causes.
    /// </summary>
    [Serializable, DataContract]
    public class EvrenixMessage
    {
        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Corps { get; set; }

        [DataMember]
        public List<string> Causes { get; set; } = new List<string>();

        public string Message
        {
            get { return Corps; }
            set { Corps = value; }
        }
    }
}
