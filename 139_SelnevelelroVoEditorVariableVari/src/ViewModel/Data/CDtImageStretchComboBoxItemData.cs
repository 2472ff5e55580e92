/*
 * Item for the image stretch drop-down, pairing a Stretch mode with a label from the
 * CDtCustomComboBoxItemData base. The setter notifies only on change, and ToString appends the
 * mode to the base text.
 */
using System.ComponentModel;
using System.Windows.Media;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Controls;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel.Data
{
    /// <summary>
    /// フィールドプロパティ画像詳細　ストレッチドロップダウンリストのデータの説明
    /// </summary>
    public class CDtImageStretchComboBoxItemData : CDtCustomComboBoxItemData
    {
        #region フィールドプロパティ

        private Stretch _stretch;

        /// <summary>
        /// ストレッチ
        /// </summary>
        [Bindable(true)]
        public Stretch Stretch
        {
            get { return _stretch; }
            set
            {
                // Stretch.None is the enum default, so constructing with None raises no Stretch
                // notification.
                if (_stretch != value)
                {
                    _stretch = value;
                    this.NotifyPropertyChanged("Stretch");
                }
            }
        }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtImageStretchComboBoxItemData() : base() { }

        /// <summary>
        /// オーバーロードコンストラクタ
        /// </summary>
        /// <param name="i_stretch">ストレッチ値</param>
        /// <param name="i_label">ラベル値</param>
        public CDtImageStretchComboBoxItemData(Stretch i_stretch, string i_label) : this()
        {
            this.Stretch      = i_stretch;
            this.Label = i_label;
        }
        #endregion

        /// <summary>
        /// ToString()メソッドのオーバーライド
        /// </summary>
        public override string ToString()
        {
            // For example, base text B with Uniform gives "[base: B, Stretch: Uniform]".
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, 
                "[base: {0}, Stretch: {1}]", base.ToString(), _stretch);
        }
    }
}
