using System;
using System.Net;

namespace Selnevel.elroVo.DMS.NewDM
{
    /// <summary> 
    /// Interface implementation class for NewDM.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This class processes the request from the DMS explorer's UI.
    /// </para>
    /// </remarks>
    [CDtClassId(4, 3, 3)]
    internal abstract class CDtDMSWrapper : IDisposable
    {
        #region Properties
        /// <summary>
        /// Holds the information pertaining to the authenticated user.
        /// </summary>
        public ICredentials Credential
        {
            // Set only by the constructor.
            get;
            private set;
        }

        /// <summary>
        /// Holds the information pertaining to the directory the DMS.
        /// </summary>
        public string SitePath
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets out group name of HttpWebRequest.
        /// </summary>
        public string ConnectionGroupName
        {
            // Passed to the web service proxies so that requests share connections only within
            // this group.
            get;
            private set;
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <remarks>
        /// Default constructor used privately so that it is not used unnecessarily.
        /// </remarks>
        protected CDtDMSWrapper(string i_sitePath, ICredentials i_credentials, string i_connectionGroupName)
        {
            // Values are stored as given, with no null check.
            SitePath = i_sitePath;
            Credential = i_credentials;
            ConnectionGroupName = i_connectionGroupName;
        }
        #endregion

        #region IDisposable members

        /// <summary>
        /// Release unnecessary resources.
        /// </summary>
        public void Dispose()
        {
            // Derived classes release their resources by overriding Dispose(bool). This base
            // version releases nothing.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Cleans up resources.
        /// </summary>
        /// <param name="disposing">
        /// true, release all resources for which this object is responsible;
        /// false only to release the management for the resources held by derived class to access these aimed unmanaged resource,
        /// and references which are not responsible for itself to freed resource.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {}
        #endregion
    }
}
