/*
 * Manages electronic seal stamps that are first placed as temporary annotations and later turned
 * into signatures during a save. CreateTemporarySignature records each placed stamp in
 * m_temporarySignatureData, keyed by page and annotation ID. SettledSignatureProccess then takes
 * the selected records, asks the user for a certificate for each stamp, and hands control to the
 * host's save or save-as flow through the take-over delegates. Those flows call back into the
 * private handlers, which register provisional signature data, save with signing and check the
 * outcome on the document model's task scheduler, reverting or removing records that did not
 * settle. Initialize must run first, and the callbacks act only while SettledSignatureProccess has
 * its processing flag raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility;
using Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.CreateCertificateDialog;
using Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.NoneWPF;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Library.UI;
using Application = System.Windows.Application;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Manager
{
    /// <summary>
    /// Signature settlement manager
    /// </summary>
    internal class CDtSignatureSettlementExecutor
    {
        #region Member 

        private const string TYPE_CLASS_NAME = "CDtSignatureSettlementExecutor";

        /// <summary>
        /// Common status View model
        /// </summary>
        private CDtCommonStatusViewModel m_commonStatusViewModel;

        /// <summary>
        /// Pdf Model Facade
        /// </summary>
        private CDtPDFModelFacade m_pdfModelFacade;

        /// <summary>
        /// Selection Manager
        /// </summary>
        private CDtSelectionManager m_selectionManager;

        /// <summary>
        /// Create Manager
        /// </summary>
        private CDtAnnotationCreateManager m_createManager;

        /// <summary>
        /// Edit Manager
        /// </summary>
        private CDtAnnotationEditManager m_editManager;

        /// <summary>
        /// System settings Manager
        /// </summary>
        private CDtSystemSettingsManager m_systemSettingsManager;

        /// <summary>
        /// Is Initialized Flag
        /// </summary>
        private bool m_isInitialized;

        /// <summary>
        /// Annotation current property
        /// </summary>
        private CDtCurrentProperty m_annotetionCurrentProperty;

        /// <summary>
        /// 仮置き電子印鑑の情報
        /// </summary>
        protected IList<CDtTemporarySignatureData> m_temporarySignatureData;

        #endregion

        #region Flag of Internal property

        /// <summary>
        /// Backing field of IsSettledSignatureProccess. It is true only inside
        /// SettledSignatureProccess, and the save callbacks check it before doing anything.
        /// </summary>
        private bool _isSettledSignatureProccess;

        /// <summary>
        /// 押印印鑑確定処理中フラグを取得します。
        /// </summary>
        internal bool IsSettledSignatureProccess
        {
            get { return _isSettledSignatureProccess; }
        }

        /// <summary>
        /// 印鑑の確定キャンセル処理中フラグを取得します。
        /// </summary>
        internal bool IsSettledSignatureCanceling { get; private set; }

        #endregion

        /// <summary>
        /// プライベートコンストラクタです。
        /// </summary>
        private CDtSignatureSettlementExecutor()
        {

        }

        #region Constructor

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="i_editorParameter">エディタパラメータ</param>
        /// <param name="i_currentProperty">作成ツールプロパティ</param>
        internal CDtSignatureSettlementExecutor(CDtEditorParameter i_editorParameter, CDtCurrentProperty i_currentProperty)
        {
            // The two save take-over delegates come from the editor parameter and are called
            // directly in callSettledSinatureEventHandler. The current property object is where
            // the edit mode and current annotation settings are written.
            m_takeOverSaveAsExecuteFlow = i_editorParameter.TakeOverSaveAsExecuteFlow;
            m_takeOverSaveExecuteFlow = i_editorParameter.TakeOverSaveExecuteFlow;
            m_annotetionCurrentProperty = i_currentProperty;
        }
        #endregion

        #region Private property

        /// <summary>
        /// Current PageIndex
        /// </summary>
        private int CurrentPageIndex
        {
            // Read through the view model on every access, so it needs Initialize to have run and
            // reflects whichever page is shown at that moment.
            get { return m_commonStatusViewModel.DocumentViewModel.CurrentPageIndex; }
        }

        #endregion

        #region TakeOver Event

        /// <summary>
        /// 名前を付けて保存を引き継ぐイベント
        /// </summary>
        private readonly TakeOverSaveAsExecuteFlowEventHandler m_takeOverSaveAsExecuteFlow;

        /// <summary>
        /// 上書き保存を引き継ぐイベント
        /// </summary>
        private readonly TakeOverSaveExecuteFlowEventHandler m_takeOverSaveExecuteFlow;

        #endregion

        #region Internal Method

        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="i_pdfModelFacade">PDFModelFacade</param>
        /// <param name="i_commonStatusViewModel">View model</param>
        /// <param name="i_selectionManager">Selection manager operation class</param>
        /// <param name="i_createManager">Create annotation manager operation class</param>
        /// <param name="i_editManager">Edit annotation manager operation class</param>
        /// <param name="i_systemSettingsManager">System settings Manager operation class</param>
        internal void Initialize(
            CDtPDFModelFacade i_pdfModelFacade,
            CDtCommonStatusViewModel i_commonStatusViewModel,
            CDtSelectionManager i_selectionManager,
            CDtAnnotationCreateManager i_createManager,
            CDtAnnotationEditManager i_editManager,
            CDtSystemSettingsManager i_systemSettingsManager)
        {
            m_pdfModelFacade = i_pdfModelFacade;
            m_commonStatusViewModel = i_commonStatusViewModel;
            m_selectionManager = i_selectionManager;
            m_createManager = i_createManager;
            m_editManager = i_editManager;
            m_systemSettingsManager = i_systemSettingsManager;
            // Each Initialize call starts a new, empty record list, which discards any temporary
            // stamp records held so far.
            m_temporarySignatureData = new List<CDtTemporarySignatureData>();
            // CreateTemporarySignature and SettledSignatureProccess check this flag; the other
            // methods rely on the fields already being set.
            m_isInitialized = true;
        }

        /// <summary>
        /// Create certificate
        /// </summary>
        /// <returns>It is a creating success?</returns>
        internal static bool CreateCertificate()
        {
            // Two independent flags: isCreateSuccess carries the view model's IsCreated result,
            // and isErrorFlag decides whether the failure message is shown in finally. A dialog
            // that reports both an exception and IsCreated true therefore returns true and still
            // shows the message.
            var isCreateSuccess = false;
            bool isErrorFlag = false;
            try
            {
                // To write a start function log.
                CDtDefines.LOGGER.LogFunctionStart("CDtSignatureSettlementExecutor.CreateCertificate");

                // 確認ダイアログ生成
#pragma warning disable CA2000
                CDtCreateCertificateDialog createCertificateDialog
#pragma warning restore CA2000
                    = new CDtCreateCertificateDialog
                        {
                            Owner = CDtUIUtility.GetCurrentThreadWindow()
                        };

#pragma warning disable CA2000
                // The view model is set as DataContext before ShowDialog, so after the modal
                // dialog closes, its Exception and IsCreated properties hold the outcome of the
                // certificate operation.
                CDtCreateCertificateDialogViewModel createCertificateDialogVM = new CDtCreateCertificateDialogViewModel();
#pragma warning restore CA2000
                createCertificateDialog.DataContext = createCertificateDialogVM;
                createCertificateDialog.ShowDialog();
                CDtDefines.LOGGER.LogCommand(false, createCertificateDialog.GetType().FullName, "Result[{0}]", createCertificateDialog.DialogResult);

                // 証明書操作でエラーが返ってきた場合
                if (createCertificateDialogVM.Exception != null)
                {
                    isErrorFlag = true;
                }

                isCreateSuccess = createCertificateDialogVM.IsCreated;
            }
            catch (Exception exceptionObject)
            {
                // Any exception thrown while building or showing the dialog is logged and turned
                // into the same failure message. isCreateSuccess stays false because the
                // assignment from IsCreated was never reached, so the method returns false instead
                // of propagating the exception.
                CDtDefines.LOGGER.LogErrorException(exceptionObject);
                isErrorFlag = true;
            }
            finally
            {
                // Showing the message in finally covers both error paths with one message: an
                // exception recorded by the view model and one thrown here. The second argument is
                // the error code embedded in that message.
                if (isErrorFlag)
                {
                    // メッセージ：証明書の作成に失敗しました。
                    CDtMessageBox.ShowMessageBox(
                        "MG_ANO_0141",
                        "EANO61000" // 変数文字列（メッセージに埋め込みます。ここではエラーコード）
                        );
                }
                // To write a end function log.
                CDtDefines.LOGGER.LogFunctionEnd("CDtSignatureSettlementExecutor.CreateCertificate",
                                                 "Return = {0}", isCreateSuccess);
            }
            return isCreateSuccess;
        }

        /// <summary>
        /// Create temporary signature.
        /// </summary>
        /// <param name="i_signatureSettings">Signature settings for create.</param>
        /// <param name="i_startPoint">Start point</param>
        /// <param name="i_endPoint">End point</param>
        /// <param name="i_isSettledSignatureWhenInsert">Setter for the Whether or not to seal it &lt;see langword="true"/&gt; immediately after stamping or not &lt;see langword="false"/&gt;.</param>
        internal CDtAbstractAnnotationDrawingInfo CreateTemporarySignature(CDtAbstractAnnotationSettings i_signatureSettings, Point i_startPoint, Point i_endPoint, bool i_isSettledSignatureWhenInsert)
        {
            // Returns null when the create manager produces no annotation; the temporary record
            // list is then left untouched.
            CDtAbstractAnnotationDrawingInfo result = null;
            // m_createManager, m_temporarySignatureData and the view model behind CurrentPageIndex
            // are set only by Initialize, so calling earlier logs and throws
            // InvalidOperationException. The check sits outside the try, so no start or end log is
            // written in that case.
            if (!m_isInitialized)
            {
                // Initialize() 初期化してからcallしてください
                var ex1 = new InvalidOperationException("Initialize()で初期化してからcallしてください");
                CDtDefines.LOGGER.LogError("{0}", ex1.Message);
                throw ex1;
            }
            try
            {
                // To write a start function log.
                CDtDefines.LOGGER.LogFunctionStart("CDtSignatureSettlementExecutor.CreateTemporarySignature",
                                         "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_signatureSettings, i_startPoint, i_endPoint, i_isSettledSignatureWhenInsert);

                // The stamp goes on the current page. The record below is keyed by that same page
                // index plus the new annotation ID.
                CDtAbstractAnnotationInfo annotationInfo = m_createManager.CreateTemporarySignatureAnnotation(i_signatureSettings, CurrentPageIndex, i_startPoint, i_endPoint, i_isSettledSignatureWhenInsert);

                if (annotationInfo != null)
                {
                    // The drawing info returned to the caller is converted from the created
                    // annotation; the record below keeps only IDs, time and seal data.
                    result = CDtAnnotationInfoConverter.ConvertToAnnotationDrawingInfo(annotationInfo);

                    // The settings are cast to signature settings to read the seal data and its
                    // image path. The record keeps the object returned by Clone, not the settings'
                    // own ESealData instance.
                    var electronicSignatureAnnotationSettings = i_signatureSettings as CDtSignatureAnnotationSettings;
                    var eSealdata = electronicSignatureAnnotationSettings.ESealData.Clone() as CDtESealData;
                    // Looks for an existing record with the same page index and annotation ID, so
                    // repeated creation for the same page and ID updates one record instead of
                    // adding another.
                    var temporarySignatureData = m_temporarySignatureData.FirstOrDefault(a => CurrentPageIndex.Equals(a.PageIndex) && annotationInfo.AnnotationID.Equals(a.TemporaryStampID));

                    if (temporarySignatureData!=null)
                    {
                        //already exists
                        temporarySignatureData.InsertTemporaryDateTime = annotationInfo.CreationDate;
                        // Refreshing the insertion time matters because settlement processes
                        // records ordered by InsertTemporaryDateTime.
                        temporarySignatureData.IsSettledImmediately = i_isSettledSignatureWhenInsert;
                        temporarySignatureData.ESealImagePath = electronicSignatureAnnotationSettings.ESealDataImagePath;
                        temporarySignatureData.ESealData = eSealdata;
                    }
                    else
                    {
                        //new entry
                        temporarySignatureData = new CDtTemporarySignatureData();
                        // For a new record, PageIndex plus TemporaryStampID identify it later.
                        // FieldRect, X509Certificate and ProvisionalSignatureID are not set here;
                        // settlement fills them.
                        temporarySignatureData.PageIndex = CurrentPageIndex;
                        temporarySignatureData.TemporaryStampID = annotationInfo.AnnotationID;
                        temporarySignatureData.InsertTemporaryDateTime = annotationInfo.CreationDate;
                        temporarySignatureData.IsSettledImmediately = i_isSettledSignatureWhenInsert;
                        temporarySignatureData.ESealImagePath = electronicSignatureAnnotationSettings.ESealDataImagePath;
                        temporarySignatureData.ESealData = eSealdata;
                        m_temporarySignatureData.Add(temporarySignatureData);
                    }
                }
            }
            finally
            {
                // To write a end function log.
                CDtDefines.LOGGER.LogFunctionEnd("CDtSignatureSettlementExecutor.CreateTemporarySignature", "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// スタンプ押印の仮情報を破棄します。
        /// </summary>
        internal void ClearTemporarySignatureData()
        {
            try
            {
                // 開始ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtSignatureSettlementExecutor.ClearTemporarySignatureData");

                // Drops every temporary record, so SettledSignatureProccess finds nothing to
                // settle until new stamps are created.
                m_temporarySignatureData.Clear();
            }
            finally
            {
                // 終了ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtSignatureSettlementExecutor.ClearTemporarySignatureData");
            }
        }

        /// <summary>
        /// Cancel signature settlement.
        /// </summary>
        /// <param name="i_failureSignatures">Collection of signature annotation that occurred error.</param>
        /// <returns>Edit mode after cancel signature settlement.</returns>
        internal DtEditMode ResetSettledTemporarySignature(IEnumerable<CDtTemporarySignatureData> i_failureSignatures)
        {
            // Default result, kept when no failed stamp can be restored on the current page.
            DtEditMode editMode = DtEditMode.SelectAnnotation;
            try
            {
                // 開始ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtSignatureSettlementExecutor.ReselectSignature", "Argument1 = {0}", i_failureSignatures);

                IList<CDtAbstractAnnotationDrawingInfo> restoreInfo = new List<CDtAbstractAnnotationDrawingInfo>();
                // Only failed stamps on the current page that were not marked for immediate
                // settlement are restored. Example: with failures on pages 1 and 3, current page
                // 3, and one non-immediate stamp on page 3, a single ID is collected.
                IList<uint> restoreAnnotationId = i_failureSignatures.Where(a => CurrentPageIndex.Equals(a.PageIndex) && !a.IsSettledImmediately)
                                                                            .Select(a => a.TemporaryStampID)
                                                                            .ToList();

                if (0 < restoreAnnotationId.Count)
                {
                    // The facade is queried only when there is at least one ID; otherwise
                    // restoreInfo stays the empty list created above.
                    restoreInfo = m_pdfModelFacade.GetAnnotation(CurrentPageIndex, restoreAnnotationId, m_commonStatusViewModel.DocumentViewModel.EditableDocument);
                }

                // The canceling flag is raised before either branch, so
                // IsSettledSignatureCanceling reads true while the selection changes. Each branch
                // lowers the flag in its own finally.
                IsSettledSignatureCanceling = true;
                if (0 < restoreInfo.Count)
                {
                    // Reselection is posted with BeginInvoke and runs later, so the flag stays
                    // true after this method returns, until the action has run. The restored
                    // stamps are selected, and the first restored annotation's ID is passed to
                    // Select.
                    Action reselectionAction = () =>
                    {
                        try
                        {
                            m_selectionManager.UnSelectAll(false);
                            m_selectionManager.Select(restoreInfo, DtGroupDrawingMode.None, false, true, true, null, (uint?)restoreInfo[0].ID, true);
                        }
                        finally
                        {
                            IsSettledSignatureCanceling = false;
                        }
                    };

                    CDtUIUtility.GetDispatcher().BeginInvoke(reselectionAction);
                    // The caller gets SelectTemporarySignature as soon as the reselection is
                    // queued, before it has actually happened.
                    editMode = DtEditMode.SelectTemporarySignature;
                }
                else
                {
                    try
                    {
                        // With nothing to restore, the selection is cleared, the current
                        // annotation settings are reset to null, and the mode stays
                        // SelectAnnotation.
                        m_selectionManager.UnSelectAll(true);
                        m_annotetionCurrentProperty.CurrentAnnotationSettings = null;
                    }
                    finally
                    {
                        IsSettledSignatureCanceling = false;
                    }
                }

            }
            finally
            {
                // 終了ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtSignatureSettlementExecutor.ReselectSignature", "Return = {0}", editMode);
            }

            return editMode;
        }

        /// <summary>
        /// Settled signature proccess.
        /// </summary>
        /// <param name="io_settledSignatures">Collection of signature annotation data that is settled.(value = ref)</param>
        internal void SettledSignatureProccess(IList<CDtTemporarySignatureData> io_settledSignatures)
        {
            try
            {
                // To write a start function log.
                CDtDefines.LOGGER.LogFunctionStart("CDtSignatureSettlementExecutor.SettledSignatureProccess", "Argument1 = {0}", io_settledSignatures);

                // Unlike the check in CreateTemporarySignature, this guard is inside the try, so
                // the start and end logs are still written and the finally still resets the
                // processing flag.
                if (!m_isInitialized)
                {
                    // Initialize() 初期化してからcallしてください
                    var ex1 = new InvalidOperationException("Initialize()で初期化してからcallしてください");
                    CDtDefines.LOGGER.LogError("{0}", ex1.Message);
                    throw ex1;
                }
                if (io_settledSignatures == null)
                {
                    throw new ArgumentNullException("io_settledSignatures");
                }
                // Raised only after the argument checks. settledSignatureTakeOverEventHandler
                // refuses to work unless this flag is true, which ties the save callbacks to this
                // run. The finally below always lowers it.
                _isSettledSignatureProccess = true;

                // io_settledSignatures works as an output list: it is emptied and then filled with
                // the records actually processed in this run.
                io_settledSignatures.Clear();

                // Only stamps that are currently selected are settled; the selection is read once
                // here for this phase.
                IList<uint> selectedAnnotationIDList = m_selectionManager.GetSelectedAnnotationIDList(false);

                // The query is lazy, so each foreach re-runs the filter and ordering against the
                // current list and selection. Records with TemporaryStampID 0 were already matched
                // to settled signatures and are skipped. Ordering by insertion time makes the
                // certificate dialogs appear oldest stamp first.
                var future = from o in m_temporarySignatureData
                             where o.TemporaryStampID != 0 && selectedAnnotationIDList.Contains(o.TemporaryStampID)
                             orderby o.InsertTemporaryDateTime
                             select o;

                // Clearing FieldRect and the certificate first matters.
                // settledSignatureEntryProvisionalData registers only records with a non-empty
                // rect and a certificate, so anything left from an earlier run, or not reached
                // before a cancel, is not registered.
                foreach (var o in future)
                {
                    o.FieldRect = Rect.Empty;
                    o.X509Certificate = null;
                }

                // ユーザー操作によるキャンセル有無
                bool hasUserCancel = false;

                // 保存に失敗したファイルがあるか(DtSaveFileResult.Failure)
                bool hasSaveFailure = false;

                // 印鑑に対する処理判断
                foreach (var t in future)
                {
                    // Each stamp's annotation is looked up fresh on its own page. A lookup that
                    // throws is treated like a missing annotation, and that record is skipped
                    // without being added to the output.
                    CDtAbstractAnnotationDrawingInfo annotationInfo = null;

                    try
                    {
                        annotationInfo = m_pdfModelFacade.GetAnnotation(t.PageIndex, new List<uint> { t.TemporaryStampID }, m_commonStatusViewModel.DocumentViewModel.EditableDocument).FirstOrDefault();
                    }
                    catch (Exception)
                    {
                        // アノテーションが取得できなかった場合には明示的に除外する。
                    }

                    if (annotationInfo != null)
                    {
                        // The record is added before the certificate prompt, so a record the user
                        // cancelled also appears in the output list, with an empty FieldRect.
                        io_settledSignatures.Add(t);

                        // A false return covers both cancelling the dialog and having no
                        // certificate at all. Either way the loop stops and later stamps are left
                        // unprocessed.
                        if (!selectCertificateToSign(t))
                        {
                            // ユーザーによるキャンセル
                            hasUserCancel = true;
                            break;
                        }

                        // The field rectangle is copied from the annotation's current position and
                        // size, so moves made after placement are kept.
                        t.FieldRect = new Rect(annotationInfo.X, annotationInfo.Y, annotationInfo.Width, annotationInfo.Height);
                    }
                }

                // The save flow starts only when at least one stamp was processed and no cancel
                // occurred. The returned DtSaveFileResult is read as flags, so one result can mark
                // both cancel and failure.
                if (0 < io_settledSignatures.Count)
                {
                    if (!hasUserCancel)
                    {
                        var saveResult = callSettledSinatureEventHandler();
                        hasUserCancel = saveResult.HasFlag(DtSaveFileResult.Cancel);
                        hasSaveFailure = saveResult.HasFlag(DtSaveFileResult.Failure);
                    }
                }
                // 印鑑が追加されていない、かつ仮配置が存在する。
                else if (0 < m_temporarySignatureData.Count)
                {
                    // Nothing was processed although temporary records exist, for example because
                    // none of them was selected; this case is only logged.
                    CDtDefines.LOGGER.LogInformation("未処理(含 Undo履歴分)の仮置き電子印鑑情報が {0}件存在します。", m_temporarySignatureData.Count);
                }

                // Runs on every path that reaches this point; it does nothing unless a cancel or a
                // save failure was seen.
                deleteImmediatelyESeal(hasUserCancel, hasSaveFailure, io_settledSignatures);
            }
            finally
            {
                // Resetting in finally keeps the flag from staying true when a step above throws.
                // Otherwise later save callbacks could run settlement outside this method.
                _isSettledSignatureProccess = false;

                // To write a end function log.
                CDtDefines.LOGGER.LogFunctionEnd("CDtSignatureSettlementExecutor.SettledSignatureProccess", "Result1 = {0}", io_settledSignatures);
            }
        }

        #region Event handler

        /// <summary>
        /// 上書き保存時に印鑑の確定処理を行います。
        /// </summary>
        /// <param name="i_owner">Parent window</param>
        /// <returns>Whether a signature checkout has taken (&lt;see langword="true"/&gt;) or not (&lt;see langword="false"/&gt;).</returns>
        private bool settledSignatureTakeOverSaveEventHandler(Window i_owner)
        {
            // Overwrite-save callback. The null path makes the shared handler call Save instead of
            // SaveAs; DtDocumentType.None and null settings are passed because that path does not
            // use them.
            bool isSettled = false;
            try
            {
                // 開始ログ
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSignatureSettlementExecutor.settledSignatureTakeOverSaveEventHandler", "Argument1 = {0}", i_owner);

                // 印鑑の確定処理取得
                isSettled = settledSignatureTakeOverEventHandler(i_owner, null, DtDocumentType.None, null);
            }
            finally
            {
                // 終了ログ
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSignatureSettlementExecutor.settledSignatureTakeOverSaveEventHandler", "Return = {0}", isSettled);
            }

            return isSettled;
        }

        /// <summary>
        /// 名前を付けて保存時に印鑑の確定処理を行います。
        /// </summary>
        /// <param name="i_owner">Parent window</param>
        /// <param name="i_filePath">Saving path</param>
        /// <param name="i_documentType">Document type</param>
        /// <param name="i_saveSettings">Saving settings</param>
        /// <returns>Whether a signature checkout has taken (&lt;see langword="true"/&gt;) or not (&lt;see langword="false"/&gt;).</returns>
        private bool settledSignatureTakeOverSaveAsEventHandler(Window i_owner, string i_filePath, DtDocumentType i_documentType, CDtSaveSettings i_saveSettings)
        {
            // Save-as callback; it forwards the chosen path, type and settings unchanged to the
            // shared handler.
            bool isSettled = false;
            try
            {
                // 開始ログ
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSignatureSettlementExecutor.settledSignatureTakeOverSaveAsEventHandler", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_owner, i_filePath, i_documentType, i_saveSettings);

                // 印鑑の確定処理取得
                isSettled = settledSignatureTakeOverEventHandler(i_owner, i_filePath, i_documentType, i_saveSettings);
            }
            finally
            {
                // 終了ログ
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSignatureSettlementExecutor.settledSignatureTakeOverSaveAsEventHandler", "Return = {0}", isSettled);
            }

            return isSettled;
        }

        /// <summary>
        /// 保存処理を引き継ぎ、印鑑の確定処理を行います。
        /// </summary>
        /// <param name="i_owner">Parent window</param>
        /// <param name="i_filePath">Saving path</param>
        /// <param name="i_documentType">Document type</param>
        /// <param name="i_saveSettings">Saving settings</param>
        /// <returns>Whether a signature checkout has taken (&lt;see langword="true"/&gt;) or not (&lt;see langword="false"/&gt;).</returns>
        private bool settledSignatureTakeOverEventHandler(Window i_owner, string i_filePath, DtDocumentType i_documentType, CDtSaveSettings i_saveSettings)
        {
            // Shared body of both callbacks. It returns false without doing anything when called
            // outside SettledSignatureProccess or when no document is open or created; that early
            // return still passes through finally, so the end log is written.
            var isSettled = false;
            try
            {
                // 開始ログ
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSignatureSettlementExecutor.settledSignatureTakeOverEventHandler",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_owner,
                    i_filePath,
                    i_documentType,
                    i_saveSettings);

                // 確定処理中であるか
                if (!_isSettledSignatureProccess
                    || m_commonStatusViewModel.DocumentViewModel == null
                    || !m_commonStatusViewModel.DocumentViewModel.IsOpenOrCreate)
                {
                    // 確定処理外での実行 または 文書が開かれていない場合
                    return false;
                }

                // 印影アノテーションの調整用のアドーナーを消す。
                foreach (var signatureViewModel in m_selectionManager.GetSelectedAnnotations(false).Where(a => a.AnnotationType == AnnotationTypes.Signature).Cast<CDtSignatureAnnotationViewModel>().ToList())
                {
                    // Hides the adjustment adorner on every selected signature annotation before
                    // saving.
                    signatureViewModel.AdornerVisibility = Visibility.Hidden;
                }

                // 文書モデルデータ設定
                var documentModel = ((CDtOutputDocumentViewModel)m_commonStatusViewModel.DocumentViewModel).DocumentModel;
                // 保存時のエラー
                Exception signatureException = null;

                // 内部保存タスクを個別で実行させる。
                Action saveSignatureWithTask = () =>
                {
                    // 保存を実行する。
                    try
                    {
                        // 仮署名の登録が0件だった場合にはこの処理を進めない。
                        if (settledSignatureEntryProvisionalData())
                        {
                            // Saving is reached only when provisional data was registered. A
                            // non-null path comes from the save-as callback, so SaveAs gets the
                            // path, type and settings; a null path comes from the overwrite
                            // callback and calls Save. Both use ExcuteSigning mode.
                            if (i_filePath != null)
                            {
                                documentModel.SaveAs(i_filePath, i_documentType, i_saveSettings, DtSaveMode.ExcuteSigning);
                            }
                            else
                            {
                                documentModel.Save(DtSaveMode.ExcuteSigning);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A save error is kept rather than thrown, so the settlement step below
                        // can still run and clean up the records.
                        signatureException = e;
                    }

                    // 印の確定を行う。
                    try
                    {
                        // Settlement is skipped only for CDtRestoreImpossibleException. For any
                        // other save error, or none, settledSigatureDecided still checks which
                        // signatures settled and reverts the rest.
                        if (!(signatureException is CDtRestoreImpossibleException))
                        {
                            isSettled = settledSigatureDecided();
                        }
                    }
                    catch (Exception exOnDecided)
                    {
                        // When both steps fail, the first error, from saving, is the one kept and
                        // rethrown.
                        if (signatureException == null)
                        {
                            signatureException = exOnDecided;
                        }
                    }
                };

                // 内部保存タスクで実行
                CDtModelTaskFactory.RunNew(((CDtOutputDocumentViewModel)m_commonStatusViewModel.DocumentViewModel).DocumentModel.TaskScheduler, saveSignatureWithTask);

                // タスク内で発生したエラーを投げる。
                if (signatureException != null)
                {
                    // signatureException and isSettled are written inside the action and read here
                    // after RunNew returns. A captured error is rethrown on this thread so the
                    // catch blocks below handle it.
                    throw signatureException;
                }

                // The crop box update runs on the owner window's thread through a synchronous
                // Invoke.
                i_owner.Dispatcher.Invoke(new Action(() =>
                {
                    m_commonStatusViewModel.DocumentViewModel.UpdateCropBox();
                }));
            }
            catch (CDtCannotEncryptOperationException)
            {
                // These two exception types reach the caller unchanged, with no logging or error
                // display here.
                throw;
            }
            catch (CDtRestoreImpossibleException)
            {
                throw;
            }
            catch (Exception exception)
            {
                // Every other error is logged, checked by the error analysis for the
                // AddSignatureWith state, and turned into an error-display action that runs on the
                // owner's dispatcher when an owner is given. isSettled is then returned and may
                // already be true if settlement finished before the failing step.
                CDtDefines.LOGGER.LogErrorException(exception);
                CDtErrorAnalysis.CheckUnhandlingException(Editor.Common.ActionState.AddSignatureWith, exception);
                var dispatchAction = CDtErrorAnalysis.GetSettledSignatureErrorAction(i_owner, exception, Editor.Common.ActionState.AddSignatureWith, i_filePath);
                if (i_owner != null)
                {
                    i_owner.Dispatcher.Invoke(dispatchAction);
                }
            }
            finally
            {
                // 終了ログ
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSignatureSettlementExecutor.settledSignatureTakeOverEventHandler", "Return = {0}", isSettled);
            }

            return isSettled;
        }

        #endregion

        /// <summary>
        /// 一旦印影のデータを内部的に登録します。
        /// </summary>
        /// <returns>仮署名データが登録されたか(<see langword="true"/>なら登録有。<see langword="false"/>なら登録無)</returns>
        private bool settledSignatureEntryProvisionalData()
        {
            // Becomes true only when at least one record in the filtered set received a non-zero
            // ProvisionalSignatureID.
            bool isTemporary = false;
            IEnumerable<CDtTemporarySignatureData> signatureDataCollection = null;
            try
            {
                // 開始ログ
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSignatureSettlementExecutor.settledSignatureEntryProvisionalData");

                // The selection is read again here, inside the save task, rather than reused from
                // SettledSignatureProccess.
                IList<uint> selectedIDList = m_selectionManager.GetSelectedAnnotationIDList(false);
                // A record qualifies only if it still has a temporary stamp ID, was given a field
                // rect and a certificate in the current run, and is still selected. Ordering by
                // insertion time registers the records oldest first.
                signatureDataCollection = from a in m_temporarySignatureData
                                          where (a.TemporaryStampID != 0 && !a.FieldRect.IsEmpty && a.X509Certificate != null && selectedIDList.Contains(a.TemporaryStampID))
                                          orderby a.InsertTemporaryDateTime
                                          select a;

                // 証明書が選択された印鑑を登録する
                foreach (var o_signatureData in signatureDataCollection)
                {
                    // 署名データ
                    CDtSignatureDataSet sigatureDataSet = new CDtSignatureDataSet();
                    // The data set carries the stamp ID, the field rectangle, the chosen
                    // certificate and the seal image path used as the logo.
                    sigatureDataSet.TemporaryStampID = o_signatureData.TemporaryStampID;
                    sigatureDataSet.RectFieldArea = o_signatureData.FieldRect;
                    sigatureDataSet.X509Certificate = o_signatureData.X509Certificate;
                    sigatureDataSet.LogoImage = o_signatureData.ESealImagePath;

                    // 画像が存在しない場合は新規作成。
                    if (!System.IO.File.Exists(sigatureDataSet.LogoImage))
                    {
                        // When no file exists at the seal image path, the image is regenerated
                        // from the record's seal data at that same path before registration.
                        CDtSignatureLogoCreator.MakeSignatureLogoImage(sigatureDataSet.LogoImage, o_signatureData.ESealData, MethodBase.GetCurrentMethod());
                    }

                    // The create manager returns the provisional signature ID, where zero means
                    // not registered. settledSigatureDecided later picks up every record with a
                    // non-zero value.
                    o_signatureData.ProvisionalSignatureID = m_createManager.EntryProvisionalSignatureData(o_signatureData.PageIndex, sigatureDataSet);
                }
            }
            finally
            {
                // signatureDataCollection is lazy, so Any re-runs the query. It is null only if an
                // exception occurred before it was assigned, and in that case the result stays
                // false.
                if (signatureDataCollection != null)
                {
                    isTemporary = signatureDataCollection.Any(a => a.ProvisionalSignatureID != 0);
                }

                // 終了ログ
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSignatureSettlementExecutor.settledSignatureEntryProvisionalData", "Return = {0}", isTemporary);
            }

            return isTemporary;
        }

        /// <summary>
        /// 印影の確定。
        /// </summary>
        /// <returns>エラー無しで印影を確定出来ているか。失敗時は無条件で<see langword="false"/></returns>
        private bool settledSigatureDecided()
        {
            // Stays false if the task throws or if no record carries a provisional signature ID.
            bool isSettledSignatureSuccess = false;

            try
            {
                // 開始ログ
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSignatureSettlementExecutor.settledSigatureDecided");

                // 印影の確定まで操作
                Action settleProccessWithTask = () =>
                {
                    // ページごとで仮印影の登録がされた印影情報を取得する
                    var decidingList = from o in m_temporarySignatureData
                                       where o.ProvisionalSignatureID != 0
                                       group o by o.PageIndex
                                       into r
                                           select r;

                    // 印影が確定できたか
                    isSettledSignatureSuccess = isSuccessSettledSignature(decidingList);

                    // On full success the facade's provisional data is cleared with false. On any
                    // failure it is cleared with true, and each unsettled record is reverted
                    // below.
                    if(isSettledSignatureSuccess)
                    {
                        // 一時的に持つもので、取得済みのものは解除しておく。
                        m_pdfModelFacade.ClearProvisionalSignatureData(false);
                    }
                    else
                    {
                        //正常に確定済み以外は、仮の状態に戻す

                        // 一時的に持つもので、取得済みのものは解除しておく。
                        m_pdfModelFacade.ClearProvisionalSignatureData(true);

                        // Records to drop are collected first and removed from
                        // m_temporarySignatureData only after the loops over decidingList, which
                        // reads that list, have finished.
                        IList<CDtTemporarySignatureData> removedData = new List<CDtTemporarySignatureData>();
                        foreach (var g in decidingList)
                        {
                            // Records whose TemporaryStampID is 0 were matched by
                            // isSuccessSettledSignature and are kept as they are; only the others
                            // are reverted.
                            foreach (var o in g.Where(a => a.TemporaryStampID != 0))
                            {
                                // 仮署名IDを解除する。
                                o.ProvisionalSignatureID = 0;

                                try
                                {
                                    CDtAbstractAnnotationInfo targetInfo = null;
                                    try
                                    {
                                        // A lookup that throws is treated like a missing
                                        // annotation.
                                        targetInfo = m_pdfModelFacade.GetPageAnnotationData(g.Key, new List<uint> { o.TemporaryStampID }, DtDataExclusion.None).FirstOrDefault();
                                    }
                                    catch (Exception)
                                    {
                                        // アノテーションが取得できなかった場合には明示的に除外する。
                                    }

                                    // Immediately-settled stamps are not kept as temporaries after
                                    // a failure. The annotation is deleted if present and
                                    // deselected without raising events, and targetInfo ends up
                                    // null, so the record is removed.
                                    if (o.IsSettledImmediately)
                                    {
                                        // 仮印影を削除する
                                        if (targetInfo != null)
                                        {
                                            m_pdfModelFacade.DeleteAnnotation(g.Key, new List<uint> { targetInfo.AnnotationID });
                                            targetInfo = null;
                                        }

                                        m_selectionManager.UnSelectAnnotationWithoutEvent(o.TemporaryStampID);
                                    }
                                    else
                                    {
                                        // 仮印影が無い場合は作り直す。
                                        if (targetInfo == null)
                                        {
                                            // A non-immediate stamp whose annotation is gone is
                                            // recreated from its saved seal data and field rect;
                                            // if that also fails, the record is removed.
                                            targetInfo = remakeTemporarySignatureData(o);
                                        }
                                    }

                                    // Example: an immediate stamp always lands here. A
                                    // non-immediate stamp whose annotation still exists keeps its
                                    // record, with ProvisionalSignatureID reset to 0, ready for
                                    // another attempt.
                                    if (targetInfo == null)
                                    {
                                        removedData.Add(o);
                                    }
                                }
                                catch(Exception e)
                                {
                                    // An error on one record is logged and that record is removed,
                                    // while the loop continues with the rest.
                                    CDtDefines.LOGGER.LogErrorException(e);
                                    removedData.Add(o);
                                }
                            }
                        }

                        foreach(var remove in removedData)
                        {
                            m_temporarySignatureData.Remove(remove);
                        }
                    }
                };

                // タスク実行
                CDtModelTaskFactory.RunNew(((CDtOutputDocumentViewModel)m_commonStatusViewModel.DocumentViewModel).DocumentModel.TaskScheduler, settleProccessWithTask);
            }
            finally
            {
                // 終了ログ
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSignatureSettlementExecutor.settledSigatureDecided", "Return = {0}", isSettledSignatureSuccess);
            }

            return isSettledSignatureSuccess;
        }

        /// <summary>
        /// 削除した仮印影を作り直します。
        /// </summary>
        /// <param name="io_temporaryData">成功時の情報が値として残る。</param>
        private CDtAbstractAnnotationInfo remakeTemporarySignatureData(CDtTemporarySignatureData io_temporaryData)
        {
            // Returns null, leaving the record unchanged, when the seal data cannot be applied to
            // fresh settings or the annotation cannot be created.
            CDtAbstractAnnotationInfo nResult = null;
            try
            {
                // 開始ログ
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSignatureSettlementExecutor.remakeTemporarySignatureData", "Argument1 = {0}", io_temporaryData);

                // New signature settings are built from the record's stored seal data instead of
                // reusing the settings from the original placement.
                CDtSignatureAnnotationSettings sigatureSettings = new CDtSignatureAnnotationSettings(AnnotationTypes.Signature);

                if (CDtImageDataUtility.ReflectESealDataToSettings(io_temporaryData.ESealData, false, string.Empty, string.Empty, sigatureSettings))
                {
                    // IsWarrant is set to true on the rebuilt settings. The author name is taken
                    // from system settings only when that manager was supplied to Initialize.
                    sigatureSettings.IsWarrant = true;

                    if (m_systemSettingsManager != null)
                    {
                        sigatureSettings.Author = m_systemSettingsManager.GetSystemSettingsAuthorName();
                    }

                    // The stamp is recreated on the record's page across the stored FieldRect
                    // corners, so it covers the area captured during settlement.
                    nResult = m_createManager.CreateTemporarySignatureAnnotation(sigatureSettings, io_temporaryData.PageIndex, io_temporaryData.FieldRect.TopLeft, io_temporaryData.FieldRect.BottomRight, true, false);

                    if (nResult != null)
                    {
                        // The record is re-pointed at the new annotation ID and creation time, so
                        // later lookups and ordering use the recreated stamp.
                        io_temporaryData.TemporaryStampID = nResult.AnnotationID;
                        io_temporaryData.InsertTemporaryDateTime = nResult.CreationDate;
                    }
                }
            }
            finally
            {
                // 終了ログ
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSignatureSettlementExecutor.remakeTemporarySignatureData", "Return = {0} : Result1 = {1}", nResult, io_temporaryData);
            }
            return nResult;
        }

        /// <summary>
        /// 印影の内容が適切かを判断します。
        /// </summary>
        /// <param name="i_decidingList">ページの情報。</param>
        /// <returns>成功したか(<see langword="true"/>成功、<see langword="false"/>失敗)。</returns>
        private bool isSuccessSettledSignature(IEnumerable<IGrouping<int, CDtTemporarySignatureData>> i_decidingList)
        {
            // False for an empty decidingList; otherwise true only if every record ends up
            // settled.
            bool isSettledSignatureSuccess = false;
            try
            {
                // 開始ログ
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSignatureSettlementExecutor.isSuccessSettledSignature", "Argument1 = {0}", i_decidingList);

                foreach (var g in i_decidingList)
                {
                    IList<CDtSignatureData> nativeSignatureData = null;
                    // These are the provisional IDs of all records on this page. The page's
                    // signature data is fetched only when the facade reports the list as valid, so
                    // an invalid list leaves every record on the page unsettled.
                    IList<int> decidingSignatures = (from a in g
                                                     select a.ProvisionalSignatureID).ToList();

                    if (decidingSignatures != null && 0 < decidingSignatures.Count && m_pdfModelFacade.IsValidSignatureList(g.Key, decidingSignatures))
                    {
                        nativeSignatureData = m_pdfModelFacade.GetPageSignatureData(g.Key, decidingSignatures, false, false);
                    }

                    if (nativeSignatureData != null)
                    {
                        // All annotations on the page are fetched once per page and then searched
                        // for the signature annotation tied to each signature.
                        IList<CDtAbstractAnnotationInfo> addedAnnotationInfo = m_pdfModelFacade.GetPageAnnotationData(g.Key, DtDataExclusion.None);

                        foreach (CDtSignatureData data in nativeSignatureData)
                        {
                            // Only signatures whose ValidState differs from the enum's default
                            // value are matched; those still at the default leave their record
                            // unsettled.
                            if (!default(SignatureValidState).Equals(data.ValidState))
                            {
                                // First throws if no record on this page has that provisional
                                // signature ID.
                                var failsh = g.First(a => a.ProvisionalSignatureID.Equals(data.SignatureID));

                                if (addedAnnotationInfo != null)
                                {
                                    foreach (var info in addedAnnotationInfo)
                                    {
                                        var signatureInfo = info as CDtSignatureAnnotationInfo;
                                        if (signatureInfo != null)
                                        {
                                            // Settling a record means clearing TemporaryStampID to
                                            // 0 and storing the annotation ID of the signature
                                            // annotation that carries the same signature ID. The
                                            // inner search stops at the first match.
                                            if (signatureInfo.SignatureID.Equals(failsh.ProvisionalSignatureID))
                                            {
                                                failsh.TemporaryStampID = 0;
                                                failsh.SettledAnnotationID = signatureInfo.AnnotationID;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Worked example: page 2 holds records with provisional IDs 5 and 6. If only
                // signature 5 passes and is matched, record 6 keeps its non-zero TemporaryStampID,
                // All returns false, and the caller takes the revert path.
                if (0 < i_decidingList.Count())
                {
                    isSettledSignatureSuccess = i_decidingList.SelectMany(a => a)
                                                              .All(a => a.TemporaryStampID == 0 && a.SettledAnnotationID != 0);
                }
            }
            finally
            {
                // 終了ログ
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSignatureSettlementExecutor.isSuccessSettledSignature", "Return = {0}", isSettledSignatureSuccess);
            }

            return isSettledSignatureSuccess;
        }

        /// <summary>
        /// 押印確定時の保存方法を確認し、保存処理を引き継ぎます。
        /// </summary>
        private DtSaveFileResult callSettledSinatureEventHandler()
        {
            // Cancel is the default, so any dialog answer the switch does not handle is reported
            // to SettledSignatureProccess as a cancel.
            DtSaveFileResult nResult = DtSaveFileResult.Cancel;
            
            try
            {
                // 開始ログ
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSignatureSettlementExecutor.callSettledSinatureEventHandler");

                // 外部処理中判定によって押印のメッセージを判断する。
                var messageId = string.Empty;
                var reSettleResult = DtMessageResult.None;
                // Chooses the confirmation message, and which custom button counts as cancel,
                // depending on whether external output processing is running.
                if (m_commonStatusViewModel.OuterOutputIconProcessing)
                {
                    // 外部フォルダ出力中押印メッセージを出力する
                    messageId = "MG_ANO_0109";

                    reSettleResult = DtMessageResult.Custom2;
                }
                else
                {
                    // スタンプ押印メッセージ
                    messageId = "MG_ANO_0108";

                    reSettleResult = DtMessageResult.Custom3;
                }

                // 確認メッセージを表示する。
                var msgResult = CDtShowMessageBox.ShowMessageBox(messageId, string.Empty);
                // The chosen custom result is mapped to Cancel before the switch. Example: during
                // external output, Custom2 becomes Cancel, so only No leads to save-as; otherwise
                // Custom3 is the cancel answer and Custom2 still leads to save-as.
                if (msgResult == reSettleResult)
                {
                    msgResult = DtMessageResult.Cancel;
                }

                switch (msgResult)
                {
                    // Both branches set the edit mode back to selection and call a take-over
                    // delegate, passing it both callbacks. The delegate's DtSaveFileResult is
                    // returned as it is.
                    case DtMessageResult.Yes:
                    case DtMessageResult.Custom1: // 上書き保存
                        // 編集モードを選択に戻します。
                        m_annotetionCurrentProperty.CurrentEditMode = DtEditMode.SelectAnnotation;
                        nResult = m_takeOverSaveExecuteFlow(settledSignatureTakeOverSaveEventHandler, settledSignatureTakeOverSaveAsEventHandler);
                        break;
                    case DtMessageResult.No:
                    case DtMessageResult.Custom2: // 名前を付けて保存
                        // 編集モードを選択に戻します。
                        m_annotetionCurrentProperty.CurrentEditMode = DtEditMode.SelectAnnotation;
                        nResult = m_takeOverSaveAsExecuteFlow(settledSignatureTakeOverSaveEventHandler, settledSignatureTakeOverSaveAsEventHandler);
                        break;
                }
            }
            finally
            {
                // 終了ログ
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSignatureSettlementExecutor.callSettledSinatureEventHandler", "Return = {0}", nResult);
            }

            return nResult;
        }

        /// <summary>
        /// ユーザーから選択された証明書を印鑑の情報に埋め込む。
        /// </summary>
        /// <param name="o_signatureData">情報、選択証明書埋め込み処理全体</param>
        /// <returns>処理に成功したか。失敗(ユーザー操作によるキャンセル含む)で<see langword="false"/></returns>
        private static bool selectCertificateToSign(CDtTemporarySignatureData o_signatureData)
        {
            // Stays false when the dialog is cancelled, and also when no certificate is available
            // even after the offer to create one.
            bool isSuccess = false;
            try
            {
                // 開始ログ
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSignatureSettlementExecutor.selectCertificateToSign", "Argument1 = {0}", o_signatureData);

                // 証明書ダイアログのクラス設定
                CDtSelectCertificateDialog signatureCertificateDialog = new CDtSelectCertificateDialog();

                // 親ウィンドウ設定
                signatureCertificateDialog.Owner = CDtUIUtility.GetCurrentThreadWindow();

                // SetCertificates reports whether any certificate can be offered. When none
                // exists, the user may create one, and the list is loaded again only if creation
                // succeeded.
                bool bisCertificateAvailable = signatureCertificateDialog.SetCertificates();

                if (!bisCertificateAvailable)
                {
                    // 「証明書が作成されていません。」
                    // 　→ はい では、作成画面を開く。
                    // 　→ いいえ では、何もしない。
                    if (CDtMessageBox.ShowMessageBox("MG_ANO_0144", string.Empty).Equals(DtMessageResult.Yes))
                    {
                        if (CreateCertificate())
                        {
                            // 作成に成功した場合のみ、証明書を再取得する。
                            bisCertificateAvailable = signatureCertificateDialog.SetCertificates();
                        }
                    }
                }

                // 証明書が見つかった場合には引き続き証明書ダイアログのオープン処理を行う。
                if (bisCertificateAvailable)
                {
                    // The title and text come from application resources; a missing key or a
                    // non-string resource gives null.
                    string signatureTitle = Application.Current.TryFindResource("CertificateDialogTitle") as string;
                    string signatureMessage = Application.Current.TryFindResource("CertificateDialogText") as string;

                    isSuccess = signatureCertificateDialog.OpenDialog(signatureTitle, signatureMessage);
                    CDtDefines.LOGGER.LogCommand(false, signatureCertificateDialog.GetType().FullName, "Result[{0}]", isSuccess);

                    if (isSuccess)
                    {
                        // The certificate is stored on the record only on success.
                        // SettledSignatureProccess reset it to null beforehand, so a cancelled
                        // record keeps null.
                        o_signatureData.X509Certificate = signatureCertificateDialog.Certificate;
                    }
                }
            }
            finally
            {
                // 終了ログ
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSignatureSettlementExecutor.selectCertificateToSign", "Return = {0} : Result1 = {1}", isSuccess, o_signatureData);
            }
            return isSuccess;
        }

        /// <summary>
        /// 即時確定の印影を削除します。
        /// </summary>
        /// <param name="i_hasUserCancel">ユーザーキャンセルフラグです。</param>
        /// <param name="i_hasSaveFailure">保存失敗フラグです。</param>
        /// <param name="i_settledSignatures">確定情報</param>
        private void deleteImmediatelyESeal(bool i_hasUserCancel, bool i_hasSaveFailure, IList<CDtTemporarySignatureData> i_settledSignatures)
        {
            // Acts only after a cancel or a save failure; otherwise it writes the logs and
            // returns.
            try
            {
                // 開始ログ
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSignatureSettlementExecutor.deleteImmediatelyESeal", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_hasUserCancel, i_hasSaveFailure, i_settledSignatures);

                // ユーザーキャンセル Or 保存エラー
                if (i_hasUserCancel || i_hasSaveFailure)
                {
                    // Only stamps on the current page that are marked for immediate settlement are
                    // deleted, and their IDs are copied to a list before deleting. Example: after
                    // a cancel with immediate stamps on pages 1 and 2 while page 2 is shown, only
                    // the page 2 stamp is removed.
                    foreach (uint annotationID in i_settledSignatures.Where(a => CurrentPageIndex.Equals(a.PageIndex) && a.IsSettledImmediately).Select(a => a.TemporaryStampID).ToList())
                    {
                        m_editManager.DeleteImmediatelyESeal(CurrentPageIndex, annotationID);
                    }
                }
            }
            finally
            {
                // 終了ログ
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSignatureSettlementExecutor.deleteImmediatelyESeal");
            }
        }

        #endregion Internal Method
    }
}
