/*
 * Holds the preview pane's display state for one browser window (file path, selected and total
 * pages, the page selection and rotation inside the editor, the undo/redo kind, zoom levels and
 * busy flags) as properties that views and other view models read and set. Only some setters raise
 * property-change notifications, so only those properties refresh bindings when they change. Both
 * zoom setters clamp their value against MaxZoomRate. PushPreviewCommand acts as a one-shot pulse
 * rather than stored state. A static extension sends preview requests through the shared
 * messenger.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
	/// <summary>
	/// Extension host that lets a preview request be written as a call on a
	/// CDtPreviewItemViewModel.
	/// </summary>
	public static class CDtPrevireItemViewModelExtension
	{
		public static void Request(this CDtPreviewItemViewModel i_previewItemVM,CDtPreviewArgs i_args)
		{
			if(i_previewItemVM == null)
			{
				// When the receiver is null, it is passed to ValidateArgument with its parameter
				// name before anything is sent.
				i_previewItemVM = CDtBrowserUtility.ValidateArgument<CDtPreviewItemViewModel>(i_previewItemVM,"i_previewItemVM");
			}

			// The arguments go out through the default messenger, and whatever handlers are
			// registered for CDtPreviewArgs act on them; the receiver itself is not passed along.
			CDtMessenger.Default.Send(i_args);
		}
	}

	/// <summary>
	/// Browser・プレビューのViewModelクラス
	/// </summary>
	public class CDtPreviewItemViewModel : CDtViewModelBase
	{
		/// <summary>
		/// 選択アイテム単体の情報
		/// </summary>
		private IDtViewItemInfo m_item;
		/// <summary>ファイルパス </summary>
		private string m_filePath = string.Empty;
		/// <summary>プレビューページ番号</summary>
		private int m_page;
		/// <summary>プレビュー全体のページ数</summary>
		private volatile int m_totalPage;
		/// <summary>ページタブ内のページ番号</summary>
		private volatile int m_totalPageInEditor;
		/// <summary>ページタブ内の選択ページ</summary>
		private volatile IList<int> m_selectPagesInEditor;
		/// <summary>ページタブ内の回転</summary>
		private volatile DtRotateAngleType m_rotateAngleTypeInEditor;
		/// <summary>ユードゥー用の種別</summary>
		private volatile DtUndoRedoType m_undoRedoType;
		/// <summary>プレビュー表示倍率</summary>
		private volatile int m_zoom;
		/// <summary>サムネイル表示倍率</summary>
		private volatile int m_thumbnailZoom;
		/// <summary>最大表示倍率</summary>
		private volatile int m_maxZoomRate = 200;
		/// <summary>表示倍率の設定方法(フィット/倍率)</summary>
		private volatile DtZoomSettingType m_zoomType;
		/// <summary>処理中かどうか</summary>
		private bool m_isBusy;
		/// <summary>キャンセル中か</summary>
		private bool m_isCanceling = false;

        /// <summary>プレビュー中にプレビューコマンドを押下判定フラグ</summary>
		private bool m_pushPreviewCommand;

        /// <summary>プレビュー更新用のディレイ時間(ms)</summary>
        private int m_delayInterval = 500;

		/// <summary>
		/// 選択アイテムの情報
		/// </summary>
		public IDtViewItemInfo	ItemInfo
		{
			get{ return m_item;}
			set { m_item = value;}
		}

		/// <summary>
		/// ファイル名
		/// </summary>
		public string FilePath
		{
			get { return m_filePath; }
			set { m_filePath = value; }
		}

		/// <summary>
		/// プレビューページ番号
		/// </summary>
		public int SelectPage
		{
			get{ return m_page;}
			set { m_page = value; }
		}
		/// <summary>
		/// プレビューページ数
		/// </summary>
		public int TotalPage
		{
			get{ return m_totalPage;}
			set { m_totalPage = value; }
		}

		/// <summary>
		/// ページタブ内のページ番号
		/// </summary>
		public int TotalPageInEditor
		{
			get{return m_totalPageInEditor;}
			set
			{
				// Notification fires only when the value actually changes, so setting the same
				// count again raises nothing.
				if(m_totalPageInEditor != value)
				{
					m_totalPageInEditor = value;
					this.NotifyPropertyChanged("TotalPageInEditor");
				}


			}
		}

		/// <summary>
		/// ページタブ内の選択ページ
		/// </summary>
		public IList<int> SelectPagesInEditor
		{
			get { return m_selectPagesInEditor; }
			set
			{
				// The comparison is by reference: assigning a new list instance notifies, but
				// adding or removing pages in the current list does not.
				if(m_selectPagesInEditor != value)
				{
					m_selectPagesInEditor = value;
					NotifyPropertyChanged("SelectPagesInEditor");
				}

			}
		}
		/// <summary>
		/// ページタブ内の回転軸
		/// </summary>
		public DtRotateAngleType RotateAngleTypeInEditor
		{
			get { return m_rotateAngleTypeInEditor; }
			set
			{
				if(m_rotateAngleTypeInEditor != value)
				{
					m_rotateAngleTypeInEditor = value;
					this.NotifyPropertyChanged("RotateAngleTypeInEditor");
				}

			}
		}
		/// <summary>
		/// ユードゥー用の種別
		/// </summary>
		public DtUndoRedoType UndoRedoType
		{
			get { return m_undoRedoType; }
			set 
			{
				if(m_undoRedoType != value)
				{
					m_undoRedoType = value;
					NotifyPropertyChanged("UndoRedoType");
				}

			}
		}

		/// <summary>
		/// プレビュー表示倍率
		/// </summary>
		public int Zoom
		{
			get { return m_zoom; }
			set { 
				// Clamps only from above. With MaxZoomRate at 200, setting 350 stores 200, while
				// setting 50 stores 50; values below zero are not adjusted. The notification is
				// raised on every set, even when the stored value does not change.
				if(value > MaxZoomRate)
				{
					m_zoom = MaxZoomRate;
				}
				else
				{
					m_zoom = value; 
				}
				
				NotifyPropertyChanged("Zoom"); }
		}
		/// <summary>
		/// サムネイル表示倍率
		/// </summary>
		public int ThumbnailZoom
		{
			get { return m_thumbnailZoom; }
			set
			{
				// The value is clamped before the comparison, so the check uses the clamped
				// number; with a maximum of 200, setting 250 twice notifies only the first time.
				int l_value = GetThumbnailZoomValue(value);

				if(m_thumbnailZoom != l_value)
				{
					m_thumbnailZoom = l_value;
                    NotifyPropertyChanged("ThumbnailZoom");
				}
			}
		}

		/// <summary>
		/// Zoom倍率の最大値を超えない設定をする
		/// </summary>
		/// <param name="i_zoomValue">Zom倍率</param>
		/// <returns>Zoom最大値</returns>
		public int GetThumbnailZoomValue(int i_zoomValue)
		{
			// Returns the smaller of the value and MaxZoomRate, so 300 becomes 200 at the default
			// maximum; no field is changed here.
			if(i_zoomValue > MaxZoomRate)
			{
				i_zoomValue = MaxZoomRate;
			}
			return i_zoomValue;
		}
		/// <summary>
		/// 最大表示倍率
		/// </summary>
		public int MaxZoomRate
		{
			get { return m_maxZoomRate; }
			set
			{
				// Changing the maximum does not re-clamp Zoom or ThumbnailZoom values that are
				// already stored; the new limit applies from their next set.
				if(m_maxZoomRate != value)
				{
					m_maxZoomRate = value;

					NotifyPropertyChanged("MaxZoomRate");
				}
			}
		}

		/// <summary>
		/// 表示倍率設定タイプ(フィットかどうか)
		/// </summary>
		public DtZoomSettingType ZoomType
		{
			get { return m_zoomType; }
			set { m_zoomType = value; }
		}

		/// <summary>
		/// 処理中かどうか
		/// </summary>
		public bool IsBusy
		{
			get { return m_isBusy; }
			// Plain field store with no notification, so bindings to IsBusy are not refreshed when
			// it changes.
			set { m_isBusy = value;}
		}

		/// <summary>
		/// キャンセル中かどうか
		/// </summary>
		public bool IsCanceling
		{
			get { return m_isCanceling; }
			set { m_isCanceling = value; }
		}
		/// <summary>
		/// プレビュー中にプレビューコマンドを押下判定フラグ
		/// </summary>
		public bool PushPreviewCommand 
		{
			get { return m_pushPreviewCommand; }
			set
			{
				// Works as a pulse: notification handlers read the value just assigned, and the
				// field goes back to false right after, so later reads return false.
				// UpdatePreviewStatus in CDtPreviewStatusManager sets this to true on the other
				// window's preview item.
				m_pushPreviewCommand = value;
				NotifyPropertyChanged("PushPreviewCommand");
				m_pushPreviewCommand = false;
			}
		}

		/// <summary>
		/// プレビュー更新用のディレイ時間(ms)設定/取得
		/// </summary>
		public int DelayInterval
		{
			get { return m_delayInterval; }
			set
			{
				// Notifies on every assignment, even when the value is unchanged.
				m_delayInterval = value;
				NotifyPropertyChanged("DelayInterval");
			}
		}

		/// <summary>
		/// プレビューエリア幅設定/取得
		/// </summary>
		public double AreaWidth
		{
			get;
			set;
		}

		/// <summary>
		/// プレビューエリア高設定/取得
		/// </summary>
		public double AreaHeight
		{
			get;
			set;
		}

		/// <summary>
		/// 表示倍率切替え中フラグ設定/取得
		/// </summary>
		public bool IsZoomChanging
		{
			get;
			set;
		}
	}
}
