/*
 * Holds a fixed snapshot of pane layout settings: an editing mode, visibility flags for two panes,
 * a pane width and the ID of the selected tab. The public constructor sets all five values once,
 * and the properties only read them back, so an instance never changes after it is built. The
 * parameterless constructor is private, so callers must use the five-argument one. The nullable
 * fields let a caller leave any flag or the width unset, and ToString writes all five values in a
 * fixed "Name : value" order.
 */
using System;
using System.Linq;
using System.Text;

namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// アノテーションペイン情報.
    /// </summary>
    public class CDtAnnotationPaneData
    {
        #region Member

        /// <summary>編集モード</summary>
        private SettingDatas _editingMode;

        /// <summary>ナビゲーションペイン表示かどうか</summary>
        private Nullable<Boolean> _isNavigationPaneVisible;

        /// <summary>プロパティペイン表示かどうか</summary>
        private Nullable<Boolean> _isPropertyPaneVisible;

        /// <summary>ナビゲーションペインの幅</summary>
        private Nullable<Double> _navigationPaneWidth;

        /// <summary>選択しているナビゲーションタブのID</summary>
        private String _selectedNavigationTabID;
        #endregion

        #region Property
        /// <summary>
        /// 編集モード
        /// </summary>
        public SettingDatas EditingMode
        {
            get
            {
                return _editingMode;
            }
        }

        /// <summary>
        /// ナビゲーションペイン表示かどうか
        /// </summary>
        public Nullable<Boolean> IsNavigationPaneVisible
        {
            get
            {
                return _isNavigationPaneVisible;
            }
        }

        /// <summary>
        /// プロパティペイン表示かどうか
        /// </summary>
        public Nullable<Boolean> IsPropertyPaneVisible
        {
            get
            {
                return _isPropertyPaneVisible;
            }
        }

        /// <summary>
        /// ナビゲーションペインの幅
        /// </summary>
        public Nullable<Double> NavigationPaneWidth
        {
            get
            {
                return _navigationPaneWidth;
            }
        }

        /// <summary>
        /// 選択しているナビゲーションタブのID
        /// </summary>
        public string SelectedNavigationTabID
        {
            get
            {
                return _selectedNavigationTabID;
            }
        }
        #endregion

        #region Construction
        /// <summary>
        /// コンストラクター
        /// </summary>
        private CDtAnnotationPaneData()
        {
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_editingMode">編集モード</param>
        /// <param name="i_isNavigationPaneVisible">ナビゲーションペイン表示かどうか</param>
        /// <param name="i_isPropertyPaneVisible">プロパティペイン表示かどうか</param>
        /// <param name="i_navigationPaneWidth">ナビゲーションペインの幅</param>
        /// <param name="i_selectedNavigationTabID">選択しているナビゲーションタブID</param>
        public CDtAnnotationPaneData(
            SettingDatas i_editingMode,
            Nullable<Boolean> i_isNavigationPaneVisible,
            Nullable<Boolean> i_isPropertyPaneVisible,
            Nullable<Double> i_navigationPaneWidth,
            String i_selectedNavigationTabID
        )
        {
            // Nothing is validated: null flags, a null width or a null tab ID are stored as given
            // and come back unchanged from the getters.
            this._editingMode = i_editingMode;
            this._isNavigationPaneVisible = i_isNavigationPaneVisible;
            this._isPropertyPaneVisible = i_isPropertyPaneVisible;
            this._navigationPaneWidth = i_navigationPaneWidth;
            this._selectedNavigationTabID = i_selectedNavigationTabID;
        }
        #endregion

        #region  Methods

        /// <summary>
        /// 文字列化
        /// </summary>
        /// <returns>文字列化結果</returns>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("EditingMode : ").Append(this.EditingMode);
            // A nullable with no value boxes to null, and StringBuilder.Append(object) adds
            // nothing for null, so an unset flag appears as "IsNavigationPaneVisible : " with no
            // value after it.
            builder.Append(", IsNavigationPaneVisible : ").Append(this.IsNavigationPaneVisible);
            builder.Append(", IsPropertyPaneVisible : ").Append(this.IsPropertyPaneVisible);
            // The width is formatted with the current culture, so a width of 250.5 can appear as
            // "250,5" under a culture that uses a comma as its decimal separator.
            builder.Append(", NavigationPaneWidth : ").Append(this.NavigationPaneWidth);
            builder.Append(", SelectedNavigationTabID : ").Append(this.SelectedNavigationTabID);

            // Example result with all values set: "EditingMode : X, IsNavigationPaneVisible :
            // True, IsPropertyPaneVisible : False, NavigationPaneWidth : 250,
            // SelectedNavigationTabID : tab1".
            return builder.ToString();
        }
        #endregion
    }
}
