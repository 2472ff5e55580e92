/*
 * Holds one folder-color choice: the color value, its icon name, the radio button's name and
 * reference, the image control and a position index. The color dialog builds eight of these, finds
 * an entry by color value or by button name, and copies the yellow one as its default. Each member
 * is a plain get/set property over a backing field.
 */
using System;
using System.Windows.Controls;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// フォルダの色ダイアログデータクラス
    /// </summary>
    public class CDtCabinetFolderColorDialogData
    {
        #region CDtCabinetFolderColorDialogData プロパティ

        #region Color
        /// <summary>
        /// Compared against a requested color to find the matching entry.
        /// </summary>
        private System.Drawing.Color _Color;

        /// <summary>
        /// プロパティ用
        /// </summary>
        public System.Drawing.Color Color
        {
            get { return _Color; }
            set { _Color = value; }
        }

        #endregion Color

        #region IconName
        private String _IconName;

        /// <summary>
        /// プロパティ用
        /// </summary>
        public String IconName
        {
            get { return _IconName; }
            set { _IconName = value; }
        }

        #endregion IconName

        #region ButtonName
        private String _ButtonName;

        /// <summary>
        /// プロパティ用
        /// </summary>
        public String ButtonName
        {
            get { return _ButtonName; }
            set { _ButtonName = value; }
        }

        #endregion ButtonName

        #region RadioButtonObject
        private RadioButton _RadioButtonObject;

        /// <summary>
        /// ラジオボタンへの参照
        /// </summary>
        public RadioButton RadioButtonObject
        {
            get { return _RadioButtonObject; }
            set { _RadioButtonObject = value; }
        }

        #endregion RadioButtonObject

        #region ImageObject
        private Image _ImageObject;

        /// <summary>
        /// Imageオブジェクト
        /// </summary>
        public Image ImageObject
        {
            get { return _ImageObject; }
            set { _ImageObject = value; }
        } 

        #endregion ImageObject

        #region Index
        /// <summary>
        /// Row position used by the color dialog's key handling: 1 to 4 is the top row, 5 to 8 the
        /// bottom row.
        /// </summary>
        private Int32 _Index;

        /// <summary>
        /// Indexの値
        /// </summary>
        public Int32 Index
        {
            get { return _Index; }
            set { _Index = value; }
        } 

        #endregion Index

        #endregion CDtCabinetFolderColorDialogData プロパティ
        
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_buttonName">ボタンの名前</param>
        /// <param name="i_color">マイコレ上で表示してる色</param>
        /// <param name="i_iconName">色決めてあるアイコンの名前</param>
        /// <param name="i_radioButtonObject">ボタンへの参照を保持</param>
        /// <param name="i_imageObject">Imageへの参照</param>
        /// <param name="i_index">色表示場所</param>
        public CDtCabinetFolderColorDialogData(System.String i_buttonName, System.Drawing.Color i_color,
                                                 System.String i_iconName, RadioButton i_radioButtonObject, Image i_imageObject,
                                                 Int32 i_index)
        {
            // Stores the control references as given, so the entry acts directly on the dialog's
            // live controls.
            this.ButtonName = i_buttonName;
            this.Color = i_color;
            this.IconName = i_iconName;
            this.RadioButtonObject = i_radioButtonObject;
            this.ImageObject = i_imageObject;
            this.Index = i_index;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_colorData">色設定クラス</param>
        public CDtCabinetFolderColorDialogData(CDtCabinetFolderColorDialogData i_colorData)
        {
            // [引数確認]
            if (i_colorData == null)
            {
                // A null argument is passed to ValidateArgument, and its return value becomes the
                // source for the copy.
                i_colorData = CDtBrowserUtility.ValidateArgument<CDtCabinetFolderColorDialogData>(i_colorData, "i_colorData");
            }

            // Copies each property; the radio button and image are shared references, so the copy
            // and the original point at the same controls.
            this.ButtonName = i_colorData.ButtonName;
            this.Color = i_colorData.Color;
            this.IconName = i_colorData.IconName;
            this.RadioButtonObject = i_colorData.RadioButtonObject;
            this.ImageObject = i_colorData.ImageObject;
            this.Index = i_colorData.Index;
        }

        #endregion コンストラクタ
    }
}
