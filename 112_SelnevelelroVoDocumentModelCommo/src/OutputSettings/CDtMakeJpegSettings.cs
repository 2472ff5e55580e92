/*
 * Holds the settings for making JPEG output. It adds a quality level and a switch for clearing
 * files on interruption to the inherited image-file settings. The full constructor first runs the
 * parameterless one through this(), so the two JPEG values get their defaults. It then fills the
 * inherited output file, input list, paper size, timeout handler and cancel token from its
 * arguments. ReduceLargePaperSize is not declared here, so it comes from the base class.
 */
using System.Drawing;
using System.Globalization;
using System.Text;
using Selnevel.elroVo.DocumentModel.Common.Import;

namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// Jpegファイル生成設定
    /// </summary>
    public class CDtMakeJpegSettings : CDtMakeImageFileSettings
    {
        #region フィールド
        /// <summary>画質レベル最小値</summary>
        public const int MIN_QUALITY_LEVEL = 1;
        /// <summary>画質レベル最大値</summary>
        public const int MAX_QUALITY_LEVEL = 100;

        /// <summary>
        /// 画質レベルを取得 or 設定実行します
        /// </summary>
        public int QualityLevel { get; set; }

        /// <summary>
        /// 中断時にファイルをクリアするか取得 or 設定
        /// </summary>
        public bool IsClearFilesAtInterruption { get; set; }

        #endregion // フィールド

        #region コンストラクタ

        /// <summary>
        /// Jpegファイル生成設定クラスのインスタンスを初期化します
        /// </summary>
        public CDtMakeJpegSettings()
        {
            // The default 0 lies outside the 1 to 100 range set by MIN_QUALITY_LEVEL and
            // MAX_QUALITY_LEVEL. Nothing in this class checks QualityLevel against those bounds.
            QualityLevel = 0;
            IsClearFilesAtInterruption = false;
        }


        /// <summary>
        /// Jpegファイル生成設定クラスのインスタンスを初期化します
        /// </summary>
        /// <param name="i_outputFile">出力ファイル</param>
        /// <param name="i_inputFileList">入力ファイルリスト</param>
        /// <param name="i_reduceLargePaperSize">大判用紙を縮小する際に使用する用紙サイズ</param>
        /// <param name="i_timeoutEventHandler">タイムアウト発生時のイベントハンドラ</param>
        /// <param name="i_cancelToken">キャンセルトークン</param>
        public CDtMakeJpegSettings(string i_outputFile, string[] i_inputFileList, Size i_reduceLargePaperSize, System.EventHandler<CDtTimeoutEventArgs> i_timeoutEventHandler, System.Threading.CancellationToken i_cancelToken) : this()
        {
            OutputFile = i_outputFile;
            // The caller's array itself becomes the list and is not copied, so later edits to the
            // array show through. An array is fixed size, so Add or Remove on InputFileList throws
            // NotSupportedException. A null array is stored as null.
            InputFileList = i_inputFileList;
            ReduceLargePaperSize = i_reduceLargePaperSize;
            TimeoutEventHandler = i_timeoutEventHandler;
            // ProgressChangedEventHandler is not a parameter, so this constructor leaves it as the
            // base constructors set it.
            CancelToken = i_cancelToken;
        }

        #endregion

        #region オーバーライドメソッド

        /// <summary>
        /// 固有の書式設定を実行します
        /// </summary>
        /// <returns>固有の書式設定</returns>
        public override string ToString()
        {
            // Builds text such as "Base: …, QualityLevel: 80, IsClearFilesAtInterruption: False",
            // with the inherited settings first.
            StringBuilder l_strbldr = new StringBuilder();
            l_strbldr.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            l_strbldr.AppendFormat(CultureInfo.CurrentCulture, ", QualityLevel: {0}", QualityLevel);
            l_strbldr.AppendFormat(CultureInfo.CurrentCulture, ", IsClearFilesAtInterruption: {0}", IsClearFilesAtInterruption);
            return l_strbldr.ToString();
        }
        #endregion // オーバーライドメソッド
    }
}
