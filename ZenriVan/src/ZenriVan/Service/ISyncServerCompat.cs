/*
 * Declares the WCF service contract a client uses to talk to the sync server: sign-in, version and
 * update checks, file download and hash checks, message rooms, and per-domain data sync calls that
 * take a user, a partial flag and an XML filter and return string arrays. SessionMode.Required
 * makes WCF reject any binding that cannot carry a session, so the channel built on this contract
 * must use a sessionful binding. The interface has no access modifier and is therefore internal to
 * its assembly.
 */
using System.ServiceModel;

namespace ZenriVan.Service
{
    [ServiceContract(SessionMode = SessionMode.Required)]
    interface ISyncServerCompat
    {
        /// <summary>
        /// Operation names on the wire default to the method names, so renaming a method here, or
        /// changing its parameters, breaks the match with the server unless a Name is set on the
        /// attribute.
        /// </summary>
        [OperationContract]
        bool Authenticate(string user, string pwd, string platformId);

        [OperationContract]
        bool AuthenticateBase(string database, string user, string pwd, string platformId);

        [OperationContract]
        string CheckFileHash(string user, string filename);

        [OperationContract]
        long CheckFileLength(string user, string filename);

        /// <summary>
        /// Void operations here are not marked IsOneWay, so the call still waits for the server's
        /// reply, and a server fault surfaces as an exception on the client.
        /// </summary>
        [OperationContract]
        void CloseMessageRoom(string roomId);

        [OperationContract]
        string EvrenixVersion();

        [OperationContract]
        string CreerRapportFlash(string user, string parcID);

        /// <summary>
        /// Offset is a long, like the result of CheckFileLength, while BufferSize is an int; a
        /// 10,000-byte file read in 4,096-byte chunks would use offsets 0, 4,096 and 8,192.
        /// </summary>
        [OperationContract]
        byte[] DownloadChunk(string user, string filename, long Offset, int BufferSize);

        [OperationContract]
        byte[] DownloadFile(string user, string filename);

        [OperationContract]
        bool FilesIsCompressed();

        [OperationContract]
        string[] GetConfigProperties();

        [OperationContract]
        string[] GetMessages(string roomId, string destinataire);

        [OperationContract]
        string[] GetOptions(string user);

        [OperationContract]
        byte[] GetParcsImagesChecksum(string user);

        /// <summary>
        /// shapeType, property and id are plain strings, so a misspelling is not caught at compile
        /// time; the ShapeType constants give fixed spellings.
        /// </summary>
        [OperationContract]
        byte[] GetPropertyFile(string user, string shapeType, string property, string id);

        [OperationContract]
        string[] GetUpdateFiles(string application, string version);

        [OperationContract]
        bool IntegratedAuthenticate();

        [OperationContract]
        bool Login(string user, string pwd);

        [OperationContract]
        string[] MessageRoomInfos(string roomId);

        [OperationContract]
        string[] MessageRooms();

        [OperationContract]
        string NeedUpdate(string application, string version);

        [OperationContract]
        string OpenMessageRoom(string[] codeDestinataire);

        [OperationContract]
        bool Ping();

        [OperationContract]
        bool Register(string user, string clientType, string clientID);

        [OperationContract]
        void ResetSync(string user);

        [OperationContract]
        void SendMessage(string roomId, string message);

        [OperationContract]
        string[] SyncArticlesData(string user, bool partiel, string filtreXML);

        [OperationContract]
        string[] SyncArticlesData2(string user, bool partiel, string filtreXML);

        [OperationContract]
        string[] SyncCataloguePrixData(string user, bool partiel, string filtreXML);

        [OperationContract]
        string[] SyncDevisData(string user, bool partiel, string filtreXML);

        [OperationContract]
        string[] SyncFiles(string user, string[] files);

        [OperationContract]
        string[] SyncFiltreDevisData(string user, string filtreName, string filtreXML);

        [OperationContract]
        string[] SyncFiltreInterventionsData(string user, string filtreName, string filtreXML);

        [OperationContract]
        string[] SyncFiltrePointagesData(string user, string filtreName, string filtreXML);

        [OperationContract]
        string[] SyncFournisseursData(string user, bool partiel, string filtreXML);

        /// <summary>
        /// The what argument selects which information is returned; the keys in EvrenixWsInfo name
        /// such values.
        /// </summary>
        [OperationContract]
        string SynchroInfos(string user, string what);

        [OperationContract]
        string[] SyncInterventionsData(string user, bool partiel, string filtreXML);

        [OperationContract]
        string[] SyncParcData(string user, bool partiel, string filtreXML);

        [OperationContract]
        string[] SyncParcData2(string user, bool partiel, string filtreXML);

        [OperationContract]
        bool UnRegister(string user, string clientType, string clientID);

        [OperationContract]
        string ValiderInventaire(string user, string atelier, string elementsParc);
    }
}
