/*
 * Holds one row of the conversion error list shown by the dialog: a display file name, a status
 * message and an optional full path. Each setter stores the value only when it differs by ordinal
 * string comparison, so assigning an equal value changes nothing, and null is accepted.
 */
namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// エラー情報
    /// </summary>
    public class CDtConvertErrorData
    {
        /// <summary>
        /// フィールド
        /// </summary>
        private string m_fileName;
        /// <summary>
        /// Status holds the finished message text for the row; FullPath stays null unless the
        /// caller assigns it.
        /// </summary>
        private string m_status;
        private string m_fullPath;

        /// <summary>
        /// ファイル名
        /// </summary>
        public string FileName
        {
            get
            {
                return m_fileName;
            }
            set
            {
                if ( !string.Equals( m_fileName, value ) )
                {
                    m_fileName = value;
                }
            }
        }

        /// <summary>
        /// ステータス
        /// </summary>
        public string Status
        {
            get
            {
                return m_status;
            }
            set
            {
                if ( !string.Equals( m_status, value ) )
                {
                    m_status = value;
                }
            }
        }

        /// <summary>
        /// フルパス
        /// </summary>
        public string FullPath
        {
            get
            {
                return m_fullPath;
            }
            set
            {
                if ( !string.Equals( m_fullPath, value ) )
                {
                    m_fullPath = value;
                }
            }
        }
    }
}
