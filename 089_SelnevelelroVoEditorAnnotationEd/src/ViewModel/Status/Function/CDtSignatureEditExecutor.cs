/*
 * Coordinates signature editing for the annotation editor view model. It creates a temporary
 * signature from a drag rectangle and settles or resets it, deletes a temporary seal, handles the
 * certificate create and delete commands, and starts signature verification for selected, dropped
 * or all signatures. The context, selector and the annotation and signature enumerables are given
 * once to the constructor and shared by the instance methods, while the certificate commands are
 * static. CreateTemporarySignature puts the editor into SelectTemporarySignature mode, and
 * SettledTemporarySignature later returns it to the mode its outcome chooses. The
 * IsSettledSignatureWhenInsert flag is passed on when a temporary signature is created and raises
 * PropertyChanged when it changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Controls;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility;
using Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.NoneWPF;
using Selnevel.elroVo.Editor.Annotation.Editor.Manager;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Status.Function
{
    /// <summary>
    /// 署名編集を実行する
    /// </summary>
    /// <vm_ver>V01</vm_ver>
    /// <since>V01</since>
    internal class CDtSignatureEditExecutor : IDtSignatureEditExecutor, INotifyPropertyChanged
    {
        /// <summary>型名</summary>
        /// <since>V01</since>
        private const string TYPE_CLASS_NAME = "CDtSignatureEditExecutor";
        /// <summary>PDF編集ステータスコンテキスト</summary>
        /// <since>V01</since>
        private CDtAnnotationStatusContext m_context;
        /// <summary>対象選択処理</summary>
        /// <since>V01</since>
        private CDtAnnotationSelectExecutor m_selector;

        /// <summary>注釈の情報</summary>
        /// <since>V01</since>
        private IEnumerable<CDtAbstractAnnotationInfo> m_annotationInfos;
        /// <summary>署名データの情報</summary>
        /// <since>V01</since>
        private IEnumerable<CDtSignatureData> m_signatureInfos;

        /// <summary>プロパティが変更された時に発生する</summary>
        /// <since>V01</since>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>仮置き署名が確定された時に発生する</summary>
        /// <since>V01</since>
        internal event EventHandler TemporarySignatureSettled;

        #region Property
        /// <summary>
        /// 署名確定時の動作
        /// </summary>
        /// <since>V01</since>
        private bool _isSettledSignatureWhenInsert;
        /// <summary>
        /// 署名確定時の動作
        /// </summary>
        /// <since>V01</since>
        public bool IsSettledSignatureWhenInsert
        {
            get { return this._isSettledSignatureWhenInsert; }
            set
            {
                // Assigning the value the property already holds raises no PropertyChanged, so
                // repeated initialisation with the same value stays silent.
                if (this._isSettledSignatureWhenInsert != value)
                {
                    this._isSettledSignatureWhenInsert = value;
                    this.onPropertyChanged("IsSettledSignatureWhenInsert");
                }
            }
        }
        #endregion Property

        /// <summary>デフォルトコンストラクタ</summary>
        /// <since>V01</since>
        private CDtSignatureEditExecutor()
            : base()
        {
        }

        /// <summary>署名編集を実行するクラスを初期化する</summary>
        /// <param name="i_context">[IN]PDF編集ステータスコンテキスト</param>
        /// <param name="i_selector">[IN]対象選択処理</param>
        /// <param name="i_annotationInfos">[IN]注釈の情報</param>
        /// <param name="i_signatureInfos">[IN]署名データの情報</param>
        /// <param name="isSettledSignatureWhenInsert">[IN]署名確定時の動作</param>
        /// <since>V01</since>
        internal CDtSignatureEditExecutor(
            CDtAnnotationStatusContext i_context,
            CDtAnnotationSelectExecutor i_selector,
            IEnumerable<CDtAbstractAnnotationInfo> i_annotationInfos,
            IEnumerable<CDtSignatureData> i_signatureInfos,
            bool isSettledSignatureWhenInsert)
        {
            // The end log sits in finally, so it is written even if the start log or an assignment
            // throws.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod())
                    , "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}"
                    , i_context, i_selector, i_annotationInfos, i_signatureInfos, isSettledSignatureWhenInsert);

                // The enumerables are stored as references and not copied into lists, so the
                // verification queries enumerate them again on each call and see their contents at
                // that time.
                this.m_context = i_context;
                this.m_annotationInfos = i_annotationInfos;
                this.m_signatureInfos = i_signatureInfos;
                this.m_selector = i_selector;
                // Assigned through the property rather than the backing field, so a true argument
                // raises PropertyChanged, while false matches the default and raises nothing.
                this.IsSettledSignatureWhenInsert = isSettledSignatureWhenInsert;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod()));
            }
        }

        /// <summary>文字列表現を出力します（デバッグ用）</summary>
        /// <returns>文字列表現</returns>
        /// <since>V01</since>
        public override string ToString()
        {
            // Only the base string and the settle-on-insert flag are formatted; the context,
            // selector and collections are left out.
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "IsSettledSignatureWhenInsert", IsSettledSignatureWhenInsert);
        }

        /// <summary>
        /// インターフェイスの説明
        /// 仮置き署名を作成する
        /// </summary>
        /// <param name="i_startPoint">[IN] ドラッグ開始ポイント</param>
        /// <param name="i_endPoint">[IN] ドラッグ終了ポイント</param>
        /// <since>V01</since>
        public void CreateTemporarySignature(
            Point i_startPoint, Point i_endPoint)
        {
            try
            {
                // Both drag points are logged before any work, so the log shows the rectangle that
                // was requested.
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod()),
                    "Argument1 = {0} : Argument2 = {1}",
                    i_startPoint, i_endPoint);

                // Stays null when the settlement executor returns no drawing info, and that skips
                // the selection and scrolling below.
                CDtAbstractAnnotationDrawingInfo signatureInfo = null;
                // The scope returned by SourceManager.RefuseAsync covers only the creation call
                // and is disposed before selection and scrolling start.
                using (this.m_context.SourceManager.RefuseAsync())
                {
                    // The current annotation settings, both drag points and the settle-on-insert
                    // flag are passed to the settlement executor, which builds the temporary
                    // signature.
                    signatureInfo =
                        this.m_context.SignatureSettlementExecutor.
                        CreateTemporarySignature(
                            this.m_context.CurrentAnnotationSettings,
                            i_startPoint, i_endPoint,
                            this.IsSettledSignatureWhenInsert);
                }
                if (signatureInfo != null)
                {
                    // The new signature is selected as a one-item list, and its ID is passed again
                    // as a later argument of Select.
                    this.m_selector.Select(new List<CDtAbstractAnnotationDrawingInfo>()
                    {
                        signatureInfo
                    },
                    DtGroupDrawingMode.None, false, true,
                    true, default(bool?), signatureInfo.ID, true);

                    // Scrolls the view to the new annotation by its ID, with Create as the
                    // trigger.
                    this.m_selector.BringIntoView(
                        DtBringIntoViewSearchMethod.ID,
                        DtTargetType.Annotation,
                        signatureInfo.ID,
                        DtBringIntoViewTrigger.Create);
                }

                // Set on every path through the method that does not throw, even when no signature
                // was created.
                this.m_context.CurrentEditMode =
                    DtEditMode.SelectTemporarySignature;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod()));
            }
        }
        /// <summary>
        /// 仮置き状態の署名を確定する
        /// </summary>
        /// <since>V01</since>
        public DtSettledSignatureResult SettledTemporarySignature()
        {
            // Stays None when settlement produces no entry with a stamp ID or a settled annotation
            // ID.
            var result = DtSettledSignatureResult.None;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod()));

                // Guards against re-entry: while a settlement is running or being cancelled, the
                // call returns Ingore at once, and only the outer finally, which writes the end
                // log, still runs.
                if (this.m_context.SignatureSettlementExecutor.IsSettledSignatureProccess
                    || this.m_context.SignatureSettlementExecutor.IsSettledSignatureCanceling)
                {
                    return DtSettledSignatureResult.Ingore;
                }

                // Tells the inner finally whether to skip all post-processing; it is set only for
                // CDtRestoreImpossibleException.
                var isFaild = false;
                // Filled by SettledSignatureProccess; the IDs it sets on each entry decide below
                // whether the batch counts as reset, settled or invalid.
                var temporarySignatureDatas = new List<CDtTemporarySignatureData>();
                try
                {
                    // 仮置き署名を確定する
                    this.m_context.SignatureSettlementExecutor.SettledSignatureProccess(
                        temporarySignatureDatas);
                }
                catch (CDtRestoreImpossibleException)
                {
                    // Before rethrowing, the temporary data is cleared and the failure flag is
                    // set, so the edit mode stays unchanged and no result is returned. Other
                    // exception types leave the flag false, so the post-processing below still
                    // runs on whatever the list holds before the exception propagates.
                    this.m_context.SignatureSettlementExecutor.ClearTemporarySignatureData();
                    isFaild = true;
                    throw;
                }
                finally
                {
                    if (!isFaild)
                    {
                        // The mode to restore unless the reset branch supplies another.
                        var restoreModde = DtEditMode.SelectAnnotation;
                        // Both queries are deferred and are evaluated again by each Count call. An
                        // entry with a nonzero TemporaryStampID counts as reset, and one with a
                        // nonzero SettledAnnotationID counts as settled.
                        var resetFields = from a in temporarySignatureDatas
                                          where a.TemporaryStampID != 0
                                          select a;
                        var updateFields = from a in temporarySignatureDatas
                                           where a.SettledAnnotationID != 0
                                           select a;
                        // Reset takes precedence over the whole batch. With entries {stamp 5,
                        // settled 0} and {stamp 0, settled 12}, the reset branch runs and returns
                        // Cancel, and the settled entry is not processed here.
                        if (0 < resetFields.Count())
                        {
                            // The executor resets the listed entries and returns the edit mode to
                            // restore afterwards.
                            restoreModde =
                            this.m_context.SignatureSettlementExecutor.ResetSettledTemporarySignature(
                                resetFields);
                            result = DtSettledSignatureResult.Cancel;
                        }
                        else if (0 < updateFields.Count())
                        {
                            // The selection is cleared before the seal data is replaced, so no
                            // stale selection points at the replaced annotations.
                            this.m_selector.UnSelectAll(false);
                            // ESealDataの置き換え
                            foreach (var item in updateFields)
                            {
                                // Each settled entry's ESealData is registered with its field
                                // rectangle under the common temporary path, and the returned data
                                // replaces the impression signature data in the user data manager.
                                var temp = CDtImageDataUtility.RegistESealImpressionData(
                                    item.ESealData,
                                    item.FieldRect,
                                    this.m_context.Common.TemporaryPath);

                                this.m_context.UserDataManager.ReplaceImpressionSignatureData(temp);
                            }

                            // Raised with null event args after all seal replacements and before
                            // the settled annotations are selected.
                            if (TemporarySignatureSettled != null)
                            {
                                TemporarySignatureSettled(this, null);
                            }

                            // Starts empty, so the selection step below is skipped when no settled
                            // signature is on the current page.
                            IList<CDtAbstractAnnotationDrawingInfo> annotationInfos = new
                                List<CDtAbstractAnnotationDrawingInfo>();
                            // Only settled IDs on the current page are kept. Signatures settled on
                            // other pages are neither selected nor scrolled into view.
                            var targetAnnotationIDs =
                                (from a in updateFields
                                 where
                                    this.m_context.Common.CurrentPageIndex.Equals(
                                    a.PageIndex)
                                 select a.SettledAnnotationID).ToList();
                            // GetAnnotation is called only when there is at least one ID to look
                            // up.
                            if (0 < targetAnnotationIDs.Count)
                            {
                                annotationInfos =
                                    CDtAnnotationStatusHelper.GetAnnotation(
                                    this.m_context,
                                    this.m_context.Common.CurrentPageIndex,
                                    targetAnnotationIDs);
                            }
                            // The lookup can return fewer drawing infos than IDs, so selection
                            // depends on its result count.
                            if (0 < annotationInfos.Count)
                            {
                                this.m_selector.Select(
                                    annotationInfos,
                                    DtGroupDrawingMode.None,
                                    true,
                                    true);

                                // Only the first settled annotation found is scrolled into view.
                                this.m_selector.BringIntoView(
                                     DtBringIntoViewSearchMethod.ID,
                                     DtTargetType.Annotation,
                                     annotationInfos[0].ID,
                                     DtBringIntoViewTrigger.Create);
                            }

                            // 一時ファイルの削除
                            this.m_context.SignatureSettlementExecutor.ClearTemporarySignatureData();

                            // Set after the temporary data has been cleared, which happens only in
                            // this branch.
                            result = DtSettledSignatureResult.Success;
                        }
                        else if (0 < temporarySignatureDatas.Count)
                        {
                            // Reached when entries exist but each one has both IDs zero. The count
                            // is logged and the selection cleared, the result stays None, and the
                            // mode goes back to SelectAnnotation.
                            CDtDefines.LOGGER.LogWarning(
                                "無効な仮置きデータが{0}件あります。",
                                temporarySignatureDatas.Count);

                            this.m_selector.UnSelectAll(true);
                        }

                        // Runs for every non-failed outcome, including an empty list, so the
                        // editor leaves the temporary-signature mode.
                        this.m_context.CurrentEditMode =
                            restoreModde;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod()));
            }
            // Reached only when nothing was thrown; the early Ingore return bypasses it.
            return result;
        }
        /// <summary>
        /// 印影の仮置きを削除を行う
        /// </summary>
        /// <since>V01</since>
        public void DeleteTemporaryESeal()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod()));

                // Only the temporary seal on the current page is deleted, then the mode returns to
                // SelectAnnotation and the selection is cleared.
                this.m_context.EditManager.DeleteTemporaryESeal(
                    this.m_context.Common.CurrentPageIndex);
                this.m_context.CurrentEditMode =
                    DtEditMode.SelectAnnotation;

                this.m_selector.UnSelectAll(true);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod()));
            }
        }

        #region Command
        /// <summary>証明書を作成します。</summary>
        /// <since>V02</since>
        internal static void CreateCertificateExecute()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod()));

                // Delegates to a static method of the settlement executor. There is no catch here,
                // so its exceptions reach the command caller, unlike the delete command.
                Manager.CDtSignatureSettlementExecutor.CreateCertificate();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod()));
            }
        }

        /// <summary>証明書の作成コマンドの実行可能状態を評価します。</summary>
        /// <param name="i_context">[in] PDF編集ステータスコンテキスト。</param>
        /// <returns>実行可能な場合はtrue。実行不可能な場合はfalse。</returns>
        /// <since>V02</since>
        internal static bool CanCreateCertificateExecute(
            CDtAnnotationStatusContext i_context)
        {
            var result = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod()));
                // The create and delete checks both use CanEditCertificate on the same context, so
                // the two commands are enabled together.
                result = CDtAnnotationStatusHelper.CanEditCertificate(i_context);
            }
            catch (Exception ex)
            {
                // Any exception from the check is logged and disables the command instead of
                // propagating to the binding.
                CDtDefines.LOGGER.LogErrorException(ex);
                result = false;
            }
            finally
            {
                // The returned state is written to the end log, which the delete check's end log
                // does not do.
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod()),
                    "Return = {0}",
                    result);
            }
            return result;
        }


        /// <summary>証明書を削除します。</summary>
        /// <since>V02</since>
        internal static void DeleteCertificateExecute()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod()));

                //--証明書の対象となる証明書を選択ウィンドウを表示--
                CDtSelectCertificateDialog dialog = new CDtSelectCertificateDialog();

                //--表示位置の調整--
                dialog.Owner = CDtUIUtility.GetCurrentThreadWindow();

                //X509ストア「マイ」に格納されている証明書の一覧を取得
                dialog.SetCertificates(
                    StoreName.My,
                    true);

                // The caption and text come from application resources. A missing key or a
                // non-string resource leaves them null through TryFindResource and the as cast.
                var setCaption =
                    Application.Current.TryFindResource(
                    "DeleteCertificateDialogTitle")
                    as string;
                var setText =
                    Application.Current.TryFindResource(
                    "DeleteCertificateDialogText")
                    as string;
                // Its boolean result decides whether a certificate was chosen and deletion may
                // continue.
                var result = dialog.OpenDialog(setCaption, setText);

                CDtDefines.LOGGER.LogCommand(
                    false,
                    dialog.GetType().FullName,
                    "Result[{0}]", result);

                if (result)
                {
                    // Deletion needs a second confirmation: the certificate picked in the dialog
                    // is removed from the current user's My store only when the confirmation
                    // message returns Yes.
                    if (CDtMessageBox.ShowMessageBox(
                        "MG_ANO_0142",
                        string.Empty).Equals(DtMessageResult.Yes))
                    {
                        CDtCertificateManager.DeleteCurrentUserCertificate(
                            dialog.Certificate,
                            StoreName.My);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the dialog, the confirmation or the deletion is logged and
                // then shown as an error message, so the command never throws.
                CDtDefines.LOGGER.LogErrorException(ex);
                // メッセージID[MG_ANO_0143]で、エラーメッセージを表示します。
                CDtMessageBox.ShowMessageBox(
                    "MG_ANO_0143",
                    "EANO61100");
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod()));
            }
        }

        /// <summary>証明書の削除コマンドの実行可能状態を評価します。</summary>
        /// <param name="i_context">[in] PDF編集ステータスコンテキスト。</param>
        /// <returns>実行可能な場合はtrue。実行不可能な場合はfalse。</returns>
        /// <since>V02</since>
        internal static bool CanDeleteCertificateExecute(
           CDtAnnotationStatusContext i_context)
        {
            var result = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod()));
                // Same check as the create command; exceptions are logged and turn the result to
                // false.
                result = CDtAnnotationStatusHelper.CanEditCertificate(i_context);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                result = false;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod()));
            }
            return result;
        }

        /// <summary>署名内容検証を実行します。</summary>
        /// <param name="i_parameter">[in] コマンド引数。</param>
        /// <since>V02</since>
        internal void InspectWarrantExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod()),
                    "Argument1 = {0}",
                    i_parameter);

                // Stays empty when the parameter is neither null nor an ICollection, and then
                // nothing is verified.
                IList<CDtSignatureData> targetSignatureList = new List<CDtSignatureData>();
                // A null parameter means the current selection in the editor, and a non-null one
                // is treated as items dropped from the navigation list.
                if (i_parameter == null)
                {
                    var selectedSignatureIDList = 
                        this.m_selector.GetSelectedAnnotationIDList(true);
                    // Selected annotations of type Signature on the current page are joined by
                    // SignatureID with signature data on the same page. Example: selected IDs {7},
                    // annotation 7 on the current page with SignatureID 3, and signature data with
                    // SignatureID 3 on that page yields that one signature. If the data lies on
                    // another page, nothing matches. Every annotation that passes the filter must
                    // be a CDtSignatureAnnotationInfo, or Cast throws.
                    targetSignatureList = 
                        (from annot in m_annotationInfos.Where(a =>
                            {
                                if (AnnotationTypes.Signature.Equals(a.AppAnnotationType))
                                {
                                    if (this.m_context.Common.CurrentPageIndex.Equals(
                                        a.PageNumber))
                                    {
                                        return selectedSignatureIDList.Contains(a.AnnotationID);
                                    }
                                }
                                return false;
                            }).Cast<CDtSignatureAnnotationInfo>()
                         join sign in m_signatureInfos.Where(a =>
                            { 
                                return this.m_context.Common.CurrentPageIndex.Equals(a.PageNumber); 
                            }) 
                         on annot.SignatureID equals sign.SignatureID
                         select sign).ToList();
                }
                else
                {
                    // Every element must be a navigation display item over CDtSignatureData, or
                    // the Cast throws. Its SourceItem becomes the verification target.
                    var dropItems = i_parameter as ICollection;
                    if ( dropItems != null)
                    {
                        targetSignatureList =
                            (from dropItem in dropItems.Cast<CDtNavigationDisplayItemBase<CDtSignatureData>> ()
                             select dropItem.SourceItem).ToList();                      
                    }
                }
                // Verification starts only when the first element of the list is not null.
                if (targetSignatureList != null && targetSignatureList.FirstOrDefault() != null)
                {
                    // Without a source manager, nothing is verified and the navigation tab is not
                    // switched.
                    if(m_context.SourceManager != null)
                    {
                        // The navigation tab is switched right after the verification call.
                        this.m_context.SourceManager.VerifySignatureAsync(targetSignatureList);
                        this.m_context.UI.ChangeNavigationTab("AnnotationSinatureTabItem");
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod()));
            }
        }

        /// <summary>署名内容検証コマンドの実行可能状態を評価します。</summary>
        /// <param name="i_parameter">[in] コマンド引数。</param>
        /// <returns>実行可能な場合はtrue。実行不可能な場合はfalse。</returns>
        /// <since>V02</since>
        internal bool CanInspectWarrantExecute(object i_parameter)
        {
            var result = false;
            // The command is disabled while no PDF model is loaded. This check has no try block
            // and no logging, so exceptions from the queries reach the caller.
            if (m_context.PDFModel != null)
            {
                CDtSignatureData signature = null;

                if (i_parameter == null)
                {
                    var selectedSignatureIDList = this.m_selector.GetSelectedAnnotationIDList(true);
                    // Same page-bound selection join as InspectWarrantExecute, but it only needs
                    // the first match.
                    signature =
                        (from annot in m_annotationInfos.Where(a =>
                            {
                                if (AnnotationTypes.Signature.Equals(a.AppAnnotationType))
                                {
                                    if (this.m_context.Common.CurrentPageIndex.Equals(
                                        a.PageNumber))
                                    {
                                        return selectedSignatureIDList.Contains(a.AnnotationID);
                                    }
                                }
                                return false;
                            }).Cast<CDtSignatureAnnotationInfo>()
                         join sign in m_signatureInfos.Where(a =>
                            {
                                return this.m_context.Common.CurrentPageIndex.Equals(a.PageNumber);
                            })
                         on annot.SignatureID equals sign.SignatureID
                         select sign).FirstOrDefault();
                }
                else
                {
                    var items = i_parameter as ICollection;
                    if (items != null)
                    {
                        signature =
                            (from item in items.Cast<CDtNavigationDisplayItemBase<CDtSignatureData>>()
                             select item.SourceItem).FirstOrDefault();
                    }
                }
                // Enabled exactly when the selected or dropped items resolve to at least one
                // signature.
                if(signature != null)
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>すべての署名検証コマンドを実行します。</summary>
        /// <since>V02</since>
        internal void InspectAllWarrantExecute()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod()));

                if (m_context.SourceManager != null)
                {
                    // Passes null instead of a target list, unlike the single-signature command.
                    this.m_context.SourceManager.VerifySignatureAsync(null);
                    this.m_context.UI.ChangeNavigationTab("AnnotationSinatureTabItem");
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod()));
            }
        }

        /// <summary>すべての署名検証コマンドの実行可能状態を評価します。</summary>
        /// <param name="i_parameter">[in] コマンド引数。</param>
        /// <returns>実行可能な場合はtrue。実行不可能な場合はfalse。</returns>
        /// <since>V02</since>
        internal bool CanInspectAllWarrantExecute(object i_parameter)
        {
            var result = false;
            // Needs a loaded PDF model and a signature collection whose first element is not null.
            // The parameter is not used.
            if (m_context.PDFModel != null
                && m_signatureInfos != null
                && m_signatureInfos.FirstOrDefault() != null)
            {
                result = true;
            }
            return result;
        }
        #endregion Command


        /// <summary>
        /// 『署名確定時の動作』の初期化を行う
        /// </summary>
        /// <since>V01</since>
        internal void InitializeIsSettledSignatureWhenInsert()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod()));

                // The flag is initialised from GetFixedSealSize of the system settings and
                // assigned through the setter, so PropertyChanged fires only when the value
                // changes.
                this.IsSettledSignatureWhenInsert =
                    this.m_context.SystemSettingsManager.GetFixedSealSize();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod()));
            }
        }

        #region DependencyProperty
        /// <summary>Notifies the property changed.</summary>
        /// <param name="i_propertyName">プロパティ名</param>
        /// <since>V01</since>
        private void onPropertyChanged(string i_propertyName)
        {
            try
            {
                //メモリーリークが、発生するので、ローカルログ
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod()),
                    "Argument1 = {0}",
                    i_propertyName);

                // With no subscribers, the call only writes its local log entries.
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs(i_propertyName));
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod()));
            }
        }
        #endregion DependencyProperty
    }
}
