/*
 * Code-behind for the feeder window. The constructor merges shared color, style-base and ribbon
 * resource dictionaries into the application resources, installs a CDtFeederWindowViewModel as
 * DataContext, and only then loads the markup. The public members forward to that view model; if
 * DataContext holds anything else they return false or do nothing. The event handlers wired by the
 * markup fix the Open button's width and set the initial focus. They also toggle the list's
 * horizontal scroll bar and move keyboard focus to a newly selected row.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Documents.Serialization;
using System.Windows.Threading;
using Microsoft.Win32;

using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Log;

using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Common.Configuration;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.View;
using Selnevel.elroVo.Browser.Resource;

using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Windows.Markup;
using System.ServiceModel.Syndication;

namespace Selnevel.elroVo.Feeder
{
	public partial class CDtFeederWindow : Window
	{
		private ScrollViewer	m_scrollViewer	=	null;
		/// <summary>
		/// 初期化
		/// </summary>
		public CDtFeederWindow()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"), null, null);

				// スタイルを適用します
				Application.Current.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedColorDictionary);
				CDtSharedDictionaryManager.UpdateIconWithColor();

				// Resources are merged before InitializeComponent so that the markup it loads can
				// resolve them from the application resources.
				Uri l_styleBaseUri = new Uri("/elroVo.CommonUI.Style;component/StyleBase.xaml", UriKind.Relative);
				ResourceDictionary l_styleBase = (ResourceDictionary)Application.LoadComponent(l_styleBaseUri);
				l_styleBase.Source = l_styleBaseUri;
				Application.Current.Resources.MergedDictionaries.Add(l_styleBase);

				Application.Current.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedRibbonDictionary);
				Application.Current.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedRibbonDefaultDictionary);

				// DataContext is assigned before the markup loads, so the markup's elements see
				// the view model when they are built.
				DataContext = new CDtFeederWindowViewModel(this);

				InitializeComponent();

				// This must follow InitializeComponent, because OpenImage is only assigned when
				// the markup is connected.
				CDtBrowserImageUtility.CreateDirectImage(OpenImage, CDtDefines.IMAGE_OPEN_BUTTON);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"), null, null);
			}
		}
		#region 参照

		/// <summary>
		/// ScrollViewer 参照
		/// </summary>
		public ScrollViewer ScrollViewer
		{
			get
			{
				// The lookup result is cached, but a null result is not, so the search of the
				// visual tree repeats on each read until a ScrollViewer is found.
				if (m_scrollViewer == null)
				{
					m_scrollViewer = CDtViewGetUtility.FindVisualChildEx<ScrollViewer>(this);
				}
				return m_scrollViewer;
			}
		}

		/// <summary>
		/// ローディング状態 参照
		/// </summary>
		public bool IsLoading
		{
			get
			{
				CDtFeederWindowViewModel l_vm = DataContext as CDtFeederWindowViewModel;

				return l_vm != null && l_vm.IsLoading;
			}
			set
			{
				CDtFeederWindowViewModel l_vm = DataContext as CDtFeederWindowViewModel;

				if (l_vm != null)
				{
					l_vm.IsLoading = value;
				}
			}
		}

		/// <summary>
		/// 表示中のFeed項目を含んでいるかどうか
		/// </summary>
		public bool ContainsDisplayFeedItem()
		{
			CDtFeederWindowViewModel l_vm = DataContext as CDtFeederWindowViewModel;

			if (l_vm == null)
			{
				return false;
			}

			// An empty FeedItems collection counts the same as a missing view model: both give
			// false.
			if (l_vm.FeedItems.Count == 0 )
			{
				return false;
			}

			return true;
		}

		#endregion 参照

		#region 設定

		/// <summary>
		/// FeedModels 設定
		/// </summary>
		/// <param name="i_feedModels">FeedModelｓ</param>
		public void SetFeedModels(CDtFeedModels i_feedModels)
		{
			CDtFeederWindowViewModel l_vm = DataContext as CDtFeederWindowViewModel;

			if ( l_vm == null )
			{
				return;
			}

			l_vm.SetFeedModels(i_feedModels);
		}

		#endregion 設定

		public void InitializeListView()
        {
			CDtFeederWindowViewModel l_vm = DataContext as CDtFeederWindowViewModel;

			if (l_vm == null)
			{
				return;
			}

			l_vm.InitializeListView();
		}

		#region event handler

		/// <summary>
		/// ウィンドウロード前イベント
		/// </summary>
		/// <param name="i_sender"></param>
		/// <param name="i_e"></param>
		void windowSourceInitializedEventHandler(object i_sender, EventArgs i_e)
		{
			// SourceInitialized runs once the window has a native handle, which is the earliest
			// point at which its title-bar buttons can be changed.
			CDtBrowserUtility.DisableMinimizeButton(this);
		}

		/// <summary>
		/// レンダリング終了
		/// </summary>
		/// <param name="i_sender"></param>
		/// <param name="i_e"></param>
		void windowContentRenderedEventHandler(object i_sender, EventArgs i_e)
		{
			try
			{
				// Openボタンの横幅サイズは、他のFeedと関わらず、常に同じサイズで横幅を調整したい。
				// そのため、StackPanelの実際の横幅値を切り上げて、StackPanelの横幅として設定する。
				OpenButtonStackPanel.Width = Math.Ceiling(OpenButtonStackPanel.ActualWidth);

				//初期状態でこのウィンドウがアクティブかつリストビューの描画が完了しているので、フォーカスを持つ
				Keyboard.Focus(FeederListView);
			}
			catch (Exception e)
			{
				// Failures are logged and swallowed, so the window still opens, just without the
				// width fix or the initial focus.
				CDtDefines.Logger.LogErrorException(e);
			}
		}

		/// <summary>
		/// ListViewのレンダリング完了時はスクロールバーを表示・非表示を切り替える
		/// </summary>
		void listViewLayoutUpdatedEventHandler(object i_sender, EventArgs i_e)
		{
			if ( ScrollViewer != null)
			{
				// LayoutUpdated fires on every layout pass, so this check runs again each time.
				// For example, a viewport of 300 against an extent of 450 shows the bar, while
				// equal widths hide it.
				if (ScrollViewer.ViewportWidth < ScrollViewer.ExtentWidth)
				{
					ScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
				}
				else
				{
					ScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
				}
			}
		}

		/// <summary>
		/// リストの選択がされた場合は選択項目にフォーカスを持たせる
		/// </summary>
		/// <param name="i_sender"></param>
		/// <param name="i_e"></param>
		void listViewSelectionChangedEventHandler(object i_sender, SelectionChangedEventArgs i_e)
		{
			try
			{
				if (i_e.AddedItems != null && i_e.AddedItems.Count > 0)
				{
					// Only the first added item is used. ContainerFromItem gives null when no row
					// container has been generated for the item yet, and in that case focus is
					// left as it is.
					ListViewItem l_item = FeederListView.ItemContainerGenerator.ContainerFromItem(i_e.AddedItems[0]) as ListViewItem;
					if (l_item != null)
					{
						Keyboard.Focus(l_item);
					}
				}
			}
			catch ( Exception e )
			{
				CDtDefines.Logger.LogErrorException(e);
			}
		}
		#endregion event handler
	}
}
