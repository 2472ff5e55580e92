/*
 * One row of a print-pattern tooltip: a name, a value and a usable flag, each raising
 * PropertyChanged when it changes. Two internal integers hold setting attributes, one from the
 * print-time settings file and one from the source print pattern. Neither integer raises a
 * notification.
 */
using System.ComponentModel;

namespace Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items
{
    /// <summary>
    /// 印刷パターンペインのツールチップに表示する情報を保持しているクラス
    /// </summary>
    public class CDtPrintTemplateToolTipData : INotifyPropertyChanged
    {
        #region constants

        /// <summary>項目名のプロパティ名を表す定数。</summary>
        public const string PROPERTY_NAME_ITEM_NAME = "ItemName";

        /// <summary>項目の値のプロパティ名を表す定数。</summary>
        public const string PROPERTY_NAME_ITEM_VALUE = "ItemValue";

        /// <summary>使用可能かどかのプロパティ名を表す定数。</summary>
        private const string PROPERTY_NAME_USABLE = "Usable";

        #endregion

        #region internal property

        /// <summary>
        /// 印刷時に参照するファイルで設定された項目の設定状況を表す値を取得・設定する。
        /// </summary>
        internal int PrintSettingsAttribute { get; set; }

        /// <summary>
        /// 編集元となった印刷パターンの項目の設定状況を表す値を取得・設定する。
        /// </summary>
        internal int PrintTemplateSettingsAttribute { get; set; }

        #endregion

        #region private field

        /// <summary>
        /// The strings start empty and the usable flag true, so a new row shows no text and counts
        /// as usable.
        /// </summary>
        private string _itemName = string.Empty;

        private string _itemValue = string.Empty;

        private bool _usable = true;

        #endregion

        #region public property

        /// <summary>
        /// 印刷パターンペインのツールチップに表示する項目名を取得・設定する
        /// </summary>
        public string ItemName
        {
            get
            {
                return this._itemName;
            }
            set
            {
                // String != is an ordinal value comparison, so assigning equal text raises
                // nothing. ItemValue below behaves the same way.
                if (this._itemName != value)
                {
                    this._itemName = value;
                    OnPropertyChanged(PROPERTY_NAME_ITEM_NAME);
                }
            }
        }

        /// <summary>
        /// 印刷パターンペインのツールチップに表示する項目の値の取得・設定をおこなう
        /// </summary>
        public string ItemValue
        {
            get
            {
                return _itemValue;
            }
            set
            {
                if(_itemValue !=value)
                {
                    _itemValue = value;
                    OnPropertyChanged(PROPERTY_NAME_ITEM_VALUE);
                }
            }
        }
        /// <summary>
        /// 設定項目が使用可能かどうかを取得・設定する
        /// </summary>
        public bool Usable
        {
            get
            {
                return _usable;
            }
            set
            {
                // Only a real change raises the event, using the private Usable name constant.
                if(_usable !=value)
                {
                    _usable = value;
                    OnPropertyChanged(PROPERTY_NAME_USABLE);
                }
            }
        }

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtPrintTemplateToolTipData()
        {
            // _usable is already true from its initializer, so this assignment finds no change and
            // raises no event.
            this.Usable = true;
        }
        #region public event
        /// <summary>
        /// プロパティが変更された際に発生するイベント
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region private method
        /// <summary>
        /// 指定したプロパティ名に対応するプロパティの値が変更された時に PropertyChanged イベントを発生させる
        /// </summary>
        /// <param name="i_info">変更されたプロパティ名</param>
        protected void OnPropertyChanged(string i_info)
        {
            // With no subscribers the event is null and nothing is raised.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(i_info));
            }
        }
        #endregion
    }
}
