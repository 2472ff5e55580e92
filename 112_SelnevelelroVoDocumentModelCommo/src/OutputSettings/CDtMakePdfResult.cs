/*
 * Result objects for file-making operations, one per output type. CDtMakeFileResult holds the
 * shared outcome and a collection of input files that failed. Its constructors are internal, so
 * only code in the same assembly can create it directly, while the derived classes expose public
 * constructors. The PDF result adds a reader-extension flag, the Bates-number result adds start
 * and end numbers, and the JPEG result adds the created files. The Word and Excel results can be
 * built from an existing Office result through copy constructors, and every ToString prefixes the
 * base text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Selnevel.elroVo.DocumentModel.Common.Import;

namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// PDF出力結果クラス
    /// </summary>
    public class CDtMakePdfResult : CDtMakeFileResult
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtMakePdfResult() : base()
        {
            // Starts false, like any bool auto-property, and becomes true only when a caller sets
            // it.
            IsRemovedPdfReaderExtension = false;
        }

        /// <summary>
        /// 描画用文字列の設定
        /// </summary>
        /// <returns>描画用文字列</returns>
        public override string ToString()
        {
            return string.Format(
                CultureInfo.CurrentCulture,
                "{0} IsRemovedPdfReaderExtension: {1}",
                base.ToString(), IsRemovedPdfReaderExtension);
        }

        /// <summary>
        /// Pdfreaderの拡張子が外されているかどうかのプロパティ
        /// </summary>
        public bool IsRemovedPdfReaderExtension
        {
            get;
            set;
        }
    }

    /// <summary>
    /// 連番付きの一括PDF出力結果クラス
    /// </summary>
    public class CDtMakeBatesNumberPdfResult : CDtMakePdfResult
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtMakeBatesNumberPdfResult() : base()
        {
            // Both numbers start at -1 rather than 0. A fresh instance therefore prints
            // "MakeResult: ... IsRemovedPdfReaderExtension: False StartBatesNumber: -1
            // EndBatesNumber: -1", with MakeResult at its default.
            StartBatesNumber = -1;
            EndBatesNumber = -1;
        }

        /// <summary>
        /// 描画用文字列の設定
        /// </summary>
        /// <returns>描画用文字列</returns>
        public override string ToString()
        {
            // Appends to the PDF result text, which itself follows the base MakeResult text.
            return string.Format(
                CultureInfo.CurrentCulture,
                "{0} StartBatesNumber: {1} EndBatesNumber: {2}",
                base.ToString(), StartBatesNumber, EndBatesNumber);
        }

        /// <summary>
        /// 連続番号の開始番号
        /// </summary>
        public long StartBatesNumber
        {
            get;
            set;
        }

        /// <summary>
        /// 連続番号の終了番号
        /// </summary>
        public long EndBatesNumber
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Word出力結果クラス
    /// </summary>
    public class CDtMakeWordResult : CDtMakeOfficeFileResult
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtMakeWordResult() : base()
        {
            //処理なし
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_makeFileResult">ファイル出力結果</param>
        public CDtMakeWordResult(CDtMakeOfficeFileResult i_makeFileResult) : base(i_makeFileResult)
        {
            //処理なし
        }

        /// <summary>
        /// 描画用文字列の設定
        /// </summary>
        /// <returns>描画用文字列</returns>
        public override string ToString()
        {
            // The Word and Excel results add no fields, so their text is just the base MakeResult
            // text.
            return base.ToString();
        }
    }

    /// <summary>
    /// Excel出力結果クラス
    /// </summary>
    public class CDtMakeExcelResult : CDtMakeOfficeFileResult
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtMakeExcelResult() : base()
        {
            //処理なし
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_makeFileResult">ファイル出力結果</param>
        public CDtMakeExcelResult(CDtMakeOfficeFileResult i_makeFileResult) : base(i_makeFileResult)
        {
            //処理なし
        }

        /// <summary>
        /// 描画用文字列の設定
        /// </summary>
        /// <returns>描画用文字列</returns>
        public override string ToString()
        {
            return base.ToString();
        }
    }

    /// <summary>
    /// Tiff出力結果クラス
    /// </summary>
    public class CDtMakeTiffResult : CDtMakeFileResult
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtMakeTiffResult() : base()
        {
            //処理なし
        }

        /// <summary>
        /// 描画用文字列の設定
        /// </summary>
        /// <returns>描画用文字列</returns>
        public override string ToString()
        {
            return base.ToString();
        }
    }

    /// <summary>
    /// Jpeg出力結果クラス
    /// </summary>
    public class CDtMakeJpegResult : CDtMakeFileResult
    {
        /// <summary>
        /// 作成したJPEGファイル
        /// </summary>
        public IList<String> JpegFiles
        {
            // The setter is internal, so code outside the assembly can add to the list through
            // IList but cannot replace it.
            get;
            internal set;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtMakeJpegResult() : base()
        {
            // Starts as an empty list, so JpegFiles is not null for a new result.
            JpegFiles = new List<string>();
        }

        /// <summary>
        /// 描画用文字列の設定
        /// </summary>
        /// <returns>描画用文字列</returns>
        public override string ToString()
        {
            // A List<string> prints its type name here, not the file names.
            return ((FormattableString)
                $"Base:{base.ToString()} JpegFiles:{JpegFiles}").ToString(CultureInfo.CurrentCulture);
        }
    }

    /// <summary>
    /// ファイル出力結果クラス
    /// </summary>
    public class CDtMakeFileResult
    {
        /// <summary>
        /// ファイル出力結果プロパティ
        /// </summary>
        public DtMakeFileResult MakeResult { get; set; }

        /// <summary>
        /// 処理が失敗した場合の失敗したファイル
        /// </summary>
        public Collection<CDtImportFile> ErrorInputFiles { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal CDtMakeFileResult()
        {
            // A new result reads as Success with an empty ErrorInputFiles until something is set.
            MakeResult = DtMakeFileResult.Success;
            ErrorInputFiles = new Collection<CDtImportFile>();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_makeFileResult">ファイル作成の結果</param>
        internal CDtMakeFileResult(CDtMakeFileResult i_makeFileResult)
        {
            // A null i_makeFileResult throws here.
            MakeResult = i_makeFileResult.MakeResult;
            // Collection<T>(IList<T>) wraps the given list instead of copying it. This result and
            // i_makeFileResult therefore share the same failed-file entries, and an item added
            // through one shows in the other.
            ErrorInputFiles = new Collection<CDtImportFile>(i_makeFileResult.ErrorInputFiles);
        }

        /// <summary>
        /// 描画用文字列の設定
        /// </summary>
        /// <returns>描画用文字列</returns>
        public override string ToString()
        {
            // ErrorInputFiles is not part of the text; only MakeResult is printed.
            return string.Format(
                CultureInfo.CurrentCulture,
                "MakeResult: {0}",
                MakeResult);
        }
    }

    /// <summary>
    /// Officeファイル出力結果クラス
    /// </summary>
    public class CDtMakeOfficeFileResult : CDtMakeFileResult
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtMakeOfficeFileResult() : base()
        {
            //処理なし
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_makeFileResult">ファイル出力結果</param>
        internal CDtMakeOfficeFileResult(CDtMakeOfficeFileResult i_makeFileResult) : base(i_makeFileResult)
        {
            //処理なし
        }

        /// <summary>
        /// 描画用文字列の設定
        /// </summary>
        /// <returns>描画用文字列</returns>
        public override string ToString()
        {
            return base.ToString();
        }
    }
}
