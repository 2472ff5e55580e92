using System;
using System.Globalization;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Wrapper.CPDFL.Common
{
	/// <summary>
	/// IW_EMB_FILE_RELATE_INFO formatted structure
	/// </summary>
	public partial class CIwEmbFileRelateInfo
	{
        /// <summary> lAnnotPageView Annotation page number </summary>
        private int m_lAnnotPageNum;
        /// <summary> lAnnotIndex </summary>
        private int m_lAnnotIndex;
        /// <summary>Emdaded File Relation </summary>
        private IwEmbFileRelate m_eEmbFileRelate;
        /// <summary>Tag name of XFA</summary>
        private string m_strTagName;
        /// <summary>Page Dests Name</summary>
        private string m_strAnnotPageDestsName;
        /// <summary>Annotation name Fixed length</summary>
        private string m_strAnnotName;
     
		/// <summary>
		/// Construct managed version from unmanaged structure
		/// </summary>
		/// <param name="i_unmanagedEmbFileRelateInfo">Unmanaged version</param>
        unsafe public CIwEmbFileRelateInfo( IW_EMB_FILE_RELATE_INFO* i_unmanagedEmbFileRelateInfo ) 
		{
            const string p_methodName = "CIwEmbFileRelateInfo";			
			
			try
			{
				// The pointer is wrapped in an IntPtr only to log its address.
				object[]    args = new object[]{    new IntPtr( i_unmanagedEmbFileRelateInfo ) };
                // Logged before the read, so a failing read still leaves a start entry.
                s_logger.LogFunctionStart("CIwEmbFileRelateInfo." + p_methodName, "Argument1 = {0}", args);
				FromUnmanaged( i_unmanagedEmbFileRelateInfo );
			}
			catch ( CIwMarshalException e )
			{
				// Must stay before catch (Exception), which C# requires of a more specific catch.
				// Both rethrow to the caller.
				throw e;
			}
			catch ( Exception e )
			{
				throw e;
			}
			finally
			{
                // Runs on success and failure, keeping start and end entries paired.
                s_logger.LogFunctionEnd("CIwEmbFileRelateInfo." + p_methodName);
			}		
		}

		/// <summary>
		/// ToString overriden method
		/// </summary>
		/// <returns> string of all variables </returns>
		public override string ToString()
		{
			// Any of the three name strings may be null and then prints as empty text.
			return string.Format( CultureInfo.CurrentCulture, 
                "AnnotPageNum: {0} AnnotIndex: {1} EmbFileRelate: {2} TagName: {3} AnnotPageDestsName: {4} AnnotName: {5}",
                  m_lAnnotPageNum, m_lAnnotIndex, m_eEmbFileRelate, m_strTagName, m_strAnnotPageDestsName, m_strAnnotName);
		}

        /// <summary>
        /// Take or set annotation page number
        /// </summary>
        public int AnnotPageNum
        {
            get { return m_lAnnotPageNum; }
            // Any int, including zero or a negative value, is stored; nothing checks it against a
            // page count.
            set { m_lAnnotPageNum = value; }
        }

        /// <summary>
        /// Tag number take and set
        /// </summary>
        public int AnnotIndex
        {
            get { return m_lAnnotIndex; }
            // Stored as given, with no range check.
            set { m_lAnnotIndex = value; }
        }

        /// <summary>
        /// Xml Relationship take and set
        /// </summary>
        public IwEmbFileRelate EmbFileRelate
        {
            get { return m_eEmbFileRelate; }
            set { m_eEmbFileRelate = value; }
        }

        /// <summary>
        /// Tag name take and set
        /// </summary>
        public string TagName
        {
            get { return m_strTagName; }
            // Null or empty strings are stored as given, here and in the two name properties
            // below.
            set { m_strTagName = value; }
        }

        /// <summary>
        /// Dests name take and set
        /// </summary>
        public string AnnotPageDestsName
        {
            get { return m_strAnnotPageDestsName; }
            set { m_strAnnotPageDestsName = value; }
        }

        /// <summary>
        /// annotation name take and set
        /// </summary>
        public string AnnotName
        {
            get { return m_strAnnotName; }
            set { m_strAnnotName = value; }
        }

        /// <summary>
        /// Shared "PCM" logger, initialised before the first constructor call.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("PCM");
	}
}
