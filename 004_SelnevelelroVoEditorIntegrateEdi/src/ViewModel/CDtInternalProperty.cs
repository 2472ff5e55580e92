/*
 * Holds the editor window's transition state: the current and previous editing modes, the ribbon
 * and navigation tab selections, the navigation pane's visibility and width, the search executor
 * and a T4 presence flag, with setters raising property-change notifications. Setting
 * CurrentEditMode finalizes the outgoing mode through BeforeEditMode, initializes the incoming
 * one, reconfigures the shared common status view model, and rolls back if any of that throws. The
 * navigation setters write their values into the current mode's NavigationInfo, so a mode should
 * be set before them. Dispose releases the lazily created command binding list and drops the other
 * references.
 */
using System;
using System.Reflection;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.CommonProcessor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Exceptions;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using System.CodeDom;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Interactivity;
using Selnevel.elroVo.Editor.Integrate.CommonUI;
using Expression = System.Linq.Expressions.Expression;
using Selnevel.elroVo.Editor.Integrate.Editor.View;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
	/// <summary>
	/// ウィンドウ遷移プロパティクラス
	/// </summary>
	[CLSCompliant(false)]
	public class CDtInternalProperty : CDtViewModelBase, IDisposable
	{
		/// <summary>
		/// 共通状態ビューモデル
		/// </summary>
		private CDtCommonStatusViewModel m_commonStatusViewModel;

		#region 編集モード

		/// <summary>
		/// 現在編集モード
		/// </summary>
		private CDtEditingMode _currentEditMode;

		/// <summary>
		/// 前の編集モード
		/// </summary>
		private CDtEditingMode _beforeEditMode;

		#endregion

		#region メニューページ

		/// <summary>
		/// カレントリボンタブ情報
		/// </summary>
		private CDtRibbonTabInfo _currentRibbonTabInfo;

		#endregion

		/// <summary>
		/// コマンドバインディングリスト
		/// </summary>
		private CDtCommandBindingsList _commandBindingsList;

		#region ナビゲーションペイン

		/// <summary>
		/// カレントナビゲーションタブ情報
		/// </summary>
		private CDtNavigationTabInfo _currentNavigationTabInfo;

		/// <summary>
		/// Visible
		/// </summary>
		private bool _isNavigationPaneVisible;

		/// <summary>
		/// Navigationペイン非表示時退避幅
		/// </summary>
		private double _archivalNavigationPaneWidth;

		/// <summary>
		/// 表示サイズ(GridLength値)
		/// </summary>
		private GridLength _navigationPaneWidth;

		#endregion

		#region CDtEditor_Modelless

		/// <summary>
		/// 検索モードレス子ウィンドウ・インスタンス
		/// </summary>
		/// <remarks>nullが検索仮想クラス・インスタンスとなる</remarks>
		private IDtSearchExecutor _searchExecutor;

		/// <summary>
		/// 存在するT4判定フラグ
		/// </summary>
		private bool _ExistsTherefore;

		#endregion


		/// <summary>
		/// 初期化せずに DtInternalProperty クラスのインスタンスを生成します
		/// </summary>
		private CDtInternalProperty()
		{
			// This constructor leaves m_commonStatusViewModel null, and the CurrentEditMode setter
			// dereferences it for any non-null mode.
			try
			{
				CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 指定した共通状態ビューモデルにより、DtInternalProperty クラスのインスタンスを生成します
		/// </summary>
		/// <param name="i_commonStatusViewModel">[IN] 共通状態ビューモデル</param>
		internal CDtInternalProperty(CDtCommonStatusViewModel i_commonStatusViewModel)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				this.m_commonStatusViewModel = i_commonStatusViewModel;
				// The T4 check runs once at construction and goes through the property, so
				// listeners get a notification if it is true.
				this.ExistsTherefore = CDtT4Utility.ExistsTherefore();
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 現在の編集モードを取得または設定します。
		/// </summary>
		[CLSCompliant(false)]
		public CDtEditingMode CurrentEditMode
		{
			get
			{
				return _currentEditMode;
			}
			set
			{
				// Reference comparison, so assigning the same instance again does nothing: no
				// logging, no finalize or initialize, no notification.
				if (!object.ReferenceEquals(_currentEditMode, value))
				{
					bool changedflg = false;
					// Kept so the catch block can put BeforeEditMode back after restoring the
					// previous current mode.
					var previousBeforeEditMode = this.BeforeEditMode;
					try
					{
						CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);


						if (!object.ReferenceEquals(_currentEditMode, value))
						{
							// Order matters: the BeforeEditMode setter calls ModeChangedFinalize
							// on the outgoing mode before the new mode is stored and initialized.
							this.BeforeEditMode = _currentEditMode;
							_currentEditMode = value;

							if (_currentEditMode != null)
							{
								// Clears the main window command executor before the new mode sets
								// up its own commands.
								m_commonStatusViewModel.SetMainWindowCommandExecutor(null);
								// Only manuscript-style work panes get framework commands
								// registered and the mode's preview option copied.
								if (DtWorkPaneStyle.Manuscript.Equals(_currentEditMode.WorkPaneInfo.WorkPaneStyle))
								{
									m_commonStatusViewModel.ManuscriptWorkPaneViewModel.SetFrameworkCommand();
									m_commonStatusViewModel.ManuscriptWorkPaneViewModel.PreviewOption = _currentEditMode.WorkPaneInfo.PreviewOption;
								}
								// Skipped on the very first assignment, when there is no previous
								// mode; otherwise a disabled edit state triggers OnCanEditHandler.
								if (this.BeforeEditMode != null && !m_commonStatusViewModel.CanEdit)
								{
									m_commonStatusViewModel.OnCanEditHandler();
                                }
								this._currentEditMode.ModeChangedInitialize();
								// Set only after ModeChangedInitialize returns, so the catch block
								// finalizes the new mode only when it actually finished
								// initializing.
								changedflg = true;
							}

							CDtDefines.Logger.LogPerformanceStart("NotifyPropertyChanged(CurrentEditMode)");
							this.NotifyPropertyChanged("CurrentEditMode");
							CDtDefines.Logger.LogPerformanceEnd("NotifyPropertyChanged(CurrentEditMode)");
                        }

                        return;
					}
					catch (Exception ex)
					{
						// Rollback: with A current and B assigned, if B's initialize throws,
						// changedflg is still false, so A becomes current again, is re-initialized
						// and notified, and BeforeEditMode is reset to its earlier value.
						CDtDefines.Logger.LogErrorException(ex);
						try
						{
							if (changedflg)
							{
								this._currentEditMode.ModeChangedFinalize();
							}
							this._currentEditMode = this.BeforeEditMode;
							// On a first assignment BeforeEditMode is null here, so this call
							// throws and the inner catch turns it into
							// CDtStatusInconsistentException.
							this._currentEditMode.ModeChangedInitialize();
							this.NotifyPropertyChanged("CurrentEditMode");
							this.BeforeEditMode = previousBeforeEditMode;
						}
						catch (Exception ex2)
						{
							CDtDefines.Logger.LogErrorException(ex2);
							// A failed rollback is reported as CDtStatusInconsistentException
							// wrapping the rollback error rather than the original one.
							throw new CDtStatusInconsistentException("Can't set CurrentEditMode", ex2);
						}
						// After a successful rollback the original exception is rethrown with its
						// stack trace intact.
						throw;
					}
					finally
					{
						// Runs on success and failure alike, so the logged keys show the state
						// after any rollback; nothing is logged during a silent launch.
						if (m_commonStatusViewModel?.IsSilentLaunch == false)
						{
							CDtDefines.Logger.LogCommand(false, "CDtInternalProperty." + CIwLogger.GetMethodName("CurrentEditMode"), "CurrentEditingMode={0}, BeforeEditingMode={1}", this._currentEditMode?.EditModeKey, this.BeforeEditMode?.EditModeKey);
						}
						CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
					}
				}
			}
		}

		/// <summary>
		/// 前の編集モードを取得または設定します。
		/// </summary>
		[CLSCompliant(false)]
		public CDtEditingMode BeforeEditMode
		{
			get
			{
				return _beforeEditMode;
			}
			private set
			{
				// Restoring the saved value during rollback also calls ModeChangedFinalize on that
				// restored mode.
				if (!object.ReferenceEquals(_beforeEditMode, value))
				{
					_beforeEditMode = value;

					if (_beforeEditMode != null)
					{
						_beforeEditMode.ModeChangedFinalize();
					}
				}
			}
		}

		/// <summary>
		/// カレントメニュータブ情報を取得または設定します。
		/// </summary>
		public CDtRibbonTabInfo CurrentRibbonTabInfo
		{
			get
			{
				return _currentRibbonTabInfo;
			}
			set
			{
				if (!object.ReferenceEquals(_currentRibbonTabInfo, value))
				{
					_currentRibbonTabInfo = value;
					this.NotifyPropertyChanged("CurrentRibbonTabInfo");
				}
			}
		}

		/// <summary>
		///	コマンドバインディングリストを取得します。
		/// </summary>
		[CLSCompliant(false)]
		public CDtCommandBindingsList CommandBindingsList
		{
			get
			{
				// Created on first read, so CommandBindingsList never returns null until Dispose
				// clears it.
				if (_commandBindingsList == null)
				{
					_commandBindingsList = new CDtCommandBindingsList();
				}
				return _commandBindingsList;
			}
		}

		/// <summary>
		/// カレントナビゲーションタブ情報を取得または設定します。
		/// </summary>
		public CDtNavigationTabInfo CurrentNavigationTabInfo
		{
			get
			{
				return _currentNavigationTabInfo;
			}
			set
			{
				if (!object.ReferenceEquals(_currentNavigationTabInfo, value))
				{
					_currentNavigationTabInfo = value;

					// 選択中の情報を編集モード情報に格納しておく
					if (_currentNavigationTabInfo != null)
					{
						// Requires a non-null CurrentEditMode; recording the selection in the mode
						// lets each mode remember its own last navigation tab.
						this.CurrentEditMode.NavigationInfo.LastSelectedNavigationTabInfo = _currentNavigationTabInfo;
					}

					this.NotifyPropertyChanged("CurrentNavigationTabInfo");
				}
			}
		}

		/// <summary>
		/// ナビゲーションペインの表示・非表示設定を取得または設定します。
		/// </summary>
		public bool IsNavigationPaneVisible
		{
			get
			{
				return _isNavigationPaneVisible;
			}
			set
			{
				if (_isNavigationPaneVisible != value)
				{
					_isNavigationPaneVisible = value;
					// Visibility is stored per mode as well, guarded against a missing mode or
					// NavigationInfo.
					if (this.CurrentEditMode != null && this.CurrentEditMode.NavigationInfo != null)
					{
						this.CurrentEditMode.NavigationInfo.IsNavigationVisible = value;
					}
					if (_isNavigationPaneVisible == false)
					{
						// Hiding saves the current width (for example 240 pixels becomes an
						// archival width of 240); showing the pane again does not restore it here.
						this.ArchivalNavigationPaneWidth = this.NavigationPaneWidth.Value;
					}
					this.NotifyPropertyChanged("IsNavigationPaneVisible");
				}
			}
		}

		/// <summary>
		/// ナビゲーションペイン非表示時退避幅を取得または設定します。
		/// </summary>
		public double ArchivalNavigationPaneWidth
		{
			get
			{
				return _archivalNavigationPaneWidth;
			}
			set
			{
				// No equality check, so every assignment raises a notification.
				_archivalNavigationPaneWidth = value;
				this.NotifyPropertyChanged("ArchivalNavigationPaneWidth");
			}
		}

		/// <summary>
		/// ナビゲーションペインの幅を取得または設定します。
		/// </summary>
		public GridLength NavigationPaneWidth
		{
			get
			{
				return _navigationPaneWidth;
			}
			set
			{
				// GridLength compares by value and unit type, so a change of unit alone counts as
				// a change.
				if (_navigationPaneWidth != value)
				{
					_navigationPaneWidth = value;
					// The width is copied to the mode only while the pane is visible, so changes
					// made while it is hidden do not overwrite the mode's saved width.
					if (this.IsNavigationPaneVisible && this.CurrentEditMode != null)
					{
						this.CurrentEditMode.NavigationInfo.NavigationPaneWidth = value;
					}

					this.NotifyPropertyChanged("NavigationPaneWidth");
				}
			}
		}

		/// <summary>
		///	検索モードレス子ウィンドウ・インスタンスを取得します。
		///	nullが検索仮想クラス・インスタンスとなる
		/// </summary>
		public IDtSearchExecutor SearchExecutor
		{
			get
			{
				return _searchExecutor;
			}
			internal set
			{
				// Reference comparison; assigning null counts as a change when an executor was
				// set.
				if (!object.ReferenceEquals(_searchExecutor, value))
				{
					_searchExecutor = value;
					this.NotifyPropertyChanged("SearchExecutor");
				}
			}
		}

		public bool ExistsTherefore
		{
			get
			{
				return _ExistsTherefore;
			}
			set
			{
				if (_ExistsTherefore != value)
				{
					_ExistsTherefore = value;
					this.NotifyPropertyChanged("ExistsTherefore");
				}
			}
		}

		#region IDisposable

		/// <summary>
		/// オブジェクトが保持しているリソースの解放をします。
		/// </summary>
		public void Dispose()
		{
			// Finalization is suppressed because the class has no finalizer-side cleanup; all of
			// the work happens in Dispose(true).
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// オブジェクトが保持しているリソースの解放をします。
		/// </summary>
		/// <param name="disposing">true の場合はマネージ リソースとアンマネージ リソースを解放します。</param>
		protected virtual void Dispose(bool disposing)
		{
			// With disposing false nothing is released.
			if (disposing)
			{
				if (_currentEditMode != null)
				{
					_currentEditMode = null;
				}

				if (_beforeEditMode != null)
				{
					_beforeEditMode = null;
				}

				if (_currentNavigationTabInfo != null)
				{
					_currentNavigationTabInfo = null;
				}

				if (_currentRibbonTabInfo != null)
				{
					_currentRibbonTabInfo = null;
				}

				if (_commandBindingsList != null)
				{
					// Only the command binding list is disposed; the edit modes and tab infos are
					// dropped without ModeChangedFinalize or Dispose.
					_commandBindingsList.Dispose();
					_commandBindingsList = null;
				}

				if (m_commonStatusViewModel != null)
				{
					m_commonStatusViewModel = null;
				}
			}
		}
		#endregion
	}
}
