/*
 * Exposes the annotation editor's status and commands to the view. Most commands and operations
 * pass straight through to the inherited Function object or to static CDtAnnotationStatusHelper
 * calls that take the inherited Context, so this class mainly routes calls and holds little logic
 * of its own. It builds two commands itself, on first access, which open the stamp-management and
 * signature-management dialogs. When one of those dialogs closes after an edit, and the base
 * reports m_initialized, the dialog's per-ID results become CDtObjectDataModifiedEventArgs and go
 * to the user data manager's Reflect...List methods. Two first-open flags are passed into the
 * dialog constructors and cleared after the first attempt, and the author-name getter is
 * registered with CDtSettingsAccessor and removed from it through a matching pair of calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Globalization;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using DtRotateAngle = Selnevel.elroVo.DocumentModel.DesktopDocumentModel.DtRotateAngle;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ManageSignatureDialog;
using Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ManageStampDialog;
using Selnevel.elroVo.Editor.Annotation.Editor.Command;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Status;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Manager;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel
{
    /// <summary>
    /// 注釈ステータスのビューモデルです。
    /// </summary>
    internal sealed class CDtAnnotationStatusViewModel : CDtAnnotationStatusInnerViewModel
    {
        #region 定数

        /// <summary>
        /// 定型文字列
        /// </summary>
        private const string TYPE_CLASS_NAME = "CDtAnnotationStatusViewModel";
        #endregion
        #region プロパティ

        /// <summary>
        /// ルーティングコマンド管理クラスを取得します。
        /// </summary>
        internal CDtRoutedCommandManager RoutedCommandManager
        {
            // Assigned once in the constructor; the private setter keeps code outside this class
            // from replacing the command manager.
            get;
            private set;
        }

        /// <summary>
        /// ポップアップビューかどうかを取得または設定します。
        /// </summary>
        public bool IsPopupView
        {
            get 
            { 
                // Returns the backing field directly; it starts as false.
                return _isPopupView; 
            }
            set 
            {
                // Notification fires only on a real change, so assigning the same value twice
                // raises PropertyChanged once. The field is written before NotifyPropertyChanged,
                // so handlers that read IsPopupView see the new value.
                if (_isPopupView != value)
                {
                    _isPopupView = value;
                    NotifyPropertyChanged("IsPopupView");
                }
            }
        }

        #endregion

        #region ICommad

        /// <summary>
        /// コマンド バインディング用の現在の挿入モードを取得します。
        /// </summary>
        internal bool IsCurrentInsertMode
        {
            get
            {
                // Read through on every access rather than cached, so a binding sees the Function
                // object's insert mode at the moment it asks.
                return this.Function.IsCurrentInsertMode;
            }
        }
        /// <summary>
        /// 注釈選択モードに遷移を示すコマンドを取得します。
        /// </summary>
        public ICommand ChangeSelectAnnotationModeCommand
        {
            get
            {
                // Like the other forwarding command properties, this returns whatever instance the
                // Function object holds when queried. Only the two dialog commands are created by
                // this class.
                return this.Function.ChangeSelectAnnotationModeCommand;
            }
        }
        /// <summary>
        /// 原稿テキスト選択モードに遷移を示すコマンドを取得します。
        /// </summary>
        public ICommand ChangeSelectManuscriptTextModeCommand
        {
            get
            {
                return this.Function.ChangeSelectManuscriptTextModeCommand;
            }
        }
        /// <summary>
        /// 連続入力切替を示すコマンドを取得します。
        /// </summary>
        public ICommand SwitchInsertSequenceModeCommand
        {
            get
            {
                return this.Function.SwitchInsertSequenceModeCommand;
            }
        }
        /// <summary>
        /// グループ化を示すコマンドを取得します。
        /// </summary>
        public ICommand CreateAnnotationGroupCommand
        {
            get
            {
                return this.Function.CreateAnnotationGroupCommand;
            }
        }
        /// <summary>
        /// グループ化解除を示すコマンドを取得します。
        /// </summary>
        public ICommand CancelAnnotationGroupCommand
        {
            get
            {
                return this.Function.CancelAnnotationGroupCommand;
            }
        }
        /// <summary>
        /// 原本確認を示すコマンドを取得します。
        /// </summary>
        public ICommand InspectWarrantCommand
        {
            get
            {
                // Forwarded unchanged; the single-file and all-files warrant checks are two
                // separate commands on Function.
                return this.Function.InspectWarrantCommand;
            }
        }
        /// <summary>
        /// 全ファイルの原本確認を示すコマンドを取得します。
        /// </summary>
        public ICommand InspectAllWarrantCommand
        {
            get
            {
                return this.Function.InspectAllWarrantCommand;
            }
        }
        /// <summary>
        /// 印影管理ダイアログ表示を示すコマンドを取得します。
        /// </summary>
        public ICommand ShowManageStampDialogCommand
        {
            get
            {
                if (this._showManageStampDialogCommand == null)
                {
                    // Created on first access and kept in the field, so every later get returns
                    // the same command instance. Executing it runs showManageStampDialogExecute,
                    // and this view model is passed as the command's second argument.
                    this._showManageStampDialogCommand = new CDtShowDialogEditRelayCommand(this.showManageStampDialogExecute, this, DtEditSubject.Property, DtEditRelayCommandFunction.Edit);
                }
                return this._showManageStampDialogCommand;
            }
        }
        /// <summary>
        /// 電子署名管理ダイアログ表示を示すコマンドを取得します。
        /// </summary>
        public ICommand ShowManageSignatureDialogCommand
        {
            get
            {
                if (this._showManageSignatureDialogCommand == null)
                {
                    // Same lazy pattern as the stamp command, wired to
                    // showManageSignatureDialogExecute with the same edit-subject and function
                    // arguments.
                    this._showManageSignatureDialogCommand = new CDtShowDialogEditRelayCommand(this.showManageSignatureDialogExecute, this, DtEditSubject.Property, DtEditRelayCommandFunction.Edit);
                }
                return this._showManageSignatureDialogCommand;
            }
        }
        /// <summary>
        /// 作成者名編集を示すコマンドを取得します。
        /// </summary>
        public ICommand EditAuthorNameCommand
        {
            get
            {
                return this.Function.EditAuthorNameCommand;
            }
        }
        /// <summary>
        /// 証明書作成を示すコマンドを取得します。
        /// </summary>
        public ICommand CreateCertificateCommand
        {
            get
            {
                return this.Function.CreateCertificateCommand;
            }
        }
        /// <summary>
        /// 証明書削除を示すコマンドを取得します。
        /// </summary>
        public ICommand DeleteCertificateCommand
        {
            get
            {
                return this.Function.DeleteCertificateCommand;
            }
        }
        /// <summary>
        /// お気に入り注釈書き込みを示すコマンドを取得します。
        /// </summary>
        public ICommand CreateFavoriteAnnotationCommand
        {
            get
            {
                // The favorite-annotation commands from here to SetAllFavoriteInsertStyleCommand
                // are all plain pass-throughs to Function.
                return this.Function.CreateFavoriteAnnotationCommand;
            }
        }
        /// <summary>
        /// お気に入り注釈登録を示すコマンドを取得します。
        /// </summary>
        public ICommand RegisterFavoriteAnnotationCommand
        {
            get
            {
                return this.Function.RegisterFavoriteAnnotationCommand;
            }
        }
        /// <summary>
        /// お気に入り注釈登録解除を示すコマンドを取得します。
        /// </summary>
        public ICommand UnregisterFavoriteAnnotationCommand
        {
            get
            {
                return this.Function.UnregisterFavoriteAnnotationCommand;
            }
        }
        /// <summary>
        /// お気に入り注釈エクスポートを示すコマンドを取得します。
        /// </summary>
        public ICommand ExportFavoriteAnnotationCommand
        {
            get
            {
                return this.Function.ExportFavoriteAnnotationCommand;
            }
        }
        /// <summary>
        /// お気に入り名設定を示すコマンドを取得します。
        /// </summary>
        public ICommand SetFavoriteNameCommand
        {
            get
            {
                return this.Function.SetFavoriteNameCommand;
            }
        }
        /// <summary>
        /// お気に入り注釈の挿入方法の変更を示すコマンドを取得します。
        /// </summary>
        public ICommand SwitchFavoriteInsertStyleCommand
        {
            get
            {
                return this.Function.SwitchFavoriteInsertStyleCommand;
            }
        }
        /// <summary>
        /// お気に入り注釈の挿入方法の一括変更を示すコマンドを取得します。
        /// </summary>
        public ICommand SetAllFavoriteInsertStyleCommand
        {
            get
            {
                return this.Function.SetAllFavoriteInsertStyleCommand;
            }
        }

        #endregion

        #region メンバ

        /// <summary>
        /// 印影管理ダイアログ表示を示すコマンド
        /// </summary>
        CDtIntegrateRelayCommand _showManageStampDialogCommand = null;
        /// <summary>
        /// 電子署名管理ダイアログ表示を示すコマンド
        /// </summary>
        CDtIntegrateRelayCommand _showManageSignatureDialogCommand = null;

        /// <summary>
        /// ポップアップビューかどうかを示すフラグ
        /// </summary>
        bool _isPopupView = false;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// デフォルトコンストラクタ抑止用
        /// </summary>
        private CDtAnnotationStatusViewModel()
        {
        }
        /// <param name="i_editorParameter">エディタ引数</param>
        public CDtAnnotationStatusViewModel(CDtEditorParameter i_editorParameter)
            : base(i_editorParameter)
        {
            try
            {
                // Start and end logging wrap the constructor body in try/finally, so the end entry
                // is written even if creating the command manager throws.
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"), "Argument1 = {0}", i_editorParameter);
                // The base constructor has already run at this point, so
                // ParameterForRelayCommandCanExecute from the base is available to hand to the
                // command manager.
                this.RoutedCommandManager = new CDtRoutedCommandManager(this.ParameterForRelayCommandCanExecute);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }
        #endregion
        #region Public固有

        /// <summary>
        /// ロギング デバッグ用の文字表現を返します。
        /// </summary>
        /// <returns>文字表現</returns>
        public override string ToString()
        {
            // Combines the base class's text with IsPopupView as name/value pairs for log output,
            // formatted with the current culture.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "IsPopupView", this.IsPopupView);
        }

        /// <summary>
        /// 注釈のロゴイメージを取得します。
        /// </summary>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <param name="i_annotationID">注釈ID</param>
        /// <returns>ロゴイメージを表す文字列</returns>
        public string GetAnnotationLogoImage(int i_pageNumber, uint i_annotationID)
        {
            // The page number and annotation ID are passed to the helper together with the current
            // Context; the returned string is whatever the helper builds.
            return CDtAnnotationStatusHelper.GetAnnotationLogoImage(
                this.Context, i_pageNumber, i_annotationID);
        }

        /// <summary>
        /// フォーカスを初期化します。
        /// </summary>
        internal void InitializeFocus()
        {
            this.Function.InitializeFocus();
        }

        /// <summary>
        /// システム設定情報管理クラスを初期化します。
        /// </summary>
        internal void InitializeSystemSettingsManager()
        {
            CDtAnnotationStatusHelper.InitializeSystemSettingsManager(this.Context);
        }

        /// <summary>
        /// 署名を押下した際に注釈情報を確定状態にするかを初期化します。
        /// </summary>
        internal void InitializeIsSettledSignatureWhenInsert()
        {
            this.Function.InitializeIsSettledSignatureWhenInsert();
        }

        /// <summary>
        /// 電子署名リスト の作成者の設定を行うデリゲートを設定します。
        /// </summary>
        internal void SetAnnotationAuthorNameGetter()
        {
            // Registers the instance method getSystemSettingAuthorName.
            // ClearAnnotationAuthorNameGetter passes the same method on the same instance, so the
            // delegate handed over for removal has the same target and method as the one
            // registered here.
            CDtSettingsAccessor.SetAnnotationAuthorNameGetter(this.getSystemSettingAuthorName);
        }


        /// <summary>
        /// 文書保存完了時の処理を行います。
        /// </summary>
        internal void UpdateSaveFinished()
        {
            this.Function.UpdateSaveFinished();
        }

        /// <summary>
        /// 元に戻す・やり直すの処理結果をもとに状態を更新します。
        /// </summary>
        /// <param name="i_result">元に戻す・やり直すのコマンド結果</param>
        /// <returns>コンテキスト再設定が必要かどうか</returns>
        internal bool UpdateUndoRedoResult(CDtUndoRedoCommandResult i_result)
        {
            // The as cast yields null when the result is not a CDtAnnotationUndoRedoCommandResult,
            // so Function receives null for other result types instead of this line throwing.
            return this.Function.UpdateUndoRedoResult(i_result as CDtAnnotationUndoRedoCommandResult);
        }

        /// <summary>
        /// データ量以外の外観属性情報を設定情報ファイルへ保存します。
        /// </summary>
        internal void SaveConfigAnnotationData()
        {
            // Hands the whole Context to the helper, which decides which appearance settings are
            // written.
            CDtAnnotationStatusHelper.SaveConfigAnnotationData(this.Context);
        }

        /// <summary>
        /// 選択した印影をローカルファイルへ保存します。
        /// </summary>
        internal void SaveImpressionData()
        {
            // Only the temporary path is passed here; unlike the neighbouring helper calls, this
            // one does not receive the context.
            CDtAnnotationStatusHelper.SaveImpressionData(this.Common.TemporaryPath);
        }

        /// <summary>
        /// 電子署名リスト の作成者の設定を行うデリゲートを解除します。
        /// </summary>
        internal void ClearAnnotationAuthorNameGetter()
        {
            CDtSettingsAccessor.ClearAnnotationAuthorNameGetter(this.getSystemSettingAuthorName);
        }
        /// <summary>
        /// 追加用の選択領域をキャンセルします。
        /// </summary>
        internal void CancelSelectAreaMode()
        {
            this.Function.CancelSelectAreaMode();
        }

        /// <summary>
        /// 追加用の選択領域と注釈をキャンセルします。
        /// </summary>
        internal void CancelAddAnnotation()
        {
            this.Function.CancelAddAnnotation();
        }

        /// <summary>
        /// 注釈の設定値を変更します。
        /// </summary>
        /// <param name="i_type">新規追加する種別の注釈</param>
        internal void SetCurrentAnnotationSettings(AnnotationTypes i_type)
        {
            this.Function.SetCurrentAnnotationSettings(i_type);
        }

        /// <summary>
        /// 現在のページを回転させます。
        /// </summary>
        /// <param name="i_rotateAngle">回転角度<remarks>90/180/270</remarks></param>
        internal void RotateCurrentPage(DtRotateAngle i_rotateAngle)
        {
            // The angle is forwarded unchanged; CanRotateCurrentPage below asks the same Function
            // object whether rotation is allowed.
            this.Function.RotateCurrentPage(i_rotateAngle);
        }

        /// <summary>
        /// 現在のページを回転させることができるかどうか
        /// <para>true:回転可能/false:回転不可</para>
        /// </summary>
        internal bool CanRotateCurrentPage()
        {
            return this.Function.CanRotateCurrentPage();
        }

        /// <summary>
        /// 注釈追加モードに変更します。
        /// </summary>
        /// <param name="i_annotationType">注釈種別</param>
        /// <param name="i_annotationData">追加する注釈のデータ</param>
        internal void PrepareAddAnnotation(AnnotationTypes i_annotationType, object i_annotationData)
        {
            this.Function.PrepareAddAnnotation(i_annotationType, i_annotationData);
        }

        /// <summary>
        /// 注釈追加モードに遷移できるかどうか
        /// <para>true:可能/false:不可</para>
        /// </summary>
        internal bool CanPrepareAddAnnotation()
        {
            // The string key tells the shared helper which kind of object to check;
            // CanPrepareAddSignature uses the same helper with "Signature".
            return CDtAnnotationStatusHelper.CanPrepareAddObject(
                this.Context, "Annotation");
        }

        /// <summary>
        /// 電子署名追加モードに変更します。
        /// </summary>
        /// <param name="i_annotationType">注釈種別</param>
        /// <param name="i_annotationData">追加する電子署名のデータ</param>
        internal void PrepareAddSignature(AnnotationTypes i_annotationType, object i_annotationData)
        {
            this.Function.PrepareAddSignature(i_annotationType, i_annotationData);
        }

        /// <summary>
        /// 電子署名追加モードに遷移できるかどうか
        /// <para>true:可能/false:不可</para>
        /// </summary>
        internal bool CanPrepareAddSignature()
        {
            return CDtAnnotationStatusHelper.CanPrepareAddObject(
                this.Context, "Signature");
        }

        /// <summary>
        /// 電子署名リストを再初期化します。
        /// </summary>
        /// <param name="i_modifiedEventArgsList">変更リスト</param>
        internal void ReflectSignatureList(IList<CDtObjectDataModifiedEventArgs> i_modifiedEventArgsList)
        {
            // Forwards the change list unchanged; the signature dialog path below can pass null
            // here when the signature collection is missing.
            this.UserDataManager.ReflectSignatureList(i_modifiedEventArgsList);
        }
        /// <summary>
        /// 電子署名モードを開きます。
        /// </summary>
        internal void OpenSignatureMode()
        {
            this.Function.OpenSignatureMode();
        }

        /// <summary>
        /// 電子署名モードを開くことが可能か判定します。
        /// </summary>
        /// <returns>電子署名モードを開くことが可能かどうか</returns>
        internal bool CanOpenSignatureMode()
        {
            // Opening is checked by Function, while CanCloseSignatureMode asks the static helper
            // with Context, so the two checks go through different objects.
            return this.Function.CanOpenSignatureMode();
        }
        /// <summary>
        /// 電子署名モードに変更する前準備を行います。
        /// </summary>
        internal void PrepareChangeSignatureMode()
        {
            this.Function.PrepareChangeSignatureMode();
        }
        /// <summary>
        /// 電子署名モードを閉じます。
        /// </summary>
        internal void CloseSignatureMode()
        {
            this.Function.CloseSignatureMode();
        }

        /// <summary>
        /// 電子署名モードを閉じることが可能か判定します。
        /// </summary>
        /// <returns>電子署名モードを閉じることが可能かどうか</returns>
        internal bool CanCloseSignatureMode()
        {
            // Decided by the helper from the current Context alone; no state held in this class is
            // consulted.
            return CDtAnnotationStatusHelper.CanCloseSignatureMode(
                this.Context);
        }

        /// <summary>
        /// 注釈が一時的な電子署名の注釈かどうかを判定します。
        /// </summary>
        /// <param name="i_viewModel">判定対象のビューモデル</param>
        /// <returns>一時的な電子署名の注釈かどうか</returns>
        internal static bool IsTemporarySignatureAnnotation(CDtAbstractAnnotationViewModel i_viewModel)
        {
            bool isTemporarySignature = false;
            // Any view model that is not a signature view model gives false. For a signature view
            // model, only the ESeal and Signature types report their IsTemporary value, and every
            // other annotation type also gives false.
            CDtSignatureAnnotationViewModel signatureViewModel = i_viewModel as CDtSignatureAnnotationViewModel;
            if (signatureViewModel != null)
            {
                if (signatureViewModel.AnnotationType == AnnotationTypes.ESeal ||
                    signatureViewModel.AnnotationType == AnnotationTypes.Signature)
                {
                    isTemporarySignature = signatureViewModel.IsTemporary;
                }
            }
            return isTemporarySignature;
        }

        /// <summary>
        /// 署名情報が正常な値で初期化されているかの判定結果を取得します。
        /// </summary>
        /// <returns>署名情報が正常な値で初期化されているかの判定結果（true:正常、false:異常）</returns>
        internal bool IsInitializedSignatureDataCollection()
        {
            bool isInitialized = false;
            // Initialization is judged only by the collection being non-null; an empty collection
            // still counts as initialized.
            if (this.UserDataManager.SignatureDataCollection != null)
            {
                isInitialized = true;
            }
            return isInitialized;
        }

        /// <summary>
        /// 注釈データの参照変更が可能か判定します。
        /// </summary>
        /// <returns>注釈データの参照変更が可能かどうか</returns>
        internal bool CanModelAccess()
        {
            // Pure pass-through to the helper; the result depends only on the context's current
            // state.
            return CDtAnnotationStatusHelper.CanModelAccess(
                this.Context);
        }

        /// <summary>
        /// 注釈プロパティの変更が可能か判定します。
        /// </summary>
        /// <param name="i_isTextSeries">文字系注釈かどうか</param>
        /// <param name="i_type">注釈プロパティ種類</param>
        /// <returns>注釈プロパティの変更が可能かどうか</returns>
        internal bool CanChangeProperty(bool i_isTextSeries, DtAnnotationPropertyTypes i_type)
        {
            return CDtAnnotationStatusHelper.CanChangeProperty(
                this.Context, i_isTextSeries, i_type);
        }

        /// <summary>
        /// ページ画像を切り出します。
        /// </summary>
        /// <param name="i_snipRect">切出し範囲</param>
        /// <param name="i_vertexGeometry">頂点の位置情報</param>
        /// <param name="i_resolution">解像度</param>
        /// <returns>切出しの成否結果</returns>
        internal bool SnipPageImage(Rect i_snipRect, Geometry i_vertexGeometry, int i_resolution)
        {
            // Returns the helper's success flag; the rectangle, vertex geometry and resolution are
            // passed through unchanged.
            return CDtAnnotationStatusHelper.SnipPageImage(
                this.Context, i_snipRect, i_vertexGeometry, i_resolution);
        }

        /// <summary>
        /// テキストをコピーします。
        /// </summary>
        /// <param name="i_textInfo">原稿テキスト情報リスト</param>
        internal void CopyText(IList<CDtManuscriptTextInfo> i_textInfo)
        {
            CDtAnnotationStatusHelper.CopyText(this.Context, i_textInfo);
        }

        /// <summary>
        /// 指定ページの注釈情報を取得します。
        /// </summary>
        /// <param name="i_pageNumber">取得対象のページ番号</param>
        /// <returns>注釈情報リスト</returns>
        internal IList<CDtAbstractAnnotationDrawingInfo> GetAnnotation(int i_pageNumber)
        {
            // This overload returns the page's annotations without filtering; the overloads below
            // narrow the result by a point or by an ID list.
            return CDtAnnotationStatusHelper.GetAnnotation(
                this.Context, i_pageNumber);
        }

        /// <summary>
        /// 指定ページからポイントに注釈情報を取得します。
        /// </summary>
        /// <param name="i_pageNumber">取得対象のページ番号</param>
        /// <param name="i_position">判定対象のポイント</param>
        /// <returns>注釈情報リスト</returns>
        internal IList<CDtAbstractAnnotationDrawingInfo> GetAnnotation(int i_pageNumber, Point i_position)
        {
            return CDtAnnotationStatusHelper.GetAnnotation(
                this.Context, i_pageNumber, i_position);
        }

        /// <summary>
        /// 指定ページから特定の注釈情報を取得します。
        /// </summary>
        /// <param name="i_pageNumber">取得対象のページ番号</param>
        /// <param name="i_annotationIDs">描画対象の注釈のIDリスト</param>
        /// <returns>注釈情報リスト</returns>
        internal IList<CDtAbstractAnnotationDrawingInfo> GetAnnotation(int i_pageNumber, IList<uint> i_annotationIDs)
        {
            // Only the listed IDs are requested, whereas GetAnnotationOnWholeGroup below asks for
            // every annotation in the groups those IDs belong to.
            return CDtAnnotationStatusHelper.GetAnnotation(
                this.Context, i_pageNumber, i_annotationIDs);
        }
        /// <summary>
        /// 指定ページから特定グループに属している全部の注釈情報を取得します。
        /// </summary>
        /// <param name="i_pageNumber">取得対象のページ番号</param>
        /// <param name="i_annotationIDs">グループ内の描画対象の注釈のIDリスト</param>
        /// <returns>注釈グループに属する注釈情報リスト</returns>
        internal IList<CDtAbstractAnnotationDrawingInfo> GetAnnotationOnWholeGroup(int i_pageNumber, IList<uint> i_annotationIDs)
        {
            return CDtAnnotationStatusHelper.GetAnnotationOnWholeGroup(
                this.Context, i_pageNumber, i_annotationIDs);
        }

        /// <summary>
        /// 現在編集対象である文字列とする注釈が編集中かを確認します。
        /// </summary>
        /// <returns>文字編集中かどうか</returns>
        internal bool IsEditingText()
        {
            // Without an ID this asks whether any text annotation is being edited; the overload
            // below checks one specific annotation.
            return CDtAnnotationStatusHelper.IsEditingText(
                this.Context);
        }

        /// <summary>
        /// 編集中の文字列注釈が指定の文字列注釈とするかを確認します。
        /// </summary>
        /// <param name="i_annotationID">確認する注釈ID</param>
        /// <returns>指定注釈は文字編集中かどうか</returns>
        internal bool IsEditingText(uint i_annotationID)
        {
            return CDtAnnotationStatusHelper.IsEditingText(
                this.Context, i_annotationID);
        }

        /// <summary>
        /// 開始点と終了点から文字列情報を取得します。
        /// </summary>
        /// <param name="i_startPosition">選択開始位置</param>
        /// <param name="i_endPosition">選択終了位置</param>
        /// <returns>原稿テキスト選択時のプロパティ情報</returns>
        internal CDtTextSelectionPropertySettings GetManuscriptTextInfo(Point i_startPosition, Point i_endPosition)
        {
            // Builds the selection from two points, while the overload below starts from text info
            // that has already been gathered.
            return CDtAnnotationStatusHelper.GetManuscriptTextInfo(
                this.Context, i_startPosition, i_endPosition);
        }

        /// <summary>
        /// 指定した文字列情報から原稿テキスト選択時のプロパティ情報を取得します。
        /// </summary>
        /// <param name="i_textInfo">原稿テキスト情報リスト</param>
        /// <returns>原稿テキスト選択時のプロパティ情報</returns>
        internal CDtTextSelectionPropertySettings GetManuscriptTextInfo(IList<CDtManuscriptTextInfo> i_textInfo)
        {
                return CDtAnnotationStatusHelper.GetManuscriptTextInfo(
                    this.Context, i_textInfo);
        }

        /// <summary>
        /// 指定位置の操作可能カーソル情報を取得します。
        /// </summary>
        /// <param name="i_position">指定位置</param>
        /// <returns>文字列カーソル情報</returns>
        internal CDtOperatableCursorInfo GetOperatableCursorInfo(Point i_position)
        {
            // The position is passed through unchanged to the helper with the current Context.
            return CDtAnnotationStatusHelper.GetOperatableCursorInfo(
                this.Context, i_position);
        }

        /// <summary>
        /// 指定された引数に対応する縦書き文言付きゴム印の画像を取得します。
        /// </summary>
        /// <param name="i_args">縦書き文言付きゴム印注釈の画像を生成する際に必要な情報</param>
        /// <returns>BitmapImage</returns>
        internal BitmapImage GetVerticalTextStampImage(CDtVerticalTextStampAnnotationDrawArgs i_args)
        {
            return CDtAnnotationStatusHelper.GetVerticalTextStampImage(this.Context, i_args);
        }

        #endregion
        #region Private固有

        /// <summary>
        /// 印影管理ダイアログを表示するメソッドのデリゲート
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        private void showManageStampDialogExecute(object i_parameter)
        {
            try
            {
                // The command parameter is only written to the log; nothing else in this method
                // reads it.
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + ".showManageStampDialogExecute", "Argument1 = {0}", i_parameter);
                // When the stamp list has not been loaded yet, application resources are added
                // first and the stamp list is then reflected with a null change list, before the
                // dialog is built.
                if (this.Context.UserDataManager.StampDataCollection == null)
                {
                    // データ初期化前に印影管理ダイアログが開いてしまった場合
                    CDtEditingModeDelegates.AddApplicationResource();
                    this.Context.UserDataManager.ReflectStampList(null);
                }
                // m_isFirstStampDialogOpen is still true on the very first call, because it is
                // cleared only in the finally block below.
                var dialog = new CDtManegeStampDialog(
                                    m_isFirstStampDialogOpen, this.Context.Common.TemporaryPath);
                // This early return still runs the finally block, so a failed construction also
                // clears the first-open flag and writes the end log.
                if (!dialog.IsConstructorSuccess)
                {
                    // ダイアログの構築に失敗した場合、ダイアログ表示処理終了
                    return;
                }
                var owner = CDtUIUtility.GetCurrentThreadWindow();
                // Only the stamp path prepares the shadow calculation against the owner window;
                // the signature path skips this step.
                CDtPDFModelCommon.InitializeCalculateShadowWindow(owner);
                // The date format manager is created on the context before its property is read
                // and given to the dialog; with these two lines swapped, the dialog would receive
                // whatever the property held before.
                this.Context.CreateDateFormatManager();
                dialog.DateFormatManager = this.Context.DateFormatManager;
                CDtCommonUIControlsUtility.SetWindowStartupLocation(dialog, owner);
                // View updates are enabled before the modal dialog opens.
                this.Context.Common.SetCanUpdateView(true);
                // ShowDialog blocks until the dialog closes, so IsEdited and the ID delegates read
                // afterwards reflect the user's final choices.
                dialog.ShowDialog();
                CDtDefines.LOGGER.LogCommand(false, dialog.GetType().FullName ,"Result[{0}]", dialog.DialogResult);
                // Changes are reflected only when the base reports initialization and the dialog
                // says it was edited; a cancelled or unedited dialog leaves the stamp list as it
                // was.
                if (m_initialized && dialog.IsEdited)
                {
                    // 印影管理ダイアログにて再初期化の必要があった場合
                    this.IsSuppressTracking = true;
                    // IsSuppressTracking has just been set and is not reset in this method. The
                    // list starts empty, so if the stamp collection is null, ReflectStampList
                    // still receives an empty list rather than null.
                    var modifiedEventArgsList = new List<CDtObjectDataModifiedEventArgs>();
                    if (this.Context.UserDataManager.StampDataCollection != null)
                    {
                        // Each current stamp's StampData.BaseID is checked against the dialog's
                        // results. The iterator runs here, when ToList enumerates it, while the
                        // closed dialog object is still in scope. Union with the empty list keeps
                        // the generated items and drops any that compare equal under the element
                        // type's default equality.
                        modifiedEventArgsList =
                            modifiedEventArgsList.Union(
                                createObjectDataModifiedEventArgs(
                                    DtAddButtonType.Stamp,
                                    this.Context.UserDataManager.StampDataCollection.Select(
                                        (a) =>
                                        {
                                            return a.StampData.BaseID;
                                        }
                                    ),
                                    dialog.IsBecomeVoidStampID,
                                    dialog.GetModifiedStampID
                                )
                            )
                            .ToList();
                    }
                    // ToList passes a fresh copy of the list, not the local list itself.
                    this.Context.UserDataManager.ReflectStampList(modifiedEventArgsList.ToList());
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                // Logged and then rethrown with a bare throw, which keeps the original stack trace
                // for callers.
                throw;
            }
            finally
            {
                // Cleared in finally, so the first-open flag becomes false after the first attempt
                // whether the dialog was shown, failed to construct or threw.
                m_isFirstStampDialogOpen = false;
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + ".showManageStampDialogExecute");
            }
        }

        /// <summary>
        /// 電子署名管理ダイアログを表示するメソッドのデリゲート
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        private void showManageSignatureDialogExecute(object i_parameter)
        {
            try
            {
                // Same flow as the stamp dialog, but with the signature collection and the ESeal
                // delegates.
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + ".showManageSignatureDialogExecute", "Argument1 = {0}", i_parameter);
                // When the signature list is not loaded, resources are added and the list is
                // reflected with null before the dialog is built, as in the stamp path.
                if (this.UserDataManager.SignatureDataCollection == null)
                {
                    // データ初期化前にダイアログが開いてしまった場合
                    CDtEditingModeDelegates.AddApplicationResource();
                    this.UserDataManager.ReflectSignatureList(null);
                }
                // The first-open flag is still true on the first call, because only the finally
                // block below clears it.
                var dialog = new CDtManageSignatureDialog(
                                    m_isFirstSignatureDialogOpen, this.Common.TemporaryPath);
                // Returning here still runs the finally block, so the flag is cleared and the end
                // log is written.
                if (!dialog.IsConstructorSuccess)
                {
                    // ダイアログの構築に失敗した場合、ダイアログ表示処理終了
                    return;
                }
                var owner = CDtUIUtility.GetCurrentThreadWindow();
                // No shadow-window setup is done on this path. The manager is created on Context
                // and then read through this.DateFormatManager, whereas the stamp path reads
                // Context.DateFormatManager.
                this.Context.CreateDateFormatManager();
                dialog.DateFormatManager = this.DateFormatManager;
                CDtCommonUIControlsUtility.SetWindowStartupLocation(dialog, owner);
                this.Context.Common.SetCanUpdateView(true);
                dialog.ShowDialog();
                CDtDefines.LOGGER.LogCommand(false, dialog.GetType().FullName, "Result[{0}]", dialog.DialogResult);
                // Reflection happens only after initialization and only when the dialog reports an
                // edit; otherwise the signature list is not touched.
                if (m_initialized && dialog.IsEdited)
                {
                    // 電子署名管理ダイアログにて再初期化の必要があった場合
                    this.IsSuppressTracking = true;
                    // Starts as null, so ReflectSignatureList receives null when the signature
                    // collection is missing; the stamp path passes an empty list in that case.
                    IList<CDtObjectDataModifiedEventArgs> modifiedEventArgsList = null;
                    if (this.UserDataManager.SignatureDataCollection != null)
                    {

                        // Copying into a new List enumerates the iterator at once, calling the
                        // dialog's IsBecomeVoidESealID and GetModifiedESealID for each signature
                        // BaseID.
                        modifiedEventArgsList =
                            new List<CDtObjectDataModifiedEventArgs>(
                                createObjectDataModifiedEventArgs(
                                    DtAddButtonType.Signature,
                                    this.UserDataManager.SignatureDataCollection.Select(
                                        (a) =>
                                        {
                                            return a.BaseID;
                                        }
                                    ),
                                    dialog.IsBecomeVoidESealID,
                                    dialog.GetModifiedESealID
                                )
                            );
                    }
                    this.UserDataManager.ReflectSignatureList(modifiedEventArgsList);
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                // Cleared on every exit path, including the early return and a rethrown exception.
                m_isFirstSignatureDialogOpen = false;
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + ".showManageSignatureDialogExecute");
            }
        }

        /// <summary>
        /// ダイアログで行われた変更を反映する為のIList(CDtObjectDataModifiedEventArgs)を作成します。
        /// </summary>
        /// <param name="i_type">追加ボタンの種類</param>
        /// <param name="i_checkIds">変更を検知させるIDのリスト</param>
        /// <param name="i_isBecomeVoidIdDelegate">失効かどうかの判定を行うデリゲート</param>
        /// <param name="i_getModifiedIdDelegate">変更後IDを取得する処理を行うデリゲート</param>
        private static IEnumerable<CDtObjectDataModifiedEventArgs> createObjectDataModifiedEventArgs(
            DtAddButtonType i_type,
            IEnumerable<string> i_checkIds,
            Func<string, bool> i_isBecomeVoidIdDelegate,
            Func<string, string> i_getModifiedIdDelegate)
        {
            // Nothing is yielded when the ID sequence or the modified-ID delegate is null. A null
            // void-check delegate is allowed and just skips the void test.
            if(i_checkIds != null && i_getModifiedIdDelegate != null)
            {
                Func<string, string> getModifiedId = i_getModifiedIdDelegate;
                if(i_isBecomeVoidIdDelegate != null)
                {
                    // The wrapper checks void status first: a voided ID maps to string.Empty, and
                    // the modified-ID delegate is not called for it.
                    getModifiedId = (a) =>
                                    {
                                        return i_isBecomeVoidIdDelegate.Invoke(a) ? string.Empty : i_getModifiedIdDelegate.Invoke(a);
                                    };
                }

                // Example: for IDs A, B and C, where A is void, B maps to B2 and C maps to null,
                // the output is (type, A, empty) and (type, B, B2), and C is skipped.
                foreach (string baseId in i_checkIds)
                {
                    // A null result means no change; string.Empty is not null, so voided IDs are
                    // still reported.
                    string modifiedId = getModifiedId.Invoke(baseId);
                    // 元のIDから変更がない場合は通知を行わない
                    if(modifiedId != null)
                    {
                        // Because this is an iterator method, nothing runs until a caller
                        // enumerates the result, and each new enumeration calls the delegates
                        // again.
                        yield return new CDtObjectDataModifiedEventArgs(
                                        i_type,
                                        baseId,
                                        modifiedId
                                     );
                    }                    
                }
            }
        }

        /// <summary>
        /// [設定値] 作成者名取得処理
        /// </summary>
        /// <returns>作成者名</returns>
        private string getSystemSettingAuthorName()
        {
            // Serves as the author-name callback registered with CDtSettingsAccessor; each call
            // asks the helper again with the current Context.
            return CDtAnnotationStatusHelper.GetSystemSettingAuthorName(
                this.Context);
        }
        #endregion
        #region プライベートメンバー

        /// <summary>
        /// 初回の印影管理ダイアログ表示実行かどうかを表すフラグ
        /// </summary>
        bool m_isFirstStampDialogOpen = true;
        /// <summary>
        /// 初回の電子署名管理ダイアログ表示実行かどうかを表すフラグ
        /// </summary>
        bool m_isFirstSignatureDialogOpen = true;

        #endregion
    }
}
