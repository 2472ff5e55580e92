/*
 * Answers print-setting questions for the editor by passing each query to the binder settings, the
 * document edit object or private helpers, and handing back the result. Most methods follow one
 * pattern: a lambda writes into a captured local, CDtModelTaskFactory.RunNew runs it on the
 * desktop document model's TaskScheduler, and the method returns that local. A few methods call
 * BinderSettings directly without the scheduler. Many wrap the work in LogFunctionStart and a
 * finally-block LogFunctionEnd, so the end entry is logged even when the work throws.
 * GetPrintSettingsAlternative fills a conversion condition on the scheduler, then converts the
 * alternative items through the lazily built AlternativeResourceConvertor, which needs
 * m_resourceManager to be set first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using System.Linq;
using Selnevel.elroVo.Binder.Preview;
using System.Threading;
using System.Windows.Media;
using Selnevel.elroVo.Editor.Binder.Editor.Resources;
using System.Collections.ObjectModel;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent.Facade.Utility;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;

namespace Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent.Facade
{
    /// <summary>
    /// モデルフェーサードクラス
    /// </summary>
    public abstract partial class CDtModelFacade
    {
        #region プロパティ

        /// <summary>
        /// 代替リソースキー情報を取得
        /// </summary>
        private CDtAlternativeResourceKeyManager AlternativeResourceKeyManager
        {
            // Creates the key manager on first read and returns that same instance on every later
            // read, so the convertor below is built around the one cached manager.
            get
            {
                if (_alternativeResourceKeyManager == null)
                {
                    _alternativeResourceKeyManager = new CDtAlternativeResourceKeyManager();
                }
                return _alternativeResourceKeyManager;
            }
        }

        /// <summary>
        /// 代替リソース変換クラスを取得
        /// </summary>
        private CDtAlternativeResourceConvertor AlternativeResourceConvertor
        {
            get
            {
                // The resource manager is checked before the cache, so any read while
                // m_resourceManager is null throws, even if a convertor was cached earlier.
                if (m_resourceManager == null)
                {
                    throw new System.InvalidOperationException("Initializeメソッドを呼び出す必要があります.");
                }
                
                if (_alternativeResourceConvertor == null)
                {
                    // The convertor is built once from the current m_resourceManager reference, so
                    // assigning a different resource manager to the field later does not change a
                    // convertor that already exists.
                    _alternativeResourceConvertor = new CDtAlternativeResourceConvertor(m_resourceManager,
                                                                                        AlternativeResourceKeyManager);
                }
                return _alternativeResourceConvertor;
            }
        }

        #endregion

        #region パブリック関数
        /// <summary>
        /// 印刷ドライバー種別取得
        /// </summary>
        /// <returns></returns>
        public DtDeviceDriverType GetDriverType()
        {
            // Starts at the enum's default value, so that value is returned whenever the scheduled
            // action does not assign the local.
            var driverType = default(DtDeviceDriverType);

            Action action = () =>
            {
                driverType = this.BinderSettings.GetDriverType();
            };
            // The result comes from the local the lambda wrote to, so the value returned is the
            // driver type only if RunNew has run the action by the time it returns; every
            // scheduled query in this class depends on this.
            CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);

            return driverType;
        }

        /// <summary>
        /// 出力紙数取得
        /// </summary>
        /// <returns>出力紙数</returns>
        public int GetOutputPaperCount()
        {
            int paperCount = 0;

            Action action = () =>
            {
                // Takes the paper count from the document edit object rather than from
                // BinderSettings; if the action does not assign it, 0 is returned.
                paperCount = this.BinderDocumentEdit.GetOutputPaperCount();
            };
            CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);

            return paperCount;
        }

        /// <summary>
        /// 出力紙ID一覧取得
        /// </summary>
        /// <returns>出力紙ID一覧</returns>
        public ReadOnlyCollection<int> GetDocumentOutputPaperIDList()
        {
            ReadOnlyCollection<int> outputPaperIDList = null;
            Action action = () =>
            {
                // The list comes straight from the document edit object; null is returned if the
                // action does not assign it.
                outputPaperIDList = this.BinderDocumentEdit.GetDocumentOutputPaperIDList();
            };
            CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);

            return outputPaperIDList;
        }

        /// <summary>
        /// 目次情報取得
        /// </summary>
        /// <returns>目次情報</returns>
        public CDtContentsInformation GetContensInformation()
        {
            CDtContentsInformation contentsInformation = null;
            Action action = () =>
            {
                // The contents information is taken from BinderSettings on the scheduler; null is
                // returned if it is not assigned.
                contentsInformation = this.BinderSettings.GetContensInformation();
            };
            CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);

            return contentsInformation;
        }

        /// <summary>
        /// 文字列出力
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Builds nothing from the object's state, so every instance returns the same text from
            // an empty builder.
            return new StringBuilder().ToString();
        }

        #endregion

        #region internal関数

        /// <summary>
        /// プレビュー画質変更処理
        /// </summary>
        /// <param name="i_imageSmoothing">プレビュー画質</param>
        /// <returns>プレビュー画質が変更されたか否か</returns>
        internal bool SetPreviewSmoothing(DtImageSmoothing i_imageSmoothing)
        {
            bool isChanged = false;

            Action action = () =>
            {
                // Passes through BinderSettings's own answer about whether the smoothing changed;
                // the facade keeps no state of its own.
                isChanged = this.BinderSettings.SetPreviewSmoothing(i_imageSmoothing);
            };
            CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);

            return isChanged;
        }

        /// <summary>
        /// 画面描画情報を取得
        /// </summary>
        /// <param name="i_zoom">ズーム率</param>
        /// <param name="i_prepressForcedRemake">ファイルが不完全な際も再作成するか否かのフラグ</param>
        /// <param name="i_isOutputAnnotation">注記を反映するか否かのフラグ</param>
        /// <returns>画面描画情報</returns>
        internal CDtImageInformationData GetImageInformation(double i_zoom, bool i_prepressForcedRemake, bool i_isOutputAnnotation)
        {
            // 打ち出し画像情報一覧を取得
            CDtImageInformationData imageInformationData = null;

            Action action = () =>
            {
                // All three arguments go unchanged to BinderSettings; the zoom is not checked or
                // clamped here.
                imageInformationData = this.BinderSettings.GetImageInformation(i_zoom, i_prepressForcedRemake, i_isOutputAnnotation);
            };
            CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);

            return imageInformationData;
        }

        #endregion

        /// <summary>
        /// 印刷設定取得
        /// </summary>
        /// <returns></returns>
        internal IDtPrintSettings GetDocumentPrintSettings()
        {
            IDtPrintSettings printSettings = null;
            try
            {
                // The start entry carries only the qualified method name, because this method
                // takes no arguments.
                CDtDefines.Logger.LogFunctionStart(nameof(CDtModelFacade) + "." + nameof(GetDocumentPrintSettings));
                Action action = () =>
                {
                    // getDocumentPrintSettings is called only inside the action, so it runs on the
                    // model's scheduler like the other queries.
                    printSettings = getDocumentPrintSettings();
                };
                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);
            }
            finally
            {
                // Runs even when RunNew throws; in that case it logs the local's starting value of
                // null before the exception goes on.
                CDtDefines.Logger.LogFunctionEnd(nameof(CDtModelFacade) + "." + nameof(GetDocumentPrintSettings),
                    "Return = {0}", printSettings);
            }

            return printSettings;
        }

        /// <summary>
        /// ドキュメントの属性値を取得
        /// </summary>
        /// <param name="i_attributeKey">属性キー</param>
        /// <returns>属性値</returns>
        internal object GetDocumentValue(DtAttribute i_attributeKey)
        {
            // Starts as boxed false instead of null, so false is both logged and returned if the
            // action never assigns it.
            object attributeValue = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(nameof(CDtModelFacade) + "." + nameof(GetDocumentValue),
                                                         "Argument1 = {0}", i_attributeKey);
                Action action = () =>
                {
                    attributeValue = getDocumentValue(i_attributeKey);
                };
                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(nameof(CDtModelFacade) + "." + nameof(GetDocumentValue), "Return = {0}", attributeValue);
            }

            return attributeValue;
        }

        /// <summary>
        /// 表紙・裏表紙付きの製本割付であるか判定する
        /// </summary>
        /// <param name="o_bookOpening">製本綴じしろ位置（1枚目用）</param>
        /// <returns>表紙・裏表紙付きの製本割付である</returns>
        internal bool TryGetBookOpening(out DtBookOpening o_bookOpening)
        {
            bool isSuccess = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(nameof(CDtModelFacade) + "." + nameof(TryGetBookOpening));
                // An out parameter must be assigned before the method leaves, including by an
                // exception, and C# lambdas cannot capture out parameters, so the default goes in
                // here and the lambda writes to a copy.
                o_bookOpening = default(DtBookOpening);
                DtBookOpening tempBookOpening = o_bookOpening;

                Action action = () =>
                {
                    // ドキュメントの印刷体裁を取得
                    DtPrintStyle printStyle = getDocumentValue<DtPrintStyle>(DtAttribute.PrintStyle);
                    // Only the Booklet print style reads the book opening and reports success; any
                    // other style returns false and leaves the out value at its default.
                    if (printStyle.Equals(DtPrintStyle.Booklet))
                    {
                        // ドキュメントの製本綴じしろ位置（1枚目用）を取得
                        tempBookOpening = getDocumentValue<DtBookOpening>(DtAttribute.BookOpening);
                        isSuccess = true;
                    }
                };
                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);
                // The result written by the lambda is copied into the out parameter after RunNew;
                // if RunNew throws, this line is skipped and the caller's variable keeps the
                // default.
                o_bookOpening = tempBookOpening;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(nameof(CDtModelFacade) + "." + nameof(TryGetBookOpening), "Return = {0}", isSuccess);
            }

            // Returns true only when the document's print style was Booklet and the opening was
            // read.
            return isSuccess;
        }

        /// <summary>
        /// 章の属性値を取得
        /// </summary>
        /// <param name="i_chapterIndex">章のインデックス番号</param>
        /// <param name="i_attributeKey">属性キー</param>
        /// <returns>属性値</returns>
        internal object GetChapterValue(int i_chapterIndex, DtAttribute i_attributeKey)
        {
            object attributeValue = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(nameof(CDtModelFacade) + "." + nameof(GetChapterValue),
                                                         "Argument1 = {0} : Argument2 = {1}",
                                                         i_chapterIndex, i_attributeKey);
                Action action = () =>
                {
                    // The chapter index is passed through unchecked; out-of-range handling is left
                    // to getChapterValue.
                    attributeValue = getChapterValue(i_chapterIndex, i_attributeKey);
                };
                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(nameof(CDtModelFacade) + "." + nameof(GetChapterValue), "Return = {0}", attributeValue);
            }

            return attributeValue;
        }

        /// <summary>
        /// 指定した章のリストを取得
        /// </summary>
        /// <param name="i_chapterIndexList">章インデックスリスト</param>
        /// <param name="i_attributeKey">属性</param>
        /// <returns>章の属性リスト</returns>
        internal IDictionary<int, object> GetChapterValueList(IEnumerable<int> i_chapterIndexList, DtAttribute i_attributeKey)
        {
            IDictionary<int, object> attributeList = new Dictionary<int, object>();
            try
            {
                CDtDefines.Logger.LogFunctionStart(nameof(CDtModelFacade) + "." + nameof(GetChapterValueList),
                                                         "Argument1 = {0} : Argument2 = {1}",
                                                         i_chapterIndexList, i_attributeKey);
                Action action = () =>
                {
                    // All lookups run inside a single scheduled action rather than one action per
                    // chapter; a null index sequence makes this foreach throw inside the action.
                    foreach (var chapterIndex in i_chapterIndexList)
                {
                    var attributeValue = getChapterValue(chapterIndex, i_attributeKey);
                    // Dictionary.Add throws ArgumentException on a repeated key, so an index list
                    // such as {2, 5, 2} fails at the second 2, after entries 2 and 5 are added;
                    // {2, 5} yields {2: value, 5: value}.
                    attributeList.Add(chapterIndex, attributeValue);
                }
            };
                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);
            }
            finally
            {
                // Logs the dictionary object itself, which holds whatever entries were added
                // before any failure.
                CDtDefines.Logger.LogFunctionEnd(nameof(CDtModelFacade) + "." + nameof(GetChapterValueList), "Return = {0}", attributeList);
            }

            return attributeList;
        }

        /// <summary>
        /// 章の属性値をドキュメントの属性値を考慮して取得
        /// </summary>
        /// <param name="i_chapterIndex">章のインデックス番号</param>
        /// <param name="i_attributeKey">属性キー</param>
        /// <returns>属性値</returns>
        internal object GetChapterValueWithDocumentValue(int i_chapterIndex, DtAttribute i_attributeKey)
        {
            object attributeValue = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(nameof(CDtModelFacade) + "." + nameof(GetChapterValueWithDocumentValue),
                                                         "Argument1 = {0} : Argument2 = {1}", i_chapterIndex,
                                                         i_attributeKey);
                Action action = () =>
                {
                    // The merging of the chapter value with the document value is left entirely to
                    // getChapterValueWithDocumentValue.
                    attributeValue = getChapterValueWithDocumentValue(i_chapterIndex, i_attributeKey);
                };
                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(nameof(CDtModelFacade) + "." + nameof(GetChapterValue), "Return = {0}", attributeValue);
            }

            return attributeValue;
        }

        /// <summary>
        /// 面の属性値を取得
        /// </summary>
        /// <param name="i_pageIndex">面のインデックス番号</param>
        /// <param name="i_attributeKey">属性キー</param>
        /// <returns>属性値</returns>
        internal object GetPageValue(int i_pageIndex, DtAttribute i_attributeKey)
        {
            object attributeValue = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(nameof(CDtModelFacade) + "." + nameof(GetPageValue),
                                                         "Argument1 = {0} : Argument2 = {1}",
                                                         i_pageIndex, i_attributeKey);
                Action action = () =>
                {
                    // Reads the page's own value through getPageValue, without the inheritance of
                    // the two methods that follow.
                    attributeValue = getPageValue(i_pageIndex, i_attributeKey);
                };
                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(nameof(CDtModelFacade) + "." + nameof(GetPageValue), "Return = {0}", attributeValue);
            }

            return attributeValue;
        }

        /// <summary>
        /// 面の属性値をドキュメントの属性値を考慮して取得
        /// </summary>
        /// <param name="i_pageIndex">面のインデックス番号</param>
        /// <param name="i_attributeKey">属性キー</param>
        /// <returns>属性値</returns>
        internal object GetPageValueInheritDocumentValue(int i_pageIndex, DtAttribute i_attributeKey)
        {
            object attributeValue = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(nameof(CDtModelFacade) + "." + nameof(GetPageValueInheritDocumentValue),
                                                         "Argument1 = {0} : Argument2 = {1}", i_pageIndex,
                                                         i_attributeKey);
                Action action = () =>
                {
                    // Same pattern as GetPageValue, but delegates to the helper that also takes
                    // the document value into account.
                    attributeValue = getPageValueInheritDocumentValue(i_pageIndex, i_attributeKey);
                };
                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(nameof(CDtModelFacade) + "." + nameof(GetPageValueInheritDocumentValue),
                                              "Return = {0}", attributeValue);
            }

            return attributeValue;
        }

        /// <summary>
        /// 面の属性値を章と文書の属性値を考慮して取得
        /// </summary>
        /// <param name="i_pageIndex">面のインデックス番号</param>
        /// <param name="i_attributeKey">属性キー</param>
        /// <returns>属性値</returns>
        internal object GetPageValueInheritChapterValue(int i_pageIndex, DtAttribute i_attributeKey)
        {
            object attributeValue = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(nameof(CDtModelFacade) + "." + nameof(GetPageValueInheritChapterValue),
                               "Argument1 = {0} : Argument2 = {1}", i_pageIndex,
                               i_attributeKey);
                Action action = () =>
                {
                    // Delegates to the helper that takes both the chapter and the document values
                    // into account for the page.
                    attributeValue = getPageValueInheritChapterValue(i_pageIndex, i_attributeKey);
                };
                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(nameof(CDtModelFacade) + "." + nameof(GetPageValueInheritChapterValue), "Return = {0}", attributeValue);
            }

            return attributeValue;
        }

        /// <summary>
        /// 印刷モード情報を取得
        /// </summary>
        /// <returns>印刷モード情報</returns>
        internal DtPrintMode GetPrintMode()
        {
          // Booklet is the value returned and logged if the scheduled action does not assign a
          // print mode.
          DtPrintMode printMode = DtPrintMode.Booklet;

            try
            {
                CDtDefines.Logger.LogFunctionStart(nameof(CDtModelFacade) + "." + nameof(GetPrintMode));

                Action action = () =>
                {
                    // 印刷モード取得
                    printMode = getPrintMode();
                };
                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(nameof(CDtModelFacade) + "." + nameof(GetPrintMode), "Return = {0}", printMode);
            }
           
            return printMode;
        }

        /// <summary>
        /// ドキュメントに指定できる折り上限取得
        /// </summary>
        internal int GetMaxFoldingNumber()
        {
            int maxFoldingNumber = 0;

            // ドキュメントに指定できる折り上限
            Action action = () =>
            {
                // The limit comes from BinderSettings; 0 is returned if the action does not assign
                // it.
                maxFoldingNumber = this.BinderSettings.GetMaxFoldingNumber();
            };
            CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);

            return maxFoldingNumber;
        }

        /// <summary>
        /// オフセット出力部数指定可能な最大部数取得
        /// </summary>
        internal int GetMaxNumberOfCopiesForOffset()
        {
            int maxNumberOfCopies = 0;

            // オフセット出力部数指定可能な最大部数
            Action action = () =>
            {
                // Same pattern as the folding limit: 0 unless BinderSettings provides a value.
                maxNumberOfCopies = this.BinderSettings.GetMaxNumberOfCopiesForOffset();
            };
            CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);

            return maxNumberOfCopies;
        }
        
        /// <summary>
        /// 指定した給紙段設定が原稿差し込み口であるか取得
        /// </summary>
        /// <param name="i_paperSourceID">給紙段ID</param>
        /// <returns>原稿差し込み口であるか</returns>
        internal bool IsInserter(int i_paperSourceID)
        {
            bool isInserter = false;

            // 原稿差し込み口であるか
            Action action = () =>
            {
                // The paper source ID is passed through unchecked to BinderSettings.
                isInserter = this.BinderSettings.IsInserter(i_paperSourceID);
            };
            CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);

            return isInserter;
        }

        /// <summary>
        /// 指定した印刷設定が設定画面で選択可能か確認する
        /// </summary>
        /// <param name="i_alternativeKind">代替種別</param>
        /// <returns>他の印刷設定に依存せず設定画面で選択することが可能か</returns>
        /// <remarks>
        /// 印刷設定のドキュメント設定が製本用のみとなっているか確認を行った結果、
        /// 代替種別に対する DtAlternativeUsage が製本用となっていた場合は falseを返す。
        /// このメソッドは、製本での割付・印刷使用限定ではない印刷設定であるかを確認する目的で使用する。
        /// </remarks>
        internal bool IsAvailableSetting(DtAlternativeKind i_alternativeKind)
        {
            bool isAvailable = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(nameof(CDtModelFacade) + "." + nameof(IsAvailableSetting), "Argument1 = {0}", i_alternativeKind);
                Action action = () =>
                {
                    // The check described in the remarks is done by isAvailableSetting; this
                    // wrapper adds only scheduling and logging.
                    isAvailable = isAvailableSetting(i_alternativeKind);
                };
                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(nameof(CDtModelFacade) + "." + nameof(IsAvailableSetting), "Return = {0}", isAvailable);
            }

            return isAvailable;
        }

        /// <summary>
        /// アプローチブックレット機能が使用可能か否か判定する
        /// </summary>
        /// <returns>アプローチブックレット機能が使用可能であるか</returns>
        internal bool IsAvailableApproachBookletCenter()
        {
            bool isAvailable = false;
            Action action = () =>
            {
                // 指定したパラメータでアプローチブックレット機能が使用可能か判定する
                isAvailable = this.BinderSettings.IsAvailableApproachBookletCenter();
            };
            // False is returned unless the scheduled action assigns BinderSettings's answer.
            CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);

            return isAvailable;
        }

        /// <summary>
        /// ブックレットが使用可能か判定
        /// </summary>
        /// <param name="i_paperSize">用紙サイズ</param>
        /// <returns>true:使用可能 false:使用不可</returns>
        internal bool IsAvailableBookletPrint(int i_paperSize)
        {
            bool isAvailableBookletPrint = false;

            Action action = () =>
            {
                // The paper size is an int code passed unchanged to BinderSettings.
                isAvailableBookletPrint = this.BinderSettings.IsAvailableBookletPrint(i_paperSize);
            };
            CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);

            return isAvailableBookletPrint;
        }

        /// <summary>
        /// カラーモードを使用可能か確認する
        /// </summary>
        /// <returns>true:使用可能 false:使用不可</returns>
        internal bool IsAvailableColorMode()
        {
            bool isAvailableColorMode = false;

            Action action = () =>
            {
                // Takes no arguments, so the answer depends only on BinderSettings's current
                // state.
                isAvailableColorMode = this.BinderSettings.IsAvailableColorMode();
            };
            CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);

            return isAvailableColorMode;
        }

        /// <summary>
        /// カラーモードの変更時にDCを初期化するか
        /// </summary>
        /// <returns>true:初期化 false:変更なし</returns>
        internal bool IsAvailableColorModeChangeResetDC()
        {
            bool isAvailableColorModeChangeResetDC = false;

            Action action = () =>
            {
                // Returns BinderSettings's answer; false is kept if the action does not assign
                // one.
                isAvailableColorModeChangeResetDC = this.BinderSettings.IsAvailableColorModeChangeResetDC();
            };
            CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);

            return isAvailableColorModeChangeResetDC;
        }

        /// <summary>
        /// 指定した給紙段設定の設定値の原稿サイズが特殊原稿サイズ指定画面の指定固定用サイズであるか取得
        /// </summary>
        /// <param name="i_paperSize">用紙サイズ</param>
        /// <returns>長尺原稿サイズであるか</returns>
        internal bool IsLongPaperSize(int i_paperSize)
        {
            bool isLongPaperSize = false;

            Action action = () =>
            {
                // The paper size code is passed unchanged; the decision is made by BinderSettings.
                isLongPaperSize = this.BinderSettings.IsLongPaperSize(i_paperSize);
            };
            CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);

            return isLongPaperSize;
        }

        /// <summary>
        /// 指定した章に対する設定が存在するか判定
        /// </summary>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <returns>章に対する設定が存在するか</returns>
        internal bool IsExistChapterSettings(int i_chapterIndex)
        {
            bool isExistChapterSettings = false;
            Action action = () =>
            {
                // Returns whether BinderSettings holds settings for this chapter index; the index
                // is not range-checked here.
                isExistChapterSettings = this.BinderSettings.IsExistChapterSettings(i_chapterIndex);
            };
            CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);

            return isExistChapterSettings;
        }

        /// <summary>
        /// 指定した面に対する設定が存在するか判定
        /// </summary>
        /// <param name="i_pageIndex">面インデックス</param>
        /// <returns>面に対する設定が存在するか</returns>
        internal bool IsExistPageSettings(int i_pageIndex)
        {
            bool isExistPageSettings = false;
            Action action = () =>
            {
                // Same check as for chapters, but for a page index.
                isExistPageSettings = this.BinderSettings.IsExistPageSettings(i_pageIndex);
            };
            CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);

            return isExistPageSettings;
        }

        /// <summary>
        /// 章・面表示色付け設定が存在するか取得
        /// </summary>
        /// <returns>章・面表示色付け設定が存在するか</returns>
        internal bool IsExistChapterPageColorMode()
        {
            bool isExistChapterPageColorMode = false;
            Action action = () =>
            {
                // Takes no arguments and returns BinderSettings's answer directly.
                isExistChapterPageColorMode = this.BinderSettings.IsExistChapterPageColorMode();
            };
            CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);

            return isExistChapterPageColorMode;
        }

        /// <summary>
        /// ドキュメントに埋め込まれた製本用カスタムタブであるか判定する
        /// </summary>
        /// <param name="i_tabFormat">タブのサイズ等のフォーマット</param>
        /// <param name="i_tabCustomData">タブのカスタム設定</param>
        /// <returns>埋め込まれた製本用カスタムタブであるか</returns>
        internal bool IsEmbeddedCustomTab(DtTabPaperFormat i_tabFormat, CDtTabCustomData i_tabCustomData)
        {
            bool isEmbeddedCustomTab = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(nameof(CDtModelFacade) + "." + nameof(IsEmbeddedCustomTab),
                                               "Argument1 = {0} : Argument2 = {1}", i_tabFormat, i_tabCustomData);

                // A null custom data argument returns false without scheduling any work.
                if (null != i_tabCustomData)
                {
                    Action action = () =>
                    {
                        // カスタムタブ設定リスト取得
                        IList<CDtTabCustomData> tabCustomDataList = GetCustomTabDataList();

                        // タブのサイズ等のフォーマットがユーザータブで指定したカスタムタブか判定する
                        if (i_tabFormat == DtTabPaperFormat.CustomTab)
                        {
                            // Only the CustomTab format can be embedded; it counts as embedded
                            // when the custom tab list is null, empty, or does not contain the
                            // given data, as decided by the list's Contains. For example, a
                            // CustomTab with data absent from a two-item list returns true.
                            if ((null == tabCustomDataList)
                                || (0 == tabCustomDataList.Count)
                                || !tabCustomDataList.Contains(i_tabCustomData))
                            {
                                isEmbeddedCustomTab = true;
                            }
                        }
                    };
                    CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(nameof(CDtModelFacade) + "." + nameof(IsEmbeddedCustomTab), "Return = {0}", isEmbeddedCustomTab);
            }

            return isEmbeddedCustomTab;
        }

        /// <summary>
        /// 全体の印刷設定の変更回数を取得
        /// </summary>
        /// <returns>全体の印刷設定の変更回数</returns>
        internal ulong GetDocumentPrintSettingsChangedCount()
        {
            ulong changedCount = 0;

            Action action = () =>
            {
                // A null BinderSettings leaves the count at 0 instead of throwing; the two
                // counters below do the same.
                if (null != this.BinderSettings)
                {
                    changedCount = this.BinderSettings.GetDocumentPrintSettingsChangedCount();
                }
            };
            CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);

            return changedCount;
        }

        /// <summary>
        /// 読み込んだプリンターの変更回数を取得
        /// </summary>
        /// <returns>読み込んだプリンターの変更回数</returns>
        internal ulong GetPrinterChangedCount()
        {
            ulong changedCount = 0;

            Action action = () =>
            {
                if (null != this.BinderSettings)
                {
                    // Returns 0 when BinderSettings is null, otherwise BinderSettings's printer
                    // change count.
                    changedCount = this.BinderSettings.GetPrinterChangedCount();
                }
            };
            CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);

            return changedCount;
        }

        /// <summary>
        /// 機別設定の変更回数を取得
        /// </summary>
        /// <returns>機別設定の変更回数</returns>
        internal ulong GetDeviceSettingChangedCount()
        {
            ulong changedCount = 0;

            Action action = () =>
            {
                if (null != this.BinderSettings)
                {
                    // Same null check as above; 0 is returned without settings.
                    changedCount = this.BinderSettings.GetDeviceSettingChangedCount();
                }
            };
            CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);

            return changedCount;
        }

        /// <summary>
        /// プリンターディレクトリのパスを指定して取得
        /// </summary>
        /// <param name="i_printerName">プリンター名</param>
        /// <returns>プリンターディレクトリのパス</returns>
        internal string GetPrinterDirectoryPath(string i_printerName)
        {
            string printerDirectoryPath = string.Empty;

            // Called directly on the caller's thread, not through the scheduler, unlike most
            // queries here; the string.Empty start value is always replaced by this call's result.
            printerDirectoryPath = BinderSettings.GetPrinterDirectoryPath(i_printerName);

            return printerDirectoryPath;
        }

        /// <summary>
        /// 機別差異キャッシュの読み込み済みであるか取得
        /// </summary>
        /// <param name="i_printerName">プリンター名</param>
        /// <returns>機別差異キャッシュの読み込み済み判定</returns>
        internal bool IsLoadedDeviceCache(string i_printerName)
        {
            // Also called directly without the scheduler.
            return BinderSettings.IsLoadedDeviceCache(i_printerName);
        }

        /// <summary>
        /// 印刷設定制約報告キャッシュの読み込み
        /// </summary>
        /// <param name="i_printerName">プリンター名</param>
        internal bool LoadPrintSettingsConflictCache(string i_printerName)
        {
            var isLoadedPrintSettingsConflictCache = false;
            Action action = () =>
            {
                // Loading runs on the scheduler; false is returned if the action does not assign a
                // result.
                isLoadedPrintSettingsConflictCache = BinderSettings.LoadPrintSettingsConflictCache(i_printerName);
            };
            CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);
            return isLoadedPrintSettingsConflictCache;
        }

        /// <summary>
        /// 個別印刷設定制御データ生成結果を取得
        /// </summary>
        /// <param name="i_printerName">プリンター名</param>
        /// <returns>個別印刷設定制御データ生成結果</returns>
        internal string GetPrintSettingsControlDataCreationResult(string i_printerName)
        {
            // Read directly from BinderSettings without scheduling.
            return BinderSettings.GetPrintSettingsControlDataCreationResult(i_printerName);
        }

        /// <summary>
        /// 個別印刷設定制御データ生成結果を指定
        /// </summary>
        /// <param name="i_printerName">プリンター名</param>
        /// <param name="i_printSettingsControlDataCreationResult">個別印刷設定制御データ生成結果</param>
        internal void SetPrintSettingsControlDataCreationResult(string i_printerName, string i_printSettingsControlDataCreationResult)
        {
            // Written directly to BinderSettings without scheduling; the facade keeps no copy.
            BinderSettings.SetPrintSettingsControlDataCreationResult(i_printerName, i_printSettingsControlDataCreationResult);
        }

        /// <summary>
        /// 指定した代替種別の印刷設定リストを取得
        /// </summary>
        /// <param name="i_alternativeKind">代替種別</param>
        internal IList<IDtAlternativeItem> GetPrintSettingsAlternative(DtAlternativeKind i_alternativeKind)
        {
            // Passing None and a null condition makes the full overload take all six conversion
            // settings from the document.
            return GetPrintSettingsAlternative(i_alternativeKind, DtUseFixedPrintSettingsFlag.None, null);
        }

        /// <summary>
        /// 指定した代替種別の印刷設定リストを取得
        /// </summary>
        /// <param name="i_alternativeKind">代替種別</param>
        /// <param name="i_fixedCondition">固定する各印刷設定</param>
        /// <param name="i_useflag">使用する印刷設定</param>
        internal IList<IDtAlternativeItem> GetPrintSettingsAlternative(DtAlternativeKind i_alternativeKind, DtUseFixedPrintSettingsFlag i_useflag, CDtAlternativeResourceConvertCondition i_fixedCondition)
        {
            IList<IDtAlternativeItem> itemList = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(nameof(CDtModelFacade) + "." + nameof(GetPrintSettingsAlternative),
                                                          "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_alternativeKind, i_useflag, i_fixedCondition);
                IList<CDtAlternativeItem> itemSourceList = null;
                // When a condition is supplied, this is the caller's own object, so its unflagged
                // properties are overwritten with document values and the caller sees the changes.
                CDtAlternativeResourceConvertCondition condition = i_fixedCondition;
                // ApplicationMode is used only if the action does not assign the print mode.
                DtPrintMode printMode = DtPrintMode.ApplicationMode;

                if (condition == null)
                {
                    // A fresh condition is created when none is given; with no flags set, all six
                    // of its fields are then filled from the document.
                    condition = new CDtAlternativeResourceConvertCondition();
                }

                Action action = () =>
                {
                    // The source items and the print mode are read in the same scheduled action as
                    // the document values below.
                    itemSourceList = getDocumentAlternative(i_alternativeKind);
                    printMode = getPrintMode();

                    // 代替リソース変換用の印刷設定が未設定の場合は、設定しているファイの印刷設定をセットする
                    if (!i_useflag.HasFlag(DtUseFixedPrintSettingsFlag.PaperOrient))
                    {
                        // These are unboxing casts, so a document value of another type throws
                        // InvalidCastException inside the action.
                        condition.PaperOrient = (DtPaperOrient)getDocumentValue(DtAttribute.PaperOrient);
                    }
                    if (!i_useflag.HasFlag(DtUseFixedPrintSettingsFlag.PageLayout))
                    {
                        condition.PageLayout = (DtPageLayout)getDocumentValue(DtAttribute.PageLayout);
                    }
                    if (!i_useflag.HasFlag(DtUseFixedPrintSettingsFlag.PrintStyle))
                    {
                        condition.PrintStyle = (DtPrintStyle)getDocumentValue(DtAttribute.PrintStyle);
                    }
                    if (!i_useflag.HasFlag(DtUseFixedPrintSettingsFlag.Folding))
                    {
                        condition.Folding = (DtFolding)getDocumentValue(DtAttribute.Folding);
                    }
                    if (!i_useflag.HasFlag(DtUseFixedPrintSettingsFlag.OutputOffset))
                    {
                        condition.OutputOffset = (DtOutputOffset)getDocumentValue(DtAttribute.OutputOffset);
                    }
                    if (!i_useflag.HasFlag(DtUseFixedPrintSettingsFlag.OutputRotate))
                    {
                        condition.OutputRotate = (DtOutputRotate)getDocumentValue(DtAttribute.OutputRotate);
                    }
                };
                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);

                // 代替リソース変換
                itemList = AlternativeResourceConvertor.ConvertPrintSettingsAlternative(DtItemType.Document,
                    i_alternativeKind, itemSourceList, printMode, condition);
            }
            finally
            {
                // Logs the converted list, or null if the reads or the conversion threw first.
                CDtDefines.Logger.LogFunctionEnd(nameof(CDtModelFacade) + "." + nameof(GetPrintSettingsAlternative),
                                  "Return = {0}", itemList);
            }
            return itemList;
        }
    }
}
