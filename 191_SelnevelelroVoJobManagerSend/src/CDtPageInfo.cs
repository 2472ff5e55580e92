/*
 * Holds one fax page's settings: Index picks the image frame to print, Landscape and Size are
 * applied to that page, and Resolution is only written to the log.
 */
using System.Drawing.Printing;

namespace Selnevel.elroVo.JobManager.Send
{
    /// <summary>
    /// Faxのページ情報
    /// </summary>
    public class CDtPageInfo
    {
        /// <summary>ページ番号</summary>
        public int Index { get; set; }

        /// <summary>ページ向き</summary>
        private bool m_landscape;

        /// <summary>ページ向き</summary>
        public bool Landscape
        {
            get
            {
                return m_landscape;
            }
            set
            {
                m_landscape = value;
            }
        }

        /// <summary>ページサイズ</summary>
        public  PaperSize Size { get; set; }

        /// <summary>解像度</summary>
        public PrinterResolution Resolution { get; set; }
    }
}
