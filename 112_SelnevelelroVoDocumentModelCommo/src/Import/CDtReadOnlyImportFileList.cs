using System.Collections.ObjectModel;

namespace Selnevel.elroVo.DocumentModel.Common.Import
{
    /// <summary>
    /// 複数のImportFileクラスを読み取り専用する為のクラス
    /// </summary>
    public class CDtReadOnlyImportFileList : ReadOnlyCollection<CDtImportFile>
    {
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtReadOnlyImportFileList()
            : base(new Collection<CDtImportFile>())
        {
            // 何もしない
        }
        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="i_list"></param>
        public CDtReadOnlyImportFileList(CDtImportFileList i_list)
            : base(i_list)
        {
            // 何もしない
        }
    }
}
