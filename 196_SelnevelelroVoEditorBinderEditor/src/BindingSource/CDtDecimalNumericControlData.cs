/*
 * Holds the bindable state of a decimal numeric input control: a value with minimum, maximum, step
 * and number of decimal places, plus enabled, editing and fix-value flags and a validation
 * callback. Each setter stores the value and raises PropertyChanged with the property name only
 * when the new value differs, so setting the same value again sends no notice. The class never
 * clamps Value to the range, rounds it to DecimalPlace, applies Increment or calls
 * ValidateCallback. Those rules are left to the code that binds to it.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using System.Globalization;

namespace Selnevel.elroVo.Editor.Binder.Editor.BindingSource
{
    /// <summary>
    /// 小数値数値コントロールのデータ
    /// </summary>
    public class CDtDecimalNumericControlData : INotifyPropertyChanged
    {
        #region Value

        /// <summary>
        /// Value, MinValue, MaxValue and Increment all start at 0, so a new instance has a
        /// zero-width range until the bounds are set.
        /// </summary>
        private double _value;

        /// <summary>
        /// 値
        /// </summary>
        public double Value
        {
            get { return _value; }
            set
            {
                // double.Equals treats NaN as equal to NaN and 0.0 as equal to -0.0, so setting
                // either one again raises no notification.
                if (!_value.Equals(value))
                {
                    _value = value;
                    this.OnPropertyChanged("Value");
                }
            }
        }
        #endregion
        
        #region MinValue

        private double _minValue;

        /// <summary>
        /// 最小値
        /// </summary>
        public double MinValue
        {
            get { return _minValue; }
            set
            {
                if (!_minValue.Equals(value))
                {
                    _minValue = value;
                    this.OnPropertyChanged("MinValue");
                }
            }
        }
        #endregion

        #region MaxValue

        private double _maxValue;

        /// <summary>
        /// 最大値
        /// </summary>
        public double MaxValue
        {
            get { return _maxValue; }
            set
            {
                if (!_maxValue.Equals(value))
                {
                    _maxValue = value;
                    this.OnPropertyChanged("MaxValue");
                }
            }
        }
        #endregion

        #region Increment

        private double _increment;

        /// <summary>
        /// 増減値
        /// </summary>
        public double Increment
        {
            get { return _increment; }
            set
            {
                if (!_increment.Equals(value))
                {
                    _increment = value;
                    this.OnPropertyChanged("Increment");
                }
            }
        }
        #endregion
        
        #region DecimalPlace

        /// <summary>
        /// The type is unsigned, so a negative number of decimal places cannot be stored.
        /// </summary>
        private uint _decimalPlace = 0;

        /// <summary>
        /// 小数点以下の桁数
        /// </summary>
        public uint DecimalPlace
        {
            get { return _decimalPlace; }
            set
            {
                if (!_decimalPlace.Equals(value))
                {
                    _decimalPlace = value;
                    this.OnPropertyChanged("DecimalPlace");
                }
            }
        }

        #endregion

        #region IsEnabled
        /// <summary>
        /// IsEnabled starts false, so the control is disabled until it is set to true.
        /// </summary>
        bool _isEnabled = false;
        /// <summary>
        /// Enable状態 True:UI編集可能
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    this.OnPropertyChanged("IsEnabled");
                }
            }
        }
        #endregion

        #region IsEditing
        bool _isEditing = false;
        /// <summary>
        /// 編集状態 True:編集中
        /// </summary>
        public bool IsEditing
        {
            get
            {
                return _isEditing;
            }
            set
            {
                if (_isEditing != value)
                {
                    _isEditing = value;
                    this.OnPropertyChanged("IsEditing");
                }
            }
        }
        #endregion

        #region FixValue
        /// <summary>
        /// FixValue is only stored and announced here; nothing in this class reads it.
        /// </summary>
        bool _fixValue = false;

        /// <summary>
        /// 固定値 
        /// True:テキストボックスに直接入力した値を確定しない（Key UP時で状態の時）
        /// (Mouse Up/Enter Key押下時に入力値を確定する）
        /// </summary>
        public bool FixValue
        {
            get { return _fixValue; }
            set
            {
                if (_fixValue != value)
                {
                    _fixValue = value;
                    this.OnPropertyChanged("FixValue");
                }
            }
        }
        #endregion

        #region ValidateCallback
        /// <summary>
        /// コントロール入力確定時の、他の設定用コントロールとの入力値チェック・制御を行うコールバック
        /// 呼出し時に設定用コントロールの入力値を引数として受取る
        /// ※もしNGの場合はMessageBoxで警告出力などを別途行なってください。
        /// </summary>
        public Action<Window, bool> ValidateCallback
        {
            // ValidateCallback is not invoked anywhere in this class, and replacing it raises no
            // PropertyChanged.
            get;
            set;
        }
        #endregion

        /// <summary>
        /// プロパティ変更通知
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtDecimalNumericControlData()
        {
            // The log name is built from the runtime type, so a subclass logs under its own name.
            string methodName = this.GetType().Name + "." + CIwLogger.GetMethodName();

            try
            {
                // The constructor does nothing but log, so all fields keep their defaults.
                CDtDefines.Logger.LogLocalFunctionStart(methodName);
                //none handling
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        ///  ToStringメソッド
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The callback is left out; every other public value is written as a name and value
            // pair.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                    "Base", base.ToString(),
					"Value",Value,
					"MinValue",MinValue,
					"MaxValue",MaxValue,
					"Increment", Increment,
					"DecimalPlace",DecimalPlace,
					"FixValue",FixValue,
					"IsEnabled",IsEnabled,
					"IsEditing",IsEditing);
        }
        
        /// <summary>
        /// プロパティ変更通知
        /// </summary>
        protected void OnPropertyChanged(string i_info)
        {
            // With no subscriber, the change is stored without any notice.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(i_info));
            }
        }
    }
}
