/*
 * Readies the work pane for inserting annotations (general types, stamps, date stamps, signatures,
 * favorites and images) and for switching into selection-area mode. Each command is built lazily.
 * Its execute handler works out which data to use from the selected stamp ID, date settings,
 * e-seal data or favorite data held here. It then passes the annotation type and that data through
 * prepareInsertAnnotation to the annotation status view model. The status view model is the shared
 * state: this class listens to its PropertyChanged and to the ObjectDataModified events of its
 * user data and favorite data managers. Those events let an edited or removed selection re-prepare
 * or cancel the current insert mode. Stored defaults for the stamp ID and date format are read
 * from setting data lazily. Image insertion runs through a file dialog, a wait cursor and a
 * completion callback.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Annotation.FileControl.Favorite;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel
{
	/// <summary>
	/// 作業ペインの注釈を操作を準備するためのビューモデルクラスです。
	/// </summary>
	/// <remarks>
	/// </remarks>
	internal class CDtPrepareWorkPaneOperationViewModel
		: CDtViewModelBase
		, IDisposable
	{
		#region 定数

		/// <summary>
		/// タイプ名を示す定数です。
		/// </summary>
		private const string TYPE_CLASS_NAME = "CDtPrepareWorkPaneOperationViewModel";

		#endregion 定数

		#region コマンド

		/// <summary>
		/// 注釈追加の準備をする操作コマンドです。
		/// </summary>
		private CDtIntegrateRelayCommand _prepareAddAnnotationCommand;
		/// <summary>
		/// 注釈追加の準備をする操作コマンドのプロパティです。
		/// </summary>
		/// <remarks>EditorPanePage, WorkPanePageRibbonMenu, MainPageRibbonMenu, OverviewPanePageから参照されます。</remarks>
		public ICommand PrepareAddAnnotationCommand
		{
			// Builds the command on first read and returns the same instance afterwards, so every
			// bound view shares it. Building it reads
			// AnnotationStatusViewModel.ParameterForRelayCommandCanExecute, so the status view
			// model must already be set; the constructor sets it.
			get
			{
				if (null == _prepareAddAnnotationCommand)
				{
					_prepareAddAnnotationCommand = new CDtIntegrateRelayCommand(prepareAddAnnotationExecute, canPrepareAddAnnotationExecute, AnnotationStatusViewModel.ParameterForRelayCommandCanExecute, false);
				}
				return _prepareAddAnnotationCommand;
			}
		}

		/// <summary>
		/// 押印(DT.Show IndexScript形式)注釈追加の準備をする引数型で動く操作コマンドです。
		/// </summary>
		private CDtPrepareEditPageRelayCommand _prepareAddAnnotationWithStampIndexCommand;
		/// <summary>
		/// 押印(DT.Show IndexScript形式)注釈追加の準備をする引数型で動く操作コマンドのプロパティです。
		/// </summary>
		public ICommand PrepareAddAnnotationWithStampIndexCommand
		{
			// Unlike the general command, this one receives the whole status view model instead of
			// its can-execute parameter. Its can-execute check only needs a non-empty stamp
			// collection and the status view model's permission.
			get
			{
				if (null == _prepareAddAnnotationWithStampIndexCommand)
				{
					_prepareAddAnnotationWithStampIndexCommand = new CDtPrepareEditPageRelayCommand(prepareAddAnnotationWithStampIndexExecute, canPrepareAddStampAnnotationExecute, AnnotationStatusViewModel);
				}
				return _prepareAddAnnotationWithStampIndexCommand;
			}
		}

		/// <summary>
		/// 日付スタンプ注釈追加の準備をする引数型で動く操作コマンドです。
		/// </summary>
		private CDtPrepareEditPageRelayCommand _prepareAddAnnotationWithDateStampIndexCommand;
		/// <summary>
		/// 日付スタンプ注釈追加の準備をする引数型で動く操作コマンドのプロパティです。
		/// </summary>
		public ICommand PrepareAddAnnotationWithDateStampIndexCommand
		{
			// Built the same way as the stamp command, but its can-execute check requires a
			// non-empty date format list instead of stamps.
			get
			{
				if (null == _prepareAddAnnotationWithDateStampIndexCommand)
				{
					_prepareAddAnnotationWithDateStampIndexCommand = new CDtPrepareEditPageRelayCommand(prepareAddAnnotationWithDateStampIndexExecute, canPrepareAddDateStampAnnotationExecute, AnnotationStatusViewModel);
				}
				return _prepareAddAnnotationWithDateStampIndexCommand;
			}
		}

		/// <summary>
		/// 文字列で指定された署名・イメージを貼り付けるコマンドです。
		/// </summary>
		private CDtEditPageRelayCommand _prepareAddSignatureWithIdCommand;
		/// <summary>
		/// 文字列で指定された署名・イメージを貼り付けるコマンドのプロパティです。
		/// </summary>
		public ICommand PrepareAddSignatureWithIdCommand
		{
			// The command parameter carries the signature's base ID as a string. The execute
			// handler resolves that ID against the user data manager's signature collection.
			get
			{
				if (null == _prepareAddSignatureWithIdCommand)
				{
					_prepareAddSignatureWithIdCommand = new CDtEditPageRelayCommand(prepareAddSignatureWithIdExecute, canPrepareAddSignatureWithIdExecute, AnnotationStatusViewModel.ParameterForRelayCommandCanExecute);
				}
				return _prepareAddSignatureWithIdCommand;
			}
		}

		/// <summary>
		/// 選択範囲の設定をする操作コマンドです。
		/// </summary>
		private CDtIntegrateRelayCommand _prepareSelectAreaCommand;
		/// <summary>
		/// 選択範囲の設定をする操作コマンドのプロパティです。
		/// </summary>
		/// <remarks>EditorPanePage, WorkPanePageRibbonMenu, OverviewPanePageから参照されます。</remarks>
		public ICommand PrepareSelectAreaCommand
		{
			// The parameter is a DtEditMode. prepareSelectAreaExecute uses it to decide between
			// that mode and plain annotation selection.
			get
			{
				if (null == _prepareSelectAreaCommand)
				{
					_prepareSelectAreaCommand = new CDtIntegrateRelayCommand(prepareSelectAreaExecute, canPrepareSelectAreaExecute, AnnotationStatusViewModel.ParameterForRelayCommandCanExecute, false);
				}
				return _prepareSelectAreaCommand;
			}
		}

		/// <summary>
		/// スタンプメニューを開いた時の操作コマンドです。
		/// </summary>
		private CDtIntegrateRelayCommand _stampRibbonMenuButtonDropDownOpenedCommand;
		/// <summary>
		/// スタンプメニューを開いた時の操作コマンドのプロパティです。
		/// </summary>
		/// <remarks>WorkPanePageRibbonMenuから参照されます。</remarks>
		public ICommand StampRibbonMenuButtonDropDownOpenedCommand
		{
			// Created without a can-execute delegate, so opening the stamp drop-down is never
			// blocked by document state.
			get
			{
				if (null == _stampRibbonMenuButtonDropDownOpenedCommand)
				{
					_stampRibbonMenuButtonDropDownOpenedCommand = new CDtIntegrateRelayCommand(stampRibbonMenuButtonDropDownOpenedExecute, false);
				}
				return _stampRibbonMenuButtonDropDownOpenedCommand;
			}
		}


		/// <summary>
		/// 参照できるように、追加の準備をする引数型で動く操作コマンドです。
		/// </summary>
		private CDtPrepareEditPageRelayCommand _prepareAddFavoriteAnnotationCommand;

		/// <summary>
		/// 参照できるように、追加の準備をする引数型で動く操作コマンドのプロパティです。
		/// </summary>
		/// <remarks>眼鏡印メニューから参照されます。</remarks>
		public ICommand PrepareAddFavoriteAnnotationCommand
		{
			// The command parameter is the favorite data object itself, not an ID. A second press
			// while the same favorite is being inserted cancels the insert.
			get
			{
				if (null == _prepareAddFavoriteAnnotationCommand)
				{
					_prepareAddFavoriteAnnotationCommand = new CDtPrepareEditPageRelayCommand(prepareAddFavoriteAnnotationExecute, canPrepareAddFavoriteAnnotationExecute, AnnotationStatusViewModel);
				}
				return _prepareAddFavoriteAnnotationCommand;
			}
		}

		#endregion コマンド

		#region フィールド

		/// <summary>リソースが破棄済みかどうかを示す値。</summary>
		private bool m_disposed = false;

		/// <summary>作業ペインのビューモデル</summary>
		private CDtWorkPaneViewModel m_workPaneViewModel = null;
		/// <summary>日付スタンプの初期値が読み込み済みかどうかを示す値。</summary>
		private bool m_isSelectedStampConfigurationDataLoaded = false;
		/// <summary>押印の初期値が読み込み済みかどうかを示す値。</summary>
		private bool m_isSelectedStampIDLoaded = false;
		/// <summary>CanEdit が呼ばれたかどうかを示す値。</summary>
		private bool m_calledCanEdit = false;
		#endregion

		#region プロパティ

		/// <summary>
		/// Backing field for AnnotationStatusViewModel. Assign through the property so that the
		/// event subscriptions stay in step with the referenced instance; Dispose is the one place
		/// that clears the field directly.
		/// </summary>
		private CDtAnnotationStatusViewModel _annotationStatusViewModel = null;

		/// <summary>
		/// 注釈編集ステータスのビューモデルインスタンスを取得、または、設定します。
		/// </summary>
		public CDtAnnotationStatusViewModel AnnotationStatusViewModel
		{
			get
			{
				return _annotationStatusViewModel;
			}
			// Uses reference equality, so assigning the current instance again does not subscribe
			// twice. The same data-modified handler is attached to both the user data manager and
			// its favorite data manager. Assigning null only detaches from the old instance.
			set
			{
				if (!ReferenceEquals(_annotationStatusViewModel, value))
				{
					if (null != _annotationStatusViewModel)
					{
						_annotationStatusViewModel.PropertyChanged -= annotationStatusViewModelPropertyChanged;
						_annotationStatusViewModel.UserDataManager.ObjectDataModified -= annotationStatusViewModelObjectDataModified;
						_annotationStatusViewModel.UserDataManager.FavoriteDataManager.ObjectDataModified -= annotationStatusViewModelObjectDataModified;
					}
					_annotationStatusViewModel = value;
					if (null != _annotationStatusViewModel)
					{
						_annotationStatusViewModel.PropertyChanged += annotationStatusViewModelPropertyChanged;
						_annotationStatusViewModel.UserDataManager.ObjectDataModified += annotationStatusViewModelObjectDataModified;
						_annotationStatusViewModel.UserDataManager.FavoriteDataManager.ObjectDataModified += annotationStatusViewModelObjectDataModified;
					}
					// Listeners are told about the swap only after the old handlers are detached
					// and the new ones attached.
					this.NotifyPropertyChanged("AnnotationStatusViewModel");
				}
			}
		}

		/// <summary>
		/// Holds the base ID of the chosen stamp. It is set from a command parameter, from saved
		/// setting data, from the checked stamp, or from ModifiedID when a stamp changes. Null or
		/// empty means no stamp is chosen.
		/// </summary>
		private string _selectedStampID = null;

		/// <summary>
		/// 選択した押印のIDを取得、または、設定します。
		/// </summary>
		public string SelectedStampID
		{
			get
			{
				return _selectedStampID;
			}
			set
			{
				// Compares string values, so assigning an equal ID raises no notification.
				if (_selectedStampID != value)
				{
					_selectedStampID = value;
					NotifyPropertyChanged("SelectedStampID");
				}
			}
		}

		/// <summary>
		/// Holds the chosen date stamp pattern. It may be a different instance from the matching
		/// entry in DateFormatList, because only the pattern is compared.
		/// </summary>
		private CDtDateSettingsData _selectedDateStampData = null;

		/// <summary>
		/// 選択した日付スタンプのデータを取得、または、設定します。
		/// </summary>
		public CDtDateSettingsData SelectedDateStampData
		{
			get
			{
				return _selectedDateStampData;
			}
			set
			{
				// Compares patterns, not references. If the new value has the same pattern as the
				// stored one, the old instance is kept and no notification is raised.
				if (!CDtAnnotationUIUtility.DateSettingsPatternEquals(_selectedDateStampData, value))
				{
					_selectedDateStampData = value;
					this.NotifyPropertyChanged("SelectedDateStampData");
				}
			}
		}


		/// <summary>
		/// Holds the signature chosen for insertion. prepareInsertAnnotation and the data-modified
		/// handler pass it on as settings data.
		/// </summary>
		private CDtESealData _selectedESealData = null;

		/// <summary>
		/// 選択した署名のデータを取得、または、設定します。
		/// </summary>
		public CDtESealData SelectedESealData
		{
			get
			{
				return _selectedESealData;
			}
			set
			{
				// object.Equals decides whether a change happens. prepareAddSignatureWithIdExecute
				// therefore assigns null first when it needs to force a notification.
				if (!object.Equals(_selectedESealData, value))
				{
					_selectedESealData = value;
					this.NotifyPropertyChanged("SelectedESealData");
				}
			}
		}


		/// <summary>画像チェック中の待機カーソルを解除するためのオブジェクト。</summary>
		private IDisposable m_duringPrepareAddImageCheck = null;

		/// <summary>
		/// 注釈挿入の準備を行っているかどうかを示す値を取得、または、設定します。
		/// </summary>
		public bool IsPrepareInsertImage
		{
			// True only while prepareAddImageAnnotation is running, from just before the file
			// dialog until that method returns.
			get
			{
				return _isPrepareInsertImage;
			}
			set
			{
				if (!object.Equals(_isPrepareInsertImage, value))
				{
					_isPrepareInsertImage = value;
					this.NotifyPropertyChanged("IsPrepareInsertImage");
				}
			}
		}

		/// <summary>
		/// Backing field for IsPrepareInsertImage.
		/// </summary>
		private bool _isPrepareInsertImage = false;


		/// <summary>
		/// Backing field for FavoriteAnnotationData. The favorite command sets it before preparing,
		/// and the data-modified handler compares its ID against modified favorites.
		/// </summary>
		private CDtFavoriteAnnotationData _favoriteAnnotationData = null;

		/// <summary>
		/// 参照できるように、選択した眼鏡印のIDを取得、または、設定します。
		/// </summary>
		public CDtFavoriteAnnotationData FavoriteAnnotationData
		{
			get
			{
				return _favoriteAnnotationData;
			}
			set
			{
				if (!object.Equals(_favoriteAnnotationData, value))
				{
					_favoriteAnnotationData = value;
					this.NotifyPropertyChanged("FavoriteAnnotationData");
				}
			}
		}

		#endregion

		#region 初期化

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		/// <param name="i_workpaneViewModel">編集面のビューモデルインスタンス</param>
		/// <param name="i_annotationStatusVM">注釈編集ステータスのビューモデルインスタンス</param>
		internal CDtPrepareWorkPaneOperationViewModel(CDtWorkPaneViewModel i_workpaneViewModel, CDtAnnotationStatusViewModel i_annotationStatusVM)
		{
			// The work pane view model is stored first. The status view model then goes through
			// the property setter so that all three event subscriptions are made.
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtPrepareWorkPaneOperationViewModel.CDtPrepareWorkPaneOperationViewModel", "Argument1 = {0} : Argument2 = {1}", i_workpaneViewModel, i_annotationStatusVM);

				m_workPaneViewModel = i_workpaneViewModel;
				AnnotationStatusViewModel = i_annotationStatusVM;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtPrepareWorkPaneOperationViewModel.CDtPrepareWorkPaneOperationViewModel");
			}
		}

		/// <summary>
		/// 全てのリソースを解放します。
		/// </summary>
		public void Dispose()
		{
			// Detaches handlers and releases any pending wait-cursor handle. The finalizer is
			// suppressed because all cleanup happens on the managed path.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion 初期化

		#region パブリックメソッド

		/// <summary>
		/// 選択した押印のIDを設定データに保存する。
		/// </summary>
		internal void SaveSelectedStampId()
		{
			// Writes the selected stamp ID through a new CDtSettingData and saves the file at
			// once. A null or whitespace ID is skipped, which leaves the previously saved value in
			// place. Write or save errors are logged and swallowed, so callers never see them.
			string selectedTStampID = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtPrepareWorkPaneOperationViewModel.SaveSelectedStampId");

				selectedTStampID = this.SelectedStampID;
				//有効でない文字列を登録をしない
				if (!string.IsNullOrWhiteSpace(selectedTStampID))
				{
					CDtSettingData data = new CDtSettingData();
					(data as IDtSettingData).Write(SettingDatas.SelectedStampId, selectedTStampID);
					(data as IDtSettingData).SaveFile();
				}
			}
			catch (Exception e)
			{
				CDtDefines.LOGGER.LogErrorException(e);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtPrepareWorkPaneOperationViewModel.SaveSelectedStampId", "selectedTStampID: {0}", selectedTStampID);
			}
		}

		#endregion パブリックメソッド

		#region IDisposable メンバ

		/// <summary>リソースの解放を行います。</summary>
		/// <param name="i_disposing">すべてのリソースを解放する場合は true、アンマネージ リソースだけを解放する場合は false を設定して関数を呼び出します。</param>
		protected virtual void Dispose(bool i_disposing)
		{
			// Cleanup only runs on the disposing path, and m_disposed makes repeated calls
			// harmless. Handlers are removed through the field instead of the setter, so no
			// property-changed notification is raised during disposal.
			if (i_disposing)
			{
				if (!m_disposed)
				{
					if (null != AnnotationStatusViewModel)
					{
						_annotationStatusViewModel.PropertyChanged -= annotationStatusViewModelPropertyChanged;
						_annotationStatusViewModel.UserDataManager.ObjectDataModified -= annotationStatusViewModelObjectDataModified;
						_annotationStatusViewModel.UserDataManager.FavoriteDataManager.ObjectDataModified -= annotationStatusViewModelObjectDataModified;
						_annotationStatusViewModel = null;
					}
					// Disposing the pending wait-cursor handle releases the override even when the
					// image check callback never arrived.
					if (null != m_duringPrepareAddImageCheck)
					{
						m_duringPrepareAddImageCheck.Dispose();
						m_duringPrepareAddImageCheck = null;
					}
					m_disposed = true;
				}
			}
		}

		#endregion

		#region プライベートメソッド
		/// <summary>
		/// 注釈挿入ボタンの情報が変更されたときのハンドラです。
		/// </summary>
		/// <param name="i_sender">イベントソース</param>
		/// <param name="io_args">イベントデータ</param>
		private void annotationStatusViewModelPropertyChanged(object i_sender, PropertyChangedEventArgs io_args)
		{
			// Reacts only to CurrentAnnotationSettings. That keeps the selected date stamp in step
			// when the status view model switches to date-stamp settings by itself.
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrepareWorkPaneOperationViewModel.annotationStatusViewModelPropertyChanged", "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

				if (io_args.PropertyName == "CurrentAnnotationSettings")
				{
					updateSelectedDateStampData();
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPrepareWorkPaneOperationViewModel.annotationStatusViewModelPropertyChanged");
			}
		}

		/// <summary>
		///  注釈挿入ボタンの情報が変更されたときのハンドラです。
		/// </summary>
		/// <param name="i_sender">イベントソース</param>
		/// <param name="i_args">イベントデータ</param>
		private void annotationStatusViewModelObjectDataModified(object i_sender, CDtObjectDataModifiedEventArgs i_args)
		{
			// Runs when stamp, signature or favorite data changes in the user data managers. The
			// selection property is updated whenever the changed item is the selected one. The
			// follow-up action runs only when the matching annotation type is being inserted.
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrepareWorkPaneOperationViewModel.annotationStatusViewModelObjectDataModified", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

				Action action = null;
				// The converted annotation type is used only by the signature re-prepare action.
				AnnotationTypes addType = CDtAnnotationUIUtility.ConvertDtAddButtonTypeToAnnotationTypes(i_args.TargetType);

				switch (i_args.TargetType)
				{
					// Example: SelectedStampID is "S1" and an event arrives with TargetID "S1" and
					// ModifiedID "S2". SelectedStampID becomes "S2" and insertion is prepared
					// again with it. An empty ModifiedID instead empties the selection and the
					// action cancels insertion.
					case DtAddButtonType.Stamp:
						// 変更された data id が 選択している id と一致したとき
						if (i_args.TargetID.Equals(SelectedStampID))
						{
							SelectedStampID = i_args.ModifiedID;
							if (String.IsNullOrEmpty(SelectedStampID) == false)
							{
								action =() => this.prepareInsertAnnotation(i_args.TargetType);
							}
							else
							{
								action = AnnotationStatusViewModel.CancelAddAnnotation;
							}
						}
						break;
					// Looks up the signature whose BaseID equals ModifiedID. If none exists, the
					// selection becomes null and the action cancels insertion instead of
					// re-preparing it.
					case DtAddButtonType.Signature:
						// 変更された data id が 選択している id と一致したとき
						if (SelectedESealData != null && i_args.TargetID.Equals(SelectedESealData.BaseID))
						{
							SelectedESealData = AnnotationStatusViewModel.UserDataManager.SignatureDataCollection.FirstOrDefault(a => a.BaseID.Equals(i_args.ModifiedID));
							if (null != SelectedESealData)
							{
								action = () => this.AnnotationStatusViewModel.PrepareAddSignature(addType, SelectedESealData);
							}
							else 
							{
								action = AnnotationStatusViewModel.CancelAddAnnotation;
							}
						}
						break;
					// Any change to the selected favorite cancels its insertion. There is no
					// re-prepare path for favorites, and FavoriteAnnotationData is left unchanged.
					case DtAddButtonType.FavoriteAnnotation:
						// 変更された data id が 選択している id と一致したとき
						if (FavoriteAnnotationData != null && i_args.TargetID.Equals(FavoriteAnnotationData.FavoriteAnnotationID))
						{
							action = AnnotationStatusViewModel.CancelAddAnnotation;
						}
						break;
				}
				// All three conditions must hold. Outside insert mode, or while another annotation
				// type is being inserted, only the selection properties above change and insert
				// mode is left alone.
				if(action != null && 
					AnnotationStatusViewModel.IsCurrentInsertMode &&
					CDtAnnotationUIUtility.CompareDtAddButtonTypeWithAnnotationTypes(i_args.TargetType, AnnotationStatusViewModel.CurrentAnnotationType))
				{
					action();
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPrepareWorkPaneOperationViewModel.annotationStatusViewModelObjectDataModified");
			}
		}

		/// <summary>
		/// 注釈の追加ボタンが叩かれた時の処理を行います。
		/// </summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		private void prepareAddAnnotationExecute(object i_parameter)
		{
			// Handles the general add button. It finishes pending edits and ends any tracked
			// insert first, then inserts after selected text, toggles insert mode off, or prepares
			// a new insert.
			try
			{
				CDtDefines.LOGGER.LogCommand(base.GetType().FullName + "." + CIwLogger.GetMethodName(), "Parameter[{0}]", i_parameter);
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrepareWorkPaneOperationViewModel.prepareAddAnnotationExecute", "Argument1 = {0}", i_parameter);

				// A wrong parameter type is logged and rethrown. Only the finally block follows,
				// so the exception reaches the command caller.
				if(!(i_parameter is DtAddButtonType))
				{
					InvalidCastException ex = new InvalidCastException("パラメータにはDtAddButtonTypeを指定してください");
					CDtDefines.LOGGER.LogError("{0}", ex.Message);
					throw ex;
				}
				DtAddButtonType addButtonType = (DtAddButtonType)i_parameter;
				AnnotationTypes newAnnotationType = CDtAnnotationUIUtility.ConvertDtAddButtonTypeToAnnotationTypes(addButtonType);

				// Commits text being edited and fixes cursor-key movement before the mode changes.
				// An insert still being tracked is cancelled so that the new one starts clean.
				AnnotationStatusViewModel.AnnotationEdit.DecideEditingText();
				m_workPaneViewModel.FixCursorKeyMove(true);
				if (AnnotationStatusViewModel.AnnotationEdit.IsInsertTracking)
				{
					AnnotationStatusViewModel.CancelAddAnnotation();
				}

				CDtUIUtility.SetFocusPane(DtPane.WorkPane);
				//原稿テキスト選択で矢印類なら原稿テキスト後ろに設定
				if ((addButtonType == DtAddButtonType.Highlight || addButtonType == DtAddButtonType.Underline || addButtonType == DtAddButtonType.Strikethrough || addButtonType == DtAddButtonType.TextNote)
					&& m_workPaneViewModel.IsManuscriptTextSelected()
					)
				{
					m_workPaneViewModel.InsertManuscriptAnnotationAfterSelectedText(newAnnotationType);
				}
				else if (CDtAnnotationUIUtility.CompareDtAddButtonTypeWithAnnotationTypes(addButtonType, AnnotationStatusViewModel.CurrentAnnotationType)
					&& (AnnotationStatusViewModel.CurrentEditMode == DtEditMode.InsertAnnotation
					|| AnnotationStatusViewModel.CurrentEditMode == DtEditMode.InsertManuscript
					|| AnnotationStatusViewModel.CurrentEditMode == DtEditMode.InsertBySelectingVertex))
				{
					AnnotationStatusViewModel.CancelAddAnnotation();
				}
				else
				{
					// Every other case enters insert mode for the button's type through the shared
					// preparation path.
					prepareInsertAnnotation(addButtonType);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPrepareWorkPaneOperationViewModel.prepareAddAnnotationExecute");
			}
		}

		/// <summary>
		/// 注釈の追加ボタンが挿入許可文書で主張可能かどうかを確認します。
		/// </summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		/// <returns>注釈の追加が許可される場合は True; 許可されない場合は、False</returns>
		private bool canPrepareAddAnnotationExecute(object i_parameter)
		{
			// Checks run in order: no status view model, no parameter, then a non-editable
			// document each give false. Stamp and date-stamp buttons defer to their own checks,
			// and all other types ask the status view model.
			bool canPrepareAddAnnotation = false;
			if (null == AnnotationStatusViewModel)
			{
				canPrepareAddAnnotation = false;
			}
			else if (null == i_parameter)
			{
				canPrepareAddAnnotation = false;
				// CommandParameter がなく Command を呼ばれた場合に備え
			}
			else if (!AnnotationStatusViewModel.Common.IsEditableDocument)
			{
				// 注釈挿入許可文書でない場合
				canPrepareAddAnnotation = false;
			}
			else
			{
				// The parameter is cast directly here, so the command parameter must be a
				// DtAddButtonType.
				DtAddButtonType type = (DtAddButtonType)i_parameter;
				if (DtAddButtonType.Stamp == type)
				{
					canPrepareAddAnnotation = canPrepareAddStampAnnotationExecute(i_parameter);
				}
				else if (DtAddButtonType.DateStamp == type)
				{
					canPrepareAddAnnotation = canPrepareAddDateStampAnnotationExecute(i_parameter);
				}
				else
				{
					canPrepareAddAnnotation = AnnotationStatusViewModel.CanPrepareAddAnnotation();
				}
			}
			// Has a one-time side effect. The first time the result is true, or the document has
			// no pages or is not editable, OnCanEditHandler is queued. m_calledCanEdit is never
			// reset, so this happens at most once per instance.
			if (null != AnnotationStatusViewModel && (canPrepareAddAnnotation || AnnotationStatusViewModel.Common.PageCount == 0 || !AnnotationStatusViewModel.Common.IsEditableDocument))
			{
				if (!m_calledCanEdit)
				{
					CDtDefines.LOGGER.LogPerformance("Annotation_CanEdit");
					// BeginInvoke at ContextIdle queues the handler on the current thread's
					// dispatcher. It runs after pending work, not inside this can-execute
					// evaluation.
					Dispatcher.CurrentDispatcher.BeginInvoke(new Action(AnnotationStatusViewModel.Common.OnCanEditHandler), DispatcherPriority.ContextIdle);
					m_calledCanEdit = true;
				}
			}
			return canPrepareAddAnnotation;
		}


		/// <summary>
		/// 押印(DT.Show IndexScript形式)の追加ボタンが叩かれた時の処理を行います。
		/// </summary>
		/// <param name="i_parameter">コマンドパラメータ(Parameterの１つめは押印(DT.Show IndexScript形式)追加ボタンタイプ、 Parameterの２つめはスタンプID)</param>
		private void prepareAddAnnotationWithStampIndexExecute(object i_parameter)
		{
			// The parameter is an object array holding the button type and the stamp ID. The ID is
			// stored before preparing because getCheckedStampData, reached through
			// prepareInsertAnnotation, matches on SelectedStampID.
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrepareWorkPaneOperationViewModel.prepareAddAnnotationWithImageStampIndexExecute", "Argument1 = {0}", i_parameter);

				CDtUIUtility.SetFocusPane(DtPane.WorkPane);

				object[] l_params = i_parameter as object[];
				DtAddButtonType addButtonType = (DtAddButtonType)l_params[0];
				string stampID = (string)l_params[1];
				this.SelectedStampID = stampID;
				prepareInsertAnnotation(addButtonType);
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPrepareWorkPaneOperationViewModel.prepareAddAnnotationWithImageStampIndexExecute");
			}
		}

		/// <summary>
		/// 押印(DT.Show IndexScript形式)の追加ボタンが挿入許可文書で主張可能かどうかを確認します。
		/// </summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		/// <returns>注釈の追加が許可される場合は True; 許可されない場合は、False</returns>
		private bool canPrepareAddStampAnnotationExecute(object i_parameter)
		{
			// Returns false when there is no status view model or the stamp collection is null or
			// empty. Otherwise the status view model decides.
			bool canPrepareAddAnnotation = false;
			if (null != AnnotationStatusViewModel)
			{
				if (null == AnnotationStatusViewModel.UserDataManager.StampDataCollection || AnnotationStatusViewModel.UserDataManager.StampDataCollection.Count <= 0)
				{
					canPrepareAddAnnotation = false;
				}
				else
				{
					canPrepareAddAnnotation = AnnotationStatusViewModel.CanPrepareAddAnnotation();
				}
			}
			return canPrepareAddAnnotation;
		}


		/// <summary>
		///日付スタンプの追加ボタンが叩かれた時の処理を行います。
		/// </summary>
		/// <param name="i_parameter">コマンドパラメータ(Parameterの１つめは押印(DT.Show IndexScript形式)追加ボタンタイプ、 Parameterの２つめは日付スタンプのデータ)</param>
		private void prepareAddAnnotationWithDateStampIndexExecute(object i_parameter)
		{
			// The parameter is an object array holding the button type and a date settings object.
			// The as-cast yields null for any other element type. prepareInsertAnnotation then
			// re-validates the stored value against DateFormatList.
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrepareWorkPaneOperationViewModel.prepareAddAnnotationWithDateStampIndexExecute", "Argument1 = {0}", i_parameter);
				CDtUIUtility.SetFocusPane(DtPane.WorkPane);

				object[] l_params = i_parameter as object[];
				DtAddButtonType addButtonType = (DtAddButtonType)l_params[0];
				CDtDateSettingsData stampInfo = l_params[1] as CDtDateSettingsData;

				this.SelectedDateStampData = stampInfo;
				prepareInsertAnnotation(addButtonType);
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPrepareWorkPaneOperationViewModel.prepareAddAnnotationWithDateStampIndexExecute");
			}
		}

		/// <summary>
		/// 日付スタンプ(DT.Show IndexScript形式)の追加ボタンが挿入許可文書で主張可能かどうかを確認します。
		/// </summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		/// <returns>注釈の追加が許可される場合は True; 許可されない場合は、False</returns>
		private bool canPrepareAddDateStampAnnotationExecute(object i_parameter)
		{
			// Returns false when the date format manager, its list or the list's entries are
			// missing. Otherwise the status view model decides.
			bool canPrepareAddAnnotation = false;
			if (null != AnnotationStatusViewModel)
			{
				if (null == AnnotationStatusViewModel.DateFormatManager || null == AnnotationStatusViewModel.DateFormatManager.DateFormatList || AnnotationStatusViewModel.DateFormatManager.DateFormatList.Count <= 0)
				{
					canPrepareAddAnnotation = false;
				}
				else
				{
					canPrepareAddAnnotation = AnnotationStatusViewModel.CanPrepareAddAnnotation();
				}
			}
			return canPrepareAddAnnotation;
		}


		/// <summary>
		/// 指定された署名・イメージを貼り付けるコマンドのハンドラです。
		/// </summary>
		/// <param name="i_parameter">コマンドパラメータ(Parameterの１つめは署名IDタイプ、Parameterの２つめは署名)</param>
		private void prepareAddSignatureWithIdExecute(object i_parameter)
		{
			// The parameter is an object array holding the button type and a signature base ID.
			// The whole collection is scanned without stopping, so the last entry with that ID
			// wins. If none matches, the previous SelectedESealData is passed on.
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrepareWorkPaneOperationViewModel.prepareAddSignatureWithIdExecute", "Argument1 = {0}", i_parameter);

				CDtUIUtility.SetFocusPane(DtPane.WorkPane);

				object[] l_temporary = i_parameter as object[];
				DtAddButtonType addButtonType = (DtAddButtonType)l_temporary[0];
				string signatureBaseId = l_temporary[1] as string;

				foreach (CDtESealData l_ESealData in AnnotationStatusViewModel.UserDataManager.SignatureDataCollection)
				{
					if (l_ESealData.BaseID == signatureBaseId)
					{
						// Setting null first guarantees a change notification even when the found
						// entry equals the current value.
						SelectedESealData = null;
						SelectedESealData = l_ESealData;	
					}
				}
			
				CDtESealData signature = SelectedESealData;

				AnnotationTypes addType = CDtAnnotationUIUtility.ConvertDtAddButtonTypeToAnnotationTypes(addButtonType);
				// Signatures bypass prepareInsertAnnotation and go straight to
				// PrepareAddSignature.
				AnnotationStatusViewModel.PrepareAddSignature(addType, signature);
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPrepareWorkPaneOperationViewModel.prepareAddSignatureWithIdExecute");
			}
		}

		/// <summary>
		/// 署名・イメージの追加ボタンが挿入許可文書で主張可能かどうかを確認します。
		/// </summary>
		/// <param name="i_parameter">コマンドパラメータ</param>
		/// <returns>注釈の追加が許可される場合は True; 許可されない場合は、False</returns>
		private bool canPrepareAddSignatureWithIdExecute(object i_parameter)
		{
			// Depends only on the status view model's signature check, without the
			// editable-document check used by the general command.
			bool canPrepareAddAnnotation = false;
			if (null != AnnotationStatusViewModel)
			{
				canPrepareAddAnnotation = AnnotationStatusViewModel.CanPrepareAddSignature();
			}
			return canPrepareAddAnnotation;
		}

		/// <summary>
		/// 選択範囲の設定をする操作コマンドのハンドラです。
		/// </summary>
		/// <param name="i_parameter">当該メソッドの CommandParameter(設定値は EditPageCommand.xaml を参照すること)</param>
		private void prepareSelectAreaExecute(object i_parameter)
		{
			// Shares the preamble of the add handler but passes false to FixCursorKeyMove and
			// clears the selected area. A non-None mode that differs from the current one is
			// entered directly; otherwise the mode becomes SelectAnnotation. For example, passing
			// the current mode again drops back to selection. Exceptions are logged and swallowed
			// here.
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrepareWorkPaneOperationViewModel.prepareSelectAreaExecute", "Argument1 = {0}", i_parameter);

				AnnotationStatusViewModel.AnnotationEdit.DecideEditingText();
				m_workPaneViewModel.FixCursorKeyMove(false);
				if (AnnotationStatusViewModel.AnnotationEdit.IsInsertTracking)
				{
					AnnotationStatusViewModel.CancelAddAnnotation();
				}
				m_workPaneViewModel.ClearSelectedArea();

				AnnotationStatusViewModel.Common.DisplayedAnnotation = true;

				DtEditMode editMode = (DtEditMode)i_parameter;
				// 選択範囲モードでもスタンプツールを押された時は、選択範囲モードを解除する
				if (DtEditMode.None.Equals(editMode) == false)
				{
					if (AnnotationStatusViewModel.CurrentEditMode.Equals(editMode) == false)
					{
						// Clearing the settings and override cursor makes sure no
						// annotation-insert state carries into the new mode. The early return
						// skips the fallback to SelectAnnotation.
						AnnotationStatusViewModel.CurrentEditMode = editMode;
						AnnotationStatusViewModel.CurrentAnnotationSettings = null;
						AnnotationStatusViewModel.UI.SetOverrideCursor(null, AnnotationTypes.None);
						AnnotationStatusViewModel.UI.FocusToWorkPane();
						return;
					}
				}
				AnnotationStatusViewModel.CurrentEditMode = DtEditMode.SelectAnnotation;
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPrepareWorkPaneOperationViewModel.prepareSelectAreaExecute");
			}
		}
		/// <summary>
		/// 選択範囲の設定をする操作コマンドが実行可能かどうかをチェックします
		/// </summary>
		/// <param name="i_parameter">読み取り元のEditProperty ファイルを決めるためのCommandParameterに含まれている EditProperty のタグ</param>
		/// <returns>実行可能な場合はTrue、そうでない場合はFalse</returns>
		private bool canPrepareSelectAreaExecute(object i_parameter)
		{
			// Requires, in order: a status view model, the annotation mode key as current edit
			// mode, an editable document, at least one page, and no annotation being dragged.
			if (null == AnnotationStatusViewModel)
			{
				return false;
			}
			if (!AnnotationStatusViewModel.Common.IsCurrentEditMode(CDtDefines.ANNOTATION_MODE_KEY))
			{
				return false;
			}
			if (!AnnotationStatusViewModel.Common.IsEditableDocument)
			{
				// 注釈挿入許可文書でない場合
				return false;
			}
			if (AnnotationStatusViewModel.Common.PageCount <= 0)
			{
				// 開かれているPDFにページがない場合
				return false;
			}
			if (m_workPaneViewModel.IsDraggingAnnotation())
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// スタンプメニューを開いた時の操作コマンドのハンドラです。
		/// </summary>
		/// <param name="i_parameter">当該メソッドの CommandParameter(設定値は WorkPaneStampRibbonMenu.xaml を参照すること)</param>
		private void stampRibbonMenuButtonDropDownOpenedExecute(object i_parameter)
		{
			// The null check on the status view model comes before the parameter check. Without a
			// status view model, even a wrong parameter is ignored. Otherwise saved defaults are
			// loaded, then the stamp or date-stamp selection is synced for the menu that opened.
			try
			{
				CDtDefines.LOGGER.LogCommand(base.GetType().FullName + "." + CIwLogger.GetMethodName(), "Parameter[{0}]", i_parameter);
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrepareWorkPaneOperationViewModel.stampRibbonMenuButtonDropDownOpenedExecute", "Argument1 = {0}", i_parameter);

				if (null != _annotationStatusViewModel)
				{
					if (!(i_parameter is DtAddButtonType))
					{
						InvalidCastException ex = new InvalidCastException("パラメータにはDtAddButtonTypeを指定してください");
						CDtDefines.LOGGER.LogError("{0}", ex.Message);
						throw ex;
					}
					DtAddButtonType addButtonType = (DtAddButtonType)i_parameter;
					readDefaultSelectedStampDataOnce();
					switch (addButtonType)
					{
						// Stampメニューを表示時
						case DtAddButtonType.Stamp:
							// Aligns SelectedStampID with the stamp the menu will show as checked.
							// That may be the first visible stamp when the stored ID no longer
							// matches.
							CDtStampData data = getCheckedStampData();
							if (data != null && data.BaseID != SelectedStampID)
							{
								SelectedStampID = data.BaseID;
							}

							// プレビューが長時間表示されないような不具合があり、修正のため
							// テキストスタンプの場合は、プレビューを更新する
							foreach (CDtStampDataViewModel l_Data in AnnotationStatusViewModel.UserDataManager.StampDataCollection)
							{
								try
								{
									l_Data.UpdataTextStampPreview();
								}
								catch { }
							}
							break;
						// 日付スタンプスタンプメニューを表示時
						case DtAddButtonType.DateStamp:
							// Replaces the selection with the matching list entry, or with the
							// first entry when nothing matches.
							CDtDateSettingsData stampInfo = getCheckedDateSettingsData();                    
							this.SelectedDateStampData = stampInfo;
							break;
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPrepareWorkPaneOperationViewModel.stampRibbonMenuButtonDropDownOpenedExecute");
			}
		}


		/// <summary>
		/// 参照できるように、追加の準備操作コマンドのハンドラです。
		/// </summary>
		/// <param name="i_parameter">コマンドパラメータ(Parameterの１つ目は眼鏡印追加ボタンタイプ、 Parameterの２つめは眼鏡印のID)</param>
		private void prepareAddFavoriteAnnotationExecute(object i_parameter)
		{
			// The parameter is cast directly to CDtFavoriteAnnotationData. If the same favorite
			// ID, by ordinal comparison, is already being inserted in InsertFavoriteAnnotation
			// mode, insertion is cancelled. Otherwise it is prepared with the stored data.
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrepareWorkPaneOperationViewModel.prepareAddFavoriteAnnotationExecute", "Argument1 = {0}", i_parameter);
				CDtUIUtility.SetFocusPane(DtPane.WorkPane);

				DtAddButtonType addButtonType = DtAddButtonType.FavoriteAnnotation;
				CDtFavoriteAnnotationData data = ((CDtFavoriteAnnotationData)i_parameter);
				this.FavoriteAnnotationData = data;
				if (AnnotationStatusViewModel.FavoriteAnnotationData != null && string.CompareOrdinal(data.FavoriteAnnotationID, AnnotationStatusViewModel.FavoriteAnnotationData.FavoriteAnnotationID) == 0 &&
					AnnotationStatusViewModel.CurrentEditMode == DtEditMode.InsertFavoriteAnnotation)
				{
					AnnotationStatusViewModel.CancelAddAnnotation();
				}
				else
				{
					prepareInsertAnnotation(addButtonType);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPrepareWorkPaneOperationViewModel.prepareAddFavoriteAnnotationExecute");
			}
		}

		/// <summary>
		/// 参照できるように、追加操作コマンドの変更ハンドラです。
		/// </summary>
		/// <param name="i_parameter">CommandParameter(WorkPaneStampRibbonMenu.xaml 内の FavoriteAnnotationMenuAddCommandで設定した値)</param>
		/// <returns>参照を追可能な場合は True; それ以外は False。</returns>
		private bool canPrepareAddFavoriteAnnotationExecute(object i_parameter)
		{
			// Same permission check as the general types, without the editable-document or
			// parameter checks.
			bool canPrepareAddAnnotation = false;
			if (null != AnnotationStatusViewModel)
			{
				canPrepareAddAnnotation = AnnotationStatusViewModel.CanPrepareAddAnnotation();
			}
			return canPrepareAddAnnotation;
		}



		/// <summary>
		/// 追加の準備をします。
		/// </summary>
		/// <param name="i_addButtonType">追加ボタンの種別</param>
		private void prepareInsertAnnotation(DtAddButtonType i_addButtonType)
		{
			// Makes annotations visible, maps the button type to an annotation type and picks the
			// settings data for it. Image takes a separate path and returns early. Marker,
			// RectAngle and any type not listed pass null settings data.
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrepareWorkPaneOperationViewModel.prepareInsertAnnotation", "Argument1 = {0}", i_addButtonType);

				AnnotationStatusViewModel.Common.DisplayedAnnotation = true;
				object annotationSetitngsData = null;
				AnnotationTypes annotationType = CDtAnnotationUIUtility.ConvertDtAddButtonTypeToAnnotationTypes(i_addButtonType);
				switch (i_addButtonType)
				{
					case DtAddButtonType.Image:
						prepareAddImageAnnotation();
						return;
					case DtAddButtonType.Marker:
						break;
					case DtAddButtonType.RectAngle:
						break;
					// Loads the saved defaults if still needed, then resolves the selection
					// against DateFormatList so that only a listed pattern is used.
					case DtAddButtonType.DateStamp:
						// 最初の1回目に一回のみ委譲プロパティから取得
						readDefaultSelectedStampDataOnce();
						this.SelectedDateStampData = getCheckedDateSettingsData();
						annotationSetitngsData = SelectedDateStampData;
						break;
					// Uses the checked stamp and may overwrite SelectedStampID with it. The
					// annotation type is then replaced according to the stamp: horizontal text
					// stamp, vertical text stamp, or ordinary Stamp.
					case DtAddButtonType.Stamp:
						// スタンプ選択で選んだスタンプを取得
						readDefaultSelectedStampDataOnce();
						CDtStampData stampInfo = getCheckedStampData();
						if (stampInfo != null && stampInfo.BaseID != SelectedStampID)
						{
							SelectedStampID = stampInfo.BaseID;
						}
						// テキストスタンプは注釈タイプでSettingデータを作る
						annotationSetitngsData = stampInfo;
						if (CDtStampDataUtility.IsHorizontalTextStamp(stampInfo)) annotationType = AnnotationTypes.HorizontalTextStampV410;
						else if(CDtStampDataUtility.IsVerticalTextStamp(stampInfo)) annotationType = AnnotationTypes.VerticalTextStampV410;
						//通常のスタンプ
						else annotationType = AnnotationTypes.Stamp;
						break;
					// Uses whatever signature was stored earlier by the signature command or the
					// data-modified handler.
					case DtAddButtonType.Signature:
						annotationSetitngsData = SelectedESealData;
						break;
					case DtAddButtonType.FavoriteAnnotation:
						annotationSetitngsData = FavoriteAnnotationData;
						break;
				}

				// One call for every non-image case. The chosen annotation type and settings
				// object determine the insert mode that follows.
				AnnotationStatusViewModel.PrepareAddAnnotation(annotationType, annotationSetitngsData);
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPrepareWorkPaneOperationViewModel.prepareInsertAnnotation");
			}
		}

		/// <summary>
		/// イメージの追加の準備をします。
		/// </summary>
		private void prepareAddImageAnnotation()
		{
			// Cancels any insert in progress, then shows the image file dialog. With a path, it
			// guards the pane, shows a wait cursor and starts the image check, which completes in
			// checkImageAvailableCallBackHandler. An empty result cancels insertion.
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrepareWorkPaneOperationViewModel.prepareAddImageAnnotation");

				// 挿入モードがキャンセルされることを防ぐために、挿入モードキャンセルを行う
				AnnotationStatusViewModel.CancelAddAnnotation();

				IsPrepareInsertImage = true;
                // 2015/10/28 アンチウイルス対策ソフト有効時にファイル選択ダイアログの表示が150秒程遅延
                //  履歴パスにファイルアクセスしているのが原因。履歴からのアクセスを排除（PCに保存の履歴を参照でも遅延する）
                string imagePath = CDtSelectFileUtility.SelectImageFile(Application.Current.FindResource("ImageFileSelectDialogTitle") as string);
				// Both null and empty mean the dialog was cancelled.
				if (string.IsNullOrEmpty(imagePath) == false)
				{
					// The pane guard stays on until the image check callback clears it.
					AnnotationStatusViewModel.Common.GuardingPane = true;
					// An earlier wait-cursor handle is disposed before being replaced, so its
					// override is released.
					if (null != m_duringPrepareAddImageCheck)
					{
						m_duringPrepareAddImageCheck.Dispose();
					}
					m_duringPrepareAddImageCheck = AnnotationStatusViewModel.UI.SetOverrideCursorWait();
					// The callback prepares or cancels the image insert. This method's reflection
					// info is passed as the third argument.
					CDtAnnotationUIUtility.CheckImageAvailable(imagePath, checkImageAvailableCallBackHandler, MethodBase.GetCurrentMethod());
					AnnotationStatusViewModel.UI.FocusToWorkPane();
				}
				else
				{
					// ファイル選択ダイアログでキャンセル
					AnnotationStatusViewModel.CancelAddAnnotation();
				}
			}
			finally
			{
				// Cleared when this method returns, whether or not the image check callback has
				// run by then.
				IsPrepareInsertImage = false;
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPrepareWorkPaneOperationViewModel.prepareAddImageAnnotation");
			}
		}

		/// <summary>
		/// プロパティから読み込まれたユーザデータを取得します。
		/// </summary>
		private void readDefaultSelectedStampDataOnce()
		{
			// One setting-data reader serves both reads. Each default loads only when its
			// collection has entries, and its flag is set only then. For example, if the menu
			// opens before any stamp exists, the stamp ID is read on a later call once stamps are
			// present. This method reads the status view model field directly, so it must be set.
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrepareWorkPaneOperationViewModel.readDefaultSelectedStampDataOnce");

				IDtSettingData data = new CDtSettingData();
				// １回限り初期値を読み込む
				if (!m_isSelectedStampIDLoaded && null != _annotationStatusViewModel.UserDataManager.StampDataCollection && _annotationStatusViewModel.UserDataManager.StampDataCollection.Count > 0)
				{
					readDefaultSelectedStampId(data);
					m_isSelectedStampIDLoaded = true;
				}
				if (!m_isSelectedStampConfigurationDataLoaded && null != _annotationStatusViewModel.DateFormatManager && null != _annotationStatusViewModel.DateFormatManager.DateFormatList && _annotationStatusViewModel.DateFormatManager.DateFormatList.Count > 0)
				{
					readDateStampConfigurationData(data);
					m_isSelectedStampConfigurationDataLoaded = true;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPrepareWorkPaneOperationViewModel.readDefaultSelectedStampDataOnce");
			}
		}

		/// <summary>
		/// プロパティから読み込まれた値を SelectedStampIDにセットする。
		/// </summary>
		/// <param name="i_settingData">データ読み込みクラス</param>
		private void readDefaultSelectedStampId(IDtSettingData i_settingData)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrepareWorkPaneOperationViewModel.readDefaultSelectedStampId", "Argument1 = {0}", i_settingData);
				// A null reader is replaced with a fresh one, so the read still takes place.
				if (i_settingData == null)
				{
					i_settingData = new CDtSettingData();
				}

				// The stored value replaces SelectedStampID even when it is null.
				string selectedStampId = i_settingData.Read(SettingDatas.SelectedStampId);
				this.SelectedStampID = selectedStampId;
			}
			catch (Exception e)
			{
				CDtDefines.LOGGER.LogErrorException(e);
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPrepareWorkPaneOperationViewModel.readDefaultSelectedStampId", "SelectedStampIndex: {0}", this.SelectedStampID);
			}
		}

		/// <summary>
		/// プロパティから読み込まれた値を SelectedDateStampDataにセットする。
		/// </summary>
		/// <param name="i_settingData">データ読み込みクラス</param>
		private void readDateStampConfigurationData(IDtSettingData i_settingData)
		{
			// Does nothing unless a stored date format exists. It rebuilds a settings object from
			// the stored calendar, culture and designators, then selects the DateFormatList entry
			// with the same pattern.
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrepareWorkPaneOperationViewModel.readDateStampConfigurationData", "Argument1 = {0}", i_settingData);
				if (i_settingData == null)
				{
					i_settingData = new CDtSettingData();
				}
				string dateFormat = i_settingData.Read(SettingDatas.DateFormat);
				string calendar = i_settingData.Read(SettingDatas.Calendar);
				string culture = i_settingData.Read(SettingDatas.Culture);
				string calendarType = i_settingData.Read(SettingDatas.CalendarType);
				string AMDesignator = i_settingData.Read(SettingDatas.AMDesignator);
				string PMDesignator = i_settingData.Read(SettingDatas.PMDesignator);
				if (dateFormat != null)
				{
					// 日付スタンプのバージョンアップ対応前では、SettingデータにImportExport/Settingsフォルダ内の”datestampInterpretation.xml”ファイルから取得した値を読み込んでいたが、バージョンアップ後では、DateFormatManager.DateFormatListから値を取り出す必要がある
					CDtDateSettingsData dateData = new CDtDateSettingsData();
					dateData.DateFormat = dateFormat;

					// With no stored calendar, the current culture's calendar is used. Its
					// calendar type string is filled in only when that calendar is a
					// GregorianCalendar, and is empty otherwise.
					if (string.IsNullOrEmpty(calendar))
					{
						CultureInfo cultureInfo = CultureInfo.CurrentCulture;
						GregorianCalendar greCalendar = cultureInfo.Calendar as GregorianCalendar;
						string strcalendarType = string.Empty;
						if (greCalendar != null)
						{
							strcalendarType = greCalendar.CalendarType.ToString();
						}
						dateData.SetCalender(cultureInfo.Calendar.GetType().FullName, strcalendarType, cultureInfo.Name);
						dateData.Culture = cultureInfo.Name;
					}
					else
					{ 
					    dateData.SetCalender(calendar, calendarType, culture);
					    dateData.Culture = culture;
					}

					// If either designator is missing, both come from the current culture, so a
					// stored AM value alone is not used.
					if (AMDesignator == null || PMDesignator == null)
					{
						DateTimeFormatInfo dateTimeFormat = CultureInfo.CurrentCulture.DateTimeFormat;
						dateData.AMDesignator = dateTimeFormat.AMDesignator;
						dateData.PMDesignator = dateTimeFormat.PMDesignator;
					}
					else
					{
						dateData.AMDesignator = AMDesignator;
						dateData.PMDesignator = PMDesignator;
					}

					// The list entry's own instance is stored, not the rebuilt object.
					for (int i = 0; i < AnnotationStatusViewModel.DateFormatManager.DateFormatList.Count; i++)
					{
						CDtItemData itemData = AnnotationStatusViewModel.DateFormatManager.DateFormatList[i];
						if (CDtAnnotationUIUtility.DateSettingsPatternEquals(itemData.DateSettingsData, dateData))
						{
							this.SelectedDateStampData = itemData.DateSettingsData;
							break;
						}
					}
					// The first entry is used only when nothing is selected yet. An existing
					// selection is kept when no entry matches.
					if (SelectedDateStampData == null)
					{
						this.SelectedDateStampData = AnnotationStatusViewModel.DateFormatManager.DateFormatList[0].DateSettingsData;
					}
				}
			}
			catch (Exception e)
			{
				CDtDefines.LOGGER.LogErrorException(e);
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPrepareWorkPaneOperationViewModel.readDateStampConfigurationData", "SelectedDateStampData: {0}", this.SelectedDateStampData);
			}
		}

		/// <summary>
		/// 画像の追加動作が対応フォーマットを使っているかのチェックの終了時に呼ばれるハンドラです。
		/// </summary>
		/// <param name="i_szImagePath">チェックしたファイルパス</param>
		/// <param name="i_bIsAvailable">入力ファイルが有効かどうか</param>
		/// <param name="i_exception">画像情報取得に失敗したときの失敗理由</param>
		private void checkImageAvailableCallBackHandler(string i_szImagePath, bool i_bIsAvailable, Exception i_exception)
		{
			// Prepares an image insert with the checked path when the image is usable. Otherwise
			// it reports the failure and cancels insertion. The finally block releases the wait
			// cursor even if a step above throws.
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrepareWorkPaneOperationViewModel.checkImageAvailableCallBackHandler", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_szImagePath, i_bIsAvailable, i_exception);

				if (i_bIsAvailable)
				{
					AnnotationStatusViewModel.PrepareAddAnnotation(AnnotationTypes.Image, i_szImagePath);
				}
				else
				{
					CDtErrorAnalysis.AnalyzeCheckSupportImageException(i_exception, ActionState.Editing);
					AnnotationStatusViewModel.CancelAddAnnotation();
				}
				// Ends the pane guard set in prepareAddImageAnnotation.
				this.AnnotationStatusViewModel.Common.GuardingPane = false;
			}
			finally
			{
				if (null != m_duringPrepareAddImageCheck)
				{
					m_duringPrepareAddImageCheck.Dispose();
					m_duringPrepareAddImageCheck = null;
				}
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPrepareWorkPaneOperationViewModel.checkImageAvailableCallBackHandler");
			}
		}

	 
		/// <summary>
		/// チェックされたスタンプデータから描画可能なデータ情報を取得する。
		/// </summary>
		/// <returns>チェックされているスタンプデータ</returns>
		private CDtStampData getCheckedStampData()
		{
			// Prefers a visible stamp whose BaseID equals SelectedStampID, and otherwise the first
			// visible stamp. Hidden stamps are never returned, and an empty collection or no
			// visible stamp gives null. Example: stamps A hidden, B visible, C visible, and
			// SelectedStampID "A" gives B. SelectedStampID itself is not changed here.
			CDtStampData retStampData = null;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrepareWorkPaneOperationViewModel.getCheckedStampData");

				CDtStampData stampDataForFirstValid = null;
				//２回目以降にスタンプメニューを開いた時に印影が表示されているバグを対応した
				if (AnnotationStatusViewModel.UserDataManager.StampDataCollection.Count > 0)
				{
					foreach (CDtStampDataViewModel stampDataViewModel in AnnotationStatusViewModel.UserDataManager.StampDataCollection)
					{
						CDtStampData stampData = stampDataViewModel.StampData;
						if (stampData.BaseID == SelectedStampID && stampData.IsVisible)
						{
							retStampData = stampData;
							break;
						}
						else if (stampDataForFirstValid == null && stampData.IsVisible)
						{
							stampDataForFirstValid = stampData;
						}
					}
					if (retStampData == null)
					{
						// 一つもチェックが付いたデータがない場合、自動的に選択リストの一行目にチェックを入れる
						retStampData = stampDataForFirstValid;
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPrepareWorkPaneOperationViewModel.getCheckedStampData", "Return = {0}", retStampData);
			}
			return retStampData;
		}

		/// <summary>
		/// チェックされた日付スタンプデータから描画可能なデータ情報を取得する。
		/// </summary>
		/// <returns>チェックされている日付スタンプデータ</returns>
		private CDtDateSettingsData getCheckedDateSettingsData()
		{
			// Returns SelectedDateStampData itself when its pattern matches some entry, and
			// otherwise the first entry's settings. An empty list gives null.
			CDtDateSettingsData retDateSettingsData = null;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrepareWorkPaneOperationViewModel.getCheckedDateSettingsData");

				if (AnnotationStatusViewModel.DateFormatManager.DateFormatList.Count > 0)
				{
					foreach (CDtItemData item in AnnotationStatusViewModel.DateFormatManager.DateFormatList)
					{
						if (CDtAnnotationUIUtility.DateSettingsPatternEquals(item.DateSettingsData, SelectedDateStampData))
						{
							retDateSettingsData = SelectedDateStampData;
							break;
						}
					}
					if (retDateSettingsData == null)
					{
						//前回選んだスタンプが変更、「削除」「インポート」された場合、SDKは１項目目をデフォルト値に取り、SettingXmlファイルに記入する
						retDateSettingsData = AnnotationStatusViewModel.DateFormatManager.DateFormatList[0].DateSettingsData;
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPrepareWorkPaneOperationViewModel.getCheckedDateSettingsData", "Return = {0}", retDateSettingsData);
			}
			return retDateSettingsData;
		}

		/// <summary>
		/// Called when CurrentAnnotationSettings changes. During InsertAnnotation with date-stamp
		/// settings, it copies the settings' date data into SelectedDateStampData when the patterns
		/// differ.
		/// </summary>
		private void updateSelectedDateStampData()
		{
			if (AnnotationStatusViewModel.CurrentEditMode == DtEditMode.InsertAnnotation)
			{
				CDtStampAnnotationSettings settings = AnnotationStatusViewModel.CurrentAnnotationSettings as CDtStampAnnotationSettings;
				if (null != settings && settings.AnnotationType == AnnotationTypes.DateStamp && !CDtAnnotationUIUtility.DateSettingsPatternEquals(this.SelectedDateStampData, settings.DateData))
				{
					this.SelectedDateStampData = settings.DateData;
				}
			}
		}
		#endregion
	}
}
