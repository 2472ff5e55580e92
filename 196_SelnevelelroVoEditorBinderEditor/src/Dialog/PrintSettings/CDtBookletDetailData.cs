/*
 * Holds the values of the booklet finishing detail dialog: a binding margin toggle, a booklet
 * print method choice, and a sheets-per-set count with its upper and lower bounds. The three
 * counts start at 1. Their setters raise PropertyChanged with their name constants only when they
 * receive a different value. The toggle and selection objects are created in the constructor and
 * exposed as plain auto-properties, so replacing them raises no notification from this class.
 */
using System.ComponentModel;
using System.Globalization;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;

namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.PrintSettings
{
	/// <summary>
	/// 冊子仕上詳細設定ダイアログ データクラス
	/// </summary>
	public class CDtBookletDetailData : INotifyPropertyChanged
	{
		/// <summary>
		/// PropertyChanged 通知を生成 本文（BookletSheetsPerSetsMax）
		/// </summary>
		public static readonly string PROPERTY_NAME_BOOKLET_SHEETS_MAX = "BookletSheetsPerSetsMax";

		/// <summary>
		/// PropertyChanged 通知を生成 本文（BookletSheetsPerSetsMin）
		/// </summary>
		public static readonly string PROPERTY_NAME_BOOKLET_SHEETS_MIN = "BookletSheetsPerSetsMin";

		/// <summary>
		/// PropertyChanged 通知を生成 本文（BookletSheetsPerSets）
		/// </summary>
		public static readonly string PROPERTY_NAME_BOOKLET_SHEETS = "BookletSheetsPerSets";

		/// <summary>
		/// プロパティ 値変更通知イベント
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// 部数Maxを保持するクラス変数
		/// </summary>
		private int _bookletSheetsPerSetsMax = 1;

		/// <summary>
		/// 部数Minを保持するクラス変数
		/// </summary>
		private int _bookletSheetsPerSetsMin = 1;


		/// <summary>
		/// 部数を保持するクラス変数
		/// </summary>
		private int _bookletSheetsPerSets = 1;

		/// <summary>
		/// 冊子仕上ダイアログ データクラスの初期化
		/// </summary>
		public CDtBookletDetailData()
		{
			// Each control data object gets its own binding source key and exists from
			// construction, so both are non-null unless a caller later assigns null.
			this.IsBindingMargin = new CDtToggleButtonControlData(DtBindingSourceKey.BookletDetailDialog_IsBindingMargin);
			this.BookletPrintMethod = new CDtSelectableControlData<DtBookletPrintMethod>(DtBindingSourceKey.BookletDetailDialog_BookletPrintMethod);
		}
		/// <summary>
		/// PropertyChanged 通知を生成
		/// </summary>
		/// <param name="i_information">情報</param>
		protected void OnPropertyChanged(string i_information)
		{
			// With no subscriber the event field is null and no notification is sent.
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(i_information));
			}
		}

		/// <summary>
		/// 文字列に変換
		/// </summary>
		/// <returns>文字列</returns>
		public override string ToString()
		{
			// Formats under the current culture and includes the toggle and selection objects
			// through their own ToString.
			return string.Format(CultureInfo.CurrentCulture, "IsBindingMargin:{0}, BookletPrintMethod:{1}, BookletSheetsPerSets:{2}, BookletSheetsPerSetsMax:{3}, BookletSheetsPerSetsMin:{4}",
					this.IsBindingMargin,
					this.BookletPrintMethod,
					this.BookletSheetsPerSets,
					this.BookletSheetsPerSetsMax,
					this.BookletSheetsPerSetsMin);
		}

		/// <summary>
		/// 余白調整データ
		/// </summary>
		public CDtToggleButtonControlData IsBindingMargin {get;set;}

		/// <summary>
		/// 冊子印刷方向 折り方法 データ
		/// </summary>
		public CDtSelectableControlData<DtBookletPrintMethod> BookletPrintMethod {get;set;}

		/// <summary>
		/// 部数の管理・取得・設定
		/// </summary>
		public int BookletSheetsPerSets
		{
			get
			{
				return this._bookletSheetsPerSets;
			}
			set
			{
				// Boxed ints compare by value, so setting 1 on a fresh object, where the default
				// is already 1, raises nothing.
				if (!Equals(this._bookletSheetsPerSets, value))
				{
					this._bookletSheetsPerSets = value;
					this.OnPropertyChanged(PROPERTY_NAME_BOOKLET_SHEETS);
				}
			}
		}


		/// <summary>
		///部数の最大値の管理・取得・設定
		/// </summary>
		public int BookletSheetsPerSetsMax
		{
			get
			{
				return this._bookletSheetsPerSetsMax;
			}
			set
			{
				// Nothing here keeps Min at or below Max or the count between them; each value is
				// stored as given.
				if (!Equals(this._bookletSheetsPerSetsMax, value))
				{
					this._bookletSheetsPerSetsMax = value;
					this.OnPropertyChanged(PROPERTY_NAME_BOOKLET_SHEETS_MAX);
				}
			}
		}

		/// <summary>
		///部数の最小値の管理・取得・設定
		/// </summary>
		public int BookletSheetsPerSetsMin
		{
			get
			{
				return this._bookletSheetsPerSetsMin;
			}
			set
			{
				if (!Equals(this._bookletSheetsPerSetsMin, value))
				{
					this._bookletSheetsPerSetsMin = value;
					this.OnPropertyChanged(PROPERTY_NAME_BOOKLET_SHEETS_MIN);
				}
			}
		}
	}
}
