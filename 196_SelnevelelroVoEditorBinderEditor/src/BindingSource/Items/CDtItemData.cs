/*
 * Base data object for items shown in the binder editor panes. It holds a name, an icon, a
 * selection flag, a numeric ID and a key, and raises PropertyChanged through OnPropertyChanged
 * whenever a setter actually changes Name, IconSource, Selected or ID. The PROPERTY_NAME_
 * constants serve both as the event argument names and as the labels in ToString. Derived classes
 * reuse OnPropertyChanged for their own properties and extend Equals and GetHashCode by calling
 * the base versions.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Media;

using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items
{
    /// <summary>
    ///  エディタバインダーの各ペインUIで使用するデータオブジェクトの基本クラス
    /// </summary>
    public class CDtItemData : INotifyPropertyChanged
    {
        #region 定数

        /// @name プロパティ名
        /// @{

        /// <summary>
        /// Nameプロパティのプロパティ名を表す定数。
        /// </summary>
        public static readonly string PROPERTY_NAME_NAME = "Name";

        /// <summary>
        /// IconSourceプロパティのプロパティ名を表す定数。
        /// </summary>
        public static readonly string PROPERTY_NAME_ICON_SOURCE = "IconSource";

        /// <summary>
        /// Selectedプロパティのプロパティ名を表す定数。
        /// </summary>
        public static readonly string PROPERTY_NAME_SELECTED = "Selected";

        /// <summary>
        /// IDプロパティのプロパティ名を表す定数。
        /// </summary>
        public static readonly string PROPERTY_NAME_ID = "ID";

        /// <summary>
        /// ItemKeyプロパティのプロパティ名を表す定数。
        /// </summary>
        public static readonly string PROPERTY_NAME_ITEM_KEY = "ItemKey";

        /// @}

        #endregion

        #region construction method

        private string _name;
        /// <summary>
        /// Only _name gets an initial value, set in the constructor, so IconSource starts null,
        /// Selected false and ID 0.
        /// </summary>
        private ImageSource _iconSource;
        private bool _selected;
        private Int32 _ID;

        /// <summary>
        /// CDtItemDataクラスのデフォルトコンストラクタ
        /// </summary>
        public CDtItemData()
        {
            // Name starts empty rather than null, so GetHashCode, which calls Name.GetHashCode,
            // works on a freshly built item.
            this._name = String.Empty;
        }

        #endregion
        /// <summary>
        /// 本オブジェクトと指定されたオブジェクトが等しいかを判定する
        /// </summary>
        /// <param name="obj">比較するオブジェクト</param>
        /// <returns>
        /// 【成功条件】
        /// - 指定されたオブジェクトと本オブジェクトのランタイム型が等しい
        /// - オブジェクトの各プロパティが等しい
        /// 【失敗条件】
        /// - 指定されたオブジェクトがnull
        /// - 指定されたオブジェクトと本オブジェクトのランタイム型が等しくない
        /// - オブジェクトの各プロパティが等しくない
        /// </returns>
        public override bool Equals(object obj)
        {
            bool ret = true;
            // The runtime types must match exactly. Derived classes that call base.Equals
            // therefore go through this same type check a second time.
            if ((obj == null) || (this.GetType() != obj.GetType()))
            {
                ret = false;
            }
            else
            {
                CDtItemData castedValue = obj as CDtItemData;

                if ((ret == true) && (castedValue == null)) { ret = false; }
                if ((ret == true) && (castedValue.Name != this.Name)) { ret = false; }
                // The static Object.Equals treats two null icons as equal and otherwise defers to
                // the icon's own Equals.
                if ((ret == true) && (Equals(castedValue.IconSource, this.IconSource) == false)) { ret = false; }
                if ((ret == true) && (castedValue.Selected != this.Selected)) { ret = false; }
                if ((ret == true) && (castedValue.ID != this.ID)) { ret = false; }
                // ItemKey raises no change notification when set, yet it is still part of both
                // equality and the hash.
                if ((ret == true) && (castedValue.ItemKey != this.ItemKey)) { ret = false; }
            }
            return ret;
        }

        /// <summary>
        /// オブジェクトのハッシュコードを取得する。
        /// </summary>
        /// <returns>ハッシュコード。</returns>
        public override int GetHashCode()
        {
            // The runtime type's hash matches the exact type check in Equals. IconSource is
            // compared in Equals but not hashed, so items that differ only by icon share a hash.
            return this.GetType().GetHashCode() ^
                this.ItemKey.GetHashCode() ^
                this.Name.GetHashCode() ^
                this.Selected.GetHashCode() ^
                this.ID.GetHashCode();
        }

        /// <summary>
        /// 内容をあらわす文字列を返す。
        /// </summary>
        /// <returns>内容をあらわす文字列。</returns>
        public override string ToString()
        {
            // base.ToString() here is object.ToString, which yields the full type name. The
            // property-name constants are concatenated into the format string as the labels.
            return String.Format(CultureInfo.CurrentCulture, "base:{0}," + PROPERTY_NAME_NAME + ":{1}," + PROPERTY_NAME_ICON_SOURCE + ":{2}," + PROPERTY_NAME_SELECTED + ":{3}," + PROPERTY_NAME_ID + ":{4}," + PROPERTY_NAME_ITEM_KEY + ":{5}", base.ToString(), this.Name, this.IconSource, this.Selected, this.ID, this.ItemKey);
        }

        #region internal method

        /// <summary>
        /// プロパティ変更イベントを発生させる。
        /// </summary>
        /// <param name="i_info">変更されたプロパティ名。</param>
        protected void OnPropertyChanged(String i_info)
        {
            // With no subscribers the event field is null, so nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(i_info));
            }
        }

        #endregion

        #region property

        /// <summary>
        /// Nameを取得・設定する。
        /// </summary>
        public string Name
        {
            get { return this._name; }
            set
            {
                // String.Equals compares ordinally and accepts null, so assigning the same text
                // again raises no event. A null value is stored as given.
                if (String.Equals(this._name, value) == false)
                {
                    this._name = value;
                    this.OnPropertyChanged(PROPERTY_NAME_NAME);
                }
            }
        }

        /// <summary>
        /// IconSourceを取得・設定する。
        /// </summary>
        public ImageSource IconSource
        {
            get { return this._iconSource; }
            set
            {
                // When both icons are non-null, Object.Equals defers to the ImageSource's own
                // Equals. The event fires only when that reports a difference, or when exactly one
                // side is null.
                if (Object.Equals(this._iconSource, value) == false)
                {
                    this._iconSource = value;
                    OnPropertyChanged(PROPERTY_NAME_ICON_SOURCE);
                }
            }
        }

        /// <summary>
        /// Selectedを取得・設定する。
        /// </summary>
        public bool Selected
        {
            get { return this._selected; }
            set
            {
                // Comparing through boxed Object.Equals gives the same result as comparing the
                // bools directly. Here and for ID below, only a real change raises the event.
                if (Object.Equals(this._selected, value) == false)
                {
                    this._selected = value;
                    OnPropertyChanged(PROPERTY_NAME_SELECTED);
                }
            }
        }

        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            get { return this._ID; }
            set
            {
                if (Object.Equals(this._ID, value) == false)
                {
                    this._ID = value;
                    OnPropertyChanged(PROPERTY_NAME_ID);
                }
            }
        }

        /// <summary>
        /// アイテムのキーを取得もしくは設定する。
        /// </summary>
        public DtBindingSourceKey ItemKey { get; set; }
        #endregion

        #region INotifyPropertyChanged メンバ

        /// <summary>
        /// プロパティ バインディング変更関連イベント プロパティ
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
