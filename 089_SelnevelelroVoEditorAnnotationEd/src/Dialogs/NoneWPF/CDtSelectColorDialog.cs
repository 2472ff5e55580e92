/*
 * Wraps the Windows Forms color picker for WPF callers. ShowDialog copies the current WPF color
 * and the custom color list into the picker, and on OK copies the chosen color and the custom
 * colors back, converting the color channel by channel as alpha, red, green and blue. On cancel
 * neither value changes. The color starts as black and the custom colors as null.
 */
using System.Windows.Forms;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.NoneWPF
{
    /// <summary>
    /// 色を選択するダイアログです。
    /// </summary>
    internal sealed class CDtSelectColorDialog
    {
        /// <summary>
        /// 選択された色
        /// </summary>
        private Color m_color;

        /// <summary>
        /// ユーザー設定の色
        /// </summary>
        private int[] m_customColors;

        /// <summary>
        /// イニシャライズメソッド
        /// </summary>
        public CDtSelectColorDialog()
        {
            this.m_color = Colors.Black;
        }

        /// <summary>
        /// 色を取得または設定します
        /// </summary>
        public Color Color
        {
            get { return this.m_color; }
            set { this.m_color = value; }
        }

        /// <summary>
        /// ユーザー設定の色を取得または設定します
        /// </summary>
        public int[] CustomColors
        {
            get { return this.m_customColors; }
            set { this.m_customColors = value; }
        }

        /// <summary>
        /// 色を設定するダイアログを開きます。
        /// </summary>
        /// <returns>OK=true, キャンセル=false</returns>
        public bool ShowDialog()
        {
            ColorDialog colorDialog = null;
            try
            {
                // Created inside try so that the finally block disposes it after the dialog
                // closes, on every return path.
                colorDialog = new ColorDialog();

                //ユーザー設定の色があれば設定
                colorDialog.CustomColors = this.m_customColors;

                //メンバ変数の色を選択ダイアログの色に設定する
                Color member    = this.m_color;
                // Converted per channel because the Forms dialog uses System.Drawing.Color; for
                // example, opaque red (255, 255, 0, 0) maps to the same four values.
                colorDialog.Color = System.Drawing.Color.FromArgb(member.A, member.R, member.G, member.B);

                //ダイアログを表示
                if (colorDialog.ShowDialog() == DialogResult.OK)
                {
                    //色を記憶
                    this.m_color = Color.FromArgb(colorDialog.Color.A, colorDialog.Color.R, colorDialog.Color.G, colorDialog.Color.B);
                    // ユーザー設定の色があれば記憶
                    this.m_customColors = colorDialog.CustomColors;

                    // OK: the color and the custom color list have been stored.
                    return true;
                }

                // Cancel or close: nothing is stored.
                return false;
            }
            finally
            {
                //リソース解放
                colorDialog.Dispose();
            }

        }
    }
}
