using System;
using System.Windows.Controls;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// Control for the Memo color combobox
    /// </summary>
    public partial class CDtMemoColorComboBox
    {
        /// <summary>
        /// gets or sets the color that sets the MemoIcon
        /// </summary>
        public DtMemoIconType MemoIconColor { get => m_memoIconColor; set => m_memoIconColor = value; }

        /// <summary>
        /// Color that sets the MemoIcon
        /// </summary>
        private DtMemoIconType m_memoIconColor = DtMemoIconType.NoColor;

        public CDtMemoColorComboBox() : base()
        {
            InitializeComponent();

            // Icons are assigned in XAML order, so if one read throws, the images after it stay
            // empty and the combo box is still built and usable.
            try
            {
                // set the ColorButton components
                this.m_grayColorImage.Source = CDtIconManager.Instance.GetMemoIcon(DtMemoIconType.Gray);
                this.m_orangeColorImage.Source = CDtIconManager.Instance.GetMemoIcon(DtMemoIconType.Orange);
                this.m_blueColorImage.Source = CDtIconManager.Instance.GetMemoIcon(DtMemoIconType.Blue);
                this.m_redColorImage.Source = CDtIconManager.Instance.GetMemoIcon(DtMemoIconType.Red);
                this.m_yellowColorImage.Source = CDtIconManager.Instance.GetMemoIcon(DtMemoIconType.Yellow);
                this.m_greenColorImage.Source = CDtIconManager.Instance.GetMemoIcon(DtMemoIconType.Green);
                this.m_cyanColorImage.Source = CDtIconManager.Instance.GetMemoIcon(DtMemoIconType.Cyan);
                this.m_magentaColorImage.Source = CDtIconManager.Instance.GetMemoIcon(DtMemoIconType.Magenta);
                this.m_unknownColorImage.Source = CDtIconManager.Instance.GetMemoIcon(DtMemoIconType.Unknown);
                this.m_undeterminedColorImage.Source = CDtIconManager.Instance.GetMemoIcon(DtMemoIconType.NoColor);
            }
            catch (System.UnauthorizedAccessException)
            {
                // do nothing
            }
            catch (System.IO.IOException)
            {
                // do nothing
            }
        }

        /// <summary>
        /// Sets the Color that the ColorButton Displays as the selected color.
        /// </summary>
        /// <param name="i_memoIconType"></param>
        public void SetSelectedItem(DtMemoIconType i_memoIconType)
        {
            // The field is set first because updateSelectedItem reads it. When the index actually
            // changes, the matching ComboBoxItem raises Selected, so a programmatic call to items
            // 0 to 7 also raises MemoColorSelectedEvent.
            this.MemoIconColor = i_memoIconType;

            updateSelectedItem();
        }

        /// <summary>
        /// Updates the Image of the ColorButton to correspond to the current MemoIconColor
        /// </summary>
        private void updateSelectedItem()
        {
            // update selected index
            switch (this.m_memoIconColor)
            {
                // These indexes must follow the order of the ComboBoxItem elements in the XAML. 0
                // to 7 are the eight selectable colors, 8 is UnknownColor and 9 is the
                // undetermined item.
                case DtMemoIconType.Gray:
                    this.SelectedIndex = 0;
                    break;
                case DtMemoIconType.Orange:
                    this.SelectedIndex = 1;
                    break;
                case DtMemoIconType.Blue:
                    this.SelectedIndex = 2;
                    break;
                case DtMemoIconType.Red:
                    this.SelectedIndex = 3;
                    break;
                case DtMemoIconType.Yellow:
                    this.SelectedIndex = 4;
                    break;
                case DtMemoIconType.Green:
                    this.SelectedIndex = 5;
                    break;
                case DtMemoIconType.Cyan:
                    this.SelectedIndex = 6;
                    break;
                case DtMemoIconType.Magenta:
                    this.SelectedIndex = 7;
                    break;
                case DtMemoIconType.Unknown:
                    this.SelectedIndex = 8;
                    break;
                // NoColor and any value not listed above select index 9.
                default:
                    this.SelectedIndex = 9;
                    break;
            }
        }

        /// <summary>
        /// Event raised when a memo color is selected
        /// </summary>
        public event EventHandler MemoColorSelectedEvent;

        /// <summary>
        /// Shared Changes needed when one of the events for MemoColor changed is called
        /// </summary>
        /// <param name="sender"></param>
        private void changeMemoColor(object sender)
        {
            // set the image for the current button  
            this.updateSelectedItem();

            // invoke the sender
            if (this.MemoColorSelectedEvent != null)
            {
                // Subscribers get the ComboBoxItem as sender and null event args, so they have to
                // read MemoIconColor instead of the args.
                this.MemoColorSelectedEvent(sender, null);
            }
        }

        /// <summary>
        /// Event Definition that handles the selection changed event for the Gray Color
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grayColorSelectedEventHandler(object sender, System.Windows.RoutedEventArgs e)
        {
            // The field must be set before changeMemoColor, or updateSelectedItem would select the
            // previous color again. Items 8 and 9 have no Selected handler, so choosing them never
            // changes MemoIconColor or raises the event.
            m_memoIconColor = DtMemoIconType.Gray;

            // change memo color
            changeMemoColor(sender);
        }

        /// <summary>
        /// Event Definition that handles the selection changed event for the Orange Color
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void orangeColorSelectedEventHandler(object sender, System.Windows.RoutedEventArgs e)
        {
            m_memoIconColor = DtMemoIconType.Orange;

            // change memo color
            changeMemoColor(sender);
        }

        /// <summary>
        /// Event Definition that handles the selection changed event for the Blue Color
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void blueColorSelectedEventHandler(object sender, System.Windows.RoutedEventArgs e)
        {
            m_memoIconColor = DtMemoIconType.Blue;

            // change memo color
            changeMemoColor(sender);
        }

        /// <summary>
        /// Event Definition that handles the selection changed event for the Red Color
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void redColorSelectedEventHandler(object sender, System.Windows.RoutedEventArgs e)
        {
            m_memoIconColor = DtMemoIconType.Red;

            // change memo color
            changeMemoColor(sender);
        }

        /// <summary>
        /// Event Definition that handles the selection changed event for the Yellow Color
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void yellowColorSelectedEventHandler(object sender, System.Windows.RoutedEventArgs e)
        {
            m_memoIconColor = DtMemoIconType.Yellow;

            // change memo color
            changeMemoColor(sender);
        }

        /// <summary>
        /// Event Definition that handles the selection changed event for the Green Color
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void greenColorSelectedEventHandler(object sender, System.Windows.RoutedEventArgs e)
        {
            m_memoIconColor = DtMemoIconType.Green;

            // change memo color
            changeMemoColor(sender);
        }

        /// <summary>
        /// Event Definition that handles the selection changed event for the Cyan Color
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cyanColorSelectedEventHandler(object sender, System.Windows.RoutedEventArgs e)
        {
            m_memoIconColor = DtMemoIconType.Cyan;

            // change memo color
            changeMemoColor(sender);
        }

        /// <summary>
        /// Event Definition that handles the selection changed event for the Magenta Color
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void magentaColorSelectedEventHandler(object sender, System.Windows.RoutedEventArgs e)
        {
            m_memoIconColor = DtMemoIconType.Magenta;

            // change memo color
            changeMemoColor(sender);
        }

        /// <summary>
        /// Key down event handler for memo color combo box           
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void memoColorComboBoxKeyDownEventHandler(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // This handler is hooked to PreviewKeyDown, so setting Handled stops the ComboBox's
            // own key handling from moving the selection.
            System.Windows.Controls.ComboBox senderCombo = sender as System.Windows.Controls.ComboBox;
            if (senderCombo != null)
            {
                // disable the S key
                if (System.Windows.Input.Key.S.Equals(e.Key))
                {
                    // S is swallowed whether or not the list is open.
                    e.Handled = true;
                    return;
                }

                // While the list is open, keys keep their default behavior. The limits below apply
                // only to the closed box.
                if (senderCombo.IsDropDownOpen)
                {
                    return;
                }

                // disable wrap around when pressing down/up key and the selected index reaches the end element
                if (7 == senderCombo.SelectedIndex) // Magenta color combo box
                {
                    // Magenta (7) is the last selectable color. Down and Right would otherwise
                    // step onto the unknown or undetermined item. Up, Left and Home keep their
                    // default behavior.
                    if (System.Windows.Input.Key.Down.Equals(e.Key) || System.Windows.Input.Key.Right.Equals(e.Key))
                    {
                        e.Handled = true;
                    }
                }
                else if (senderCombo.SelectedIndex > 7)  // No color combo box and virtual color combo box
                {
                    if (System.Windows.Input.Key.Down.Equals(e.Key)
                     || System.Windows.Input.Key.Up.Equals(e.Key)
                     || System.Windows.Input.Key.Left.Equals(e.Key)
                     || System.Windows.Input.Key.Right.Equals(e.Key)
                     || System.Windows.Input.Key.Home.Equals(e.Key)
                     || System.Windows.Input.Key.End.Equals(e.Key)
                     )
                    {
                        // From index 8 or 9, any navigation key restarts at gray instead of moving
                        // between the two non-color items.
                        senderCombo.SelectedIndex = 0; // Gray color
                        e.Handled = true;
                    }
                }

                // This check runs after the branch above, so End pressed on 8 or 9 goes to 0 and
                // then to 7. End always stops on magenta, never on item 9.
                if (System.Windows.Input.Key.End.Equals(e.Key))
                {
                    senderCombo.SelectedIndex = 7; // Magenta color
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Mouse wheel event handler for memo color combo box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void memoColorComboBoxPreviewMouseWheelEventHandler(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // The same limits applied to the wheel. There is no drop-down check here, so they hold
            // whether or not the list is open.
            System.Windows.Controls.ComboBox senderCombo = sender as System.Windows.Controls.ComboBox;
            if (senderCombo != null)
            {
                // disable wrap around when the selected index reaches the end element
                if (7 == senderCombo.SelectedIndex) // Magenta color combo box
                {
                    // Do not move past the end element when scrolling the mouse wheel down
                    if (0 > e.Delta)
                    {
                        // A negative Delta is a scroll down. Scrolling up from magenta keeps the
                        // default behavior.
                        e.Handled = true;
                    }
                }
                else if (senderCombo.SelectedIndex > 7)  // No color combo box and virtual color combo box
                {
                    // From 8 or 9, either wheel direction jumps to gray.
                    senderCombo.SelectedIndex = 0; // Gray color
                    e.Handled = true;
                }
            }
        }
    }
}
