using System;

namespace Design.ORiN3.Configurator.Model.Persistence.V1
{
    /// <summary>
    ///Size limitation of properties in data structure
    /// </summary>
    public static class SizeLimit
    {
        /// <summary>
        /// Engine's remote password
        /// </summary>
        public const int RemoteEnginePasswordSize = 100;

        /// <summary>
        /// Project name
        /// </summary>
        public const int ProjectNameSize = 100;

        /// <summary>
        /// Project File save location (excluding the project file name and the extension)
        /// </summary>
        public const int ProjectLocationSize = 259;

        /// <summary>
        /// project file path
        /// </summary>
        public const int ProjectPathSize = 260;

        /// <summary>
        /// Len of version string
        /// </summary>
        public const int VersionSize = 128;

        /// <summary>
        /// Name size
        /// </summary>
        public const int NameSize = 128;

        /// <summary>
        /// comment size
        /// </summary>
        public const int CommentSize = 300;

        /// <summary>
        /// Host name of the server in computer networks
        /// </summary>
        public const int AddressSize = 253;

        /// <summary>
        /// Port number
        /// </summary>
        public const int PortNumberSize = 5;

        /// <summary>
        /// Certificate path
        /// </summary>
        public const int CertificatePathSize = 260;

        /// <summary>
        /// Certificate password
        /// </summary>
        public const int CertificatePasswordSize = 200;

        /// <summary>
        /// ProviderId
        /// </summary>
        public const int ProviderIdSize = 256;

        /// <summary>
        /// TypeName
        /// </summary>
        public const int TypeNameSize = 1000;

        /// <summary>
        /// Json
        /// </summary>
        public const int JsonSize = 2000000;

        /// <summary>
        /// Command name
        /// </summary>
        public const int CommandNameSize = 128;

        /// <summary>
        /// WriteValue
        /// </summary>
        public const int WriteValueSize = 1000000;

        /// <summary>
        /// List size of TelemetryEndpoints
        /// </summary>
        public const int TelemetryEndpointsListSize = 10;

        /// <summary>
        /// Start FilePosition
        /// </summary>
        public const int FileReadStartPositionSize = 19;

        /// <summary>
        /// MonitoringTargetName
        /// </summary>
        public const int MonitoringTargetNameSize = 1000;


        /// <summary>
        /// Interval
        /// </summary>
        public const int IntervalSize = 5;

        /// <summary>
        /// List size of MonitoringTargetList
        /// </summary>
        public const int MonitoringTargetListSize = 100;

        /// <summary>
        /// Target address that should be bypassed when a proxy is used in the App Option
        /// </summary>
        public const int NoProxySize = 2064;

        /// <summary>
        /// The configured language of the app
        /// </summary>
        public const int LanguageSize = 64;

        /// <summary>
        /// Max PackageSource path length
        /// </summary>
        public const int PackageSourceNameSize = 128;

        /// <summary>
        /// Max AccessToken path length
        /// </summary>
        public const int AccessTokenSize = 1000;

        /// <summary>
        /// List size of PackageSourceList
        /// </summary>
        public const int PackageSourceListSize = 100;

        /// <summary>
        /// Max Authentication Setting length
        /// </summary>
        public const int AuthSettingSize = 100;

        /// <summary>
        /// Max Authentication condition setting length
        /// </summary>
        public const int AuthConditionSize = 10;

        /// <summary>
        /// Max Authentication target setting length
        /// </summary>
        public const int AuthTargetSize = 10;

        /// <summary>
        /// key
        /// </summary>
        public const int KeySize = 256;

        /// <summary>
        /// DataType
        /// </summary>
        public const int DataTypeSize = 128;

        /// <summary>
        /// Value
        /// </summary>
        public const int ValueSize = 1000000;

        /// <summary>
        /// List size of KeyValuePairs
        /// </summary>
        public const int KeyValuePairsListSize = 50;

        public const int UriSize = 8000;

        public const int ProxySize = 1000;

        /// <summary>
        /// No size limit
        /// </summary>
        public const int FreeSize = Int32.MaxValue;
    }

}
