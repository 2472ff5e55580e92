namespace Selnevel.elroVo.Editor.Variable.VariableEditor.Common
{
    /// <summary>
    /// Pack URIs for the ribbon and mode icons, so each image path is written once. Names ending in
    /// _S point to the 15x15 files with the -s suffix, and names ending in _L point to the 30x30
    /// files with the -l suffix. Keep new pairs on that scheme. Several names share a file. The
    /// EDIT_FIELD_ORDER and EDIT_GROUP icons use order_front, and the EDIT_FIELD_ALIGN icons use
    /// align_left. The group icons are defined as the button constants themselves, so changing a
    /// button's icon also changes its group's icon. These are const, so their values are copied
    /// into every assembly that compiles against them. A changed path only reaches those assemblies
    /// after they are rebuilt. A path naming a missing file still compiles, and the problem only
    /// shows when the image is loaded.
    /// </summary>
    public static class CDtVariableImageDefines
    {
        internal const string INTEGRATE_RESOURCE_PATH = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/";
        /// <summary>
        /// Base for images in the elroVo.Editor.Variable.VariableEditor assembly under
        /// Resources/Image, which is singular, unlike ImageFiles in the other base. The ",,," is
        /// the encoded authority of an application pack URI. The ";component/" part selects a
        /// resource by assembly short name and path. The mode, object, database and record icons
        /// use this base. The modal close icons use neither base and point into elroVo.CommonUI.Style
        /// directly, so changing either base does not move them.
        /// </summary>
        internal const string VARIABLE_RESOURCE_PATH = "pack://application:,,,/elroVo.Editor.Variable.VariableEditor;component/Resources/Image/";

        #region Common
        /// <summary>
        /// フォント色アイコン[Size:S(15x15)]
        /// </summary>
        public const string FONT_COLOR_ICON_S = INTEGRATE_RESOURCE_PATH + "textstyle_font_color-s.png";
        /// <summary>
        /// 線色アイコン[Size:S(15x15)]
        /// </summary>
        public const string LINE_COLOR_ICON_S = INTEGRATE_RESOURCE_PATH + "linestyle_color-s.png";
        /// <summary>
        /// シェイプ塗り色アイコン[Size:S(15x15)]
        /// </summary>
        public const string SHAPE_FILL_COLOR_ICON_S = INTEGRATE_RESOURCE_PATH + "shapestyle_fill_color-s.png";
        #endregion

        #region ObjectSelectMode.xaml
        /// <summary>
        /// オブジェクト選択モードアイコン[Size:S(15x15)]
        /// </summary>
        public const string MODE_OBJECT_SELECT_ICON_S = VARIABLE_RESOURCE_PATH + "mode_object_select-s.png";
        /// <summary>
        /// テキストオブジェクトアイコン[Size:S(15x15)]
        /// </summary>
        public const string OBJECT_TEXTBOX_ICON_S = VARIABLE_RESOURCE_PATH + "object_textbox-s.png";
        /// <summary>
        /// イメージオブジェクトアイコン[Size:S(15x15)]
        /// </summary>
        public const string OBJECT_IMAGE_ICON_S = VARIABLE_RESOURCE_PATH + "object_image-s.png";
        /// <summary>
        /// turn_left
        /// </summary>
        public const string TURN_LEFT = INTEGRATE_RESOURCE_PATH + "turn_left.png";
        /// <summary>
        /// turn_right
        /// </summary>
        public const string TURN_RIGHT = INTEGRATE_RESOURCE_PATH + "turn_right.png";
        /// <summary>
        /// ボタンアイコン[Size:small(15x15)]
        /// </summary>
        public const string MODAL_CLOSE_ICON_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/modal_close-s.png";
        /// <summary>
        /// ボタンアイコン[Size:large(30x30)]
        /// </summary>
        public const string MODAL_CLOSE_ICON_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/modal_close-l.png";
        #endregion
        #region Ribbon DatabaseSettings
        /// <summary>
        /// データベース設定ボタンのアイコン[Size:S(15x15)]
        /// </summary>
        public const string DATABASE_SETTINGS_ICON_S = VARIABLE_RESOURCE_PATH + "database_settings-s.png";
        /// <summary>
        /// データベース設定ボタンのアイコン[Size:L(30x30)]
        /// </summary>
        public const string DATABASE_SETTINGS_ICON_L = VARIABLE_RESOURCE_PATH + "database_settings-l.png";
        /// <summary>
        /// データベース接続解除ボタンのアイコン[Size:S(15x15)]
        /// </summary>
        public const string DATABASE_DISCONNECT_ICON_S = VARIABLE_RESOURCE_PATH + "database_disconnect-s.png";
        /// <summary>
        /// データベース接続解除ボタンのアイコン[Size:L(30x30)]
        /// </summary>
        public const string DATABASE_DISCONNECT_ICON_L = VARIABLE_RESOURCE_PATH + "database_disconnect-l.png";
        /// <summary>
        /// データベースを開くボタンのアイコン[Size:S(15x15)]
        /// </summary>
        public const string DATABASE_OPEN_ICON_S = VARIABLE_RESOURCE_PATH + "database_open-s.png";
        /// <summary>
        /// データベースを開くボタンのアイコン[Size:L(30x30)]
        /// </summary>
        public const string DATABASE_OPEN_ICON_L = VARIABLE_RESOURCE_PATH + "database_open-l.png";
        #endregion
        #region Ribbon RecordCheck
        /// <summary>
        /// 先頭レコードに移動ボタンのアイコン[Size:S(15x15)]
        /// </summary>
        public const string RECORD_FIRST_ICON_S = VARIABLE_RESOURCE_PATH + "record_first-s.png";
        /// <summary>
        /// 先頭レコードに移動ボタンのアイコン[Size:L(30x30)]
        /// </summary>
        public const string RECORD_FIRST_ICON_L = VARIABLE_RESOURCE_PATH + "record_first-l.png";
        /// <summary>
        /// 前レコードに移動ボタンのアイコン[Size:S(15x15)]
        /// </summary>
        public const string RECORD_PREV_ICON_S = VARIABLE_RESOURCE_PATH + "record_prev-s.png";
        /// <summary>
        /// 前レコードに移動ボタンのアイコン[Size:L(30x30)]
        /// </summary>
        public const string RECORD_PREV_ICON_L = VARIABLE_RESOURCE_PATH + "record_prev-l.png";
        /// <summary>
        /// 次レコードに移動ボタンのアイコン[Size:S(15x15)]
        /// </summary>
        public const string RECORD_NEXT_ICON_S = VARIABLE_RESOURCE_PATH + "record_next-s.png";
        /// <summary>
        /// 次レコードに移動ボタンのアイコン[Size:L(30x30)]
        /// </summary>
        public const string RECORD_NEXT_ICON_L = VARIABLE_RESOURCE_PATH + "record_next-l.png";
        /// <summary>
        /// 最終レコードに移動ボタンのアイコン[Size:S(15x15)]
        /// </summary>
        public const string RECORD_LAST_ICON_S = VARIABLE_RESOURCE_PATH + "record_last-s.png";
        /// <summary>
        /// 最終レコードに移動ボタンのアイコン[Size:L(30x30)]
        /// </summary>
        public const string RECORD_LAST_ICON_L = VARIABLE_RESOURCE_PATH + "record_last-l.png";
        /// <summary>
        /// データチェックボタンのアイコン[Size:S(15x15)]
        /// </summary>
        public const string RECORD_CHECK_ICON_S = VARIABLE_RESOURCE_PATH + "record_check-s.png";
        /// <summary>
        /// データチェックボタンのアイコン[Size:L(30x30)]
        /// </summary>
        public const string RECORD_CHECK_ICON_L = VARIABLE_RESOURCE_PATH + "record_check-l.png";
        #endregion
        #region Ribbon Edit
        /// <summary>
        /// 前面へ移動ボタンのアイコン[Size:S(15x15)]
        /// </summary>
        public const string ORDER_FRONT_ICON_S = INTEGRATE_RESOURCE_PATH + "order_front-s.png";
        /// <summary>
        /// 前面へ移動ボタンのアイコン[Size:L(30x30)]
        /// </summary>
        public const string ORDER_FRONT_ICON_L = INTEGRATE_RESOURCE_PATH + "order_front-l.png";
        /// <summary>
        /// 背面へ移動ボタンのアイコン[Size:S(15x15)]
        /// </summary>
        public const string ORDER_BACK_ICON_S = INTEGRATE_RESOURCE_PATH + "order_back-s.png";
        /// <summary>
        /// 背面へ移動ボタンのアイコン[Size:L(30x30)]
        /// </summary>
        public const string ORDER_BACK_ICON_L = INTEGRATE_RESOURCE_PATH + "order_back-l.png";
        /// <summary>
        /// 前面に重ねるボタンのアイコン[Size:S(15x15)]
        /// </summary>
        public const string ORDER_FORWARD_ICON_S = INTEGRATE_RESOURCE_PATH + "order_forward-s.png";
        /// <summary>
        /// 前面に重ねるボタンのアイコン[Size:L(30x30)]
        /// </summary>
        public const string ORDER_FORWARD_ICON_L = INTEGRATE_RESOURCE_PATH + "order_forward-l.png";
        /// <summary>
        /// 背面に重ねるボタンのアイコン[Size:S(15x15)]
        /// </summary>
        public const string ORDER_BACKWARD_ICON_S = INTEGRATE_RESOURCE_PATH + "order_backward-s.png";
        /// <summary>
        /// 背面に重ねるボタンのアイコン[Size:L(30x30)]
        /// </summary>
        public const string ORDER_BACKWARD_ICON_L = INTEGRATE_RESOURCE_PATH + "order_backward-l.png";
        /// <summary>
        /// 編集フィールドの順序のアイコン[Size:S(15x15)]
        /// </summary>
        public const string EDIT_FIELD_ORDER_ICON_S = INTEGRATE_RESOURCE_PATH + "order_front-s.png";
        /// <summary>
        /// 編集フィールドの順序のアイコン[Size:L(30x30)]
        /// </summary>
        public const string EDIT_FIELD_ORDER_ICON_L = INTEGRATE_RESOURCE_PATH + "order_front-l.png";
        /// <summary>
        /// オブジェクトの左端揃えボタンのアイコン[Size:S(15x15)]
        /// </summary>
        public const string ALIGN_LEFT_ICON_S = INTEGRATE_RESOURCE_PATH + "align_left-s.png";
        /// <summary>
        /// オブジェクトの左端揃えボタンのアイコン[Size:L(30x30)]
        /// </summary>
        public const string ALIGN_LEFT_ICON_L = INTEGRATE_RESOURCE_PATH + "align_left-l.png";
        /// <summary>
        /// オブジェクトの水平方向の中央に揃えるボタンのアイコン[Size:S(15x15)]
        /// </summary>
        public const string ALIGN_HORIZONTAL_CENTER_ICON_S = INTEGRATE_RESOURCE_PATH + "align_horizontal_center-s.png";
        /// <summary>
        /// オブジェクトの水平方向の中央に揃えるボタンのアイコン[Size:L(30x30)]
        /// </summary>
        public const string ALIGN_HORIZONTAL_CENTER_ICON_L = INTEGRATE_RESOURCE_PATH + "align_horizontal_center-l.png";
        /// <summary>
        /// オブジェクトの右端揃えボタンのアイコン[Size:S(15x15)]
        /// </summary>
        public const string ALIGN_RIGHT_ICON_S = INTEGRATE_RESOURCE_PATH + "align_right-s.png";
        /// <summary>
        /// オブジェクトの右端揃えボタンのアイコン[Size:L(30x30)]
        /// </summary>
        public const string ALIGN_RIGHT_ICON_L = INTEGRATE_RESOURCE_PATH + "align_right-l.png";
        /// <summary>
        /// オブジェクトの水平方向への均等配置ボタンのアイコン[Size:S(15x15)]
        /// </summary>
        public const string ALIGN_FULL_JUSTIFY_ICON_S = INTEGRATE_RESOURCE_PATH + "align_full_justify-s.png";
        /// <summary>
        /// オブジェクトの水平方向への均等配置ボタンのアイコン[Size:L(30x30)]
        /// </summary>
        public const string ALIGN_FULL_JUSTIFY_ICON_L = INTEGRATE_RESOURCE_PATH + "align_full_justify-l.png";
        /// <summary>
        /// オブジェクトの上端揃えボタンのアイコン[Size:S(15x15)]
        /// </summary>
        public const string ALIGN_TOP_ICON_S = INTEGRATE_RESOURCE_PATH + "align_top-s.png";
        /// <summary>
        /// オブジェクトの上端揃えボタンのアイコン[Size:L(30x30)]
        /// </summary>
        public const string ALIGN_TOP_ICON_L = INTEGRATE_RESOURCE_PATH + "align_top-l.png";
        /// <summary>
        /// オブジェクトの垂直方向の中央に揃えるボタンのアイコン[Size:S(15x15)]
        /// </summary>
        public const string ALIGN_VERTICAL_CENTER_ICON_S = INTEGRATE_RESOURCE_PATH + "align_vertical_center-s.png";
        /// <summary>
        /// オブジェクトの垂直方向の中央に揃えるボタンのアイコン[Size:L(30x30)]
        /// </summary>
        public const string ALIGN_VERTICAL_CENTER_ICON_L = INTEGRATE_RESOURCE_PATH + "align_vertical_center-l.png";
        /// <summary>
        /// オブジェクトの下端揃えボタンのアイコン[Size:S(15x15)]
        /// </summary>
        public const string ALIGN_BOTTOM_ICON_S = INTEGRATE_RESOURCE_PATH + "align_bottom-s.png";
        /// <summary>
        /// オブジェクトの下端揃えボタンのアイコン[Size:L(30x30)]
        /// </summary>
        public const string ALIGN_BOTTOM_ICON_L = INTEGRATE_RESOURCE_PATH + "align_bottom-l.png";
        /// <summary>
        /// 編集フィールドの揃えのアイコン[Size:S(15x15)]
        /// </summary>
        public const string EDIT_FIELD_ALIGN_ICON_S = INTEGRATE_RESOURCE_PATH + "align_left-s.png";
        /// <summary>
        /// 編集フィールドの揃えのアイコン[Size:L(30x30)]
        /// </summary>
        public const string EDIT_FIELD_ALIGN_ICON_L = INTEGRATE_RESOURCE_PATH + "align_left-l.png";
        #endregion
        #region Ribbon Menulist
        #region DataBaseGroup
        /// <summary>
        /// データベースグループのアイコン[Size:S(15x15)]
        /// </summary>
        public const string DATABASE_GROUP_ICON_S = DATABASE_SETTINGS_ICON_S;
        /// <summary>
        /// データベースグループのアイコン[Size:L(30x30)]
        /// </summary>
        public const string DATABASE_GROUP_ICON_L = DATABASE_SETTINGS_ICON_L;
        #endregion
        #region EditGroup
        /// <summary>
        /// 編集グループのアイコン[Size:S(15x15)]
        /// </summary>
        public const string EDIT_GROUP_ICON_S = INTEGRATE_RESOURCE_PATH + "order_front-s.png";
        /// <summary>
        /// 編集グループのアイコン[Size:L(30x30)]
        /// </summary>
        public const string EDIT_GROUP_ICON_L = INTEGRATE_RESOURCE_PATH + "order_front-l.png";
        #endregion
        #region DataGroup
        /// <summary>
        /// データグループのアイコン[Size:S(15x15)]
        /// </summary>
        public const string RECORD_CHECK_GROUP_ICON_S = RECORD_CHECK_ICON_S;
        /// <summary>
        /// データグループのアイコン[Size:L(30x30)]
        /// </summary>
        public const string RECORD_CHECK_GROUP_ICON_L = RECORD_CHECK_ICON_L;
        #endregion
        #region ClosGroup
        /// <summary>
        /// 閉じるグループのアイコン[Size:S(15x15)]
        /// </summary>
        public const string MODAL_CLOSE_GROUP_ICON_S = MODAL_CLOSE_ICON_S;
        /// <summary>
        /// 閉じるグループのアイコン[Size:L(30x30)]
        /// </summary>
        public const string MODAL_CLOSE_GROUP_ICON_L = MODAL_CLOSE_ICON_L;
        #endregion
        #endregion
    }
}
