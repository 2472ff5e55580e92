/*
 * Item for the image alignment drop-down, pairing a horizontal and a vertical alignment with a
 * label from the CDtCustomComboBoxItemData base. Each setter raises PropertyChanged through the
 * base only when the value really changes. ToString prints the base text followed by both
 * alignments.
 */
using System.ComponentModel;
using System.Windows;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Controls;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel.Data
{
    /// <summary>
    /// フィールドプロパティ画像詳細　配置ドロップダウンリストのデータの説明
    /// </summary>
    public class CDtImageAlignmentComboBoxItemData : CDtCustomComboBoxItemData
    {
        #region フィールドプロパティ

        private HorizontalAlignment _horizontalAlignment;
        private VerticalAlignment _verticalAlignment;

        /// <summary>
        /// 水平配置
        /// </summary>
        [Bindable(true)]
        public HorizontalAlignment HorizontalAlignment
        {
            get { return _horizontalAlignment; }
            set
            {
                // Assigning the current value again raises no event.
                if (_horizontalAlignment != value)
                {
                    _horizontalAlignment = value;
                    this.NotifyPropertyChanged("HorizontalAlignment");
                }
            }
        }

        /// <summary>
        /// 垂直配置
        /// </summary>
        [Bindable(true)]
        public VerticalAlignment VerticalAlignment
        {
            get { return _verticalAlignment; }
            set
            {
                if (_verticalAlignment != value)
                {
                    _verticalAlignment = value;
                    this.NotifyPropertyChanged("VerticalAlignment");
                }
            }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtImageAlignmentComboBoxItemData() : base() { }

        /// <summary>
        /// オーバーロードコンストラクタ
        /// </summary>
        /// <param name="i_horizontalAlignment">水平配置</param>
        /// <param name="i_verticalAlignment">垂直配置</param>
        /// <param name="i_label">ラベル</param>
        public CDtImageAlignmentComboBoxItemData(
            HorizontalAlignment i_horizontalAlignment,
            VerticalAlignment i_verticalAlignment,
            string i_label)
            : this()
        {
            // The constructor goes through the setters, so only values that differ from the enum
            // defaults raise notifications. HorizontalAlignment.Left and VerticalAlignment.Top
            // equal the defaults and raise none.
            this.HorizontalAlignment = i_horizontalAlignment;
            this.VerticalAlignment   = i_verticalAlignment;
            this.Label = i_label;
        }

        #endregion

        #region メソッド

        /// <summary>
        /// ToString()メソッドのオーバーライド
        /// </summary>
        public override string ToString()
        {
            // For example, base text B with Center and Bottom gives "[base: B,
            // HorizontalAlignment: Center, VerticalAlignment: Bottom]".
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, 
                "[base: {0}, HorizontalAlignment: {1}, VerticalAlignment: {2}]", 
                base.ToString(), _horizontalAlignment, _verticalAlignment);
        }

        #endregion
    }
}
