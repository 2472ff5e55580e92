/*
 * Pairs an import status (done, processing or not done) with message data describing the user
 * files' state for import or upgrade.
 */
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Common.Configuration.Import {
    /// <summary>
    /// インポート、アップグレードに必要とされるユーザーファイルの状態を管理する
    /// </summary>
    public class CDtImportStatus {
        /// <summary>
        /// インポートステータス
        /// </summary>
        public DtImportStatusKinds ImportStatus {
            get;
            set;
        }

        /// <summary>
        /// メッセージ情報
        /// </summary>
        public CDtMessageData MessageData {
            get;
            set;
        }
    }
}
