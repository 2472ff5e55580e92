using System;
using System.Globalization;
using System.Windows;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.Configuration
{
    /// <summary>
    /// バリアブルの編集モードの設定データクラスです。
    /// </summary>
    /// <remarks>
    /// CDtVariableEditingMode reads it once through CDtSettingManager.Read, restores the panes
    /// from it on the first entry, hands it to CDtVariableStatusViewModel (whose dialogs keep the
    /// last database and image folders in it) and writes it back in CloseFinished.
    /// </remarks>
    internal class CDtSettingData
    {
        /// <summary>
        /// ナビゲーションペインの幅の既定値
        /// </summary>
        internal const double DEFAULT_NAVIGATION_PANE_WIDTH = 200;

        /// <summary>
        /// DBペインの高さの既定値
        /// </summary>
        internal const double DEFAULT_DB_PANE_HEIGHT = 200;

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtSettingData"/> class.
        /// </summary>
        internal CDtSettingData()
        {
            // The values Read keeps for anything missing or unparsable: the navigation pane
            // hidden, the property pane shown, no folders remembered.
            this.NavigationPaneWidth = new GridLength(DEFAULT_NAVIGATION_PANE_WIDTH);
            this.IsNavigationPaneVisible = false;
            this.IsPropertyPaneVisible = true;
            this.DBPaneHeight = new GridLength(DEFAULT_DB_PANE_HEIGHT);
            this.InitialDBSettingFilePath = string.Empty;
            this.InitialImageSettingFolderPath = string.Empty;
        }

        /// <summary>
        /// ナビゲーションペインの幅
        /// </summary>
        internal GridLength NavigationPaneWidth { get; set; }

        /// <summary>
        /// ナビゲーションペインの表示状態
        /// </summary>
        internal bool IsNavigationPaneVisible { get; set; }

        /// <summary>
        /// プロパティペインの表示状態
        /// </summary>
        internal bool IsPropertyPaneVisible { get; set; }

        /// <summary>
        /// プロパティペイン内のDBペインの高さ
        /// </summary>
        internal GridLength DBPaneHeight { get; set; }

        /// <summary>
        /// DB設定ダイアログで最後にデータベースを選んだフォルダ
        /// </summary>
        internal string InitialDBSettingFilePath { get; set; }

        /// <summary>
        /// 画像フィールドで最後に選んだ画像フォルダ
        /// </summary>
        internal string InitialImageSettingFolderPath { get; set; }

        /// <summary>
        /// Tostring.
        /// </summary>
        /// <returns>String that is combined all member variables.</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture,
                                 "base: {0} NavigationPaneWidth: {1} IsNavigationPaneVisible: {2} IsPropertyPaneVisible: {3} DBPaneHeight: {4} InitialDBSettingFilePath: {5} InitialImageSettingFolderPath: {6} ",
                                 base.ToString(), this.NavigationPaneWidth.ToString(), this.IsNavigationPaneVisible.ToString(), this.IsPropertyPaneVisible.ToString(),
                                 this.DBPaneHeight.ToString(), this.InitialDBSettingFilePath, this.InitialImageSettingFolderPath);
        }
    }
}
