/*
 * Result of a JPEG export: the base output result plus the list of JPEG files written. The list is
 * created on first read and has no setter, so callers fill it through the returned IList rather
 * than replacing it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// Export-Jpeg処理の実行結果を返すクラス
    /// </summary>
    public class CDtExportJpegResult : CDtOutputResult
    {
        /// <summary>
        /// Stays null until JpegFiles is first read.
        /// </summary>
        private IList<String> _jpegFiles;

        /// <summary>
        /// 出力したjpegファイルリスト
        /// </summary>
        public IList<String> JpegFiles
        {
            get
            {
                // Creating the list here means JpegFiles never returns null, even for an instance
                // whose constructor never touches the field.
                if (_jpegFiles == null)
                {
                    _jpegFiles = new List<String>();
                }
                return _jpegFiles;
            }
        }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        private CDtExportJpegResult() { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_moduleId">モジュールID</param>
        public CDtExportJpegResult(string i_moduleId)
            : base(i_moduleId)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_result">出力結果</param>
        public CDtExportJpegResult(string i_moduleId, DtOutputResultCode i_result)
            : base(i_moduleId, i_result)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_result">出力結果</param>
        /// <param name="i_returnCode">エラーの戻り値</param>
        public CDtExportJpegResult(string i_moduleId, DtOutputResultCode i_result, int i_returnCode)
            : base(i_moduleId, i_result, i_returnCode)
        {
        }

        /// <summary>
        /// 描画用文字列の設定
        /// </summary>
        /// <returns>描画用文字列</returns>
        public override string ToString()
        {
            // Reading JpegFiles here creates the list if it was missing, so logging an instance
            // has that side effect. A List<string> prints as its type name, not as the file names.
            return ((FormattableString)
                $"Base:{base.ToString()} JpegFiles:{JpegFiles}").ToString(CultureInfo.CurrentCulture);
        }
    }
}
