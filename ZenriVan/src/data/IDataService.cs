/*
 * Declares the operations a WCF client proxy can call on the remote data service. Callers can read
 * ModelBase objects selected by a Filtre, as a count, ids, a full list, one page, a single object
 * or one object by id. They can also save and delete objects, run a named operation, fetch options
 * and configuration, download a file as bytes, check liveness and version, and send a log message
 * with attached files. Each member is a separate request and reply over the channel, and the
 * interface keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace data
{
    /// <summary>
    /// The SOAP contract of the data service, as DataServiceClient calls it.
    /// </summary>
    [ServiceContract]
    public interface IDataService
    {
        [OperationContract]
        List<Filtre> GetFiltresRecapitulatif();

        [OperationContract]
        byte[] GetFile(string fileId, string fileNom);

        [OperationContract]
        bool Save(ModelBase model);

        [OperationContract]
        bool Delete(ModelBase model);

        [OperationContract]
        int GetCount(Filtre filtre);

        /// <summary>
        /// Takes the same Filtre as GetObjects and GetCount, so a caller can get only the matching
        /// ids without the objects being transferred.
        /// </summary>
        [OperationContract]
        string[] GetObjectsIds(Filtre filtre);

        [OperationContract]
        List<ModelBase> GetObjects(Filtre filtre);

        [OperationContract]
        List<ModelBase> GetObjectsPage(Filtre filtre, int page, int nb);

        /// <summary>
        /// The shape type travels as a string beside the id, so the caller has to know the object's
        /// type before fetching it.
        /// </summary>
        [OperationContract]
        ModelBase GetObjectById(string shapeType, string id);

        [OperationContract]
        ModelBase GetObject(Filtre filtre);

        [OperationContract]
        EvrenixServiceResult SaveObjects(List<ModelBase> objects);

        [OperationContract]
        EvrenixServiceResult RunOperation(string operationId, OperationState parameters);

        [OperationContract]
        IDictionary<string, string> GetOptionsGroups(string[] groups);

        [OperationContract]
        IDictionary<string, string> GetOptions();

        [OperationContract]
        IDictionary<string, string> GetConfigProperties();

        [OperationContract]
        bool Ping();

        [OperationContract]
        string GetServerUrl();

        [OperationContract]
        bool Alive();

        [OperationContract]
        ModelUpdateDocResult CheckLatestVersion(string version);

        [OperationContract]
        bool SendLogMobilite(string from, string to, string subject, string message, string societe, List<EvrenixLogFile> files);
    }
}
