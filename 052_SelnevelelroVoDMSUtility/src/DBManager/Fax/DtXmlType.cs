namespace Selnevel.elroVo.DMS.Utility.DBManager.Fax
{
    /// <summary>
    /// Xmlの種類: which XML file a CDtXmlManager manages.
    /// </summary>
    public enum DtXmlType
    {
        /// <summary>
        /// DB更新通知XML: "(library id)_update.xml" in the local application data folder, where the
        /// DB manager records the created, changed and deleted items for the browser.
        /// </summary>
        Update = 0,

        /// <summary>
        /// Crawl XML: "dtFax.iwdb" in the library folder, where the updates made through the
        /// library are recorded for the DB manager's crawler.
        /// </summary>
        Crawl = 1,
    }
}
