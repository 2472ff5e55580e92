using System;
using System.Windows.Media;

namespace Selnevel.elroVo.CommonUI.ToolBarDialog
{
    /// <summary>
    /// ToolBarDialog上で使用するリストボックスのデータクラス
    /// </summary>
    class CDtListBoxData
    {
        /// <summary>
        /// アイコンの画像
        /// </summary>
        public ImageSource IconImage { get; set; }

        /// <summary>
        /// リストボックスに表示する名称
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// コントロールタイプ
        /// </summary>
        public DtControlType ControlType { get; set; }

        /// <summary>
        /// アイテムID
        /// </summary>
        public String Id { get; set; }

        /// <summary>
        /// ダイナミックコントロール制御用設定クラス
        /// </summary>
        public object DynamicControl { get; set; }
    }
}
