/*
 * Base bindable data for a settings item. It carries an item key plus Visibility and IsEnabled,
 * raises PropertyChanged under the names in the public constants when either of these changes, and
 * defines value equality on those two properties. Subclasses add their own properties and reuse
 * OnPropertyChanged and the constants.
 */
using System.ComponentModel;
using System.Text;
using System.Windows;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using System.Globalization;

namespace Selnevel.elroVo.Editor.Binder.Editor.BindingSource
{
    /// <summary>
    /// アイテムのコントロールデータ
    /// </summary>
    public class CDtItemsControlData : INotifyPropertyChanged
    {
        #region プロパティ名

        /// <summary>
        /// IsEnabledのプロパティ名
        /// </summary>
        public static readonly string PROPERTY_NAME_IS_ENABLED = "IsEnabled";
        /// <summary>
        /// Visibilityのプロパティ名
        /// </summary>
        public static readonly string PROPERTY_NAME_VISIBLITY = "Visibility";
        #endregion

        #region Visibility
        /// <summary>
        /// Visibility starts Visible while IsEnabled starts false, so a new item is shown but
        /// disabled.
        /// </summary>
        private Visibility _visibility = Visibility.Visible;

        /// <summary>
        /// 表示非表示のキー
        /// </summary>
        public Visibility Visibility
        {
            get
            {
                return _visibility;
            }
            set
            {
                if (value != this._visibility)
                {
                    this._visibility = value;
                    OnPropertyChanged(CDtItemsControlData.PROPERTY_NAME_VISIBLITY);
                }
            }
        }
        #endregion

        #region IsEnabled
        private bool _isEnabled;

        /// <summary>
        /// 活性非活性のキー
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                // The static object.Equals compares the two bools by value, so setting the same
                // value again raises nothing.
                if (!Equals(this._isEnabled, value))
                {
                    this._isEnabled = value;
                    OnPropertyChanged(CDtItemsControlData.PROPERTY_NAME_IS_ENABLED);
                }
            }
        }
        #endregion

        #region ItemKey
        /// <summary>
        /// アイテムキー情報
        /// </summary>
        public DtBindingSourceKey ItemKey { get; set; }
        #endregion

        /// <summary>
        /// プロパティ変更ハンドル
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_itemKey">アイテムキー情報</param>
        public CDtItemsControlData(DtBindingSourceKey i_itemKey)
        {
            // ItemKey is a plain auto-property with no notification, so a later change to it is
            // not announced.
            this.ItemKey = i_itemKey;
        }

        /// <summary>
        /// Equalsメソッド
        /// </summary>
        /// <param name="obj">比較先</param>
        /// <returns>同値判定</returns>
        public override bool Equals(object obj)
        {
            bool l_result = true;
            // The types must match exactly, so a subclass instance never equals a base instance,
            // even with the same Visibility and IsEnabled.
            if (obj == null || GetType() != obj.GetType())
            {
                l_result = false;
            }
            else
            {
                CDtItemsControlData temp = obj as CDtItemsControlData;

                if (l_result && temp == null)
                {
                    l_result = false;
                }

                // Only Visibility and IsEnabled are compared. ItemKey and any subclass properties
                // are ignored, so two items with different keys but the same state are equal.
                if (l_result && temp.Visibility != this.Visibility)
                {
                    l_result = false;
                }

                if (l_result && temp.IsEnabled != this.IsEnabled)
                {
                    l_result = false;
                }
            }

            return l_result;
        }

        /// <summary>
        /// GetHashCodeメソッド
        /// </summary>
        /// <returns>ハッシュコード</returns>
        public override int GetHashCode()
        {
            // GetHashCode uses the same two properties as Equals, so equal instances hash alike;
            // the hash changes whenever either property changes.
            return this.Visibility.GetHashCode() ^ this.IsEnabled.GetHashCode();
        }

        /// <summary>
        /// ToStringメソッド
        /// </summary>
        /// <returns>文字列化情報</returns>
        public override string ToString()
        {
            // The segments are appended without separators, so the base text, "IsEnabled:True",
            // "Visibility:Visible" and "ItemKey:" plus the key run together.
            StringBuilder fmt = new StringBuilder();
            fmt.AppendFormat(
                    CultureInfo.CurrentCulture,
                    "base:{0}",
                    base.ToString());
            fmt.AppendFormat(
                    CultureInfo.CurrentCulture,
                    "{0}:{1}", CDtItemsControlData.PROPERTY_NAME_IS_ENABLED, IsEnabled);
            fmt.AppendFormat(
                    CultureInfo.CurrentCulture,
                    "{0}:{1}", CDtItemsControlData.PROPERTY_NAME_VISIBLITY, Visibility);
            fmt.AppendFormat(
                    CultureInfo.CurrentCulture,
                    "ItemKey:{0}", ItemKey);

            return fmt.ToString();
        }

        /// <summary>
        /// プロパティ変更通知処理
        /// </summary>
        /// <param name="i_info">プロパティ名</param>
        protected void OnPropertyChanged(string i_info)
        {
            // With no subscriber, the change is stored without any notice.
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(i_info));
            }
        }
    }
}
