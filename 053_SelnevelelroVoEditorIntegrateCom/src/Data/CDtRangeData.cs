/*
 * Provides bindable numeric values for spin boxes, each carrying its current value, an allowed
 * minimum and maximum, and a default. Every property setter goes through setField, which stores
 * the value and raises PropertyChanged only when it actually changes. The int and long classes add
 * nothing. The double class adds a step size, a decimal digit count and a commit flag, all using
 * the same setField path.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Data
{
    /// <summary>
    /// 範囲付きの数値入力 (スピンボックス) にバインドする値: 値と、入力できる最小値・最大値、既定値。
    /// 値は範囲で切り詰めない (範囲外の入力はダイアログ側で検証する)。
    /// </summary>
    /// <typeparam name="T">数値の型</typeparam>
    public class CDtRangeData<T> : INotifyPropertyChanged
    {
        #region フィールド

        /// <summary>値</summary>
        private T m_value;

        /// <summary>最小値</summary>
        private T m_minimum;

        /// <summary>最大値</summary>
        private T m_maximum;

        /// <summary>既定値</summary>
        private T m_defaultValue;

        #endregion

        #region イベント

        /// <summary>
        /// プロパティ変更通知
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region プロパティ

        /// <summary>値を取得または設定する</summary>
        public T Value
        {
            get { return this.m_value; }
            // There is no check against Minimum or Maximum, and nothing ties Minimum to Maximum,
            // so the four values can be set in any order.
            set { this.setField(ref this.m_value, value, "Value"); }
        }

        /// <summary>最小値を取得または設定する</summary>
        public T Minimum
        {
            get { return this.m_minimum; }
            set { this.setField(ref this.m_minimum, value, "Minimum"); }
        }

        /// <summary>最大値を取得または設定する</summary>
        public T Maximum
        {
            get { return this.m_maximum; }
            set { this.setField(ref this.m_maximum, value, "Maximum"); }
        }

        /// <summary>既定値を取得または設定する</summary>
        public T DefaultValue
        {
            get { return this.m_defaultValue; }
            set { this.setField(ref this.m_defaultValue, value, "DefaultValue"); }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 値が変わったときだけ設定して通知する
        /// </summary>
        /// <typeparam name="TField">フィールドの型</typeparam>
        /// <param name="io_field">フィールド</param>
        /// <param name="i_value">新しい値</param>
        /// <param name="i_propertyName">プロパティ名</param>
        protected void setField<TField>(ref TField io_field, TField i_value, string i_propertyName)
        {
            // EqualityComparer.Default uses the type's own Equals. For double, NaN equals NaN, so
            // setting NaN twice notifies once, and 0.0 followed by -0.0 counts as unchanged.
            if (!EqualityComparer<TField>.Default.Equals(io_field, i_value))
            {
                io_field = i_value;
                // The field is already updated when handlers run, so a handler that reads the
                // property sees the new value.
                this.NotifyPropertyChanged(i_propertyName);
            }
        }

        /// <summary>
        /// プロパティ変更を通知する
        /// </summary>
        /// <param name="i_propertyName">プロパティ名</param>
        protected void NotifyPropertyChanged(string i_propertyName)
        {
            // Copied to a local so the null check and the call use the same delegate.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(i_propertyName));
            }
        }

        /// <summary>
        /// 文字列表現を返す
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            // DefaultValue is not part of the text.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0} Value: {1} Minimum: {2} Maximum: {3}", base.ToString(), this.m_value, this.m_minimum, this.m_maximum);
        }

        #endregion
    }

    /// <summary>
    /// 範囲付きの整数値
    /// </summary>
    public class CDtIntRangeData : CDtRangeData<int>
    {
    }

    /// <summary>
    /// 範囲付きの 64 ビット整数値
    /// </summary>
    public class CDtInt64RangeData : CDtRangeData<long>
    {
    }

    /// <summary>
    /// 範囲付きの実数値: 増減の刻み、小数桁数と、入力中の値を確定させる要求を持つ
    /// </summary>
    public class CDtDoubleRangeData : CDtRangeData<double>
    {
        #region フィールド

        /// <summary>増減の刻み</summary>
        private double m_increment;

        /// <summary>小数桁数</summary>
        private int m_decimalDigits;

        /// <summary>入力中の値を強制的に確定させるかどうか</summary>
        private bool m_forcedFixValue;

        #endregion

        #region プロパティ

        /// <summary>増減の刻みを取得または設定する</summary>
        public double Increment
        {
            get { return this.m_increment; }
            // Stored as given; nothing here checks that it is positive or relates it to
            // DecimalDigits.
            set { this.setField(ref this.m_increment, value, "Increment"); }
        }

        /// <summary>小数桁数を取得または設定する</summary>
        public int DecimalDigits
        {
            get { return this.m_decimalDigits; }
            set { this.setField(ref this.m_decimalDigits, value, "DecimalDigits"); }
        }

        /// <summary>入力中の値を強制的に確定させるかどうかを取得または設定する (入力欄がバインドして確定と検証を行う)</summary>
        public bool ForcedFixValue
        {
            get { return this.m_forcedFixValue; }
            // Setting true while the flag is already true raises nothing, so the flag must return
            // to false before another true produces a notification.
            set { this.setField(ref this.m_forcedFixValue, value, "ForcedFixValue"); }
        }

        #endregion
    }
}
