/*
 * Decides whether page or chapter ranges may be chosen for printing or generating a binder, using
 * the print mode, the print style, the cover, tab and inserted-sheet flags, and for printing the
 * staple setting. It also checks a page range against the binder's page count and builds the
 * prepress list through CDtPrepressCreator. The binder file and both settings objects come in
 * through the constructor and are required. The prepress creator is built from those three on
 * first use and can be dropped with DeletePrepressList, after which the next request builds a
 * fresh one. The outputter is assigned from outside, but Dispose disposes it along with the
 * prepress creator and clears references, after which the instance is not usable.
 */
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Conflict;
using Selnevel.elroVo.Binder.Device;
using Selnevel.elroVo.Binder.Output;
using Selnevel.elroVo.Binder.Prepress;
using Selnevel.elroVo.DocumentModel.Common;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler
{
    //============================================================================+
    // クラス概要
    //============================================================================+
    
    /// <summary>
    /// Ｄａｔａ：印刷処理と生成処理のプロトコルを扱うクラスです。
    /// </summary>
    /// <remarks>
    /// 本クラスは、CDtViewDataHandler から使用される。
    /// もし、DesktopDocumentModel の他クラスから使用する場合、
    /// 使用部で関連を正しく更新しなければならない。
    /// 
    /// 本クラスのライフサイクルは、CDtViewDataHandler にて定義される。
    /// </remarks>
    internal class CDtOutputHandler : IDisposable
    {
        //==========================================================================+
        // クラス定数
        //==========================================================================+
        
        /// <summary>
        ///  ログ出力用クラス名
        /// </summary>
        private const String LOG_CLASS_NAME = "CDtOutputHandler";

        //==========================================================================+
        // クラス変数
        //==========================================================================+

        /// <summary>
        /// バインダファイル操作用のラッパーが返すＩＷＤＴバインダ ファイル
        /// </summary>
        private CDtBinderFile _binderFile = null;

        /// <summary>
        /// ＩＷＤＴアプリケーション動作設定のラッパークラスが返すＩＷＤＴバインダ アプリケーション設定情報
        /// </summary>
        private CDtBinderLibrarySettings _binderLibrarySettings = null;

        /// <summary>
        /// ＩＷＤＴアプリケーションのラッパークラスが返すＩＷＤＴバインダ アプリケーション設定情報
        /// </summary>
        private CDtDefaultSettings _defaultSettings = null;

        /// <summary>
        /// 印刷処理・生成処理を行う出力クラス
        /// </summary>
        private CDtOutputter _outputter = null;

        /// <summary>
        /// デバイススプールファイルに出力する情報の管理
        /// </summary>
        private CDtPrepressCreator _prepressCreator = null;

        /// <summary>
        /// 印刷処理、生成処理の結果
        /// </summary>
        private CDtOutputEventArgs _outputEventArgs = null;

        #region 定義

        /// <summary>
        /// Guards Dispose(bool) so that the outputter and the prepress creator are released at most
        /// once.
        /// </summary>
        private bool m_disposed;

        #endregion 定義

        //==========================================================================+
        // クラスプロパティ
        //==========================================================================+
        
        /// <summary>
        /// デバイススプールファイルに出力する情報取得
        /// </summary>
        private CDtPrepressCreator PrepressCreator
        {
            get
            {
                // Reads _defaultSettings.PaperSize, so this must not be reached after Dispose has
                // set _defaultSettings to null.
                if (_prepressCreator == null)
                {
                    _prepressCreator = new CDtPrepressCreator(_binderFile, _binderLibrarySettings, _defaultSettings.PaperSize);
                    // IsActive is set only at creation. A creator that already exists is returned
                    // as it is, whatever its IsActive value is by then.
                    _prepressCreator.IsActive = true;
                }
                return _prepressCreator;
            }
        }

        /// <summary>
        /// バインダファイル操作用のラッパーが返すＩＷＤＴバインダ ファイル取得
        /// </summary>
        internal CDtBinderFile BinderFile
        {
            get { return _binderFile; }
        }

        /// <summary>
        /// ＩＷＤＴアプリケーションのラッパークラスが返すＩＷＤＴバインダ アプリケーション設定情報
        /// </summary>
        internal CDtDefaultSettings DefaultSettings
        {
            get { return _defaultSettings; }
        }

        /// <summary>
        /// ＩＷＤＴアプリケーション動作設定のラッパークラスが返すＩＷＤＴバインダ アプリケーション設定情報取得
        /// </summary>
        internal CDtBinderLibrarySettings BinderLibrarySettings
        {
            get { return _binderLibrarySettings; }
        }

        /// <summary>
        /// 印刷処理・生成処理を行う出力クラスの取得設定
        /// </summary>
        internal CDtOutputter Outputter
        {
            get { return _outputter; }
            // Replacing the outputter through this setter does not dispose the previous one; only
            // the one held at Dispose time is disposed here.
            set { _outputter = value; }
        }

        /// <summary>
        /// 印刷処理、生成処理の結果取得設定
        /// </summary>
        internal CDtOutputEventArgs OutputEventArgs
        {
            get { return _outputEventArgs; }
            set { _outputEventArgs = value; }
        }

        //==========================================================================+
        // クラスメソッド
        //==========================================================================+
        
        /// <summary>
        /// 既定のコンストラクタを使用不可とする。
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "既定のコンストラクタを使用不可とするため")]
        [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "使用されないため")]
        private CDtOutputHandler()
        {

        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_binderFile">バインダファイル操作用のラッパーが返すＩＷＤＴバインダ ファイル</param>
        /// <param name="i_binderLibrarySettings">ＩＷＤＴアプリケーションのラッパークラスが返すＩＷＤＴバインダ アプリケーション設定情報</param>
        /// <param name="i_defaultSettings">ＩＷＤＴバインダの既定設定情報</param>
        internal CDtOutputHandler(CDtBinderFile i_binderFile, CDtBinderLibrarySettings i_binderLibrarySettings, CDtDefaultSettings i_defaultSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".コンストラクタ", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_binderFile, i_binderLibrarySettings, i_defaultSettings);

                // All three arguments are checked before any is stored. A failed check throws
                // ArgumentNullException, and the finally block still logs the end.
                if (i_binderFile == null)
                {
                    throw new ArgumentNullException("i_binderFile");
                }
                if (i_binderLibrarySettings == null)
                {
                    throw new ArgumentNullException("i_binderLibrarySettings");
                }
                if (i_defaultSettings == null)
                {
                    throw new ArgumentNullException("i_defaultSettings");
                }

                _binderFile = i_binderFile;
                _binderLibrarySettings = i_binderLibrarySettings;
                _defaultSettings = i_defaultSettings;
                // Lazily built and externally set members start empty, so a new handler has no
                // outputter, no prepress creator and no result.
                _outputter = null;
                _prepressCreator = null;
                _outputEventArgs = null;

                m_disposed = false;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".コンストラクタ");
            }
        }
        /// <summary>
        /// These attributes attach to the public Dispose below; the region directive in between is
        /// not a member.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "m_converter", Justification = "抑止不可(Disposeする場所は、他に無い)")]
        #region IDisposable 実装

        /// <summary>
        /// Iwb生成・ジョブ送信処理に関係しているリソースの解放処理
        /// </summary>
        public void Dispose()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Dispose", null);

                // Start and end are logged on every call, including repeated ones where
                // Dispose(true) finds the handler already disposed and does nothing.
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Dispose");
            }
        }

        /// <summary>
        /// [派生クラスでオーバライド可]
        /// インスタンスの文字列出力するためのメソッドです。
        /// </summary>
        /// <returns>インスタンスの文字列</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public override string ToString()
        {
            // Logs the fields without forcing creation: the prepress creator is read from its
            // field, so it shows as null if it has not been built.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                        "Base: {0}", base.ToString(),
                        "PrepressCreator", _prepressCreator,
                        "BinderFile", _binderFile,
                        "DefaultSettings", _defaultSettings,
                        "BinderLibrarySettings", _binderLibrarySettings,
                        "Outputter", _outputter,
                        "OutputEventArgs", _outputEventArgs
                        );
        }

        #endregion

        /// <summary>
        /// 管理対象のリソース (ネイティブ以外のリソース) の解放を実行する。
        /// </summary>
        /// <param name="i_disposing">アンマネージ リソースのみ解放する場合は false。マネージおよびアンマネージ リソースを共に解放する場合は、true。</param>
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times")]
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".Dispose", "Argument1 = {0}", i_disposing);

                // On the first call with i_disposing true, the outputter is released, then the
                // prepress creator through DeletePrepressList, and the binder file and default
                // settings are dropped.
                if(!m_disposed)
                { 
                    if (i_disposing)
                    {
                        if(_outputter !=null)
                        { 
                            _outputter.Dispose();
                            _outputter = null;
                        }
                        // After this, PrepressCreator and the range checks would read null fields,
                        // so the handler cannot be used again.
                        DeletePrepressList();
                        _binderFile = null;
                        _defaultSettings = null;
                    }
                    // Set even when i_disposing is false, so a later explicit Dispose skips the
                    // managed release.
                    m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".Dispose");
            }
        }

        /// <summary>
        /// ページ範囲の指定が可能な出力状態に有るか否かを判定する。
        /// </summary>
        /// <param name="i_outputMode">出力モード</param>
        /// <returns>ページ単位の指定が可能なら true を、不可能なら false を返す。</returns>
        internal bool CanSetOutputPageRange(DtOutputMode i_outputMode)
        {
            // For Print, page ranges are allowed when the print mode is DriverMode, or when the
            // style is not Booklet, no scratch flag is set and stapling is not None. For other
            // modes the staple setting is ignored. For example, an application-mode binder that is
            // not a booklet, has no scratch flags and has no stapling gives false for Print but true for
            // other modes.
            bool result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CanSetOutputPageRange", "Argument1 = {0}", i_outputMode);

                // None is rejected before any document value is read; the finally block then logs
                // the initial false as the return value.
                if (i_outputMode == DtOutputMode.None)
                {
                    throw new ArgumentException("無効な出力モードの指定", "i_outputMode");
                }

                // 印刷形式取得
                DtPrintMode printerKind = _binderFile.GetPrintMode();

                // 書込み禁止取得
                bool bookBinding = (bool)_binderFile.EditDocument.GetDocumentValue(DtAttribute.TabPaper);
                // These (bool) casts unbox the document values and throw InvalidCastException if
                // one of them is not a boolean.
                bool printStart = (bool)_binderFile.EditDocument.GetDocumentValue(DtAttribute.FrontCover);
                bool printEnd = (bool)_binderFile.EditDocument.GetDocumentValue(DtAttribute.BackCover);
                bool outputExclude = (bool)_binderFile.EditDocument.GetDocumentValue(DtAttribute.InsertedSheet);
                // Any one of the tab-paper, front-cover, back-cover or inserted-sheet flags being
                // true counts as a scratch setting; for example, only a back cover set gives true.
                bool scratchEnabled = (bool)(bookBinding || printStart || printEnd || outputExclude);

                // 本文：印刷文書単位の印刷スタイル
                DtPrintStyle printStyle = (DtPrintStyle)_binderFile.EditDocument.GetDocumentValue(DtAttribute.PrintStyle);

                // Only the Print branch reads the staple attribute.
                if (i_outputMode == DtOutputMode.Print)
                {
                    DtStaple staple = (DtStaple)_binderFile.EditDocument.GetDocumentValue(DtAttribute.Staple);

                    // In DriverMode the first operand is false, so the result is true whatever the
                    // style, flags and staple. In any other mode, any one of booklet style, a
                    // scratch flag or staple Off is enough to give false.
                    if (printerKind != DtPrintMode.DriverMode && (printStyle == DtPrintStyle.Booklet || scratchEnabled || staple == DtStaple.Off))
                    {
                        // 不可
                        result = false;
                    }
                    else
                    {
                        result = true;
                    }
                }
                else
                {
                    // The Print rule without the staple check. The result keeps its initial false
                    // when neither condition holds, for example in application mode with a front
                    // cover set.
                    if (printerKind == DtPrintMode.DriverMode || (printStyle != DtPrintStyle.Booklet && !scratchEnabled))
                    {
                        result = true;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CanSetOutputPageRange", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 章単位範囲の指定が可能な出力状態に有るか否かを判定する。
        /// </summary>
        /// <param name="i_outputMode">出力モード</param>
        /// <returns>章単位の指定が可能なら true を、不可能なら false を返す。</returns>
        internal bool CanSetOutputChapterRange(DtOutputMode i_outputMode)
        {
            // Starts false, and None throws before any check, so the return logged in that case is
            // false.
            bool result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CanSetOutputChapterRange", "Argument1 = {0}", i_outputMode);

                if (i_outputMode == DtOutputMode.None)
                {
                    throw new ArgumentException("無効な出力モードの指定", "i_outputMode");
                }

                // 印刷形式取得
                DtPrintMode printerKind = _binderFile.GetPrintMode();

                // 本文：印刷文書単位の印刷スタイル
                DtPrintStyle printStyle = (DtPrintStyle)_binderFile.EditDocument.GetDocumentValue(DtAttribute.PrintStyle);

                // Only mode and style matter here; the cover, tab, inserted-sheet and staple
                // settings are not read. Example: application mode with a front cover and normal
                // style gives true here but false from CanSetOutputPageRange.
                if (printerKind == DtPrintMode.DriverMode || printStyle != DtPrintStyle.Booklet)
                {
                    result = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CanSetOutputChapterRange", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// ページ範囲(の組)の指定の有効性を調べる
        /// </summary>
        /// <param name="i_outputRange">出力対象とするページ範囲</param>
        internal void CheckOutputPageRange(CDtOutputRange i_outputRange)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CheckOutputPageRange", "Result1 = {0}", i_outputRange);

                // The total page count of the whole binder is the upper bound and 1 is the lower
                // bound. The list that ConvertOutputPageRangeList returns is discarded, so the
                // caller learns only from what that call throws. A null i_outputRange raises
                // NullReferenceException when RangeValue is read.
                int docCount = _binderFile.Document.GetPageCount();

                // 出力対象のバインダ ファイル中合計ページ数取得
                CDtPrepressCreator.ConvertOutputPageRangeList(i_outputRange.RangeValue, 1, docCount);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CheckOutputPageRange");
            }
        }

        /// <summary>
        /// デバイススプールファイルに出力する情報の削除
        /// </summary>
        internal void DeletePrepressList()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".DeletePrepressList", null);

                // Disposes and forgets the creator, so the next PrepressCreator read builds a new
                // one from the current binder and settings. When no creator exists, the call does
                // nothing.
                if (_prepressCreator != null)
                {
                    _prepressCreator.Dispose();
                    _prepressCreator = null;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".DeletePrepressList");
            }
        }

        /// <summary>
        /// デバイススプールファイルに出力する情報の作成
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "外部から直接アクセスしないように、かつ外部から呼ぶときバインダファイル以下の管理状態を保ったまま出力情報管理クラスを使用するため")]
        internal ReadOnlyCollection<CDtPrepress> CreatePrepressList(CDtOutputRange i_printRange, bool i_copy, bool i_forced)
        {
            // The log name comes from CIwLogger.GetMethodName rather than a plain literal.
            String methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("CreatePrepressList");
            ReadOnlyCollection<CDtPrepress> collection = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_printRange, i_copy, i_forced);

                // Goes through PrepressCreator, so the first call creates and activates the
                // creator, and later calls reuse it until DeletePrepressList or Dispose. If
                // CreateForOutput throws, the exception propagates after the end is logged and
                // nothing is returned.
                collection = PrepressCreator.CreateForOutput(i_printRange, i_copy, i_forced);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName);
            }

            return collection;
        }
    }
}
