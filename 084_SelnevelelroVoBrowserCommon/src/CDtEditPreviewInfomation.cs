using System;
using Selnevel.elroVo.Common.Data;
using System.Globalization;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// This is an information to be used for data transfer of the edit preview.
    /// </summary>
    [Serializable()]
    public class CDtEditPreviewInfomation
    {
        /// <summary>
        /// database data(including file information).
        /// </summary>
        private CDtLibraryFileData m_libraryFileData;

        /// <summary>
        /// Returns the library-files Data.
        /// </summary>
        public CDtLibraryFileData LibraryFileData
        {
            get 
            {
                // Never returns null. A null field, including one set to null, is replaced by a
                // new empty CDtLibraryFileData on the next read, so ToString can use it directly.
                if(m_libraryFileData == null)
                {
                    m_libraryFileData = new CDtLibraryFileData();
                }

                return m_libraryFileData; 
            }
            set 
            { 
                m_libraryFileData = value; 
            }
        }

        /// <summary>
        /// indicat wheter edit has been completed.
        /// </summary>
        private bool m_isRepreview;

        /// <summary>
        /// Sets or returns whether need reviewing after exiting.
        /// </summary>
        public bool IsRepreview
        {
            get 
            {
                return m_isRepreview;
            }
            set 
            { 
               m_isRepreview = value; 
            }
        }

        /// <summary>
        /// Starts as true, unlike IsRepreview, which starts as false.
        /// </summary>
        private bool m_isRepreviewAtSave = true;

        /// <summary>
        /// Sets or returns whether need reviewing after saving.
        /// </summary>
        public bool IsRepreviewAtSave
        {
            get
            {
                return m_isRepreviewAtSave;
            }
            set
            {
                m_isRepreviewAtSave = value;
            }
        }

        /// <summary>
        /// Constructor with no parameters
        /// </summary>
        public CDtEditPreviewInfomation()
        {
        }

        /// <summary>
        /// It returns the content of the object in string format.
        /// </summary>
        /// <returns>String Format.</returns>
        public override string ToString()
        {
            // Uses the current culture, unlike the other args classes, which use invariant
            // culture. IsRepreviewAtSave is not included.
            return string.Format(
                CultureInfo.CurrentCulture,
                "LibraryFileData={0} IsRepreview={1}",
                this.LibraryFileData.ToString(),
                this.IsRepreview);
        }
    }
}
