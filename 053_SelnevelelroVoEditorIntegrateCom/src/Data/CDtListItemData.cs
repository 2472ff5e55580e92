/*
 * A bindable list entry for combo boxes and list boxes. It pairs a key used to decide which entry
 * is selected with a display name and an arbitrary attached object. Each setter stores the value
 * and raises PropertyChanged only when the new value differs, so assigning the current value again
 * triggers no rebinding.
 */
using System.ComponentModel;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Data
{
    /// <summary>
    /// リスト (コンボボックス、リストボックス) の項目: 選択の判定に使うキー、表示名、項目に付随するデータ
    /// </summary>
    public class CDtListItemData : INotifyPropertyChanged
    {
        #region フィールド

        /// <summary>キー</summary>
        private object m_key;

        /// <summary>表示名</summary>
        private string m_name;

        /// <summary>付随するデータ</summary>
        private object m_data;

        #endregion

        #region イベント

        /// <summary>
        /// プロパティ変更通知
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region プロパティ

        /// <summary>
        /// キーを取得または設定する
        /// </summary>
        public object Key
        {
            get
            {
                return this.m_key;
            }
            set
            {
                // object.Equals handles nulls and uses the key's own Equals, so a boxed 3 assigned
                // over another boxed 3 counts as unchanged.
                if (!object.Equals(this.m_key, value))
                {
                    this.m_key = value;
                    this.NotifyPropertyChanged(this, "Key");
                }
            }
        }

        /// <summary>
        /// 表示名を取得または設定する
        /// </summary>
        public string Name
        {
            get
            {
                return this.m_name;
            }
            set
            {
                // String != compares contents, not references.
                if (this.m_name != value)
                {
                    this.m_name = value;
                    this.NotifyPropertyChanged(this, "Name");
                }
            }
        }

        /// <summary>
        /// 項目に付随するデータを取得または設定する
        /// </summary>
        public object Data
        {
            get
            {
                return this.m_data;
            }
            set
            {
                if (!object.Equals(this.m_data, value))
                {
                    this.m_data = value;
                    this.NotifyPropertyChanged(this, "Data");
                }
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// プロパティ変更を通知する
        /// </summary>
        /// <param name="i_sender">通知元</param>
        /// <param name="i_propertyName">プロパティ名</param>
        protected void NotifyPropertyChanged(object i_sender, string i_propertyName)
        {
            // Copied to a local first, so a handler removed on another thread between the check
            // and the call cannot leave a null delegate being invoked.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                // The sender comes from the caller; the setters here always pass this.
                handler(i_sender, new PropertyChangedEventArgs(i_propertyName));
            }
        }

        /// <summary>
        /// 文字列表現を返す
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            // base.ToString() gives the type name, and Data is not included.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0} Key: {1} Name: {2}", base.ToString(), this.m_key, this.m_name);
        }

        #endregion
    }
}
