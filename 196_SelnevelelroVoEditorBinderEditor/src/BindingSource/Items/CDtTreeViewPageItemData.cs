/*
 * Backs a page node in a tree view with expand, foreground and index state. Each setter raises the
 * base OnPropertyChanged with its name constant only when the stored value changes. Chapter items
 * hold these objects in their Pages collection.
 */
namespace Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items
{
    using System.Windows.Media;

    /// <summary>
    /// TreeView の ページ表示に対応するデータです。
    /// </summary>
    public class CDtTreeViewPageItemData : CDtItemData
    {
        /// <summary>プロパティ情報： Expanded</summary>
        public static readonly string PROPERTY_NAME_IS_EXPANDED = "IsExpanded";

        /// <summary>プロパティ情報： IsForeground</summary>
        public static readonly string PROPERTY_NAME_IS_FOREGROUND = "Foreground";

        /// <summary>プロパティ情報： Index</summary>
        public static readonly string PROPERTY_NAME_INDEX = "Index";

        /// <summary>展開状態のサンプルです。</summary>
        private bool _isExpanded;

        /// <summary>文字列色のサンプルです。</summary>
        private Brush _foreground;

        /// <summary>ページの登録順を示すサンプルです。</summary>
        private int _index;

        /// <summary>
        /// デフォルトコンストラクタです。
        /// </summary>
        public CDtTreeViewPageItemData()
        {
            // Foreground starts black, while IsExpanded and Index keep their defaults of false and
            // 0.
            _foreground = Brushes.Black;
        }

        /// <summary>
        /// 展開状態の取得・設定を行います。
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                // Boxed values are compared with object.Equals, so repeating the same value raises
                // no notification.
                if (!Equals(_isExpanded, value))
                {
                    _isExpanded = value;
                    this.OnPropertyChanged(PROPERTY_NAME_IS_EXPANDED);
                }
            }
        }

        /// <summary>
        /// フォアグラウンドの取得・設定を行います。
        /// </summary>
        public Brush Foreground
        {
            get
            {
                return _foreground;
            }
            set
            {
                // Assigning the same brush instance again is seen as equal and raises nothing.
                if (!Equals(_foreground, value))
                {
                    _foreground = value;
                    this.OnPropertyChanged(PROPERTY_NAME_IS_FOREGROUND);
                }
            }
        }

        /// <summary>
        /// ページのインデックスの取得・設定を行います。
        /// </summary>
        public int Index
        {
            get
            {
                return _index;
            }
            set
            {
                // For example, setting Index from 0 to 3 raises PropertyChanged with "Index";
                // setting 3 again does nothing.
                if (!Equals(_index, value))
                {
                    _index = value;
                    this.OnPropertyChanged(PROPERTY_NAME_INDEX);
                }
            }
        }

        /// <summary>
        /// 自クラスを文字列に変換します。
        /// </summary>
        /// <returns>文字列に変換したオブジェクト。</returns>
        public override string ToString()
        {
            // Labels come from the name constants, so a new instance prints "Base: <base>
            // IsExpanded: False Foreground: #FF000000 Index: 0".
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0} " + PROPERTY_NAME_IS_EXPANDED + ": {1} " + PROPERTY_NAME_IS_FOREGROUND  + ": {2} " + PROPERTY_NAME_INDEX +": {3}", base.ToString(), _isExpanded, _foreground, _index);
        }
    }
}
