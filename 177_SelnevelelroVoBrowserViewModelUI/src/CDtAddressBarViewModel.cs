/*
 * Holds the bindable state of a WPF address bar: the typed address, the selected input-history
 * index, whether the reload or the move button shows, and whether the history menu is enabled.
 * Each button or event is a lazily created relay command that forwards to the owner view model's
 * CommandPublisher with a DtCommandId, so the actual navigation happens elsewhere. A shared Status
 * object drives the state. The constructor subscribes to its PropertyChanged and
 * AddressHistories.CollectionChanged, and Dispose removes both handlers. Gaining focus switches
 * the single update button from reload to move, and losing focus decides whether the address is
 * restored and reload comes back.
 */
namespace Selnevel.elroVo.Browser.ViewModel.UI
{
	using Selnevel.elroVo.Browser.Common;
	using Selnevel.elroVo.Browser.ViewModel.Common;
	using Selnevel.elroVo.CommonUI.MVVMToolKit;
	using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
	using System;
	using System.Windows;
	using System.Windows.Input;

	///<summary>
	/// アドレスバーのビューモデルです。
	/// Address bar view model
	///</summary>
	public class CDtAddressBarViewModel : CDtUIViewModelBase, IDisposable
	{
		#region 変数 Variables
		/// <summary>
		/// Address box text. It is written by the view while typing and is overwritten from
		/// Status.CurrentAddress whenever that property is reported as changed.
		/// </summary>
		private string m_inputAddress;
		/// <summary>
		/// -1 means no entry is selected; any other value indexes Status.AddressInputHistories.
		/// </summary>
		private int m_selectedHistoryIndex = -1;
		/// <summary>
		/// Visible is the zero value of the Visibility enum, so a new instance starts with reload
		/// shown and move hidden.
		/// </summary>
		private Visibility m_reloadButtonVisibility;
		/// <summary>
		/// Each command field stays null until its property getter first runs, then holds that one
		/// cached instance.
		/// </summary>
		private System.Windows.Input.ICommand m_addressSelectionChangedCommand;
		private System.Windows.Input.ICommand m_addressUpdateCommand;
		private System.Windows.Input.ICommand m_keyDownCommand;
		private System.Windows.Input.ICommand m_gotKeyboardFocusCommand;
		private System.Windows.Input.ICommand m_lostKeyboardFocusCommand;
		private System.Windows.Input.ICommand m_selectHistoryCommand;
		private System.Windows.Input.ICommand m_addressUpperCommand;
		private System.Windows.Input.ICommand m_forwardCommand;
		private System.Windows.Input.ICommand m_backwardCommand;
		#endregion

		#region プロパティ Properties
		/// <summary>
		/// アドレスバーに表示する文字列。
		/// Characters displayed on the address bar
		/// </summary>
		public string InputAddress
		{
			get { return this.m_inputAddress; }
			set
			{
				// Assigning the same string raises no notification, so binding round-trips stop
				// here.
				if (this.m_inputAddress != value)
				{
					this.m_inputAddress = value;

					this.NotifyPropertyChanged("InputAddress");

					// アドレス履ストリのインデックス選択解除
					// Clear address history index selection
					if ( 0 <= this.SelectedInputHistoryIndex &&
						this.SelectedInputHistoryIndex < this.Status.AddressInputHistories.Count &&
						this.Status.AddressInputHistories[this.SelectedInputHistoryIndex] != this.m_inputAddress)
					{
						// A selected history entry that no longer matches the text is deselected.
						// For example, with index 2 holding "abc" and the user typing "abcd", the
						// index becomes -1.
						this.SelectedInputHistoryIndex = -1;
						this.m_inputAddress = value;

						this.NotifyPropertyChanged("InputAddress");
					}
				}
			}
		}

		/// <summary>
		/// Selection address index of input history
		/// </summary>
		public int SelectedInputHistoryIndex
		{
			get { return this.m_selectedHistoryIndex; }
			set
			{
				if (this.m_selectedHistoryIndex != value)
				{
					this.m_selectedHistoryIndex = value;

					this.NotifyPropertyChanged("SelectedInputHistoryIndex");
				}
			}
		}

		/// <summary>
		/// リロードボタンの表示状態。
		/// Reload button visibility
		/// </summary>
		public Visibility ReloadButtonVisibility
		{
			get { return this.m_reloadButtonVisibility; }
			set
			{
				if (this.m_reloadButtonVisibility != value)
				{
					this.m_reloadButtonVisibility = value;

					this.NotifyPropertyChanged("ReloadButtonVisibility");

					// MoveButtonVisibility is derived from this field, so it needs its own
					// notification every time this one changes.
					this.NotifyPropertyChanged("MoveButtonVisibility");
				}
			}
		}

		/// <summary>
		/// 移動ボタンの表示状態。
		/// Move button visibility
		/// </summary>
		public Visibility MoveButtonVisibility
		{
			// Only a Visible reload gives a Hidden move; a Hidden or Collapsed reload both give a
			// Visible move.
			get { return Visibility.Visible.Equals(this.ReloadButtonVisibility) ? Visibility.Hidden : Visibility.Visible; }
		}

		/// <summary>
		/// 履歴メニューの無効可否。
		/// availability history menu
		/// </summary>
		public bool IsHistoryMenuEnabled
		{
			// Reads AddressHistories, not AddressInputHistories; the CollectionChanged handler at
			// the end re-raises this name so the binding re-reads it.
			get { return this.Status.AddressHistories.Count > 0; }
		}

		/// <summary>
		/// アドレス履歴ドロップダウン、選択時コマンド。
		/// Address history drop-down , selected command
		/// </summary>
		public System.Windows.Input.ICommand AddressSelectionChangedCommand
		{
			get
			{
				if (this.m_addressSelectionChangedCommand == null)
				{
					this.m_addressSelectionChangedCommand = new CDtRelayCommand(this.executeAddressSelectionChanged);
				}

				return this.m_addressSelectionChangedCommand;
			}
		}

		/// <summary>
		/// 「アドレス履歴ドロップダウン、選択時コマンド」実行ハンドラ。
		/// Implementation Handler of "address history drop-down, selected command"
		/// </summary>
		/// <param name="param">
		/// コマンドパラメータ。<br />
		/// Command parameter
		/// </param>
		private void executeAddressSelectionChanged(object param)
		{
			// Index -1 is ignored; otherwise the selected input-history string is navigated to
			// through moveAddress.
			if (this.SelectedInputHistoryIndex >= 0)
			{
				string address = this.Status.AddressInputHistories[this.SelectedInputHistoryIndex];
				this.moveAddress(address);
			}
		}
		/// <summary>
		/// アドレスを移動します。
		/// move address
		/// </summary>
		/// <param name="i_address">target address</param>
		private void moveAddress(string i_address)
		{
			// All navigation to an address string goes through the publisher as AddressMove, with
			// the address as the parameter.
			this.OwnerViewModel.CommandPublisher.Execute(DtCommandId.AddressMove, i_address);
		}

		/// <summary>
		/// アドレス更新ボタン、実行可否を制御するコマンド。
		/// Address update button, command controlling the execution availability
		/// </summary>
		public System.Windows.Input.ICommand AddressUpdateCommand
		{
			get
			{
				if (this.m_addressUpdateCommand == null)
				{
					this.m_addressUpdateCommand = new CDtRelayCommand(this.updateAddress, this.canUpdateAddress);
				}

				return this.m_addressUpdateCommand;
			}
		}

		/// <summary>
		/// Uses the same visibility test as updateAddress, so the button is enabled exactly when
		/// the command it would run can execute.
		/// </summary>
		private bool canUpdateAddress(object param)
		{
			if (this.MoveButtonVisibility == Visibility.Visible)
			{
				return this.OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.AddressMove, param);
			}

			return this.OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.AddressReload, param);
		}

		/// <summary>
		/// One button serves two purposes: while move is visible (after focus entered the box) it
		/// navigates to the typed address, otherwise it reloads.
		/// </summary>
		private void updateAddress(object param)
		{
			if (this.MoveButtonVisibility == Visibility.Visible)
			{
				this.OwnerViewModel.CommandPublisher.Execute(DtCommandId.AddressMove, param);
			}
			else
			{
				this.OwnerViewModel.CommandPublisher.Execute(DtCommandId.AddressReload, param);
			}
		}

		/// <summary>
		/// アドレスバーにキーダウンした時に実行されるコマンド。
		/// Command to be executed when you key-down the address bar
		/// </summary>
		public System.Windows.Input.ICommand KeyDownCommand
		{
			get
			{
				if (this.m_keyDownCommand == null)
				{
					this.m_keyDownCommand = new CDtRelayCommand(this.executeKeyDown);
				}

				return this.m_keyDownCommand;
			}
		}

		/// <summary>
		/// A parameter that is not a string reaches moveAddress as null because of the as cast.
		/// </summary>
		private void executeKeyDown(object param)
		{
			this.moveAddress(param as string);
		}

		/// <summary>
		/// フォーカスが入った時のコマンド。
		/// Receive focus command
		/// </summary>
		public System.Windows.Input.ICommand GotKeyboardFocusCommand
		{
			get
			{
				if (this.m_gotKeyboardFocusCommand == null)
				{
					this.m_gotKeyboardFocusCommand = new CDtRelayCommand(this.executeGotKeyboardFocus);
				}

				return this.m_gotKeyboardFocusCommand;
			}
		}

		/// <summary>
		/// Hiding reload makes move visible, so the update button now navigates. The address bar is
		/// then marked active by sending true to the publisher.
		/// </summary>
		private void executeGotKeyboardFocus(object param)
		{
			this.ReloadButtonVisibility = Visibility.Hidden;

			// アドレスバー状態をアクティブにします
			this.OwnerViewModel.CommandPublisher.Execute(DtCommandId.ChangeAddressBarActivateStatus, true);
		}

		/// <summary>
		/// フォーカスが抜けた時のコマンド。
		/// Lost focus command
		/// </summary>
		public System.Windows.Input.ICommand LostKeyboardFocusCommand
		{
			get
			{
				if (this.m_lostKeyboardFocusCommand == null)
				{
					this.m_lostKeyboardFocusCommand = new CDtRelayCommand(this.executeLostKeyboardFocus);
				}

				return this.m_lostKeyboardFocusCommand;
			}
		}

		/// <summary>
		/// Runs when the box loses focus; it may restore Status.CurrentAddress and may switch the
		/// button back to reload. The first branch handles the case where no navigation node is
		/// selected.
		/// </summary>
		private void executeLostKeyboardFocus(object param)
		{
			CDtTreeItemViewModel selectedNode = this.Status.SelectedNavigationNode;
			if (selectedNode == null)
			{
				//
				// 個人ボックスの場合、フォーカスが抜けたらアドレスに空文字をセットされます
				// In the case of personal box, if the focus is out for an empty character is set to the address
				//
				if(this.Status.SelectedNavigationTab.Id == DtTabId.PersonalBox)
				{
					// On the personal box tab the address is always cleared, whatever was typed.
					this.Status.CurrentAddress = string.Empty;
				}
				else if(string.IsNullOrEmpty(this.Status.CurrentAddress) ||
					string.IsNullOrEmpty(this.InputAddress))
				{
					// NavigationTabのSelectedItemがnullで、直前にFAXライブラリの
					// タブを選択していた場合は、現在のアドレスをFAXライブラリに戻します
					if (this.Status.BeforeSelectedNavigationTab != null &&
						this.Status.BeforeSelectedNavigationTab.Id == DtTabId.FaxFolderTab)
					{
						// When either the current or typed address is empty and the previously
						// selected tab was the fax folder tab, the current address falls back to
						// the fax library address.
						this.Status.CurrentAddress =
							CDtBrowserCheckUtility.FaxLibAddress;
					}
				}
				// With no selected node, reload returns only on the fax folder tab when the typed
				// text is a fax library name; otherwise move stays visible.
				if(this.Status.SelectedNavigationTab.Id == DtTabId.FaxFolderTab &&
					CDtBrowserCheckUtility.IsFaxLibraryName(this.InputAddress))
				{
					this.ReloadButtonVisibility = Visibility.Visible;
				}
				// The early return keeps the code below, which dereferences selectedNode, from
				// running.
				return;
			}

			// With a node selected, an empty current or typed address is refilled from that node.
			// A null or empty node address leaves everything unchanged.
			if(string.IsNullOrEmpty(this.Status.CurrentAddress) ||
				string.IsNullOrEmpty(this.InputAddress))
			{
				// NavigationTabのSelectedItemがnullでない時は、現在の
				// タブのアドレスをセットされる
				if( selectedNode.ViewItem.Address != null &&
					selectedNode.ViewItem.Address.Length > 0)
				{
					// All three received-document box types map to the fax library address rather
					// than their own address.
					if(selectedNode.ViewItem.ViewItemInfoType == DtViewItemInfoType.ReceivedDocumentBox ||
						selectedNode.ViewItem.ViewItemInfoType == DtViewItemInfoType.SharedReceivedDocumentBox ||
						selectedNode.ViewItem.ViewItemInfoType == DtViewItemInfoType.ParticularReceivedDocumentBox)
					{
						this.Status.CurrentAddress = CDtBrowserCheckUtility.FaxLibAddress;
					}
					else
					{
						this.Status.CurrentAddress = selectedNode.ViewItem.Address;
					}

				}
			}

			// Reload returns when the typed text equals the node's address (an ordinal,
			// case-sensitive string comparison) or when the node is a received box and the text is
			// a fax library name. Any other typed text keeps move visible after focus leaves.
			if((this.InputAddress != null && this.InputAddress.Equals(selectedNode.ViewItem.Address)) ||
				((selectedNode.ViewItem.ViewItemInfoType == DtViewItemInfoType.ReceivedDocumentBox ||
					selectedNode.ViewItem.ViewItemInfoType == DtViewItemInfoType.SharedReceivedDocumentBox ||
					selectedNode.ViewItem.ViewItemInfoType == DtViewItemInfoType.ParticularReceivedDocumentBox) &&
					CDtBrowserCheckUtility.IsFaxLibraryName(this.InputAddress)))
			{
				this.ReloadButtonVisibility = Visibility.Visible;
			}
		}

		/// <summary>
		/// アドレス履歴ドロップダウン呼び出しコマンド。
		/// Address history drop-down call command
		/// </summary>
		public System.Windows.Input.ICommand SelectHistoryCommand
		{
			get
			{
				if (this.m_selectHistoryCommand == null)
				{
					// The lambdas only wrap the private methods and behave the same as the method
					// groups used by the other commands.
					this.m_selectHistoryCommand = new CDtRelayCommand(
													(object param) => { this.selectHistory(param); },
													(object param) => { return this.canSelectHistory(param); });

				}

				return this.m_selectHistoryCommand;
			}
		}

		private bool canSelectHistory(object parameter)
		{
			return this.OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.ToggleAddressHistoryDropdown, parameter);
		}

		private void selectHistory(object parameter)
		{
			this.OwnerViewModel.CommandPublisher.Execute(DtCommandId.ToggleAddressHistoryDropdown, parameter);
		}

		/// <summary>
		/// 上へボタンの、実行可否を制御するコマンド。
		/// Command which controls ability of execution of the up button
		/// </summary>
		public System.Windows.Input.ICommand AddressUpperCommand
		{
			get
			{
				if (this.m_addressUpperCommand == null)
				{
					this.m_addressUpperCommand = new CDtRelayCommand(this.upperAddress, this.canUpperAddress);
				}

				return this.m_addressUpperCommand;
			}
		}

		private bool canUpperAddress(object param)
		{
			// The command's own parameter is ignored. CanExecute is asked with an empty object
			// array and Execute gets no argument, and the same pattern applies to the forward and
			// back commands.
			return this.OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.NavigationUpHierarchy, new object[0]);
		}

		private void upperAddress(object param)
		{
			this.OwnerViewModel.CommandPublisher.Execute(DtCommandId.NavigationUpHierarchy);
		}

		/// <summary>
		/// 進むボタンのコマンド。
		/// Command of forward button
		/// </summary>
		public System.Windows.Input.ICommand ForwardHistoryCommand
		{
			get
			{
				if (this.m_forwardCommand == null)
				{
					this.m_forwardCommand = new CDtRelayCommand(this.forwardHistory, this.canForwardHisotry);
				}

				return this.m_forwardCommand;
			}
		}

		private bool canForwardHisotry(object param)
		{
			return this.OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.NavigationForward, new object[0]);
		}

		private void forwardHistory(object param)
		{
			this.OwnerViewModel.CommandPublisher.Execute(DtCommandId.NavigationForward);
		}

		/// <summary>
		/// 戻るボタンのコマンド。
		/// Back button command
		/// </summary>
		public System.Windows.Input.ICommand BackwardHistoryCommand
		{
			get
			{
				if (this.m_backwardCommand == null)
				{
					this.m_backwardCommand = new CDtRelayCommand(this.backwardHistory, this.canBackwardHistory);
				}

				return this.m_backwardCommand;
			}
		}

		private bool canBackwardHistory(object param)
		{
			return this.OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.NavigationBack, new object[0]);
		}

		private void backwardHistory(object param)
		{
			this.OwnerViewModel.CommandPublisher.Execute(DtCommandId.NavigationBack);
		}
		#endregion

		#region メソッド Methods
		/// <summary>
		/// CDtAddressBarViewModelの新しいインスタンスを初期化します。<br />
		/// Initializes a new instance of CDtAddressBarViewModel
		/// </summary>
		/// <param name="i_ownerViewModel">
		/// 親ViewModel。<br />
		/// Parent ViewModel
		/// </param>
		public CDtAddressBarViewModel(IDtBrowserInnerViewModel i_ownerViewModel)
			: base(i_ownerViewModel)
		{
			// Status holds references to this instance through these handlers until Dispose
			// removes them, so an undisposed instance keeps receiving events.
			this.Status.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.commonStatusPropertyChangedEventHandler);
			this.Status.AddressHistories.CollectionChanged +=new System.Collections.Specialized.NotifyCollectionChangedEventHandler(this.addressHistoriesCollectionChangedHandler);
		}

		/// <summary>
		/// リソースを解放します。<br />
		/// Releases resources
		/// </summary>
		public void Dispose()
		{
			IDisposable disposableBase = this as IDisposable;
			this.Dispose(true);
			GC.SuppressFinalize(disposableBase);
		}

		/// <summary>
		/// Disposeします
		/// Dispose
		/// </summary>
		/// <param name="i_disposing">Disposing</param>
		internal void Dispose(bool i_disposing)
		{
			if (i_disposing == true)
			{
				// Unsubscribing with a new delegate instance works because delegates compare equal
				// when their target and method match.
				this.Status.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.commonStatusPropertyChangedEventHandler);
				this.Status.AddressHistories.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(this.addressHistoriesCollectionChangedHandler);
			}
		}

		/// <summary>
		/// CommonのStatusのPropertyChangeする事によって発生するイベントのハンドラ。
		/// Common status PropertyChange
		/// </summary>
		/// <param name="sender">
		/// sender<br />
		/// sender
		/// </param>
		/// <param name="e">
		/// e<br />
		/// e
		/// </param>
		private void commonStatusPropertyChangedEventHandler(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Only CurrentAddress is handled; changes to any other Status property are ignored
			// here.
			if (e.PropertyName.Equals("CurrentAddress") == true)
			{
				// This discards whatever the user had typed, and through the InputAddress setter
				// it can also clear the history selection.
				this.InputAddress = this.Status.CurrentAddress;

				if (this.Status.SelectedNavigationNode != null)
				{
					// アドレスがナビゲーションタブの選択されたアイテムに対応する場合、
					// 「リロード」ボタンを表示します。
					// If the address corresponds to the selected item in the navigation tab,
					// the [Refresh] button is shown
					if (this.InputAddress.Equals(this.Status.SelectedNavigationNode.ViewItem.Address))
					{
						// When the address matches the selected node, reload is shown. Otherwise
						// the visibility value is left as it is, and the two notifications below
						// only make bindings re-read it.
						this.ReloadButtonVisibility = Visibility.Visible;
					}
					else
					{
						this.NotifyPropertyChanged("ReloadButtonVisibility");

						this.NotifyPropertyChanged("MoveButtonVisibility");
					}
				}
			}
		}

		/// <summary>
		/// Common履ストリPropertyChangeする事によって発生するイベントのハンドラ。
		/// Common history PropertyChange
		/// </summary>
		/// <param name="sender">
		/// sender<br />
		/// sender
		/// </param>
		/// <param name="e">
		/// e<br />
		/// e
		/// </param>
		private void addressHistoriesCollectionChangedHandler(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// Any change to AddressHistories may move its count across zero, so the menu
			// enablement is re-queried.
			this.NotifyPropertyChanged("IsHistoryMenuEnabled");
		}
		#endregion
	}
}
