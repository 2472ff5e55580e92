/*
 * A user control that lets the user pick a colour from a combo box of colour items or from a
 * colour dialog opened by a separate button, and exposes the choice as SelectedColor. Setting
 * SelectedColor, loading items through ColorItems, and confirming the dialog all end in
 * setSelectedIndex. It selects the item whose colour string matches; if none matches, it writes
 * the colour into the last item (the user-colour item, appended when first needed) and selects
 * that. Combo selection changes flow back into _selectedColor and raise
 * SelectedColorChangedHandler. The dialog's custom colour palette is kept in a per-thread static,
 * so it carries over between dialogs opened on the same thread.
 */
using System;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.NoneWPF;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Controls
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// カラー選択コンポーネント
    /// </summary>
    public sealed partial class CDtColorCtrl : UserControl
    {
        /// <summary>
        /// Current colour; written by the combo handler, the dialog and SelectedColor, and replaced
        /// by black in setSelectedIndex when null.
        /// </summary>
        private Brush _selectedColor;
        private Orientation _controlArrangement;
        /// <summary>
        /// True once m_userColorItem has been appended to the combo box, so setSelectedIndex adds
        /// it at most once per ColorItems load.
        /// </summary>
        private bool m_userColorUsed;
        /// <summary>
        /// Taken from the last entry of the list given to ColorItems; it stays out of the combo box
        /// until a colour with no matching item must be shown.
        /// </summary>
        private CDtColorComboItem m_userColorItem;

        /// <summary>
        /// ThreadStatic gives each thread its own copy, shared by every instance on that thread, so
        /// custom colours from one confirmed dialog reappear in the next one opened on the same
        /// thread.
        /// </summary>
        [ThreadStatic]
        private static int[] s_customColors;

        /// <summary>
        /// 選択オブジェクト変更ハンドラ
        /// </summary>
        internal event EventHandler SelectedColorChangedHandler;

        /// <summary>
        /// 選択したカラー
        /// </summary>
        public Brush SelectedColor
        {
            get { return _selectedColor; }
            set {
                _selectedColor = value;
                // Keeps the combo selection in step with the new value; if the combo has no items
                // yet, the value is only stored and is applied when ColorItems is set later.
                setSelectedIndex();
            }
        }

        /// <summary>
        /// ユーザーカラー
        /// </summary>
        public Brush UserColor
        {
            get {
                if (m_userColorItem != null)
                {
                    // Fill builds a new SolidColorBrush on each read, so the caller gets a brush
                    // separate from the item.
                    return m_userColorItem.Fill.CloneCurrentValue();
                }
                else
                {
                    // Null until ColorItems has supplied a user-colour item, and again after
                    // ResetParametars.
                    return null;
                }
            }
        }
        /// <summary>
        /// 「色の設定」ボタンの表示名
        /// </summary>
        public string ColorButtonName {
			get { return MoreColorsButton.Content.ToString(); }
			set { MoreColorsButton.Content = value; }
		}

        /// <summary>
        /// コンボボックスと「色の設定」ボタンの配置
        /// Orientation.Vertical   上下に配置する
        /// Orientation.Horizontal 左右に配置する。（FlatPanel専用。パネル内では自動的にVerticalとして扱う。）
        /// </summary>
        public Orientation ControlArrangement
        {
            get { return _controlArrangement; }
            set
            {
                _controlArrangement = value;
                // 左右に配置
                if (_controlArrangement == Orientation.Horizontal)
                {
                    // Horizontal: column 1 becomes a 10-unit gap and the button moves to column 2
                    // of row 0, beside the combo, while the vertical gap rows collapse to 0.
                    ParentGrid.ColumnDefinitions[1].MinWidth = 10;
                    ParentGrid.RowDefinitions[1].MinHeight = 0;
                    ParentGrid.RowDefinitions[2].MinHeight = 0;
                    // 左右に並べた段階では、まだ値が入っていないため、退避させない
                    if (!(Double.IsNaN(MoreColorsButton.ActualWidth)) )
                    {
                        // Reserves the button's rendered width for column 2 so the combo cannot
                        // squeeze the button.
                        ParentGrid.ColumnDefinitions[2].MinWidth = MoreColorsButton.ActualWidth;
                    }
                    Grid.SetColumn(MoreColorsButton, 2);
                    Grid.SetRow(MoreColorsButton, 0);
                    // Each control spans one column, so the combo stays in column 0 and the button
                    // in column 2.
                    Grid.SetColumnSpan(ColorComboBox, 1);
                    Grid.SetColumnSpan(MoreColorsButton, 1);
                    return;
                }
                // 上下に配置
                else if (_controlArrangement == Orientation.Vertical)
                {
                    // Vertical: the column gaps are cleared and row 1 becomes a 10-unit gap, with
                    // the button in row 2 below the combo.
                    ParentGrid.ColumnDefinitions[1].MinWidth = 0;
                    ParentGrid.ColumnDefinitions[2].MinWidth = 0;
                    ParentGrid.RowDefinitions[1].MinHeight = 10;
                    Grid.SetColumn(MoreColorsButton, 0);
                    Grid.SetRow(MoreColorsButton, 2);
                    // Both controls span all three columns, so each takes the full width.
                    Grid.SetColumnSpan(ColorComboBox, 3);
                    Grid.SetColumnSpan(MoreColorsButton, 3);
                    return;
                }
            }
        }

        /// <summary>
        /// カラー選択コンボボックスの幅
        /// </summary>
        public double ComboWidth
        {
            get { return this.ColorComboBox.MinWidth; }
            set {
                this.ColorComboBox.MinWidth = value;
                // Column 0 holds the combo, so its minimum is raised too; otherwise the grid
                // column could be narrower than the combo's MinWidth.
                ParentGrid.ColumnDefinitions[0].MinWidth = value;
            }
        }

        /// <summary>
        /// 「色の設定」ボタンの幅
        /// </summary>
        public double ButtonWidth
        {
            get { return MoreColorsButton.MinWidth; }
            set {
                MoreColorsButton.MinWidth = value;
                // Column 2 holds the button only in horizontal arrangement; in vertical
                // arrangement the button spans all columns, so only its own MinWidth changes.
                if ( _controlArrangement == Orientation.Horizontal )
                {
                   ParentGrid.ColumnDefinitions[2].MinWidth = value;  
                }
            }
        }

        /// <summary>
        /// 登録カラーアイテム取得/設定
        /// </summary>
        public ComboBox ColorItems
        {
            get { return this.ColorComboBox; }
            set
            {
                // Items are copied, not shared: each entry but the last is rebuilt with a cloned
                // Fill and the same Text.
                this.ColorComboBox.Items.Clear();
                int tempItemsCount = value.Items.Count;
                // Stops one short of the end, because the last entry is treated as the user-colour
                // item below; for example, with 5 entries, indices 0 to 3 are copied and index 4
                // becomes the user item. Entries that are not CDtColorComboItem are skipped.
                for ( int index = 0; index < tempItemsCount-1; index++ )
                {
                    CDtColorComboItem originalItem = value.Items[index] as CDtColorComboItem;
                    if( originalItem != null )
                    {
                        this.ColorComboBox.Items.Add( new CDtColorComboItem
                        {
                            Fill = originalItem.Fill.Clone(),
                            Text = originalItem.Text
                        } );
                    }
                }

                CDtColorComboItem temUserItem = value.Items[tempItemsCount-1] as CDtColorComboItem;
                if ( temUserItem != null )
                {
                    // The last entry is kept by reference, not copied, and is marked as not yet
                    // added, so setSelectedIndex can append it when the colour has no match. If
                    // that entry is not a CDtColorComboItem, the previous user item stays.
                    m_userColorItem = temUserItem;
                    m_userColorUsed = false;
                }

                if ( this.SelectedColor != null )
                {
                    this.setSelectedIndex();
                }
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtColorCtrl()
		{
			this.InitializeComponent();
            this._selectedColor = Brushes.Black;
            // Subscribing an empty handler keeps the event non-null, since
            // colorComboBox_SelectionChanged raises it without a null check.
            this.SelectedColorChangedHandler += this.cDtColorCtrl_SelectedColorChangedHandler;

            var tempItem = new CDtColorComboItem
            {
                Text = "a"
            };
            tempItem.Text.ToString();
        }

        /// <summary>
        /// パラメタを初期化
        /// </summary>
        public void ResetParametars()
        {
            // Only fields are reset; combo items and selection stay as they are, and with the user
            // item now null, setSelectedIndex will not append one.
            this._selectedColor = Brushes.Black;
            this.m_userColorItem = null;
            this.m_userColorUsed = false;
        }

        private void colorComboBox_SelectionChanged( object sender, SelectionChangedEventArgs e )
        {
            CDtDefines.LOGGER.LogCommand( this.GetType().FullName + "." + CIwLogger.GetMethodName( "colorComboBox_SelectionChanged" ), String.Empty );
            // Null when the selection was cleared or the item is not a CDtColorComboItem; in that
            // case the stored colour becomes null and no event is raised.
            CDtColorComboItem tempItem = this.ColorComboBox.SelectedItem as CDtColorComboItem;
            if (tempItem != null)
            {
                _selectedColor = tempItem.Fill;
                this.SelectedColorChangedHandler(sender, e);
            }
            else
            {
                this._selectedColor = null;
            }
        }

        /// <summary>
        /// 色選択ボタン処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void moreColorsButton_Click( object sender, RoutedEventArgs e )
        {
            CDtDefines.LOGGER.LogCommand( this.GetType().FullName + "." + CIwLogger.GetMethodName( "moreColorsButton_Click" ), String.Empty );

            CDtSelectColorDialog tempDialog = new CDtSelectColorDialog();
             
            // Reuses the palette from the last confirmed dialog on this thread; on first use the
            // dialog keeps its own default.
            if ( s_customColors != null )
            {
                tempDialog.CustomColors = s_customColors;
            } 
            if ( this.SelectedColor != null )
            {
                // For a SolidColorBrush, ToString gives a colour string such as #FF000000, which
                // ColorConverter parses back into a Color to preselect in the dialog.
                var tempColor = this.SelectedColor.ToString();
                if ( !string.IsNullOrEmpty( tempColor ) )
                {
                    tempDialog.Color = (Color)ColorConverter.ConvertFromString( tempColor );
                }
            }
            
            var tempResult = tempDialog.ShowDialog();
            CDtDefines.LOGGER.LogCommand( false, tempDialog.GetType().FullName, "Result[{0}]", tempResult );

            // Only a confirmed dialog changes anything: the palette is saved for later dialogs and
            // the chosen colour is shown through setSelectedIndex, which may write it into the
            // user-colour item.
            if ( tempResult )
            {
                s_customColors = tempDialog.CustomColors;

                _selectedColor = new SolidColorBrush( tempDialog.Color );
                this.setSelectedIndex();
            }

            // Focus returns to the button after the modal dialog closes, whether or not it was
            // confirmed.
            Keyboard.Focus( this.MoreColorsButton );
        }

        private void cDtColorCtrl_SelectedColorChangedHandler(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// 選択インデックスを更新
        /// </summary>
        private void setSelectedIndex()
        {
            // With no items there is nothing to select, and the colour stays as stored.
            if ( ColorComboBox.Items.Count == 0 )
            {
                return;
            }
            if(null==this._selectedColor)
            {
                this._selectedColor = new SolidColorBrush(Colors.Black);
            }

            // Brushes are compared by their string form because Fill creates a new brush on each
            // read, so reference comparison would never match; for example, Brushes.Red and a red
            // item both give #FFFF0000. The first match is selected.
            foreach ( CDtColorComboItem tempItem in ColorComboBox.Items )
            {
                    if ( this._selectedColor.ToString().Equals( tempItem.Fill.ToString() ) )
                    {
                        ColorComboBox.SelectedIndex = ColorComboBox.Items.IndexOf( tempItem );
                        return;
                    }
            }

            // 選択値がコンボボックスに存在しない場合
            // ユーザー色まで読みこんでない場合は読み込みます
            if ( m_userColorUsed == false && m_userColorItem != null )
            {
                ColorComboBox.Items.Add( m_userColorItem );
                m_userColorUsed = true;
            }

            // No match: the last item (the user-colour item once it has been appended) is
            // overwritten with the current colour so that it can be shown as selected.
            var tempCustomItem = ColorComboBox.Items[ColorComboBox.Items.Count - 1] as CDtColorComboItem;
            ColorComboBox.BeginInit();
            // The Fill setter keeps only SolidColorBrush colours; other brush types leave the
            // item's colour unchanged.
            tempCustomItem.Fill = this._selectedColor;
            ColorComboBox.EndInit();
            var isSelectedItemSameAsCustomItem = false;

            if ( ColorComboBox.SelectedItem != null )
            {
                isSelectedItemSameAsCustomItem = ColorComboBox.SelectedItem.Equals( tempCustomItem );
            }

            // 非表示時、最後選択しているオブジェクトが変更してOK時、SelectedIndexを変更してもコンボボックスが選択しているアイテムと認識しない。（最後に選択したものとSelectedItemが認識する）
            if ( isSelectedItemSameAsCustomItem )
            {
                // Clearing first makes the assignment below a real index change even when this
                // item was already the selection.
                ColorComboBox.SelectedIndex = -1;
            }

            // コンボボックスに強制的に存在しないカラーアイテムを設定
            ColorComboBox.SelectedIndex = ColorComboBox.Items.IndexOf( tempCustomItem );
        }
    }

    /// <summary>
    /// Combo entry holding a display text and one colour; Fill exposes that colour as a brush.
    /// </summary>
    [SuppressMessage("ReSharper", "UnusedMember.Local")]
    internal sealed class CDtColorComboItem
    {
        /// <summary>
        /// Only the Color is stored, not a brush; it starts as default(Color), with every channel
        /// 0, until Fill is set.
        /// </summary>
        private Color _brushColor;

        public CDtColorComboItem()
        {
            this._brushColor = new Color();
        }

        public string Text { get; set; }

        public Brush Fill
        {
            get
            {
                // Returns a new brush on each read, so two reads never give the same object.
                return new SolidColorBrush( this._brushColor );
            }
            set
            {
                // Null or non-solid brushes are ignored and the previous colour is kept.
                var brush = value as SolidColorBrush;
                if ( brush != null )
                {
                    this._brushColor = brush.Color;
                }
            }
        }
    }
}
