/*
 * Offers eight icon colors as radio buttons and reports the one the user settles on through
 * SelectColor. The constructor reads the current color, builds a list that ties each color to its
 * radio button, swatch border and group index, paints the swatches, wires focus and mouse
 * handlers, and focuses the button that matches the current color. Selection follows keyboard
 * focus: the focus handler checks the focused button and records its entry, while right-click and
 * the Home/End/PageUp/PageDown key handler only move focus. OK and Cancel set Result before
 * closing, and a close without either counts as Cancel.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using System.Xml.XPath;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// OutputIconColorDialogData ダイアログのデータクラスです。
    /// </summary>
    public class CDtOutputIconColorDialogData
    {
        /// <summary>
        /// ButtonName must equal the Name of RadioButtonObject, because the focus handler finds an
        /// entry by comparing names.
        /// </summary>
        public Color Color { get; set; }
        public string ButtonName { get; set; }
        public RadioButton RadioButtonObject { get; set; }
        public Border BorderObject { get; set; }
        /// <summary>
        /// Index holds a ColorIndex value, from 1 to 8 in the list, and the key handler splits it
        /// into the groups 1–4 and 5–8.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtOutputIconColorDialogData( string i_buttonName, Color i_color,
            RadioButton i_radioButtonObject, Border i_borderObject, int i_index )
        {
            this.ButtonName       = i_buttonName;
            this.Color            = i_color;
            this.RadioButtonObject = i_radioButtonObject;
            this.BorderObject     = i_borderObject;
            this.Index            = i_index;
        }

        /// <summary>
        /// コンストラクタ（パラメータの引数コピー）
        /// </summary>
        public CDtOutputIconColorDialogData( CDtOutputIconColorDialogData i_colorData )
        {
            // A null source goes through ValidateArgument, and whatever that returns is copied
            // instead.
            if ( null == i_colorData )
            {
                i_colorData = CDtBrowserUtility.ValidateArgument<CDtOutputIconColorDialogData>( i_colorData, "i_colorData" );
            }
            // The copy is shallow: the new entry shares the same RadioButton and Border controls
            // as the source.
            this.ButtonName        = i_colorData.ButtonName;
            this.Color             = i_colorData.Color;
            this.RadioButtonObject = i_colorData.RadioButtonObject;
            this.BorderObject      = i_colorData.BorderObject;
            this.Index             = i_colorData.Index;
        }
    }

    /// <summary>
    /// 色替え可能アイコンの色を変更するダイアログです。
    /// </summary>
    public sealed partial class CDtOutputIconColorDialog : CDtDialogBase
    {
        /// <summary>
        /// Returns the color of the entry last recorded by the keyboard focus handler, which is the
        /// only place that assigns m_selectColorData.
        /// </summary>
        public Color SelectColor
        {
            get
            {
                return m_selectColorData.Color;
            }
        }

        /// <summary>
        /// None is 0, so the colors run from White = 1 to Gray = 8, and these are the numbers that
        /// Index stores.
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
            Gray,
        }

        /// <summary>
        /// Built once in makeColorList and read by every later step. It stays null when the dialog
        /// data carries no object array.
        /// </summary>
        private ReadOnlyCollection<CDtOutputIconColorDialogData> m_colorList;
        /// <summary>
        /// Fallback returned when the current color matches no entry. It is a separate copy of
        /// entry 1 that points at the same radio button.
        /// </summary>
        private CDtOutputIconColorDialogData m_defaultColor;
        private CDtOutputIconColorDialogData m_selectColorData;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtOutputIconColorDialog( CDtDialogData i_dialogData )
            : base( i_dialogData )
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart( System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null );
                // ★アプリケーション全体で共通するリソースを取得して、
                // ダイアログ内でリソースを使われるようになる
                Resources.MergedDictionaries.Add( CDtSharedDictionaryManager.SharedDictionary );
                // The shared dictionary is merged before InitializeComponent so that resources the
                // markup refers to can be found while it loads.
                this.InitializeComponent();

                // Without an object array the list is never built, no handlers are wired and no
                // button gets focus.
                object[] indiData = i_dialogData != null ? i_dialogData.IndividualData as object[] : null;
                if ( null != indiData )
                {
                    // Element 0 must be a boxed System.Drawing.Color: another type throws
                    // InvalidCastException and an empty array throws IndexOutOfRangeException. The
                    // calls below must keep their order. The next three iterate the list, and
                    // handlers are wired before buttonFocus so that its focus change reaches the
                    // focus handler and records the initial selection.
                    Color oldColor = (Color)indiData[0];
                    // 色リストの作成
                    this.makeColorList();
                    // アイコンに色をつける
                    this.setColorIcon();
                    // イベントハンドラのセット
                    this.setEventHandler();
                    // どのボタンにフォーカスを当てるかを判定する
                    this.buttonFocus( oldColor );
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd( System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null );
            }
        }

        #region 初期表示

        /// <summary>
        /// 色リストの作成
        /// </summary>
        private void makeColorList()
        {
            // Entries are added in ColorIndex order, so list position plus one equals Index.
            List<CDtOutputIconColorDialogData> tempList = new List<CDtOutputIconColorDialogData>();

            // No.1
            CDtOutputIconColorDialogData colorData1 = new CDtOutputIconColorDialogData
                ( "m_colorRadioButton1", CDtOutputBarCommon.GetDefaultIconColor(), this.m_colorRadioButton1,
                    this.m_colorImage1, (int)ColorIndex.White );
            // Made from entry 1 through the copy constructor, so it is a different object holding
            // the same values and controls.
            this.m_defaultColor = new CDtOutputIconColorDialogData( colorData1 );
            tempList.Add( colorData1 );

            // No2
            CDtOutputIconColorDialogData colorData2 = new CDtOutputIconColorDialogData
                ( "m_colorRadioButton2", Color.FromArgb( 255, 255, 153 ), this.m_colorRadioButton2,
                    this.m_colorImage2, (int)ColorIndex.Yellow );
            // Color.FromArgb with three arguments sets alpha to 255, so every entry after the
            // first is fully opaque.
            tempList.Add( colorData2 );

            // No3
            CDtOutputIconColorDialogData colorData3 = new CDtOutputIconColorDialogData
                ( "m_colorRadioButton3", Color.FromArgb( 255, 204, 204 ), this.m_colorRadioButton3,
                    this.m_colorImage3, (int)ColorIndex.Red );
            tempList.Add( colorData3 );

            // No4
            CDtOutputIconColorDialogData colorData4 = new CDtOutputIconColorDialogData
                ( "m_colorRadioButton4", Color.FromArgb( 255, 204, 255 ), this.m_colorRadioButton4,
                    this.m_colorImage4, (int)ColorIndex.Pink );
            tempList.Add( colorData4 );

            // No5
            CDtOutputIconColorDialogData colorData5 = new CDtOutputIconColorDialogData
                ( "m_colorRadioButton5", Color.FromArgb( 204, 255, 204 ), this.m_colorRadioButton5,
                    this.m_colorImage5, (int)ColorIndex.Green );
            tempList.Add( colorData5 );

            // No6
            CDtOutputIconColorDialogData colorData6 = new CDtOutputIconColorDialogData
                ( "m_colorRadioButton6", Color.FromArgb( 204, 255, 255 ), this.m_colorRadioButton6,
                    this.m_colorImage6, (int)ColorIndex.Water );
            tempList.Add( colorData6 );

            // No7
            CDtOutputIconColorDialogData colorData7 = new CDtOutputIconColorDialogData
                ( "m_colorRadioButton7", Color.FromArgb( 204, 204, 255 ), this.m_colorRadioButton7,
                    this.m_colorImage7, (int)ColorIndex.Blue );
            tempList.Add( colorData7 );

            // No8
            CDtOutputIconColorDialogData colorData8 = new CDtOutputIconColorDialogData
                ( "m_colorRadioButton8", Color.FromArgb( 204, 204, 204 ), this.m_colorRadioButton8,
                    this.m_colorImage8, (int)ColorIndex.Gray );
            tempList.Add( colorData8 );

            // ReadOnlyCollection stops later code from adding or removing entries, though each
            // entry's properties stay settable.
            this.m_colorList = new ReadOnlyCollection<CDtOutputIconColorDialogData>( tempList );
        }

        /// <summary>
        /// 色からColorDataに対応するCDtOutputIconColorDialogDataを返す
        /// </summary>
        private CDtOutputIconColorDialogData getColorDataFromColor( Color i_color )
        {
            foreach ( CDtOutputIconColorDialogData tempColorData in this.m_colorList )
            {
                // System.Drawing.Color.Equals also compares named-color identity, so a named color
                // does not match an entry built by FromArgb from the same ARGB numbers.
                if ( i_color.Equals( tempColorData.Color ) )
                {
                    return tempColorData;
                }
            }
            // 合致しなかったら初期値を返す
            return this.m_defaultColor;
        }

        /// <summary>
        /// ボタンのイベントを定義する
        /// </summary>
        private void setEventHandler()
        {
            foreach ( CDtOutputIconColorDialogData tempColorData in this.m_colorList )
            {
                // IsKeyboardFocusedChanged fires both when a button gains focus and when it loses
                // it, and the handler reads e.NewValue for the new state.
                tempColorData.RadioButtonObject.IsKeyboardFocusedChanged +=
                    new DependencyPropertyChangedEventHandler( this.isKeyboardFocusedChangedEventHandler );
                // The handler ignores any press where the right button is not down.
                tempColorData.RadioButtonObject.MouseDown +=
                    new MouseButtonEventHandler( this.mouseDownEventHandler );
            }
        }

        /// <summary>
        /// ボタンにフォーカスを当てる
        /// </summary>
        private void buttonFocus( Color i_oldColor )
        {
            // Unmatched colors fall back to m_defaultColor, so a button is chosen here even for an
            // unknown color.
            CDtOutputIconColorDialogData oldColorData = this.getColorDataFromColor( i_oldColor );
            // When the focus takes, the focus handler checks this button and sets
            // m_selectColorData.
            oldColorData.RadioButtonObject.Focus();
        }

        /// <summary>
        /// アイコンに色をつける
        /// </summary>
        private void setColorIcon()
        {
            foreach ( CDtOutputIconColorDialogData tempColorData in this.m_colorList )
            {
                // WPF brushes take System.Windows.Media.Color, so the System.Drawing.Color is
                // copied channel by channel, alpha included.
                System.Windows.Media.SolidColorBrush solidColorBrush =
                    new System.Windows.Media.SolidColorBrush( System.Windows.Media.Color.FromArgb(
                        tempColorData.Color.A,
                        tempColorData.Color.R,
                        tempColorData.Color.G,
                        tempColorData.Color.B ) );
                tempColorData.BorderObject.Width = 32;
                tempColorData.BorderObject.Height = 32;
                tempColorData.BorderObject.Background = solidColorBrush;
                // TryFindResource returns null when the key is missing, and the border then gets
                // no brush.
                tempColorData.BorderObject.BorderBrush = this.TryFindResource( "Button_BorderBrush" ) as System.Windows.Media.Brush;
                tempColorData.BorderObject.CornerRadius = new CornerRadius( 1 );
                tempColorData.BorderObject.BorderThickness = new Thickness( 1, 1, 1, 1 );
            }
        }
        #endregion

        #region イベントハンドラ

        /// <summary>
        /// OKボタン押下イベントハンドラ。
        /// </summary>
        private void okButtonClickHandler( object i_sender, RoutedEventArgs i_e )
        {
            // Result is set before Close so that the closing handler, which replaces only None,
            // keeps OK.
            this.Result = DtBrowserDialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Cancelボタン押下イベントハンドラ。
        /// </summary>
        private void cancelButtonClickHandler( object i_sender, RoutedEventArgs i_e )
        {
            this.Result = DtBrowserDialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// ×ボタンクリックイベントハンドラ。
        /// </summary>
        private void windowClosingEventHandler( object sender, System.ComponentModel.CancelEventArgs e )
        {
            // This also runs on closes that follow OK or Cancel, so judgeCloseButtonClicked must
            // leave an existing result alone.
            this.judgeCloseButtonClicked();
        }

        /// <summary>
        /// ×ボタンがクリックされているかを判定する。
        /// </summary>
        private void judgeCloseButtonClicked()
        {
            // Only a close with no button result, such as the title-bar ×, becomes Cancel.
            if ( DtBrowserDialogResult.None == this.Result )
            {
                this.Result = DtBrowserDialogResult.Cancel;
            }
        }

        /// <summary>
        /// ラジオボタンにキーボードのフォーカスが移動した時のイベントハンドラ
        /// </summary>
        /// <remarks>
        /// IsKeyboardFocused は IsKeyboardFocusWithinプロパティがTrueの時にTrueに設定される
        /// つまりForcus( フォーカス )が移動した時にイベントハンドラが発生する
        /// </remarks>
        private void isKeyboardFocusedChangedEventHandler( object sender, DependencyPropertyChangedEventArgs e )
        {
            RadioButton rb = sender as RadioButton;
            if ( null != rb )
            {
                // フォーカスが当たったラジオボタンはFalseになることはない
                if ( true == rb.IsChecked )
                {
                    // ラジオボタンをTrueにセット
                    rb.IsChecked = true;
                }
                else
                {
                    // An unchecked button takes the new focus state, so gaining focus checks it
                    // and losing focus leaves it false. For example, if focus moves to button 3
                    // while button 1 is checked, button 3 gets NewValue true and becomes checked.
                    rb.IsChecked = (bool)e.NewValue;
                }

                // The entry is looked up by Name, and a button with no Name leaves the selection
                // unchanged.
                if ( false == String.IsNullOrEmpty( rb.Name ) )
                {
                    foreach ( CDtOutputIconColorDialogData tempColorData in this.m_colorList )
                    {
                        if ( rb.Name.Equals( tempColorData.ButtonName ) )
                        {
                            // This runs whether focus was gained or lost, so the recorded entry
                            // belongs to the button whose event fired last.
                            this.m_selectColorData = tempColorData;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// マウスボタンクリックイベントハンドラ。
        /// </summary>
        /// <remarks>
        /// クリックされたラジオボタンにフォーカスを設定する
        /// 初期値:White 右クリック:Red でRadioButtonを選択した場合に選択したラジオボタンにキーボードフォーカスを合わせに行く
        /// </remarks>
        private void mouseDownEventHandler( object sender, MouseButtonEventArgs e )
        {
            RadioButton rb = sender as RadioButton;
            // Only a right-button press moves focus here, and the focus handler then checks and
            // records the button.
            if ( null != rb && MouseButtonState.Pressed == e.RightButton )
            {
                rb.Focus();
            }
        }

        /// <summary>
        /// キーボードを押下した時のイベントハンドラ
        /// </summary>
        private void groupBoxKeyDownEventHander( object sender, KeyEventArgs e )
        {
            // Until some button has had keyboard focus there is no selection, and these keys do
            // nothing.
            if ( null == this.m_selectColorData )
            {
                return;
            }
            // Home and PageUp (Key.Prior) jump to the first button of the current group, and End
            // and PageDown (Key.Next) jump to the last. For example, with Index 6 selected End
            // focuses button 8, and with Index 2 Home focuses button 1. Other keys fall through.
            if ( e.Key == Key.Home || e.Key == Key.Prior )
            {
                if ( 1 <= this.m_selectColorData.Index && 4 >= this.m_selectColorData.Index )
                {
                    this.m_colorRadioButton1.Focus();
                }
                else if ( 5 <= this.m_selectColorData.Index && 8 >= this.m_selectColorData.Index )
                {
                    this.m_colorRadioButton5.Focus();
                }
            }
            else if ( e.Key == Key.End || e.Key == Key.Next )
            {
                if ( 1 <= this.m_selectColorData.Index && 4 >= this.m_selectColorData.Index )
                {
                    this.m_colorRadioButton4.Focus();
                }
                else if ( 5 <= this.m_selectColorData.Index && 8 >= this.m_selectColorData.Index )
                {
                    this.m_colorRadioButton8.Focus();
                }
            }
        }

        #endregion
    }
}
