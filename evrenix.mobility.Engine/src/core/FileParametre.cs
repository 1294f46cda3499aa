/*
 * Operation parameter whose serialised Value is the base64 content of a file on disk, read afresh
 * on each get.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using data;
using tools;

namespace core
{
    [Serializable]
    [DataContract]
    public class FileParametre : OperationParametre
    {
        [DataMember]
        public override string Value
        {
            get
            {
                if (File.Exists(Path))
                {
                    return Convert.ToBase64String(Tools.File.ReadAllBytes(Path));
                }
                return Convert.ToBase64String(new byte[] { });
            }
            // A missing file yields an empty string, and assigned values are discarded.
            set { }
        }

        [DataMember]
        public string Path { get; set; }

        public void SetFile(byte[] file)
        {
            // The bytes go to a new GUID-named .bin file in the user synchronisation folder.
            Path = Tools.Path.Combine(AppManagerAccess.Manager.SynchroDirectory, Tools.GetValideFileName(Guid.NewGuid().ToString() + ".bin"));
            Tools.File.WriteAllBytes(Path, file);
        }
    }
}
