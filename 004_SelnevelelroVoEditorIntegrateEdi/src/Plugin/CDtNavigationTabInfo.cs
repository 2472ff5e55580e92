/*
 * Describes one navigation tab offered by an editing mode: its style, delegates that build its
 * view and its command bindings on request, an identifying key, and optional header text and
 * image. All values are fixed at construction. The main window finds a tab by comparing
 * NavigationTabID with the selected tab's view model, so that key is how a selection maps back to
 * this object.
 */
namespace Selnevel.elroVo.Editor.Integrate.Editor.Plugin
{
    /// <summary>
    /// 編集モードが提供するナビゲーションタブの情報
    /// </summary>
    public class CDtNavigationTabInfo
    {
        /// <summary>
        /// ナビゲーションタブの情報を生成する
        /// </summary>
        /// <param name="editModeKey">編集モードのキー</param>
        /// <param name="style">ナビゲーションタブのスタイル</param>
        /// <param name="createNavigationDelegate">ナビゲーションタブのビュー取得処理</param>
        /// <param name="commandBindingsDelegate">ナビゲーションタブのコマンドバインディング取得処理</param>
        /// <param name="dataTemplateKey">ナビゲーションタブのキー</param>
        /// <param name="headerText">タブ見出しの用語集のキー</param>
        /// <param name="headerSource">タブ見出しの画像のパス</param>
        public CDtNavigationTabInfo(string editModeKey, DtNavigationStyle style, GetNavigationTabHandler createNavigationDelegate, GetNavigationTabCommandBindingsHandler commandBindingsDelegate, string dataTemplateKey, string headerText, string headerSource)
        {
            this.EditModeKey = editModeKey;
            this.NavigationStyle = style;
            // The delegate is stored, not invoked, so the view is created only when a caller later
            // calls it.
            this.GetNavigationTab = createNavigationDelegate;
            this.GetNavigationTabCommandBindings = commandBindingsDelegate;
            // The dataTemplateKey parameter becomes NavigationTabID. The main window takes the
            // first tab whose ID matches the selection, so keys should differ within one mode's
            // tab list.
            this.NavigationTabID = dataTemplateKey;
            // The shorter constructor passes null here and for the image path, for tabs whose view
            // supplies its own header.
            this.TabItemTitleGlossaryID = headerText;
            this.TabItemHeaderImagePath = headerSource;
        }

        /// <summary>
        /// タブ見出しを持たないナビゲーションタブの情報を生成する (共通のサムネイルタブは見出しを自分で持つ)
        /// </summary>
        /// <param name="editModeKey">編集モードのキー</param>
        /// <param name="style">ナビゲーションタブのスタイル</param>
        /// <param name="createNavigationDelegate">ナビゲーションタブのビュー取得処理</param>
        /// <param name="commandBindingsDelegate">ナビゲーションタブのコマンドバインディング取得処理</param>
        /// <param name="dataTemplateKey">ナビゲーションタブのキー</param>
        public CDtNavigationTabInfo(string editModeKey, DtNavigationStyle style, GetNavigationTabHandler createNavigationDelegate, GetNavigationTabCommandBindingsHandler commandBindingsDelegate, string dataTemplateKey)
            : this(editModeKey, style, createNavigationDelegate, commandBindingsDelegate, dataTemplateKey, null, null)
        {
        }

        /// <summary>編集モードのキー</summary>
        public string EditModeKey { get; private set; }

        /// <summary>ナビゲーションタブのスタイル</summary>
        public DtNavigationStyle NavigationStyle { get; private set; }

        /// <summary>ナビゲーションタブのビュー取得処理</summary>
        public GetNavigationTabHandler GetNavigationTab { get; private set; }

        /// <summary>ナビゲーションタブのコマンドバインディング取得処理</summary>
        public GetNavigationTabCommandBindingsHandler GetNavigationTabCommandBindings { get; private set; }

        /// <summary>ナビゲーションタブのキー</summary>
        public string NavigationTabID { get; private set; }

        /// <summary>タブ見出しの用語集のキー</summary>
        public string TabItemTitleGlossaryID { get; private set; }

        /// <summary>タブ見出しの画像のパス</summary>
        public string TabItemHeaderImagePath { get; private set; }
    }
}
