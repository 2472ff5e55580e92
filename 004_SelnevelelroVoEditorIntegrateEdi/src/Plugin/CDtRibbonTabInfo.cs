using System;
using System.Windows;
using System.Windows.Controls.Ribbon;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Plugin
{
    /// <summary>
    /// 編集モードが提供するリボンタブの情報
    /// </summary>
    /// <remarks>
    /// The tab itself, its view model and its resources are obtained through the handlers each time they are
    /// read, so the editing mode decides when they are created.
    /// </remarks>
    public class CDtRibbonTabInfo
    {
        #region メンバ変数


        /// <summary>ViewModel取得処理</summary>
        private readonly Func<object> m_getViewModel;

        /// <summary>リソース取得処理</summary>
        private readonly Func<ResourceDictionary> m_getResource;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// リボンタブの情報を生成する
        /// </summary>
        /// <param name="i_editModeKey">編集モードのキー</param>
        /// <param name="i_getRibbonTab">リボンタブ取得処理</param>
        /// <param name="i_ribbonTabID">リボンタブのID</param>
        /// <param name="i_ribbonTabHeader">リボンタブのヘッダーに表示する文字列</param>
        /// <param name="i_isModal">モーダルなタブ(他のタブを隠して表示する)かどうか</param>
        public CDtRibbonTabInfo(string i_editModeKey, GetRibbonTabHandler i_getRibbonTab, string i_ribbonTabID, string i_ribbonTabHeader, bool i_isModal)
            : this(i_editModeKey, i_getRibbonTab, i_ribbonTabID, i_ribbonTabHeader, i_isModal, null, null)
        {
        }

        /// <summary>
        /// リボンタブの情報を生成する
        /// </summary>
        /// <param name="i_editModeKey">編集モードのキー</param>
        /// <param name="i_getRibbonTab">リボンタブ取得処理</param>
        /// <param name="i_ribbonTabID">リボンタブのID</param>
        /// <param name="i_ribbonTabHeader">リボンタブのヘッダーに表示する文字列</param>
        /// <param name="i_isModal">モーダルなタブ(他のタブを隠して表示する)かどうか</param>
        /// <param name="i_getViewModel">リボンタブのViewModel取得処理</param>
        /// <param name="i_getResource">リボンタブのリソース取得処理</param>
        public CDtRibbonTabInfo(string i_editModeKey, GetRibbonTabHandler i_getRibbonTab, string i_ribbonTabID, string i_ribbonTabHeader, bool i_isModal, Func<object> i_getViewModel, Func<ResourceDictionary> i_getResource)
        {
            this.EditModeKey = i_editModeKey;
            this.RibbonTabID = i_ribbonTabID;
            this.RibbonTabHeader = i_ribbonTabHeader;
            this.IsModal = i_isModal;
            this.GetRibbonTab = i_getRibbonTab;
            m_getViewModel = i_getViewModel;
            m_getResource = i_getResource;
        }

        #endregion

        #region プロパティ

        /// <summary>編集モードのキー (フレームワークのタブは最後のモードレスのモードを記憶する)</summary>
        public string EditModeKey { get; set; }

        /// <summary>リボンタブのID</summary>
        public string RibbonTabID { get; private set; }

        /// <summary>リボンタブのヘッダーに表示する文字列</summary>
        public string RibbonTabHeader { get; private set; }

        /// <summary>モーダルなタブかどうか</summary>
        public bool IsModal { get; private set; }

        /// <summary>リボンタブのViewModel (取得処理がない場合は null)</summary>
        public object ViewModel
        {
            get { return m_getViewModel != null ? m_getViewModel() : null; }
        }

        /// <summary>リボンタブのリソース (取得処理がない場合は null)</summary>
        public ResourceDictionary Resource
        {
            get { return m_getResource != null ? m_getResource() : null; }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// リボンタブ取得処理 (呼び出すとリボンタブを返す)
        /// </summary>
        public GetRibbonTabHandler GetRibbonTab { get; private set; }

        #endregion
    }
}
