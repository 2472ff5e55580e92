using System.Collections.ObjectModel;

namespace Selnevel.elroVo.DocumentModel.Common.Import
{
    /// <summary>
    /// 複数の CDtImportFile オブジェクトを含むコレクションを表します。
    /// </summary>
    public class CDtImportFileList : Collection<CDtImportFile>
    {
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtImportFileList()
            : base()
        {

        }

    }
}
