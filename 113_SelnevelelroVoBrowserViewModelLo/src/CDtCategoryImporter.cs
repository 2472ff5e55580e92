/*
 * Puts a file into a category by upload, extension-property copy or inner copy, running a shared
 * pre-step first that may show a property input dialog and a check-in comment dialog through the
 * UI dispatcher. Each public operation builds a CDtResultData and calls preExecute. It returns
 * null when that result comes back Cancel, and otherwise passes the prepared property list and the
 * check-in comment to the matching Category method. preExecute and ShowCategoryPropertyInputDialog
 * both take one static lock, so only one thread across all importer instances runs the dialog
 * steps at a time; a monitor is reentrant, so the nested lock does not block its own thread.
 * Dialog answers are kept on the instance (InputDialogViewModel, CheckInComment,
 * IsSelectedAllYesFileCommentDialog), so reusing one importer for several files lets later files
 * skip dialogs that were already answered. Both static delegates must be assigned before a dialog
 * can be shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.ViewModel;
using System.Runtime.ExceptionServices;
using System.Security;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// WDT 固有の Category オブジェクトからのインポートを担当するクラス。
    /// </summary>
    public class CDtCategoryImporter
    {
        /// <summary>
        /// 排他制御用オブジェクト。
        /// </summary>
        private static object s_lockObject = new object();

        /// <summary>
        /// チェックインコメントダイアログの表示を行うデリゲート。
        /// </summary>
        [CLSCompliant(false)]
        public static ShowFileCheckInDialogDelegate ShowFileCheckInDialogDelegate
        {
            // Static, so one delegate serves every importer and must be set before any call
            // reaches the check-in dialog. preExecute invokes it with owner info, file path,
            // IsMultipleFile, comment management, file-name visibility and restrict data, in that
            // order.
            get;
            set;
        }

        /// <summary>
        /// プロパティ入力ダイアログを表示するデリゲート。
        /// </summary>
        [CLSCompliant(false)]
        public static ShowCategoryPropertyInputDialogDelegate ShowCategoryPropertyInputDialogDelegate
        {
            // Static like the check-in delegate, and invoked with owner info, category, initial
            // properties and DtCategoryPropertyInputDialogMode.Normal; its result is read as a
            // list whose first element is a DtBrowserDialogResult and whose second is the dialog's
            // view model.
            get;
            set;
        }

        /// <summary>
        /// アップロードの対象のカテゴリ。
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods")]
        public CDtCategory Category
        {
            // Set only by the three-argument constructor; every operation and both dialog checks
            // read it, so an importer built with the parameterless constructor has no category to
            // work on.
            get;
            private set;
        }

        /// <summary>
        /// プロパティ入力ダイアログで必須プロパティ(Required が true なもの)。
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [CLSCompliant(false)]
        public IList<CDtItemProperty> RequiredProperties
        {
            // Built once, on the first move/copy-mode check that needs it, from the category's
            // visible, user-editable, required extension properties; it stays null until then.
            get;
            private set;
        }

        /// <summary>
        /// インポート時のデフォルト値を持つ拡張プロパティ。
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [CLSCompliant(false)]
        public IList<CDtItemProperty> DefaultValueExtensionProperties
        {
            // Cached on the first Import-mode dialog by getInitItemProperties and reused for every
            // later Import on this instance.
            get;
            private set;
        }

        /// <summary>
        /// UIスレッド処理用ディスパッチャ。
        /// </summary>
        public Dispatcher DialogDispatcher
        {
            // Both dialogs run through this dispatcher's synchronous Invoke, so the calling thread
            // waits until the dialog closes before it reads the result list.
            get;
            private set;
        }

        /// <summary>
        /// ダイアログのオーナーウィンドウ情報。
        /// </summary>
        public CDtBrowserDialogOwnerWindowInfo OwnerWindowInfo
        {
            get;
            private set;
        }

        /// <summary>
        /// プロパティ入力ダイアログの入力を扱う ViewModel オブジェクト。
        /// </summary>
        [CLSCompliant(false)]
        public IDtCategoryPropertyInputDialogViewModel InputDialogViewModel
        {
            // Once stored, later calls reuse this view model's inputs instead of showing the
            // property dialog again; which modes store it is decided in
            // ShowCategoryPropertyInputDialog.
            get;
            private set;
        }

        /// <summary>
        /// チェックインコメント。
        /// </summary>
        public string CheckInComment { get; set; }

        /// <summary>
        /// チェックインコメントを呼び出し元に変更させるかどうかの判定フラグ。
        /// </summary>
        public bool IsSelectedAllYesFileCommentDialog { get; set; }

        /// <summary>
        /// 複数ファイルアップロードかどうかの判定フラグ。
        /// </summary>
        public bool IsMultipleFile { get; set; }

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        public CDtCategoryImporter()
        {
        }

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        [CLSCompliant(false)]
        public CDtCategoryImporter(CDtCategory i_category,
                                   Dispatcher i_dialogDispatcher,
                                   CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo)
        {
            this.Category = i_category;
            this.DialogDispatcher = i_dialogDispatcher;
            this.OwnerWindowInfo = i_ownerWindowInfo;
            // Starting empty, not null, lets preExecute's empty check put in the category's
            // default comment when no dialog supplies one.
            this.CheckInComment = string.Empty;
        }

        /// <summary>
        /// アップロードを行います。
        /// </summary>
        /// <param name="i_categoryImporterMode">実行モード</param>
        /// <param name="i_sourceFilePath">アップロードするファイルの完全パス。</param>
        /// <param name="i_destFileItem">アップロードを行う時のベース ファイル。</param>
        /// <param name="i_properties">アップロードファイルの拡張プロパティ情報。</param>
        /// <param name="i_extractAnnotation">注釈情報を登録するかのフラグ</param>
        /// <param name="i_annotationText">注釈に登録する情報</param>
        /// <returns>アップロードしたファイルの CDtItem オブジェクト。</returns>
        [CLSCompliant(false)]
        public CDtItem Upload(DtCategoryImporterMode i_categoryImporterMode, string i_sourceFilePath, CDtItem i_destFileItem, IList<CDtItemProperty> i_properties, bool i_extractAnnotation, string i_annotationText)
        {
            // Passes false for both flags. In the move/copy modes this means the property dialog
            // opens only when a required property is missing or has no value; Import mode ignores
            // the display flag.
            return Upload(i_categoryImporterMode, i_sourceFilePath, i_destFileItem, i_properties, i_extractAnnotation, i_annotationText, false, false);
        }

        /// <summary>
        /// アップロードを行います。
        /// </summary>
        /// <param name="i_categoryImporterMode">実行モード</param>
        /// <param name="i_sourceFilePath">アップロードするファイルの完全パス。</param>
        /// <param name="i_destFileItem">アップロードを行う時のベース ファイル。</param>
        /// <param name="i_properties">アップロードファイルの拡張プロパティ情報。</param>
        /// <param name="i_extractAnnotation">注釈情報を登録するかのフラグ</param>
        /// <param name="i_annotationText">注釈に登録する情報</param>
        /// <param name="i_showInputIndexDialog">ダイアログを表示可否</param>
        /// <param name="i_isExtensionPropertyCopy">拡張属性ファイルチェックインコピー可否</param>
        /// <returns>アップロードしたファイルの CDtItem オブジェクト。</returns>
        [CLSCompliant(false)]
        public CDtItem Upload(DtCategoryImporterMode i_categoryImporterMode, string i_sourceFilePath, CDtItem i_destFileItem, IList<CDtItemProperty> i_properties, bool i_extractAnnotation, string i_annotationText, bool i_showInputIndexDialog, bool i_isExtensionPropertyCopy)
        {
            // ロックしてもUIスレッドが止まるのでUI更新ができないので
            // Categoryの操作前に前処理を実行する

            CDtResultData resultData = new CDtResultData();
            // The dialogs run here, before Category is touched, so they are finished before the
            // category upload starts.
            IList<CDtItemProperty> propertyList = this.preExecute(i_categoryImporterMode, i_sourceFilePath, i_properties, resultData, i_showInputIndexDialog, i_isExtensionPropertyCopy);
            // A Cancel from either the property dialog or the check-in dialog ends the call with
            // null and uploads nothing.
            if (resultData.Result.Equals(DtResultType.Cancel))
            {
                return null;
            }

            // The comment passed here is the one from the check-in dialog, the category default,
            // or a value left from an earlier call on this instance.
            return this.Category.Upload(i_sourceFilePath, i_destFileItem, propertyList, this.CheckInComment, i_extractAnnotation, i_annotationText);
        }

        /// <summary>
        /// 拡張プロパティ複写を行います。
        /// </summary>
        /// <param name="i_categoryImporterMode">実行モード</param>
        /// <param name="i_sourceFileLocation">拡張プロパティを複写するファイルの完全パス。</param>
        /// <param name="i_destFileItem">アップロードを行う時のベース ファイル。</param>
        /// <param name="i_properties">アップロードファイルの拡張プロパティ情報。</param>
        /// <param name="i_extractAnnotation">注釈情報を登録するかのフラグ</param>
        /// <param name="i_annotationText">注釈に登録する情報</param>
        /// <param name="i_isShowDialog">プロパティ入力ダイアログを表示するか</param>
        /// <param name="i_isExtensionPropertyCopy">拡張属性ファイルチェックインコピー可否</param>
        /// <returns>複写したファイルの CDtItem オブジェクト。</returns>
        [CLSCompliant(false)]
        public CDtItem ExtensionCopy(DtCategoryImporterMode i_categoryImporterMode, string i_sourceFileLocation, CDtItem i_destFileItem, IList<CDtItemProperty> i_properties, bool i_extractAnnotation, string i_annotationText, bool i_isShowDialog, bool i_isExtensionPropertyCopy)
        {
            // Returns before any dialog when there is no destination, because the properties are
            // later added to its collections.
            if (i_destFileItem == null)
            {
                return null;
            }

            // The source item is always built from the location given, even when no annotation
            // extraction follows.
            CDtItem sourceItem = CDtCommonDataUtility.CreateFileItem(i_sourceFileLocation);

            // Stays empty unless annotation extraction is needed; then it becomes a new cache file
            // of the source, obtained through the category. This value, not the original location,
            // is the path shown in the check-in dialog and passed to AnnotationExtract.
            string sourceLocation = string.Empty;
            if (CDtProtocolHandlerCommonHelper.IsNeedAnnotationExtract(this.Category, i_sourceFileLocation))
            {
                CDtFileItemWrapper sourceFileWrapper = CDtFileItemWrapper.CreateInstance(sourceItem as CDtFileItem, this.Category);
                sourceLocation = this.Category.GetNewCacheFile(sourceFileWrapper, false);
            }

            CDtResultData resultData = new CDtResultData();
            // i_isShowDialog becomes the explicit-display request checked in
            // checkShowCategoryPropertyInputDialog.
            IList<CDtItemProperty> propertyList = this.preExecute(i_categoryImporterMode, sourceLocation, i_properties, resultData, i_isShowDialog, i_isExtensionPropertyCopy);
            if (resultData.Result.Equals(DtResultType.Cancel))
            {
                return null;
            }

            // リードみ在り注釈情報の取得、情報の整理を実施する
            CDtProtocolHandlerCommonHelper.AnnotationExtract(this.Category, sourceLocation, ref propertyList, ref i_extractAnnotation, i_annotationText);
            // Properties are routed into the destination by type. A property whose target
            // collection is null is dropped.
            if (propertyList != null && propertyList.Count > 0)
            {
                // The destination item's own property collections are extended in place before
                // Category.ExtensionCopy runs. Properties whose type is neither extension nor
                // basic are skipped.
                foreach (CDtItemProperty itemProperty in propertyList)
                {
                    if (itemProperty.ItemProprtyTypeELROVO.Equals(DtItemProprtyType.EXTENSION_ITEM_PROPERTY))
                    {
                        if (i_destFileItem.ExtendProperties != null)
                        {
                            i_destFileItem.ExtendProperties.Add(itemProperty);
                        }
                    }
                    else if (itemProperty.ItemProprtyTypeELROVO.Equals(DtItemProprtyType.BASIC_ITEM_PROPERTY))
                    {
                        if (i_destFileItem.BasicProperties != null)
                        {
                            i_destFileItem.BasicProperties.Add(itemProperty);
                        }
                    }
                }
            }

            // Receives both the source item built above and the destination that now holds the
            // merged properties.
            return this.Category.ExtensionCopy(sourceItem, i_destFileItem, this.CheckInComment);
        }

        /// <summary>
        /// 内部複写を行います。
        /// </summary>
        /// <param name="i_sourceItem">内部複写するファイルの CDtItem オブジェクト。</param>
        /// <returns>複写したファイルの CDtItem オブジェクト。</returns>
        [CLSCompliant(false)]
        public CDtItem InnerCopy(CDtItem i_sourceItem)
        {
            if (i_sourceItem == null)
            {
                return null;
            }

            CDtResultData resultData = new CDtResultData();
            // In InnerCopy mode neither dialog can appear, so this call only reloads settings and
            // fills in the default comment when CheckInComment is empty; the property list it
            // returns is not used.
            this.preExecute(DtCategoryImporterMode.InnerCopy, i_sourceItem.Location, null, resultData, false, false);

            if (resultData.Result.Equals(DtResultType.Cancel))
            {
                return null;
            }

            // InnerCopy passes no property list, only the source item and the comment.
            return this.Category.InnerCopy(i_sourceItem, this.CheckInComment);
        }

        /// <summary>
        /// プロパティ入力ダイアログを表示します。
        /// </summary>
        /// <param name="i_categoryImporterMode">実行モード</param>
        /// <param name="i_properties">プロパティ情報。</param>
        /// <param name="io_resultData">表示結果を返すデータ。</param>
        /// <param name="i_isNeedShowDialog">入力ダイアログを表示するか</param>
        /// <param name="i_isExtensionPropertyCopy">拡張属性ファイルチェックインコピー可否</param>
        /// <returns>プロパティ入力ダイアログから入力された値。</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
        [CLSCompliant(false)]
        public IList<CDtItemProperty> ShowCategoryPropertyInputDialog(
            DtCategoryImporterMode i_categoryImporterMode,
            IList<CDtItemProperty> i_properties,
            CDtResultData io_resultData,
            bool i_isNeedShowDialog,
            bool i_isExtensionPropertyCopy)
        {
            // Same static lock that preExecute holds; a call from preExecute re-enters it on the
            // same thread, while a direct caller takes it here.
            lock (s_lockObject)
            {
                // A null result holder yields null with no dialog and no state change.
                if (io_resultData == null)
                {
                    return null;
                }

                // This check can also build RequiredProperties as a side effect in the move/copy
                // modes.
                bool isNeedShowDialog = this.checkShowCategoryPropertyInputDialog(i_categoryImporterMode, i_properties, i_isNeedShowDialog, i_isExtensionPropertyCopy);

                IList<CDtItemProperty> categoryProperties = null;
                if (isNeedShowDialog)
                {
                    // Import mode fills the dialog with category defaults merged with the caller's
                    // properties, and other modes pass the caller's list unchanged.
                    IList<CDtItemProperty> initItemProperties = this.getInitItemProperties(i_categoryImporterMode, i_properties);

                    // The delegate is cast to Delegate so that Dispatcher.Invoke gets a Delegate
                    // with its argument array. The argument order must match the delegate's
                    // parameters.
                    IList<object> resultList = this.DialogDispatcher.Invoke(
                        (Delegate)ShowCategoryPropertyInputDialogDelegate,
                        this.OwnerWindowInfo,
                        this.Category,
                        initItemProperties,
                        DtCategoryPropertyInputDialogMode.Normal) as IList<object>;

                    // On Cancel the result is flagged and nothing is stored, so the next call
                    // checks again whether to show the dialog.
                    if (resultList[0].Equals(DtBrowserDialogResult.Cancel))
                    {
                        io_resultData.Result = DtResultType.Cancel;
                        return null;
                    }

                    // このクラスの ViewModel オブジェクトは入力内容の持ち方として、
                    // アップロードを実施したかどうかではなく、モードで判断する。
                    IDtCategoryPropertyInputDialogViewModel outputViewModel = resultList[1] as IDtCategoryPropertyInputDialogViewModel;

                    // Import always keeps the view model, so later Imports skip the dialog. The
                    // two move/copy modes keep it only when this is not an extension-property
                    // copy, so such a copy can open a fresh dialog next time. PdfHandleShowDialog
                    // never stores it.
                    if (i_categoryImporterMode.Equals(DtCategoryImporterMode.Import))
                    {
                        this.InputDialogViewModel = outputViewModel;
                    }
                    else if (i_categoryImporterMode.Equals(DtCategoryImporterMode.ExtensionMoveCopy)
                        || i_categoryImporterMode.Equals(DtCategoryImporterMode.OuterMoveCopy))
                    {
                        if (!i_isExtensionPropertyCopy)
                        {
                            this.InputDialogViewModel = outputViewModel;
                        }
                    }

                    // ダイアログから見るとプロパティ情報は、初期化時と同じ状態なので、
                    // ViewModel から改めて最新情報を取得する。
                    categoryProperties = getUpdatePropertyList(outputViewModel, i_properties);

                    //注釈情報をチェックインする
                    setValueOrExtensionInfoNull(categoryProperties);
                }
                else if (this.InputDialogViewModel != null)
                {
                    // No dialog this time, but an earlier answer exists: its inputs are merged
                    // with the caller's properties and normalized the same way as fresh dialog
                    // output.
                    categoryProperties = getUpdatePropertyList(this.InputDialogViewModel, i_properties);

                    //リードみプロパティをアップロードする
                    setValueOrExtensionInfoNull(categoryProperties);
                }
                else if (i_properties != null)
                {
                    //ディープコピー
                    categoryProperties = new List<CDtItemProperty>();
                    // Without a dialog or a stored view model, each property is cloned so the
                    // caller's list is not changed; clones that carry ExtensionInfo have their
                    // value cleared.
                    foreach (CDtItemProperty iterItemProperty in i_properties)
                    {
                        // プロパティを必ず表示するのでなければ、チェックを行わなくていい。
                        CDtItemProperty itemProperty = iterItemProperty.Clone();

                        //リードみプロパティをアップロードする
                        if (iterItemProperty.ExtensionInfo != null)
                        {
                            itemProperty.Value = null;
                        }

                        categoryProperties.Add(itemProperty);
                    }
                }

                // Null when no dialog was shown, no view model is stored and the caller passed no
                // properties.
                return categoryProperties;
            }
        }

        /// <summary>
        /// 更新するプロパティ情報を取得します。
        /// </summary>
        private static IList<CDtItemProperty> getUpdatePropertyList(IDtCategoryPropertyInputDialogViewModel i_inputDialogViewModel, IList<CDtItemProperty> i_properties)
        {
            // Merges dialog input with caller properties, giving priority to the dialog for any
            // shared Item.
            if (i_inputDialogViewModel == null)
            {
                return i_properties;
            }

            IList<CDtItemProperty> inputProperties = i_inputDialogViewModel.GetInputProperties();
            // With no caller properties, the view model's list is returned as is, which may be
            // null.
            if (i_properties == null || i_properties.Count == 0)
            {
                return inputProperties;
            }

            if (inputProperties == null)
            {
                inputProperties = new List<CDtItemProperty>();
            }

            // A caller property is appended only when no input property has the same Item.
            // Example: input {A, B} and caller {B, C} give {A, B from input, C}. SingleOrDefault
            // throws when two input properties share an Item, so the Items must be distinct.
            foreach (CDtItemProperty itemProperty in i_properties)
            {
                if (inputProperties.SingleOrDefault(x => x.Item == itemProperty.Item) == null)
                {
                    inputProperties.Add(itemProperty);
                }
            }

            return inputProperties;
        }

        /// <summary>
        /// 前処理を実施します。
        /// </summary>
        /// <param name="i_categoryImporterMode">モード</param>
        /// <param name="i_sourceFilePath">ファイルパス</param>
        /// <param name="i_properties">プロパティ</param>
        /// <param name="io_resultData">前処理の結果</param>
        /// <param name="i_showIndexInputDialog">インデックス入力ダイアログ表示</param>
        /// <param name="i_isExtensionPropertyCopy">拡張属性ファイルチェックインコピー可否</param>
        /// <returns>更新されたプロパティ情報</returns>
        /// <remarks>値の受け渡しにDataPoolを使用するが、ロックしないと状態遷移する可能性があるのでロックを行う</remarks>
        private IList<CDtItemProperty> preExecute(DtCategoryImporterMode i_categoryImporterMode, string i_sourceFilePath, IList<CDtItemProperty> i_properties, CDtResultData io_resultData, bool i_showIndexInputDialog, bool i_isExtensionPropertyCopy)
        {
            IList<CDtItemProperty> updatePropertyList = null;

            // Holds the static lock across both dialogs and the comment defaulting, so another
            // importer cannot interleave its own dialogs or comment state between these steps.
            lock (s_lockObject)
            {
                updatePropertyList = this.ShowCategoryPropertyInputDialog(i_categoryImporterMode, i_properties, io_resultData, i_showIndexInputDialog, i_isExtensionPropertyCopy);


                // A Cancel from the property dialog skips the check-in dialog entirely.
                if (io_resultData.Result.Equals(DtResultType.Cancel))
                {
                    return null;
                }


                // System settings are reloaded on every call, after the property step and before
                // the check-in decision.
                CDtUserSettings.LoadSystemSettingSettingFile();

                // チェックインのコメントを入力するためのダイアログを表示する。
                if (checkShowCheckinCommentDialog(i_categoryImporterMode))
                {
                    // Whether the dialog shows the file name depends on the category.
                    bool isVisibleFileName = CDtLogicViewModelUtility.IsVisbleFileName(Category);

                    // The result list is read as a DtBrowserDialogResult at index 0 and the
                    // entered comment at index 1.
                    IList<object> resultList = DialogDispatcher.Invoke(
                        (Delegate)ShowFileCheckInDialogDelegate,
                        OwnerWindowInfo,
                        i_sourceFilePath,
                        this.IsMultipleFile,
                        Category.CheckinCommentManagement,
                        isVisibleFileName, Category.RestrictData) as IList<object>;


                    // Cancel here also cancels the operation, even though the property step may
                    // already have stored a view model.
                    if (resultList[0].Equals(DtBrowserDialogResult.Cancel))
                    {
                        io_resultData.Result = DtResultType.Cancel;

                        return null;
                    }
                    else if (resultList[0].Equals(DtBrowserDialogResult.OK) || resultList[0].Equals(DtBrowserDialogResult.AllApply))
                    {
                        // AllApply marks the comment as answered, so the check-in dialog is not
                        // shown again on this instance and the same comment is reused; OK takes
                        // the comment for this file only. Any other result keeps the previous
                        // comment.
                        this.IsSelectedAllYesFileCommentDialog = resultList[0].Equals(DtBrowserDialogResult.AllApply);
                        // The as-cast gives null when element 1 is not a string; the empty check
                        // below then treats it like no comment.
                        this.CheckInComment = resultList[1] as string;
                    }
                }

                // The default applies only when the category manages comments as DefaultInput and the
                // comment is empty. This includes a null comment returned by the dialog.
                if (string.IsNullOrEmpty(this.CheckInComment))
                {
                    // Only the DefaultInput management type fills in a default, and a non-empty
                    // comment is never replaced.
                    if (this.Category.CheckinCommentManagement.Equals(DtCheckinCommentType.DefaultInput))
                    {
                        this.CheckInComment = this.Category.DefaultCheckinComment;
                    }
                }
            }

            return updatePropertyList;
        }

        /// <summary>
        /// プロパティ入力ダイアログを表示可能か確認を行います。
        /// </summary>
        private bool checkShowCategoryPropertyInputDialog(DtCategoryImporterMode i_categoryImporterMode, IList<CDtItemProperty> i_properties, bool i_isShowSetting, bool i_isExtensionPropertyCopy)
        {
            // In Import mode the dialog shows only until a view model has been stored; after that
            // this method falls through to false.
            if (i_categoryImporterMode.Equals(DtCategoryImporterMode.Import))
            {
                if (this.InputDialogViewModel == null)
                {
                    return true;
                }
            }
            else if (i_categoryImporterMode.Equals(DtCategoryImporterMode.OuterMoveCopy)
                || i_categoryImporterMode.Equals(DtCategoryImporterMode.ExtensionMoveCopy)
                || i_categoryImporterMode.Equals(DtCategoryImporterMode.PdfHandleShowDialog))
            {
                // These three modes decide only while no view model is stored; once one exists
                // they return false at the end.
                if (this.InputDialogViewModel == null)
                {
                    // 一度アップロードを行ったら、以降ダイアログは表示しない。
                    // 一度表示した場合はそれを使い続ける。

                    // 拡張属性コピーの場合は、再度ダイアログを開いた場合、同ダイアログでアップロード前に値がクリアされる。
                    // （一度表示したダイアログを使い続けないように対応するため、拡張属性チェックインコピーはInputDialogViewModel初期化をスキップする）
                    if ((i_isExtensionPropertyCopy == false) && (i_isShowSetting == true))
                    {
                        // An explicit display request wins only when this is not an
                        // extension-property copy; an extension-property copy always goes on to
                        // the required-property test.
                        return true;
                    }

                    this.createRequiredProperties();

                    // 必須情報がプロパティに存在しない場合
                    if (this.RequiredProperties.Count == 0)
                    {
                        // With no required properties the dialog is skipped, unless the request
                        // above already forced it.
                        return false;
                    }

                    // プロパティ情報が依存しない場合
                    if (i_properties == null || i_properties.Count == 0)
                    {
                        // Required properties exist but nothing was supplied, so the user must
                        // enter them.
                        return true;
                    }

                    // 引数のプロパティ情報が、必須情報の項目を含んでいない場合
                    foreach (CDtItemProperty requiredProperty in this.RequiredProperties)
                    {
                        // Matches on Item only; SingleOrDefault throws if the caller's list holds
                        // two properties for the same Item.
                        CDtItemProperty itemProperty = i_properties.SingleOrDefault(x => x.Item == requiredProperty.Item);

                        if (itemProperty == null)
                        {
                            return true;
                        }

                        //必須項目が入力値が無い場合はダイアログを再表示させる
                        if (!CDtCopyMoveCheckCommon.HasItemPropertyValue(itemProperty.Value))
                        {
                            // Any one missing value is enough to reopen the dialog; the loop stops
                            // at the first gap.
                            return true;
                        }
                    }

                    // 必須で表示される項目に値が入っている場合、ダイアログが表示されることはない。
                    return false;
                }
            }
            else if (i_categoryImporterMode.Equals(DtCategoryImporterMode.InnerCopy)
                || i_categoryImporterMode.Equals(DtCategoryImporterMode.ConvertDocument)
                || i_categoryImporterMode.Equals(DtCategoryImporterMode.ConvertMultipleDocuments)
                || i_categoryImporterMode.Equals(DtCategoryImporterMode.Upload)
                || i_categoryImporterMode.Equals(DtCategoryImporterMode.UploadHiddenDialog))
            {
                // 内部複写については、ダイアログの表示を行わないと規定されている。
                return false;
            }

            // Reached by Import or move/copy modes that already have a stored view model, and by
            // any mode not named above; all of these show no dialog.
            return false;
        }

        /// <summary>
        /// 必須プロパティ情報を作成します。
        /// </summary>
        private void createRequiredProperties()
        {
            // Built once per instance; later changes to the category's extension properties are
            // not reflected.
            if (this.RequiredProperties == null)
            {
                this.RequiredProperties = new List<CDtItemProperty>();

                foreach (CDtItemProperty itemProperty in this.Category.ExtensionProperties)
                {
                    // A property counts as required only when it is visible, user-editable and
                    // required together.
                    if (itemProperty.IsVisible && itemProperty.IsUserEditable && itemProperty.IsRequired)
                    {
                        this.RequiredProperties.Add(itemProperty);
                    }
                }
            }
        }

        /// <summary>
        /// チェックインコメントダイアログを表示する条件を満たしているかを確認を行います。
        /// </summary>
        private bool checkShowCheckinCommentDialog(DtCategoryImporterMode i_categoryImporterMode)
        {
            // These four modes never show the check-in dialog, whatever the category allows.
            if (i_categoryImporterMode.Equals(DtCategoryImporterMode.None)
                || i_categoryImporterMode.Equals(DtCategoryImporterMode.InnerCopy)
                || i_categoryImporterMode.Equals(DtCategoryImporterMode.ConvertMultipleDocuments)
                || i_categoryImporterMode.Equals(DtCategoryImporterMode.UploadHiddenDialog))
            {
                return false;
            }

            // In other modes the category must allow the dialog, and it keeps appearing until
            // answered with AllApply.
            if (this.Category.CanShowCheckinCommentDialog)
            {
                // Once answered with AllApply, the flag stays set on this instance, so no later
                // file sees the dialog.
                if (!this.IsSelectedAllYesFileCommentDialog)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 画面表示用のプロパティ情報を取得します。
        /// </summary>
        /// <param name="i_categoryImporterMode">実行モード</param>
        /// <param name="i_properties">プロパティ情報</param>
        /// <returns>ダイアログ表示用のデフォルトプロパティ情報</returns>
        private IList<CDtItemProperty> getInitItemProperties(DtCategoryImporterMode i_categoryImporterMode, IList<CDtItemProperty> i_properties)
        {
            // Only Import mode builds default-based initial values; every other mode shows the
            // caller's list unchanged, including null.
            if (!i_categoryImporterMode.Equals(DtCategoryImporterMode.Import))
            {
                return i_properties;
            }

            // DefaultValueExtensionProperties を別の場所で使用している可能性がある為、
            // インポート時の状態を再現させたものを別で定義しておく。
            if (this.DefaultValueExtensionProperties == null)
            {
                // The defaults are fetched once, and the update result below is kept as a separate
                // list so that the cached defaults are not replaced.
                this.DefaultValueExtensionProperties = CDtCopyMoveCommon.GetDefaultValueExtensionProperties(this.Category);
            }

            // The caller's properties are merged onto the cached defaults, and that result goes
            // through a second CDtCopyMoveCommon step for extension info before being shown.
            IList<CDtItemProperty> properties = CDtCopyMoveCommon.GetUpdateDefaultValueExtensionProperties(this.Category, this.DefaultValueExtensionProperties, i_properties);
            return CDtCopyMoveCommon.GetUpdateDefaultExtensionInfoProperties(this.Category, properties);
        }

        /// <summary>
        /// 拡張情報が入っていたら、
        /// 拡張情報と等しい文字列だったら Null に、
        /// 違ったら ExtensionInfo に Null を設定。
        /// </summary>
        /// <param name="io_properties"></param>
        private static void setValueOrExtensionInfoNull(IList<CDtItemProperty> io_properties)
        {
            // A null list is left alone, which matches the null returns from
            // getUpdatePropertyList.
            if (io_properties == null)
            {
                return;
            }

            foreach (CDtItemProperty itemProperty in io_properties)
            {
                if (itemProperty.ExtensionInfo != null)
                {
                    // A non-string value becomes null here, and string.Compare treats two nulls as
                    // equal, so a null or non-string value whose DisplayName is also null is
                    // cleared.
                    string itemPropertyValue = itemProperty.Value as string;
                    // Example: with DisplayName "Draft", a value of "Draft" becomes null and keeps
                    // its ExtensionInfo, while "Final" keeps the value and loses the
                    // ExtensionInfo. After this loop, no property holds both a value equal to its
                    // DisplayName and an ExtensionInfo.
                    if (string.Compare(itemPropertyValue, itemProperty.ExtensionInfo.DisplayName, StringComparison.CurrentCulture) == 0)
                    {
                        itemProperty.Value = null;
                    }
                    else
                    {
                        itemProperty.ExtensionInfo = null;
                    }
                }
            }
        }
    }
}
