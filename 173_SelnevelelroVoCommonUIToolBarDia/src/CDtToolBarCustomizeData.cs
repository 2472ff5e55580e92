/*
 * A plain data item describing one toolbar entry: label key, shown name, icon, control type and an
 * untyped dynamic control. The parameterless constructor leaves every property at its default. The
 * two-argument constructor fills only Name and IconImage, leaving LabelKey, ControlType and
 * DynamicControl for the caller to set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Selnevel.elroVo.CommonUI.ToolBarDialog
{
    public class CDtToolBarCustomizeData
    {
        #region property
        /// <summary>
        /// ラベルキー
        /// </summary>
        public string LabelKey { get; set; }
        /// <summary>
        /// 表示名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// アイコン
        /// </summary>
        public ImageSource IconImage { get; set; }
        /// <summary>
        /// ボタンタイプ
        /// </summary>
        public DtControlType ControlType { get; set; }

        /// <summary>
        /// ELROVO.Viewerで追加したDynamicButton
        /// </summary>
        public Object DynamicControl { get; set; }
        #endregion

        #region public function
        public CDtToolBarCustomizeData()
        {
        }

        public CDtToolBarCustomizeData( string i_name, ImageSource i_iconImage )
        {
            this.Name = i_name;
            this.IconImage = i_iconImage;
        }
        #endregion
    }
}
