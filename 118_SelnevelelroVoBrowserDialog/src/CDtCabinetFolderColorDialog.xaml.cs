/*
 * Lets the user pick one of eight folder colors, laid out as radio buttons in two rows of four,
 * and exposes the pick as SelectColor. The constructor reads the current folder color from the
 * dialog data and builds a read-only list that ties each color to its radio button, icon image and
 * position index. It then loads each icon, hooks focus and mouse handlers on each button, and
 * focuses the current color's button. Selection follows keyboard focus: right-click and the
 * Home/End/PageUp/PageDown keys work by moving focus, and OK, Cancel or closing the window set
 * Result.
 */
using Selnevel.elroVo.Browser.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.ObjectModel;
using Selnevel.elroVo.Browser.Resource;
using DtDialogResult = Selnevel.elroVo.Browser.Common.DtBrowserDialogResult;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// CDtCabinetFolderColorDialog.xaml の相互作用ロジック
    /// </summary>
    public sealed partial class CDtCabinetFolderColorDialog : CDtDialogBase
    {
        /// <summary>
        /// Position numbers for the color buttons. None is 0, White to Pink are 1 to 4 (top row),
        /// and Green to Gray are 5 to 8 (bottom row); the key handler relies on these ranges.
        /// </summary>
        private enum ColorIndex
        {
            None,
            White,
            Yellow,
            Red,
            Pink,
            Green,
            Water,
            Blue,
            Gray
        }

        #region メンバ変数

        /// <summary>
        /// 色リスト
        /// </summary>
        private ReadOnlyCollection<CDtCabinetFolderColorDialogData> m_colorList;

        /// <summary>
        /// 初期色
        /// </summary>
        private CDtCabinetFolderColorDialogData m_defaultColor; 

        /// <summary>
        /// 選択した色情報
        /// </summary>
        private CDtCabinetFolderColorDialogData m_selectColorData;

        #endregion メンバ変数

        /// <summary>
        /// 指定した色
        /// </summary>
        public System.Drawing.Color SelectColor
        {
            get
            {
                // m_selectColorData is set only by the keyboard focus handler, so this returns the
                // color of the last button whose focus change was handled. The field is null until
                // that happens.
                return m_selectColorData.Color;
            }
        }

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_dialogData"></param>
        public CDtCabinetFolderColorDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            // The end log is in finally, so it is written even when construction throws.
            try
            {
                // [ログ:関数開始ログ]
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary); // Shareリソース読み込み
                
                // Creates the named radio buttons and images whose references makeColorList
                // stores.
                InitializeComponent();
                
                // 引数のデータ展開
                object[] objData = i_dialogData == null ? null : i_dialogData.IndividualData as object[];
                // Null when no dialog data is given or IndividualData is not an object array; then
                // no list, icons, handlers or focus are set up. Otherwise element 0 must be a
                // boxed System.Drawing.Color, or the cast throws. makeColorList has to run first,
                // because the icon, handler and focus steps all walk m_colorList.
                if (objData != null)
                {
                    // 変更する前のフォルダの色追加
                    System.Drawing.Color oldFolderColor = (System.Drawing.Color)objData[0];

                    // 色リスト作成
                    makeColorList();

                    // カラーアイコンセット
                    this.setColorIcon();

                    //ハンドラの登録
                    this.setEventHandler();

                    // デフォルトのフォーカスを指定
                    this.buttonFocus(oldFolderColor);
                }
            }
            finally
            {
                // [ログ:関数終了ログ]
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion コンストラクタ

        #region メソッド

        /// <summary>
        /// 色のリスト作成
        /// </summary>
        private void makeColorList()
        {
            // 色リストの初期化
            List<CDtCabinetFolderColorDialogData> colorsList = new List<CDtCabinetFolderColorDialogData>();
            // Reused for each of the eight entries; each new instance is added to the list before
            // the variable is reassigned.
            CDtCabinetFolderColorDialogData data = null;
            
            // 「白」
            data = new CDtCabinetFolderColorDialogData("m_colorRadioButton1", System.Drawing.Color.FromArgb(255, 255, 255),
                                                            CDtBrowserDataFileConstants.FOLDER_FFFFFF_SELECT_ICON_NAME, this.m_colorRadioButton1,
                                                            this.m_colorImage1, (int)ColorIndex.White);
            // Each entry ties together a button name, an ARGB color, an icon name, the matching
            // radio button and image, and its ColorIndex position.
            colorsList.Add(data);

            // 「黄」
            data = new CDtCabinetFolderColorDialogData("m_colorRadioButton2", System.Drawing.Color.FromArgb(255, 255, 153),
                                                            CDtBrowserDataFileConstants.FOLDER_FFFF99_SELECT_ICON_NAME, this.m_colorRadioButton2,
                                                            this.m_colorImage2, (int)ColorIndex.Yellow);
            // Yellow is copied as the fallback that getColorDataFromColor returns for an unmatched
            // color. The copy is a separate object but refers to the same radio button and image.
            this.m_defaultColor = new CDtCabinetFolderColorDialogData(data); // 初期値の色設定
            colorsList.Add(data);
            
            // 「赤」
            data = new CDtCabinetFolderColorDialogData("m_colorRadioButton3", System.Drawing.Color.FromArgb(255, 204, 204),
                                                            CDtBrowserDataFileConstants.FOLDER_FFCCCC_SELECT_ICON_NAME, this.m_colorRadioButton3,
                                                            this.m_colorImage3, (int)ColorIndex.Red);
            colorsList.Add(data);
            
            // 「ピンク」
            data = new CDtCabinetFolderColorDialogData("m_colorRadioButton4", System.Drawing.Color.FromArgb(255, 204, 255),
                                                            CDtBrowserDataFileConstants.FOLDER_FFCCFF_SELECT_ICON_NAME, this.m_colorRadioButton4,
                                                            this.m_colorImage4, (int)ColorIndex.Pink);
            colorsList.Add(data);

            // 「緑」
            data = new CDtCabinetFolderColorDialogData("m_colorRadioButton5", System.Drawing.Color.FromArgb(204, 255, 204),
                                                            CDtBrowserDataFileConstants.FOLDER_CCFFCC_SELECT_ICON_NAME, this.m_colorRadioButton5,
                                                            this.m_colorImage5, (int)ColorIndex.Green);
            colorsList.Add(data);

            // 「水」
            data = new CDtCabinetFolderColorDialogData("m_colorRadioButton6", System.Drawing.Color.FromArgb(204, 255, 255),
                                                            CDtBrowserDataFileConstants.FOLDER_CCFFFF_SELECT_ICON_NAME, this.m_colorRadioButton6,
                                                            this.m_colorImage6, (int)ColorIndex.Water);
            colorsList.Add(data);

            // 「青」
            data = new CDtCabinetFolderColorDialogData("m_colorRadioButton7", System.Drawing.Color.FromArgb(204, 204, 255),
                                                            CDtBrowserDataFileConstants.FOLDER_CCCCFF_SELECT_ICON_NAME, this.m_colorRadioButton7,
                                                            this.m_colorImage7, (int)ColorIndex.Blue);
            colorsList.Add(data);
            
            // 「灰」
            data = new CDtCabinetFolderColorDialogData("m_colorRadioButton8", System.Drawing.Color.FromArgb(204, 204, 204),
                                                            CDtBrowserDataFileConstants.FOLDER_CCCCCC_SELECT_ICON_NAME, this.m_colorRadioButton8,
                                                            this.m_colorImage8, (int)ColorIndex.Gray);
            // Gray, index 8, ends the bottom row; list order matches index order.
            colorsList.Add(data);
            
            // 色のリストを作成
            this.m_colorList = new ReadOnlyCollection<CDtCabinetFolderColorDialogData>(colorsList);
        }

        /// <summary>
        /// 引数の色に値する色判断用構造体を取得
        /// </summary>
        /// <param name="i_color">色</param>
        /// <returns>色構造体</returns>
        private CDtCabinetFolderColorDialogData getColorDataFromColor( Color i_color )
        {
            // 指定色のデータがあるかチェック
            foreach(CDtCabinetFolderColorDialogData colorData in m_colorList)
            {
                // System.Drawing.Color equality compares more than the ARGB value, including
                // whether a color is a named color. A match is therefore found for colors built
                // with FromArgb like the entries above; for example, FromArgb(255, 204, 204)
                // matches the red entry.
                if (i_color.Equals(colorData.Color))
                    return colorData;
            }

            // Any color that matches no entry falls back to yellow.
            return m_defaultColor;
        }

        /// <summary>
        /// ハンドラの登録
        /// </summary>
        private void setEventHandler()
        {
            // ラジオボタンの数分ハンドラの登録
            foreach(CDtCabinetFolderColorDialogData colorData in m_colorList)
            {
                // The focus handler is what records the selection, so each button needs it
                // attached.
                colorData.RadioButtonObject.IsKeyboardFocusedChanged += new DependencyPropertyChangedEventHandler(isKeyboardFocusedChangedEventHandler);
                // Mouse-down is hooked so that a right click can move focus, and with it the
                // selection.
                colorData.RadioButtonObject.MouseDown+=new MouseButtonEventHandler(mouseDownEventHandler);
            }
        }

        /// <summary>
        /// 変更前のフォルダ色に該当するラジオボタンにフォーカスを当てる
        /// </summary>
        /// <param name="i_oldColor"></param>
        private void buttonFocus(System.Drawing.Color i_oldColor)
        {
            // When the button gains keyboard focus, its focus handler checks it and records its
            // entry. An unmatched color focuses the yellow button.
            getColorDataFromColor(i_oldColor).RadioButtonObject.Focus();
        }

        /// <summary>
        /// 画像ファイル名から画像オブジェクトを作成してそれをImageコントロールに表示させる
        /// </summary>
        private void setColorIcon()
        {
            // 色リスト分処理
            foreach (CDtCabinetFolderColorDialogData colorData in m_colorList)
            {
                // Loads each entry's icon, by icon name, into that entry's image control.
                CDtBrowserImageUtility.CreateImage(colorData.ImageObject, colorData.IconName);
            }
        }

        #endregion メソッド

        #region イベントハンドラ

        #region ボタン系ハンドラ

        /// <summary>
        /// OKボタンのハンドラ
        /// </summary>
        /// <param name="i_sender">ハンドラが指定されているオブジェクト</param>
        /// <param name="i_e">イベント</param>
        private void okButtonClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            // Result is set before Close, so the closing handler does not turn it into Cancel.
            Result = DtDialogResult.OK;

            Close();
        }

        /// <summary>
        /// 取消のハンドラ
        /// </summary>
        /// <param name="i_sender">ハンドラ呼び出し元</param>
        /// <param name="i_e">イベント</param>
        private void cancelButtonClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            // Gives the same result as closing the window with nothing chosen.
            Result = DtDialogResult.Cancel;

            Close();
        }

        /// <summary>
        /// Windowの[×]がクリックされた場合に発生するハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void windowClosingEventHandler(object sender, CancelEventArgs e)
        {
            // [閉じるボタンクリック判断]
            judgeCloseButtonClicked();
        }

        /// <summary>
        /// Xボタン押下した時の処理
        /// </summary>
        private void judgeCloseButtonClicked()
        {
            // Only a close with no result yet, such as from the window's close button, becomes
            // Cancel; an OK set by the button is kept.
            if (this.Result == DtDialogResult.None)
            {
                this.Result = DtDialogResult.Cancel;
            }
        }

        #endregion ボタン系ハンドラ

        #region ラジオボタンハンドラ

        #region キーボードフォーカス変更時のハンドラ
        /// <summary>
        /// ラジオボタンでキーボードフォーカスが変更された場合には呼び出されるハンドラ
        /// </summary>
        /// <param name="sender">ハンドラが登録しているオブジェクト</param>
        /// <param name="e">ハンドラへ渡されるイベント引数</param>
        private void isKeyboardFocusedChangedEventHandler(Object sender, DependencyPropertyChangedEventArgs e)
        {
            // キャスト確認
            RadioButton radoiButton = sender as RadioButton;

            // Senders that are not radio buttons are ignored. A checked button stays checked;
            // otherwise it takes the new focus value, so gaining focus checks it and losing focus
            // leaves an unchecked button unchecked.
            if (radoiButton != null)
            {
                // 選択状態を維持
                if (radoiButton.IsChecked == true)
                    radoiButton.IsChecked = true;
                else
                    radoiButton.IsChecked = (bool)e.NewValue;
                    
                // 選択されたオブジェクトの保持
                if (false == String.IsNullOrEmpty(radoiButton.Name))
                {
                    // Runs on both gaining and losing focus, so whichever focus change is handled
                    // last decides m_selectColorData. The button is matched to its entry by Name.
                    foreach (CDtCabinetFolderColorDialogData colorData in m_colorList)
                    {
                        if (radoiButton.Name.Equals(colorData.ButtonName))
                        { 
                            m_selectColorData = colorData;
                            // The eight button names are distinct, so the first match is the only
                            // one.
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// RadioButtonで右ボタンが押されたらフォーカスを当てるハンドラ
        /// </summary>
        /// <param name="sender">ハンドラを登録しているオブジェクト</param>
        /// <param name="e">ハンドラへ渡されるイベント引数</param>
        private void mouseDownEventHandler(Object sender, MouseButtonEventArgs e)
        {
            // Only the right button is handled here. Moving focus makes
            // isKeyboardFocusedChangedEventHandler check the button and record its color.
            RadioButton radoiButton = sender as RadioButton;
            if (radoiButton != null && e.RightButton == MouseButtonState.Pressed)
            {
                radoiButton.Focus();
            }
        }

        /// <summary>
        /// GroupBoxでキー入力が行われたイベントハンドラ
        /// </summary>
        /// <param name="i_sender">ハンドラが評価しているオブジェクト</param>
        /// <param name="i_e">イベント引数</param>
        private void groupBoxKeyDownEventHander(Object i_sender, KeyEventArgs i_e)
        {
            // 初期化直後はにラジオボタンにフォーカスされていない
            // タブストップで遷移すればボタンには入る
            if (m_selectColorData != null)
            {
                // 行の最初に移動
                if (i_e.Key == Key.Home
                    || i_e.Key == Key.Prior)
                {
                    // 上段
                    if (m_selectColorData.Index >= (int)ColorIndex.White &&
                        m_selectColorData.Index <= (int)ColorIndex.Pink)
                    {
                        // Nothing happens until a button has been focused, since m_selectColorData
                        // is null before then. Home or PageUp in the top row (indexes 1 to 4)
                        // moves focus to the first button, e.g. from Red (3) to White (1), and the
                        // focus handler then updates the selection.
                        this.m_colorRadioButton1.Focus();
                    }
                    // 下段
                    else if (m_selectColorData.Index >= (int)ColorIndex.Green &&
                            m_selectColorData.Index <= (int)ColorIndex.Gray)
                    {
                        // The same keys in the bottom row (indexes 5 to 8) move focus to Green
                        // (5).
                        this.m_colorRadioButton5.Focus();
                    }
                }
                // 行の最後に移動
                else if (i_e.Key == Key.End
                        || i_e.Key == Key.Next)
                {
                    // 上段
                    if (m_selectColorData.Index >= (int)ColorIndex.White &&
                        m_selectColorData.Index <= (int)ColorIndex.Pink)
                    {
                        // End or PageDown in the top row moves focus to Pink (4), for example from
                        // Yellow (2).
                        this.m_colorRadioButton4.Focus();
                    }
                    // 下段
                    else if (m_selectColorData.Index >= (int)ColorIndex.Green &&
                            m_selectColorData.Index <= (int)ColorIndex.Gray)
                    {
                        // In the bottom row they move focus to Gray (8).
                        this.m_colorRadioButton8.Focus();
                    }
                }
            }
        }

        #endregion キーボードフォーカス変更時のハンドラ
        #endregion ラジオボタンハンドラ
        #endregion イベントハンドラ
    }
}
