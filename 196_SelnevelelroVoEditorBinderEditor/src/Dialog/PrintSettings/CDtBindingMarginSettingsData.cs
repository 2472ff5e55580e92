/*
 * Holds the values that the binding margin dialog shows and edits: the selected body adjustment
 * choice, the margin value, and the margin's upper and lower bounds. A setter stores a new value
 * only when it differs from the current one. It then raises PropertyChanged with the matching name
 * constant, so listeners such as the dialog react only to real changes. The bounds are only stored
 * here, and the class itself never compares the margin value against them.
 */
using System.ComponentModel;
using System.Globalization;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;

namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.PrintSettings
{
	/// <summary>
	/// 余白調整設定ダイアログ データクラス
	/// </summary>
	public class CDtBindingMarginSettingsData : INotifyPropertyChanged
	{
		/// <summary>
		/// PropertyChanged 通知を生成 本文（ManuscriptAdjustmentData）
		/// </summary>
		public static readonly string PROPERTY_NAME_MANUSCRIPT_ADJUSTMENT_DATA = "ManuscriptAdjustmentData";

		/// <summary>
		/// PropertyChanged 通知を生成 本文（BindingMarginValue）
		/// </summary>
		public static readonly string PROPERTY_NAME_BINDING_MARGIN_VALUE = "BindingMarginValue";

		/// <summary>
		/// PropertyChanged 通知を生成 本文（BindingMarginMaxValue）
		/// </summary>
		public static readonly string PROPERTY_NAME_BINDING_MARGIN_MAX_VALUE = "BindingMarginMaxValue";

		/// <summary>
		/// PropertyChanged 通知を生成 本文（BindingMarginMinValue）
		/// </summary>
		public static readonly string PROPERTY_NAME_BINDING_MARGIN_MIN_VALUE = "BindingMarginMinValue";

		/// <summary>
		/// 本文Data
		/// </summary>
		private CDtSelectableControlData<DtManuscriptAdjustment> _manuscriptAdjustmentData;

		/// <summary>
		/// 余白Valueを保持
		/// </summary>
		private double _bindingMarginValue;

		/// <summary>
		/// 余白Maxを保持
		/// </summary>
		private double _bindingMarginMaxValue;

		/// <summary>
		/// 余白Minを保持
		/// </summary>
		private double _bindingMarginMinValue;

		/// <summary>
		/// プロパティ 値変更通知イベント
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// 本文Data
		/// </summary>
		public CDtSelectableControlData<DtManuscriptAdjustment> ManuscriptAdjustmentData
		{
			get
			{
				return this._manuscriptAdjustmentData;
			}
			set
			{
				// Static object.Equals falls through to the old value's instance Equals, so
				// assigning an equal selection object, or null over null, raises no notification.
				if (!Equals(this._manuscriptAdjustmentData, value))
				{
					this._manuscriptAdjustmentData = value;
					this.OnPropertyChanged(PROPERTY_NAME_MANUSCRIPT_ADJUSTMENT_DATA);
				}
			}
		}

		/// <summary>
		/// 余白値の管理・取得・設定
		/// </summary>
		public double BindingMarginValue
		{
			get
			{
				return this._bindingMarginValue;
			}
			set
			{
				// Both doubles are boxed and compared with double.Equals, so setting 1.0 over 1.0
				// is silent, and NaN over NaN also counts as equal and stays silent.
				if (!Equals(this._bindingMarginValue, value))
				{
					this._bindingMarginValue = value;
					this.OnPropertyChanged(PROPERTY_NAME_BINDING_MARGIN_VALUE);
				}
			}
		}

		/// <summary>
		/// 余白のMax値の管理・取得・設定
		/// </summary>
		public double BindingMarginMaxValue
		{
			get
			{
				return this._bindingMarginMaxValue;
			}
			set
			{
				if (!Equals(this._bindingMarginMaxValue, value))
				{
					this._bindingMarginMaxValue = value;
					this.OnPropertyChanged(PROPERTY_NAME_BINDING_MARGIN_MAX_VALUE);
				}
			}
		}

		/// <summary>
		/// 余白のMin値の管理・取得・設定
		/// </summary>
		public double BindingMarginMinValue
		{
			get
			{
				return this._bindingMarginMinValue;
			}
			set
			{
				if (!Equals(this._bindingMarginMinValue, value))
				{
					this._bindingMarginMinValue = value;
					this.OnPropertyChanged(PROPERTY_NAME_BINDING_MARGIN_MIN_VALUE);
				}
			}
		}

		public CDtBindingMarginSettingsData()
		{
			// This assignment goes through the setter and calls OnPropertyChanged, but a newly
			// constructed object has no subscribers yet. Listeners attached afterwards see only
			// later changes.
			this.ManuscriptAdjustmentData = new CDtSelectableControlData<DtManuscriptAdjustment>(DtBindingSourceKey.BindingMarginSettingsDialog_ManuscriptAdjustmentData);
		}

		/// <summary>
		/// 文字列に変換
		/// </summary>
		/// <returns>文字列</returns>
		public override string ToString()
		{
			// Formats with the current culture, so the margin numbers use the user's decimal
			// separator, for example 2,5 rather than 2.5 under a comma-decimal culture.
			return string.Format(CultureInfo.CurrentCulture, "Base: {0} ManuscriptAdjustmentData: {1} BindingMarginValue: {2} BindingMarginMaxValue: {3} BindingMarginMinValue: {4}", base.ToString(), this.ManuscriptAdjustmentData, this.BindingMarginValue, this.BindingMarginMaxValue, this.BindingMarginMinValue);
		}

		/// <summary>
		/// PropertyChanged 通知を生成
		/// </summary>
		/// <param name="i_information">情報</param>
		protected void OnPropertyChanged(string i_information)
		{
			// With no handler attached the event field is null and the notification is skipped.
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(i_information));
			}
		}
	}
}
