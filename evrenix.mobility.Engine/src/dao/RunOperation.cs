/*
 * Describes one operation by id, recording its creation time in ticks and the files that must be
 * pulled for it.
 */
using System;
using System.Collections.Generic;

namespace dao
{
    public class RunOperation
    {
        private string _id=string.Empty;

        public string Id
        {
            get { return _id; }
            private set { _id = value; }
        }

        private string _parameters = string.Empty;

        public string Parameters {
            set { _parameters = value; }
        }
        public DomainObject Persistent { get; set; }

        public long TimeStamp { get; private set; }
        public bool FilesRequired { get; private set; }

        List<string> requiredPulledFiles = new List<string>();
        public List<string> RequiredPulledFiles { get { return requiredPulledFiles; } }

      

        private RunOperation()
        {
        }
        /// <summary>
        /// FilesRequired becomes true only for a non-null, non-empty list. Its entries are copied
        /// in, so later changes to the caller's list do not show here.
        /// </summary>
        public RunOperation(string id,List<string> filesRequired)
        {
            Id = id;
            TimeStamp = DateTime.Now.Ticks;
            if (filesRequired!=null && filesRequired.Count>0)
            {
                FilesRequired = true;
                RequiredPulledFiles.AddRange(filesRequired);
            }
        }

        /// <summary>
        /// Joins Id and parameters into one string, so Id "a" with parameters "bc" hashes the same
        /// as Id "ab" with "c".
        /// </summary>
        public override int GetHashCode()
        {
            return (Id + _parameters).GetHashCode();
        }
    }
}
