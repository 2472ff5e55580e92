/*
 * Lists the font names that match a text direction in a combo box and keeps one settings object in
 * step with the chosen font. The list is filled lazily: it is built when the control becomes
 * visible or when a font name is assigned, through initializeFontList, which builds it for
 * horizontal text unless SetFontFamilies has already run. Assigning SelectedFontName stores the
 * name and then selects the matching entry. A user selection writes the chosen entry back as the
 * font name and raises FontFamilyChangedHandler. GetFontSettings returns a Clone of the stored
 * settings rather than the object itself.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Controls;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Common;
using Selnevel.iW.Common.Library.Log;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using Selnevel.elroVo.Editor.Integrate.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Controls
{
    /// <summary>
    /// FontFamilyCtrl.xaml の相互作用ロジック
    /// </summary>
    public sealed partial class CDtFontFamilyCtrl : System.Windows.Controls.UserControl
    {
        /// <summary>フォントファミリコントロール変更イベント</summary>
        internal event EventHandler FontFamilyChangedHandler;
        #region メンバ変数
        /// <summary>プロパティ設定</summary>
        private CDtTextPropertySettings m_fontProperty;
        /// <summary>フォントSETが済んでいるか</summary>
        private bool m_isSettedFontList;
        /// <summary>文字列方向</summary>
        private DtFontDirections m_fontDirections;
        #endregion
        #region プロパティ
        /// <summary>設定されたフォントファミリの取得</summary>
        public System.Windows.Media.FontFamily StampFontFamily
        {
            get { return m_fontProperty.FontFamily; }
        }

        /// <summary>設定されたフォントファミリの取得</summary>
        public string SelectedFontName
        {
            get { return m_fontProperty.FontName; }

            set
            {
                m_fontProperty.FontName = value;
                // The selection is matched on the settings' MatchingFontName, not on the raw value
                // just stored, and this call may build the font list first.
                setSelectedIndexByWin32Name();
            }
        }
        #endregion
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtFontFamilyCtrl()
        {
            InitializeComponent();
            m_fontProperty = new CDtTextPropertySettings();
            IsVisibleChanged += CDtFontFamilyCtrl_IsVisibleChangedHandler;
            // Subscribing an empty handler leaves the event non-null, so
            // fontFamilyComboBox_SelectionChanged can raise it without a null check even when no
            // other code has subscribed.
            FontFamilyChangedHandler += CDtFontFamilyCtrl_FontFamiliyChangedHandler;
        }
        #endregion
        #region メソッド（イベント関連）
        /// <summary>
        /// 表示状態変化イベント
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="i_e">引数</param>
        internal void CDtFontFamilyCtrl_IsVisibleChangedHandler(object i_sender, System.Windows.DependencyPropertyChangedEventArgs i_e)
        {
            // Only the change to visible does any work. initializeFontList does nothing once the
            // list has been set, so showing the control again does not rebuild the list.
            if (true == (bool)i_e.NewValue)
            {// 再描画（再表示）時
                initializeFontList();
            }
        }
        #endregion
        #region マッチフォント生成
        /// <summary>
        /// 指定文字方面対応フォント名抽出
        /// </summary>
        /// <param name="i_fontDirections">指定文字方面</param>
        public void SetFontFamilies(DtFontDirections i_fontDirections)
        {
            // A repeated request for the stored direction returns before clearing, so the list and
            // its selection are left untouched.
            if (m_fontDirections.Equals(i_fontDirections))
            {// 同じ文字方向なら
                return;
            }
            m_fontDirections = i_fontDirections;

            this.FontFamilyComboBox.Items.Clear();
            bool isSetFontFamilies = true;
            try
            {// 例外チェック
                // The count is read only to learn whether enumerating the system typefaces throws,
                // and the string built from it is not used. On an exception the combo stays empty,
                // but the list is still marked as set below.
                long fontCount = System.Windows.Media.Fonts.SystemTypefaces.Count;
                string fontNums = fontCount.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (System.Exception)
            {// システムエラー
                isSetFontFamilies = false;
            }
            if (true == isSetFontFamilies)
            {
                var fontNames = CDtTextPropertySettings.GetMatchedWin32FontNames(m_fontDirections);

                foreach (string item in fontNames)
                {
                    // Every '@' is removed from each name, so the combo never shows that character
                    // and later selection compares against the stripped names.
                    FontFamilyComboBox.Items.Add(item.Replace("@", string.Empty));
                }
            }
            // The flag is set before the selection call below, so the nested initializeFontList
            // inside setSelectedIndexByWin32Name returns at once instead of calling back into this
            // method.
            m_isSettedFontList = true;
            if (false == string.IsNullOrEmpty(m_fontProperty.FontName))
            {// フォント名指定
                setSelectedIndexByWin32Name();
            }
        }

        /// <summary>
        /// 指定文字方面対応フォント名抽出
        /// </summary>
        public void SetFontFamilies()
        {
            SetFontFamilies(DtFontDirections.Horizontal);
        }
        #endregion
        #region メソッド（外部アクセス用）
        /// <summary>
        /// フォントプロパティ作成（外部アクセス用）
        /// </summary>
        /// <returns>スタンプ文字設定プロパティ</returns>
        public CDtTextPropertySettings GetFontSettings()
        {
            CDtTextPropertySettings stampTextProperty = null;

            try
            {// ログ
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + Selnevel.iW.Common.Library.Log.CIwLogger.WORD_DOT
                    + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // The finally block logs the clone as the return value; if cloning throws, null is
                // logged and the exception propagates.
                stampTextProperty = m_fontProperty.Clone();
            }
            finally
            {// ログ
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + Selnevel.iW.Common.Library.Log.CIwLogger.WORD_DOT
                    + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", stampTextProperty);
            }
            return stampTextProperty;
        }
        #endregion
        #region メソッド（内部アクセス用）
        /// <summary>
        /// フォントファミリー変更処理
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">引数</param>
        private void fontFamilyComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            CDtDefines.LOGGER.LogCommand(this.GetType().FullName + Selnevel.iW.Common.Library.Log.CIwLogger.WORD_DOT
                + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), string.Empty);

            if (FontFamilyComboBox.SelectedIndex == DefEditorWindow.CONST_SELECTED_INDEX_UNSELECTED)
            {// 未選択時    
                return;
            }
            m_fontProperty.FontName = FontFamilyComboBox.SelectedItem.ToString();
           FontFamilyChangedHandler(sender, e);
        }
        
        /// <summary>
        /// フォントファミリー描画完了時処理
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">引数</param>
        private void FontFamilyComboBox_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
        }
        
        /// <summary>
        /// 名前指定子による選択Index設定
        /// </summary>
        private void setSelectedIndexByWin32Name()
        {
            // When MatchingFontName is null or empty, the selection is cleared without building
            // the list.
            string targetWin32FontName = m_fontProperty.MatchingFontName;
            if (string.IsNullOrEmpty(targetWin32FontName))
            {// フォント名未指定時
                FontFamilyComboBox.SelectedIndex = DefEditorWindow.CONST_SELECTED_INDEX_UNSELECTED;                
                return;
            }
            initializeFontList();
            // Contains and IndexOf compare whole entries, so only an exact match with a stripped
            // name selects an item.
            if (true == FontFamilyComboBox.Items.Contains(targetWin32FontName))
            {// 一致時
                FontFamilyComboBox.SelectedIndex = FontFamilyComboBox.Items.IndexOf(targetWin32FontName);
                return;
            }
            // When there is no match, the selection is cleared only if the list has entries; an
            // empty list, as after a failed typeface probe, leaves SelectedIndex as it is.
            if (0 < FontFamilyComboBox.Items.Count)
            {// 出力フォントと同名がフォント一覧にないときは未選択にする
                FontFamilyComboBox.SelectedIndex = DefEditorWindow.CONST_SELECTED_INDEX_UNSELECTED;
            }
        }

        /// <summary>
        /// フォント一覧の初期化
        /// </summary>
        private void initializeFontList()
        {
            // SetFontFamilies also sets the flag, and setting it here as well covers the early
            // return in SetFontFamilies when the direction is unchanged.
            if (false == m_isSettedFontList)
            {// フォントリスト未セット時
                SetFontFamilies();
                m_isSettedFontList = true;
            }
        }
        #endregion

        /// <summary>
        /// CDtFontFamilyCtrl_FontFamiliyChangedHandler
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">引数</param>
        internal void CDtFontFamilyCtrl_FontFamiliyChangedHandler(object sender, System.EventArgs e)
        {

        }
    }
}
