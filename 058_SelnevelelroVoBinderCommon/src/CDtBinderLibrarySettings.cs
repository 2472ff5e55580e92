/*
 * Holds the binder's preview and paper-search settings and reports each real change through an
 * optional callback, passing the name of the property that changed. Each setter compares the old
 * and new values and calls the callback only when the value differs and a callback is present. The
 * callback is assigned only after the parameterless constructor has run, so the defaults raise no
 * notifications. The paper size list can only be read through its property;
 * SetPaperSizeListToSearch replaces it, comparing contents without regard to order before it
 * reports a change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;

using Selnevel.elroVo.Common.PaperUtility;

namespace Selnevel.elroVo.Binder.Common
{
	/// <summary>
	/// Document Binder 設定項目クラス
	/// </summary>
	public class CDtBinderLibrarySettings
	{
		/// <summary>
		/// プロパティの値を変更する時に通知を行うデリゲート
		/// </summary>
		/// <param name="i_property">値を変更したプロパティの名前</param>
		public delegate void NotifyPropertyChanged(string i_property);

		/// <summary>
		/// Callback supplied to the second constructor; it stays null with the parameterless one,
		/// and then every setter changes its value without notifying anyone.
		/// </summary>
		private NotifyPropertyChanged m_notifyChanged;

		private DtClippingMode _previewClippingMode;
		private bool _isCenterImpose;
		private DtCustomPaperMode _customPaperMode;
        private bool _isPreviewWithColorMode;

		/// <summary>
		/// Never null after construction; the getter returns this same instance, and
		/// SetPaperSizeListToSearch swaps in a new list instead of editing it.
		/// </summary>
		private IList<int> _paperSizeListToSearch;

		/// <summary>
		/// クリッピング種別
		/// </summary>
		public DtClippingMode PreviewClippingMode
		{
			get
			{
				return this._previewClippingMode;
			}

			set
			{
				// Equality guard so a no-op assignment, such as setting PrintableArea when it is
				// already PrintableArea, sends no notification.
				if (this._previewClippingMode != value)
				{
					this._previewClippingMode = value;

					if (null != this.m_notifyChanged)
					{
						this.m_notifyChanged("PreviewClippingMode");
					}
				}
			}
		}

		/// <summary>
		/// 中央綴じ可能判定
		/// </summary>
		public bool IsCenterImpose
		{
			get
			{
				return this._isCenterImpose;
			}

			set
			{
				if (this._isCenterImpose != value)
				{
					this._isCenterImpose = value;

					if (null != this.m_notifyChanged)
					{
						this.m_notifyChanged("IsCenterImpose");
					}
				}
			}
		}

		/// <summary>
		/// カスタム用紙設定
		/// </summary>
		[CLSCompliant(false)]
		public DtCustomPaperMode CustomPaperMode
		{
			get
			{
				return this._customPaperMode;
			}
			set
			{
				if (this._customPaperMode != value)
				{
					this._customPaperMode = value;

					if (null != m_notifyChanged)
					{
						this.m_notifyChanged("CustomPaperMode");
					}
				}
			}
		}

		/// <summary>
		/// 対象用紙サイズ
		/// </summary>
		public IList<int> PaperSizeListToSearch
		{
			get { return this._paperSizeListToSearch; }
		}

        /// <summary>
        /// プレビューをColor/GrayScale 優先に設定しているかを取得・設定する
        /// true:カラー優先、false:モノクロ優先
        /// </summary>
        public bool IsPreviewWithColorMode
        {
            get
            {
                return this._isPreviewWithColorMode;
            }

            set
            {
                if (this._isPreviewWithColorMode != value)
                {
                    this._isPreviewWithColorMode = value;

                    if (null != this.m_notifyChanged)
                    {
                        this.m_notifyChanged("IsPreviewWithColorMode");
                    }
                }
            }
        }
        
		/// <summary>
		/// コンストラクター
		/// </summary>
		public CDtBinderLibrarySettings()
		{
			// These defaults go through the setters, but m_notifyChanged is still null here
			// because the notifying constructor assigns it only after this body finishes.
			PreviewClippingMode = DtClippingMode.PrintableArea;
			IsCenterImpose = false;
			CustomPaperMode = DtCustomPaperMode.NotUse;
			this._paperSizeListToSearch = new List<int>();
            IsPreviewWithColorMode = true;
		}

		/// <summary>
		/// コンストラクター
		/// </summary>
		/// <param name="i_notifyChanged">プロパティ変更時の通知デリゲート</param>
		public CDtBinderLibrarySettings(NotifyPropertyChanged i_notifyChanged)
			: this()
		{
			this.m_notifyChanged = i_notifyChanged;
		}

		/// <summary>
		/// 対象用紙サイズを登録する
		/// </summary>
		/// <param name="i_paperSizeListToSearch">リスト情報</param>
		/// <remarks>内容が一致していた場合はプロパティ更新イベントは通知しません</remarks>
		public void SetPaperSizeListToSearch(IList<int> i_paperSizeListToSearch)
		{
			// Both sides are sorted before comparing, so {3, 1} and {1, 3} count as equal and
			// raise no event, while duplicates still count: {1, 1, 3} differs from {1, 3}. A null
			// argument makes OrderBy throw ArgumentNullException.
			var newEnumerator = i_paperSizeListToSearch.OrderBy(element => element);
			var oldEnumerator = this._paperSizeListToSearch.OrderBy(element => element);

			if (false == oldEnumerator.SequenceEqual(newEnumerator))
			{
                // Stores a copy in the caller's original order, so later edits to the caller's
                // list do not reach these settings.
                this._paperSizeListToSearch = new List<int>(i_paperSizeListToSearch);

				if (null != this.m_notifyChanged)
				{
					this.m_notifyChanged("PaperSizeListToSearch");
				}
			}
		}

		/// <summary>
		/// 現在の設定状態を文字列化する
		/// </summary>
		/// <returns>テキスト</returns>
		public override string ToString()
		{
			string ITexts = string.Empty;
			try
			{
				StringBuilder builder = new StringBuilder();
				builder.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
				builder.AppendFormat(CultureInfo.CurrentCulture, ", PreviewClippingMode: {0}", this.PreviewClippingMode);
				builder.AppendFormat(CultureInfo.CurrentCulture, ", CustomPaperMode: {0}", this.CustomPaperMode);
				builder.AppendFormat(CultureInfo.CurrentCulture, ", IsCenterImpose: {0}", this.IsCenterImpose);
				// The list object itself is passed to the format, so the output depends on the
				// list's own ToString and does not enumerate its elements.
				builder.AppendFormat(CultureInfo.CurrentCulture, ", PaperSizeListToSearch: {0}", this._paperSizeListToSearch);
                builder.AppendFormat(CultureInfo.CurrentCulture, ", IsPreviewWithColorMode: {0}", this.IsPreviewWithColorMode);
                
				ITexts = builder.ToString();
			}
			catch (Exception)
			{
				ITexts = string.Empty;
				// The exception is rethrown, so a caller never receives a partial string.
				throw;
			}

			return ITexts;
		}
	}
}
