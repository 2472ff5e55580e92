namespace Selnevel.elroVo.DMS {
    #region using
    using System;
    using Selnevel.elroVo.Common.Utility;
    #endregion using

    #region public event FaxCrawlEventHandler 'EventArgs'
    /// <summary>
    /// Defines the data for the FaxCrawlEvent.
    /// </summary>
    public class CDtFaxCrawlEventArgs : EventArgs {
        /// <summary>
        /// A private member that indicate the fax server is crawling or not.
        /// </summary>
        private bool m_isCrawling;
        
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_isCrawling">A boolean variable that indicate the fax server is crawling or not.</param>
        public CDtFaxCrawlEventArgs(bool i_isCrawling) {
            // The flag is fixed at construction. IsCrawling has no setter, so every handler of one
            // event sees the same value.
            this.m_isCrawling = i_isCrawling;
        }

        /// <summary>
        /// Get the value that indicate the fax server is crawling or not.
        /// </summary>
        public bool IsCrawling {
            get {
                return this.m_isCrawling;
            }
        }
    }
    #endregion public event FaxCrawlEventHandler 'EventArgs'
}
