using System;
using Selnevel.elroVo.Editor.Integrate.Common;
using System.Windows;
namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// ファイルインポート処理でのインポートイベント引数クラス
    /// </summary>
    public class CDtImportFileEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the CDtImportFileEventArgs class.
        /// </summary>
        public CDtImportFileEventArgs()
        {
            // Imports go to the top of the document unless the code raising the event sets this to
            // false.
            this.ImportToTop = true;
            // The sort dialog stays hidden unless the code raising the event sets this to true.
            this.IsShowSortImportDialog = false;
        }
        /// <summary>
        /// ドキュメント上部にインポートしたかどうか
        /// </summary>
        public bool ImportToTop { get; set; }

        /// <summary>
        /// ページ・ファイルソートするかどうか
        /// </summary>
        public bool IsShowSortImportDialog { get; set; }

        /// <summary>
        /// DocumentModelアクセスフラグを取得または設定する
        /// </summary>
        public CDtDocumentModelAccessDisabled DocumentModelAccessDisabled { get; set; }

        /// <summary>
        /// インポート時のデバイスセッティングの変更適用状態を管理・取得を取得または設定する
        /// </summary>
        public IDtDeviceSettingsChangeManager DeviceSettingsChangeManager { get; set; }
    }

}
