using System;
using System.Collections.Generic;
using data;

namespace Service
{
    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode( "System.ServiceModel", "4.0.0.0" )]
    public class DataServiceClient : System.ServiceModel.ClientBase<data.IDataService>, data.IDataService
    {
        public string Token
        {
            get
            {
                if ( String.IsNullOrEmpty( _token ) )
                    _token = DataManager.Online.Token;
                return _token;
            }
        }

        private string _token = null;


        public DataServiceClient() {}

        public DataServiceClient( string endpointConfigurationName ) : base( new System.ServiceModel.BasicHttpBinding(), new System.ServiceModel.EndpointAddress( endpointConfigurationName ) ) {}

        public DataServiceClient( string endpointConfigurationName, string remoteAddress ) : base( new System.ServiceModel.BasicHttpBinding(), new System.ServiceModel.EndpointAddress( remoteAddress ) ) {}

        public DataServiceClient( string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress ) : base( new System.ServiceModel.BasicHttpBinding(), remoteAddress ) {}

        public DataServiceClient( System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress ) : base( binding, remoteAddress ) {}


#region GetFiltresRecapitulatif

        public List<data.Filtre> GetFiltresRecapitulatif()
        {
            try
            {
                using ( new System.ServiceModel.OperationContextScope( this.InnerChannel ) )
                {
                    System.ServiceModel.OperationContext.Current.OutgoingMessageHeaders.Add( System.ServiceModel.Channels.MessageHeader.CreateHeader( "Token", "", Token ) );

                    var val = this.Channel.GetFiltresRecapitulatif();

                    try
                    {
                        string header = System.ServiceModel.OperationContext.Current.IncomingMessageHeaders?.GetHeader<string>( "Token", "" );
                        if ( !String.IsNullOrEmpty( header ) )
                            _token = header;
                    }
                    catch ( Exception ) {}

                    return val;
                }
            }
            catch ( Exception )
            {
                throw;
            }
        }

#endregion


#region GetFile

        public byte[] GetFile( string fileId, string fileNom )
        {
            try
            {
                using ( new System.ServiceModel.OperationContextScope( this.InnerChannel ) )
                {
                    System.ServiceModel.OperationContext.Current.OutgoingMessageHeaders.Add( System.ServiceModel.Channels.MessageHeader.CreateHeader( "Token", "", Token ) );

                    var val = this.Channel.GetFile( fileId, fileNom );

                    try
                    {
                        string header = System.ServiceModel.OperationContext.Current.IncomingMessageHeaders?.GetHeader<string>( "Token", "" );
                        if ( !String.IsNullOrEmpty( header ) )
                            _token = header;
                    }
                    catch ( Exception ) {}

                    return val;
                }
            }
            catch ( Exception )
            {
                throw;
            }
        }

#endregion


#region Save

        public bool Save( data.ModelBase model )
        {
            try
            {
                using ( new System.ServiceModel.OperationContextScope( this.InnerChannel ) )
                {
                    System.ServiceModel.OperationContext.Current.OutgoingMessageHeaders.Add( System.ServiceModel.Channels.MessageHeader.CreateHeader( "Token", "", Token ) );

                    var val = this.Channel.Save( model );

                    try
                    {
                        string header = System.ServiceModel.OperationContext.Current.IncomingMessageHeaders?.GetHeader<string>( "Token", "" );
                        if ( !String.IsNullOrEmpty( header ) )
                            _token = header;
                    }
                    catch ( Exception ) {}

                    return val;
                }
            }
            catch ( Exception )
            {
                throw;
            }
        }

#endregion


#region Delete

        public bool Delete( data.ModelBase model )
        {
            try
            {
                using ( new System.ServiceModel.OperationContextScope( this.InnerChannel ) )
                {
                    System.ServiceModel.OperationContext.Current.OutgoingMessageHeaders.Add( System.ServiceModel.Channels.MessageHeader.CreateHeader( "Token", "", Token ) );

                    var val = this.Channel.Delete( model );

                    try
                    {
                        string header = System.ServiceModel.OperationContext.Current.IncomingMessageHeaders?.GetHeader<string>( "Token", "" );
                        if ( !String.IsNullOrEmpty( header ) )
                            _token = header;
                    }
                    catch ( Exception ) {}

                    return val;
                }
            }
            catch ( Exception )
            {
                throw;
            }
        }

#endregion


#region GetCount

        public int GetCount( data.Filtre filtre )
        {
            try
            {
                using ( new System.ServiceModel.OperationContextScope( this.InnerChannel ) )
                {
                    System.ServiceModel.OperationContext.Current.OutgoingMessageHeaders.Add( System.ServiceModel.Channels.MessageHeader.CreateHeader( "Token", "", Token ) );

                    var val = this.Channel.GetCount( filtre );

                    try
                    {
                        string header = System.ServiceModel.OperationContext.Current.IncomingMessageHeaders?.GetHeader<string>( "Token", "" );
                        if ( !String.IsNullOrEmpty( header ) )
                            _token = header;
                    }
                    catch ( Exception ) {}

                    return val;
                }
            }
            catch ( Exception )
            {
                throw;
            }
        }

#endregion


#region GetObjectsIds

        public string[] GetObjectsIds( data.Filtre filtre )
        {
            try
            {
                using ( new System.ServiceModel.OperationContextScope( this.InnerChannel ) )
                {
                    System.ServiceModel.OperationContext.Current.OutgoingMessageHeaders.Add( System.ServiceModel.Channels.MessageHeader.CreateHeader( "Token", "", Token ) );

                    var val = this.Channel.GetObjectsIds( filtre );

                    try
                    {
                        string header = System.ServiceModel.OperationContext.Current.IncomingMessageHeaders?.GetHeader<string>( "Token", "" );
                        if ( !String.IsNullOrEmpty( header ) )
                            _token = header;
                    }
                    catch ( Exception ) {}

                    return val;
                }
            }
            catch ( Exception )
            {
                throw;
            }
        }

#endregion


#region GetObjects

        public List<data.ModelBase> GetObjects( data.Filtre filtre )
        {
            try
            {
                using ( new System.ServiceModel.OperationContextScope( this.InnerChannel ) )
                {
                    System.ServiceModel.OperationContext.Current.OutgoingMessageHeaders.Add( System.ServiceModel.Channels.MessageHeader.CreateHeader( "Token", "", Token ) );

                    var val = this.Channel.GetObjects( filtre );

                    try
                    {
                        string header = System.ServiceModel.OperationContext.Current.IncomingMessageHeaders?.GetHeader<string>( "Token", "" );
                        if ( !String.IsNullOrEmpty( header ) )
                            _token = header;
                    }
                    catch ( Exception ) {}

                    return val;
                }
            }
            catch ( Exception )
            {
                throw;
            }
        }

#endregion


#region GetObjectsPage

        public List<data.ModelBase> GetObjectsPage( data.Filtre filtre, int page, int nb )
        {
            try
            {
                using ( new System.ServiceModel.OperationContextScope( this.InnerChannel ) )
                {
                    System.ServiceModel.OperationContext.Current.OutgoingMessageHeaders.Add( System.ServiceModel.Channels.MessageHeader.CreateHeader( "Token", "", Token ) );

                    var val = this.Channel.GetObjectsPage( filtre, page, nb );

                    try
                    {
                        string header = System.ServiceModel.OperationContext.Current.IncomingMessageHeaders?.GetHeader<string>( "Token", "" );
                        if ( !String.IsNullOrEmpty( header ) )
                            _token = header;
                    }
                    catch ( Exception ) {}

                    return val;
                }
            }
            catch ( Exception )
            {
                throw;
            }
        }

#endregion


#region GetObjectById

        public data.ModelBase GetObjectById( string shapeType, string id )
        {
            try
            {
                using ( new System.ServiceModel.OperationContextScope( this.InnerChannel ) )
                {
                    System.ServiceModel.OperationContext.Current.OutgoingMessageHeaders.Add( System.ServiceModel.Channels.MessageHeader.CreateHeader( "Token", "", Token ) );

                    var val = this.Channel.GetObjectById( shapeType, id );

                    try
                    {
                        string header = System.ServiceModel.OperationContext.Current.IncomingMessageHeaders?.GetHeader<string>( "Token", "" );
                        if ( !String.IsNullOrEmpty( header ) )
                            _token = header;
                    }
                    catch ( Exception ) {}

                    return val;
                }
            }
            catch ( Exception )
            {
                throw;
            }
        }

#endregion


#region GetObject

        public data.ModelBase GetObject( data.Filtre filtre )
        {
            try
            {
                using ( new System.ServiceModel.OperationContextScope( this.InnerChannel ) )
                {
                    System.ServiceModel.OperationContext.Current.OutgoingMessageHeaders.Add( System.ServiceModel.Channels.MessageHeader.CreateHeader( "Token", "", Token ) );

                    var val = this.Channel.GetObject( filtre );

                    try
                    {
                        string header = System.ServiceModel.OperationContext.Current.IncomingMessageHeaders?.GetHeader<string>( "Token", "" );
                        if ( !String.IsNullOrEmpty( header ) )
                            _token = header;
                    }
                    catch ( Exception ) {}

                    return val;
                }
            }
            catch ( Exception )
            {
                throw;
            }
        }

#endregion


#region SaveObjects

        public data.EvrenixServiceResult SaveObjects( List<data.ModelBase> objects )
        {
            try
            {
                using ( new System.ServiceModel.OperationContextScope( this.InnerChannel ) )
                {
                    System.ServiceModel.OperationContext.Current.OutgoingMessageHeaders.Add( System.ServiceModel.Channels.MessageHeader.CreateHeader( "Token", "", Token ) );

                    var val = this.Channel.SaveObjects( objects );

                    try
                    {
                        string header = System.ServiceModel.OperationContext.Current.IncomingMessageHeaders?.GetHeader<string>( "Token", "" );
                        if ( !String.IsNullOrEmpty( header ) )
                            _token = header;
                    }
                    catch ( Exception ) {}

                    return val;
                }
            }
            catch ( Exception )
            {
                throw;
            }
        }

#endregion


#region RunOperation

        public data.EvrenixServiceResult RunOperation( string operationId, data.OperationState parameters )
        {
            try
            {
                using ( new System.ServiceModel.OperationContextScope( this.InnerChannel ) )
                {
                    System.ServiceModel.OperationContext.Current.OutgoingMessageHeaders.Add( System.ServiceModel.Channels.MessageHeader.CreateHeader( "Token", "", Token ) );

                    var val = this.Channel.RunOperation( operationId, parameters );

                    try
                    {
                        string header = System.ServiceModel.OperationContext.Current.IncomingMessageHeaders?.GetHeader<string>( "Token", "" );
                        if ( !String.IsNullOrEmpty( header ) )
                            _token = header;
                    }
                    catch ( Exception ) {}

                    return val;
                }
            }
            catch ( Exception )
            {
                throw;
            }
        }

#endregion


#region GetOptionsGroups

        public IDictionary<string, string> GetOptionsGroups( string[] groups )
        {
            try
            {
                using ( new System.ServiceModel.OperationContextScope( this.InnerChannel ) )
                {
                    System.ServiceModel.OperationContext.Current.OutgoingMessageHeaders.Add( System.ServiceModel.Channels.MessageHeader.CreateHeader( "Token", "", Token ) );

                    var val = this.Channel.GetOptionsGroups( groups );

                    try
                    {
                        string header = System.ServiceModel.OperationContext.Current.IncomingMessageHeaders?.GetHeader<string>( "Token", "" );
                        if ( !String.IsNullOrEmpty( header ) )
                            _token = header;
                    }
                    catch ( Exception ) {}

                    return val;
                }
            }
            catch ( Exception )
            {
                throw;
            }
        }

#endregion


#region GetOptions

        public IDictionary<string, string> GetOptions()
        {
            try
            {
                using ( new System.ServiceModel.OperationContextScope( this.InnerChannel ) )
                {
                    System.ServiceModel.OperationContext.Current.OutgoingMessageHeaders.Add( System.ServiceModel.Channels.MessageHeader.CreateHeader( "Token", "", Token ) );

                    var val = this.Channel.GetOptions();

                    try
                    {
                        string header = System.ServiceModel.OperationContext.Current.IncomingMessageHeaders?.GetHeader<string>( "Token", "" );
                        if ( !String.IsNullOrEmpty( header ) )
                            _token = header;
                    }
                    catch ( Exception ) {}

                    return val;
                }
            }
            catch ( Exception )
            {
                throw;
            }
        }

#endregion


#region GetConfigProperties

        public IDictionary<string, string> GetConfigProperties()
        {
            try
            {
                using ( new System.ServiceModel.OperationContextScope( this.InnerChannel ) )
                {
                    System.ServiceModel.OperationContext.Current.OutgoingMessageHeaders.Add( System.ServiceModel.Channels.MessageHeader.CreateHeader( "Token", "", Token ) );

                    var val = this.Channel.GetConfigProperties();

                    try
                    {
                        string header = System.ServiceModel.OperationContext.Current.IncomingMessageHeaders?.GetHeader<string>( "Token", "" );
                        if ( !String.IsNullOrEmpty( header ) )
                            _token = header;
                    }
                    catch ( Exception ) {}

                    return val;
                }
            }
            catch ( Exception )
            {
                throw;
            }
        }

#endregion


#region Ping

        public bool Ping()
        {
            try
            {
                using ( new System.ServiceModel.OperationContextScope( this.InnerChannel ) )
                {
                    System.ServiceModel.OperationContext.Current.OutgoingMessageHeaders.Add( System.ServiceModel.Channels.MessageHeader.CreateHeader( "Token", "", Token ) );

                    var val = this.Channel.Ping();

                    try
                    {
                        string header = System.ServiceModel.OperationContext.Current.IncomingMessageHeaders?.GetHeader<string>( "Token", "" );
                        if ( !String.IsNullOrEmpty( header ) )
                            _token = header;
                    }
                    catch ( Exception ) {}

                    return val;
                }
            }
            catch ( Exception )
            {
                throw;
            }
        }

#endregion


#region GetServerUrl

        public string GetServerUrl()
        {
            try
            {
                using ( new System.ServiceModel.OperationContextScope( this.InnerChannel ) )
                {
                    System.ServiceModel.OperationContext.Current.OutgoingMessageHeaders.Add( System.ServiceModel.Channels.MessageHeader.CreateHeader( "Token", "", Token ) );

                    var val = this.Channel.GetServerUrl();

                    try
                    {
                        string header = System.ServiceModel.OperationContext.Current.IncomingMessageHeaders?.GetHeader<string>( "Token", "" );
                        if ( !String.IsNullOrEmpty( header ) )
                            _token = header;
                    }
                    catch ( Exception ) {}

                    return val;
                }
            }
            catch ( Exception )
            {
                throw;
            }
        }

#endregion


#region Alive

        public bool Alive()
        {
            try
            {
                using ( new System.ServiceModel.OperationContextScope( this.InnerChannel ) )
                {
                    System.ServiceModel.OperationContext.Current.OutgoingMessageHeaders.Add( System.ServiceModel.Channels.MessageHeader.CreateHeader( "Token", "", Token ) );

                    var val = this.Channel.Alive();

                    try
                    {
                        string header = System.ServiceModel.OperationContext.Current.IncomingMessageHeaders?.GetHeader<string>( "Token", "" );
                        if ( !String.IsNullOrEmpty( header ) )
                            _token = header;
                    }
                    catch ( Exception ) {}

                    return val;
                }
            }
            catch ( Exception )
            {
                throw;
            }
        }

#endregion


#region CheckLatestVersion

        public data.ModelUpdateDocResult CheckLatestVersion( string version )
        {
            try
            {
                using ( new System.ServiceModel.OperationContextScope( this.InnerChannel ) )
                {
                    System.ServiceModel.OperationContext.Current.OutgoingMessageHeaders.Add( System.ServiceModel.Channels.MessageHeader.CreateHeader( "Token", "", Token ) );

                    var val = this.Channel.CheckLatestVersion( version );

                    try
                    {
                        string header = System.ServiceModel.OperationContext.Current.IncomingMessageHeaders?.GetHeader<string>( "Token", "" );
                        if ( !String.IsNullOrEmpty( header ) )
                            _token = header;
                    }
                    catch ( Exception ) {}

                    return val;
                }
            }
            catch ( Exception )
            {
                throw;
            }
        }

#endregion


#region SendLogMobilite

        public bool SendLogMobilite( string from, string to, string subject, string message, string societe, List<data.EvrenixLogFile> files )
        {
            try
            {
                using ( new System.ServiceModel.OperationContextScope( this.InnerChannel ) )
                {
                    System.ServiceModel.OperationContext.Current.OutgoingMessageHeaders.Add( System.ServiceModel.Channels.MessageHeader.CreateHeader( "Token", "", Token ) );

                    var val = this.Channel.SendLogMobilite( from, to, subject, message, societe, files );

                    try
                    {
                        string header = System.ServiceModel.OperationContext.Current.IncomingMessageHeaders?.GetHeader<string>( "Token", "" );
                        if ( !String.IsNullOrEmpty( header ) )
                            _token = header;
                    }
                    catch ( Exception ) {}

                    return val;
                }
            }
            catch ( Exception )
            {
                throw;
            }
        }

#endregion
    }
}
