using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Xml;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DMS.Utility
{
	/// <summary>
	/// LimitBreak Class
	/// </summary>
	public class CDtLimitBreak
	{
        private CIwLogger m_logger = CIwLogManager.GetLogger( "Selnevel.elroVo.DMS" );
		
		/// <summary>
		/// LimitFlag
		/// </summary>
		private const string LIMIT_FLAG_XPATH = ( "/LimitBreak/LimitFlag" );

		/// <summary>
		/// PluginName
		/// </summary>
		private string m_pluginName;

		/// <summary>
		/// LimitMask
		/// </summary>
		private uint m_limitValue;

		/// <summary>
		/// Initialized flag
		/// </summary>
		private bool m_isInitialized;

		/// <summary>
		/// Instantiate the LimitBreak Class
		/// </summary>
		private CDtLimitBreak()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="i_pluginName">PluginName</param>
		public CDtLimitBreak( string i_pluginName )
		{
			m_pluginName = i_pluginName;
		}

		/// <summary>
		/// LimitMask
		/// </summary>
		[ CLSCompliant( false ) ]
		public uint LimitValue
		{
			get
			{
				if ( !m_isInitialized )
				{
					// The flag is set before the read, so the file is read at most once per
					// instance. A read that fails is not retried, and the value stays 0.
					m_isInitialized = true;
					initialize();
				}

				return m_limitValue;
			}
		}

        /// <summary>
        /// initialize
        /// </summary>
        private void initialize()
        {
            m_logger.LogLocalFunctionStart( System.Reflection.MethodBase.GetCurrentMethod().Name, "m_pluginName=" + m_pluginName );
            try
            {
                //Common application data path of the plugin
                string dmAppDataPath = 
                    CIwAppEnvironment.GetCommonAppDataPath( "Plugin" + Path.DirectorySeparatorChar + m_pluginName, LocaleType.Current );

                //Path: "[Plugin data path]\LimitBreak.xml"
                string limitFlagFilePath = dmAppDataPath + Path.DirectorySeparatorChar + "LimitBreak.xml"; //$NON-NLS-1$

                //Open File
                XmlDocument limitFlagDoc = new XmlDocument();
                // A missing file or folder leaves LimitValue at 0 with nothing logged. Any other
                // failure, including a bad or missing LimitFlag, is logged and also leaves 0.
                limitFlagDoc.Load( limitFlagFilePath );

                //String -> uint
                m_limitValue = loadLimitFlag( limitFlagDoc );
            }
            catch ( FileNotFoundException )
            {
                // ignore
            }
            catch ( DirectoryNotFoundException )
            {
                // ignore
            }

            catch ( System.Exception ex )
            {
                m_logger.LogErrorException( ex );
            }
            finally
            {
                m_logger.LogLocalFunctionEnd( System.Reflection.MethodBase.GetCurrentMethod().Name, "m_pluginName=" + m_pluginName );
            }
        }

        private static uint loadLimitFlag( XmlDocument limitFlagDoc )
		{
			// A document without the LimitFlag node throws here. initialize logs that.
			string strLimitFlag = limitFlagDoc.SelectSingleNode( LIMIT_FLAG_XPATH ).InnerText.Trim();
			// More than 8 characters is parsed as binary, otherwise as hexadecimal, since 8 hex
			// digits already fill 32 bits. "FF" gives 255, while "000000011" (9 characters) gives
			// 3.
			if ( strLimitFlag.Length > 8 )
			{
				return Convert.ToUInt32( strLimitFlag, 2 );// 2:Binary : Character representation : decimal value
			}

			return Convert.ToUInt32( strLimitFlag, 16 ); // 16:Hexadecimal : Character Representation : decimal value
		}

		/// <summary>
		/// string representation
		/// </summary>
		/// <returns>string representation</returns>
		public override String ToString()
		{
			// The text is built on the first call and reused, because the plugin name is only set
			// in the constructor.
			if ( result == null )
			{
				result = new StringBuilder();
				result.Append( "m_pluginName=" );
				result.Append( m_pluginName );
			}
			return result.ToString();
		}

		private StringBuilder result;
	}
}
