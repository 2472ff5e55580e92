/*
 * View for a detailed search pane holding a location, a keyword combo box, five property
 * conditions and an item-type field. The constructor sets the five property captions from
 * resources. Each Loaded event caps the keyword length and aligns all label widths to the widest.
 * On Windows 8 or later, one Loaded pass is skipped when IsUserChanged is set. Two search buttons
 * share one focus flag, so focus survives while they are hidden and shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// 詳細検索パネルのビュークラス(検索条件を含む)
    /// </summary>
    public partial class CDtSearchPane : UserControl
    {
        #region private メンバ変数
        //'Detail Search Button(&F3)' の表示・非表示が切り替わってもボタンのフォーカスを保つ
        private bool m_isSearchButtonFocused = false;
        #endregion

        #region public プロパティ
        /// <summary>
        /// When true, the next Loaded pass on Windows 8 or later skips re-initialization. Every
        /// Loaded pass clears it, whichever path it takes.
        /// </summary>
        public bool IsUserChanged { get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtSearchPane()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

                InitializeComponent();

                IsUserChanged = false;

                // Each property row gets its caption from a resource string; a resource that is
                // not a string gives null content.
                m_property_1.Condition.Content = FindResource("GL_SEA_0002_0013") as string;
                m_property_2.Condition.Content = FindResource("GL_SEA_0002_0035") as string;
                m_property_3.Condition.Content = FindResource("GL_SEA_0002_0036") as string;
                m_property_4.Condition.Content = FindResource("GL_SEA_0002_0037") as string;
                m_property_5.Condition.Content = FindResource("GL_SEA_0002_0038") as string;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }
        #endregion

        #region Event handler

        /// <summary>
        ///  Loaded時に呼ばれる。いつ使っても動くように、ここで色々初期化(もちろんロードの時に初期化すると重いと言われればそれまでだが)
        /// </summary>
        private void detailSearchPaneLoadedHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("detailSearchPaneLoadedHandler"));

                var osVersion = Environment.OSVersion;
                //OSがWindows 8 またはそれより大きい
                if(osVersion != null)
                {
                    if(osVersion.Version != null)
                    {
                        // Windows 8 reports version 6.2, so 6.1 fails this test while 6.3 and 10.0
                        // pass.
                        if((osVersion.Version.Major == 6 && osVersion.Version.Minor >= 2) || 6 < osVersion.Version.Major)
                        {
                            //OSがWindows 8 またはそれより大きいならば
                            if(IsUserChanged)
                            {
                                //キーワードを変更しているならば、設定する必要は無し
                                IsUserChanged = false;
                                // Returning still runs the finally block, so the flag is cleared
                                // again there.
                                return;
                            }
                        }
                    }
                }

                //最大文字制限
                TextBox textBox = CDtViewGetUtility.FindTextBox(m_eKeyWordComboBox);
                // FindTextBox's result is checked for null; without an editable text box, no
                // length limit is set.
                if(textBox != null)
                {
                    textBox.MaxLength = CDtBrowserDataFileConstants.SEARCH_KEYWORD_MAX_LENGTH;
                }

                //Option比較UI切り替え
                setLabelWidth();
            }
            finally
            {
                // Clears the flag on every exit, so one user change skips at most one Loaded pass.
                IsUserChanged = false;
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("detailSearchPaneLoadedHandler"));
            }
        }
        
        /// <summary>
        /// Both the execute and cancel buttons forward to one handler and share a single focus
        /// flag.
        /// </summary>
        private void searchExecButtonVisibleChangedHandler(object sender, DependencyPropertyChangedEventArgs e)
        {
            searchButtonVisibleChangedHandler(sender, e);
        }

        private void searchCancelButtonVisibleChangedHandler(object sender, DependencyPropertyChangedEventArgs e)
        {
            searchButtonVisibleChangedHandler(sender, e);
        }

        private void searchButtonVisibleChangedHandler(object sender, DependencyPropertyChangedEventArgs e)
        {
            Button targetButton = sender as Button;
            // For an IsVisibleChanged event, NewValue is the new visibility as a bool; other
            // values give null and are ignored.
            bool? isVisibleChanged = e.NewValue as Nullable<bool>;

            if(targetButton != null && isVisibleChanged.HasValue)
            {
                if(isVisibleChanged == false)
                {
                    // On hide, remembers whether this button had focus.
                    m_isSearchButtonFocused = targetButton.IsFocused;
                }
                else if(isVisibleChanged == true)
                {
                    if(m_isSearchButtonFocused == true)
                    {
                        // On show, focus returns if the last hidden button was focused. Hiding a
                        // focused execute button and then showing the cancel button puts focus on
                        // cancel.
                        targetButton.Focus();
                    }
                }
            }
        }
        #endregion

        #region Private method
        /// <summary>
        /// Makes the location, keyword, property and type labels equally wide, using the widest
        /// measured label. The option controls are pushed right by the extra width the location
        /// label gains.
        /// </summary>
        private void setLabelWidth()
        {
            //ラベルの幅取得
            double fileLabelWidth      = this.m_locationLabel.ActualWidth;
            double keyWordLabelWidth   = this.m_eKeyWordLabel.ActualWidth;
            // Only the first property caption is measured; the other four are assumed to match it.
            double propertyLabelWidth  = this.m_property_1.Condition.ActualWidth;
            double typeLabelWidth      = this.m_searchItemTypeLabel.ActualWidth;

            //最大の長さ取得
            double targetWidth = fileLabelWidth;
            if(targetWidth < keyWordLabelWidth)
            {
                targetWidth = keyWordLabelWidth;
            }
            if(targetWidth < propertyLabelWidth)
            {
                targetWidth = propertyLabelWidth;
            }
            if(targetWidth < typeLabelWidth)
            {
                targetWidth = typeLabelWidth;
            }


            // Example: location 60, keyword 80, property 100, type 70 gives a target of 100, so
            // the three option controls get a left margin of 40.
            if (fileLabelWidth < targetWidth)
            {
                m_unusedIndexSearch.Margin    = new Thickness(targetWidth - fileLabelWidth, 0, 0, 0);
                m_unusedDataBaseSearch.Margin = new Thickness(targetWidth - fileLabelWidth, 0, 0, 0);
                m_categorySearchOption.Margin = new Thickness(targetWidth - fileLabelWidth, 0, 0, 0);
            }

            //最大の長さにセット
            this.m_locationLabel.Width    = targetWidth;
            this.m_eKeyWordLabel.Width    = targetWidth;
            this.m_property_1.Condition.Width = targetWidth;
            this.m_property_2.Condition.Width = targetWidth;
            this.m_property_3.Condition.Width = targetWidth;
            this.m_property_4.Condition.Width = targetWidth;
            this.m_property_5.Condition.Width = targetWidth;
            this.m_searchItemTypeLabel.Width = targetWidth;

            return;
        }
        #endregion
    }
}
