/*
 * Holds two path strings for a cabinet, set once through the constructor and exposed read-only;
 * the parameterless constructor leaves both null.
 */
namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// CDtCabinet固有のデータを保持します.
    /// </summary>
    public class CDtCabinetUniqueData
    {
        private string m_libraryRootPath;
        /// <summary>
        /// 接続URL.
        /// </summary>
        public string LibraryRootPath { get { return m_libraryRootPath; } }

        private string m_rootNodePath;
        /// <summary>
        /// ルートパス.
        /// </summary>
        public string RootNodePath { get { return m_rootNodePath; } }

        /// <summary>
        /// CDtCabinetUniqueDataを初期化する.
        /// </summary>
        public CDtCabinetUniqueData()
            : base()
        {
        }

        /// <summary>
        /// CDtCabinetUniqueDataを初期化する.
        /// </summary>
        /// <param name="i_libraryRootPath">接続URL.</param>
        /// <param name="i_rootNodePath">ルートパス.</param>
        public CDtCabinetUniqueData(string i_libraryRootPath, string i_rootNodePath)
        {
            // Values are stored as given, without checks, so null or empty strings pass through
            // unchanged.
            this.m_libraryRootPath = i_libraryRootPath;
            this.m_rootNodePath = i_rootNodePath;
        }
    }
}
