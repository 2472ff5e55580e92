/*
 * Sets up and runs a PDF conversion of the selected items. The constructor stores the target items
 * and conversion type, turns the optional settings into PDF creation settings, and copies OCR
 * options when imaged output with a recognition language is requested. Those options decide which
 * dialog is built: a progress dialog for the OCR case, otherwise a copy dialog. Both dialogs get
 * the same argument layout and share the cancel handler, `Worker` and `CancellationTokenSource`.
 * `Execute` depends on that dialog existing: it attaches the worker handlers, starts the worker,
 * then shows the dialog modally.
 */
namespace Selnevel.elroVo.Browser.Command.Output
{
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.Dialog;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.Browser.ViewModel.Logic;
    using Selnevel.elroVo.CommonUI.PdfSettingDialog;
    using Selnevel.elroVo.DMS;
    using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
    using System;
    using System.ComponentModel;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Threading;

    /// <summary>
    /// 選択したオブジェクトのPDF変換
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtPdfConvertSelectedFormCommand : CDtPdfConvertCommand
    {
        #region Public Constructors

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel">論理ViewModel</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_navigationTreeItem">ナビゲーションツリー項目</param>
        /// <param name="i_targetViewItemInfoList">対象オブジェクト情報リスト</param>
        /// <param name="i_data">PDF生成設定内容</param>
        /// <param name="i_convertType">変換タイプ</param>
        public CDtPdfConvertSelectedFormCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_navigationTreeItem, System.Collections.Generic.IList<IDtViewItemInfo> i_targetViewItemInfoList, CDtPdfSettingsData i_data, DtPdfConvertType i_convertType) : base(i_logicViewModel, i_commandParameter, i_navigationTreeItem)
        {
            // The finally block writes the end log even when settings conversion or dialog
            // creation throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                this.SetTargetViewItemInfoList(i_targetViewItemInfoList);
                this.ConvertType = i_convertType;
                // `show` ends up true only when all five checks below pass: settings given, imaged
                // PDF requested, imaged settings converted to non-null, text recognition on, and a
                // language other than `None`.
                bool show = false;

                // With null settings, `PdfCreationSettings` is left as the base class set it, and
                // the copy dialog is still built.
                if (null != i_data)
                {
                    this.PdfCreationSettings = CDtConvertPdfManager.Instance.ConvertPdfCreationSettings(i_data);
                    if (i_data.IsConvertImagedPdf)
                    {
                        this.ImagedPdfCreationSettings = CDtConvertPdfManager.Instance.ConvertCDtTiffCreationSettings(i_data.ImagedPdfSetting);
                        if (null != this.ImagedPdfCreationSettings)
                        {
                            if (i_data.IsTextRecognize)
                            {
                                // A language of `None` means no OCR, so the orientation and skew
                                // flags are not copied and the copy dialog is used.
                                if (!DtOCRLanguage.None.Equals(i_data.SelectedOCRLanguage))
                                {
                                    // This appends to the list, so one constructor call adds
                                    // exactly one language.
                                    this.OCRLanguageList.Add(i_data.SelectedOCRLanguage);
                                    this.IsOrientationCorrection = i_data.IsOrientationCorrection;
                                    this.IsSkewCorrection = i_data.IsSkewCorrection;
                                    show = true;
                                }
                            }
                        }
                    }
                }
                if (show)
                {
                    // The object array matches the copy-dialog branch below and differs only in
                    // its two localized texts and the dialog type.
                    CDtDialogData data = new CDtDialogData(this.OwnerWindowInfo.OwnerWindow,
                        CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0046_0001"),
                        null,
                        new object[]
					    {
					        null,
					        null,
					        new RoutedEventHandler(this.CopyDialogCancelButtonClickEventHandler),
						    this.Worker,
					        CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0046_0003"),
						    CancellationTokenSource
					    });

                    this.ProgressDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtProgressDialog), data);
                }
                else
                {
                    CDtDialogData data = new CDtDialogData(this.OwnerWindowInfo.OwnerWindow,
                        CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0011"),
                        null,
                        new object[]
						{
							null,
							null,
							new RoutedEventHandler(this.CopyDialogCancelButtonClickEventHandler),
							this.Worker,
							CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0010"),
							CancellationTokenSource
						});

                    // The copy dialog is the fallback for every case that is not OCR, including
                    // null settings.
                    this.ProgressDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCopyDialog), data);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region Protected Properties

        /// <summary>
        /// 予約ファイル情報タイプ(Selectedファイル)
        /// </summary>
        protected override DtReservedType ReservedFileType
        {
            get
            {
                // Always `Selected`, whatever the conversion type or settings.
                return DtReservedType.Selected;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// コマンドの実行
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogPerformanceStart("PdfConvertSetDetailsCommand");
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                ////BackgroundWorkerのイベントに、メソッドをハンドルする。
                this.Worker.ProgressChanged += new ProgressChangedEventHandler(this.ProgressChangedEventHandler);

                this.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.CompletedEventHandler);

                this.Worker.DoWork += new DoWorkEventHandler(this.DoControlPdfWorkEventHandler);

                this.Worker.RunWorkerAsync();
                // `ShowDialog` is modal, so `Execute` does not return until the dialog closes. By
                // then the work is already running on the worker's thread.
                this.ProgressDialog.ShowDialog();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
