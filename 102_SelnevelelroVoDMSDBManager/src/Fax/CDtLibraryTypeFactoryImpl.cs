/*
 * Plugs fax-specific parts into the shared library type factory. SetSettings keeps the library
 * folder and wraps the settings, and the Create methods pass both on, together with the getIsABox
 * delegate, to the notification-provider and protocol-handler adapters. SetSettings must run
 * before the Create methods, since they read the stored settings and folder.
 */
using System.Diagnostics.CodeAnalysis;

using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.DAO.Fax;
using System;
using System.IO;

namespace Selnevel.elroVo.DMS.DBManager.Fax
{
    [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance", Justification = "Design specification")]
    public class CDtLibraryTypeFactoryImpl : CDtLibraryTypeFactory 
    {
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        private CDtDbmLibrarySettingsFax m_settings ;
        private string                   m_dir ;
        /// <summary>
        /// Caches the getIsABox result; null means it has not been determined yet.
        /// </summary>
        private bool?                    m_isABox ;
        
        public override void SetSettings( CDtDbmLibrarySettings settings ) 
        {
            if ( settings != null )
            {
                // The folder is kept only for non-null settings, while the fax settings wrapper is
                // built either way.
                m_dir = settings.LibraryPath ;
            }
            m_settings = new CDtDbmLibrarySettingsFax( settings ) ;
        }
         
        protected override CDtNotificationProviders CreateNotificationProviders( string dir, CDtDaoController controller, CDtUpdater updater ) 
        {
            // getIsABox is passed as a delegate, so the probe runs only when an adapter calls it,
            // and its cached result is shared by both adapters.
            return new CDtNotificationProvidersAdapter( dir, controller, updater, m_settings, getIsABox ) ;
        }

        protected override CDtDBManagerProtocolHandler CreateProtocolHandler( CDtDaoController controller ) 
        {
            return new CDtProtocolHandlerAdapter( controller, m_settings, m_dir, getIsABox );
        }
        
        protected override CDtDaoCommandCreater CreateDaoCommandCreater() 
        {
            return new CDtDaoCommandCreaterFax();
        }

        /// <summary>
        /// Probes the dtFax.iwu file in the library folder. If the file is already hidden, the
        /// answer is false; otherwise it sets the hidden attribute, reads it back, and answers true
        /// when the attribute did not take. The file stays hidden after a successful probe. Any of
        /// the caught exceptions returns false without caching, so the next call probes again.
        /// </summary>
        private bool getIsABox()
        {
            if ( m_isABox.HasValue && m_isABox.HasValue )
            {
                return m_isABox.Value ;
            }
            try
            {
                var file = Path.Combine( m_dir, "dtFax.iwu" ) ;
                var attr = File.GetAttributes( file ) ;
                if ( ( attr & FileAttributes.Hidden ) == FileAttributes.Hidden )
                {
                    m_isABox = false ;
                }
                else
                {
                    File.SetAttributes( file, attr | FileAttributes.Hidden ) ;
                    var newAttr = File.GetAttributes( file ) ;
                    m_isABox = (( newAttr & FileAttributes.Hidden ) != FileAttributes.Hidden ) ;
                }
                s_log.LogError( "FaxLib: IsABox={0}", m_isABox ) ;
                return m_isABox.Value ;
            }
            catch ( ArgumentException ) {}
            catch ( IOException ) {}
            catch ( NotSupportedException ) {}
            catch ( UnauthorizedAccessException ) {}
            return false ;
        }
    }
}
