/*
 * Property bag describing one scan request: the TWAIN driver name, how output files are named,
 * ordered, rotated and saved, and the work and save folders. It has no behavior of its own and
 * enforces no ranges. The enum-typed settings use types declared elsewhere in this namespace.
 */
namespace Selnevel.elroVo.Common.Scan.Twain
{
    /// <summary>
    /// 本体アプリから利用されるScan.dllスキャンパラメータの格納クラス
    /// </summary>
    public class CDtScanParameters
    {
        #region プロパティ

        /// <summary>
        /// スキャンパラメータのTWAINドライバー名
        /// </summary>
        public string TwainDriverName
        {
            get;
            set;
        }

        /// <summary>
        /// スキャンパラメータの出力ファイル形式
        /// </summary>
        public DtStorageFormatType StorageFormat
        {
            get;
            set;
        }

        /// <summary>
        /// スキャンパラメータのファイル名指定形式
        /// </summary>
        public DtDocumentNameType DocumentNameType
        {
            get;
            set;
        }

        /// <summary>
        /// スキャンパラメータの指定ファイル名
        /// </summary>
        public string FileName
        {
            get;
            set;
        }

        /// <summary>
        /// スキャンパラメータの開始番号
        /// </summary>
        public string StartNum
        {
            // Kept as a string, so nothing here checks that it holds a number.
            get;
            set;
        }

        /// <summary>
        /// スキャンパラメータの画像整列方法
        /// </summary>
        public DtImageOrderType ImageOrder
        {
            get;
            set;
        }


        /// <summary>
        /// スキャンパラメータの保存オプション
        /// </summary>
        public DtSaveOptionType SaveOption
        {
            get;
            set;
        }

        /// <summary>
        /// スキャンパラメータの保存オプションフィルタの枚数
        /// </summary>
        public string SaveOptionPageNum
        {
            // Also a string; this class does not check that it is a valid page count.
            get;
            set;
        }

        /// <summary>
        /// スキャンパラメータの原稿送り方向の指定
        /// </summary>
        public DtImageRotateType ImageRotate
        {
            get;
            set;
        }

        /// <summary>
        /// スキャンパラメータのワークフォルダのパス
        /// </summary>
        public string WorkFolderPath
        {
            get;
            set;
        }


        /// <summary>
        /// スキャンパラメータの保存フォルダのパス
        /// </summary>
        public string SaveFolderPath
        {
            get;
            set;
        }

        /// <summary>
        /// スキャン終了処理から生成されたかどうか
        /// </summary>
        public bool ScanFinish
        {
            // CDtScanTwainExecute.finishScan creates an instance with this set to true.
            get;
            set;
        }

        #endregion

    }
}
