/*
 * Builds and shows a popup menu of output buttons taken from the gadget object, laying out the
 * visible ones in up to three grid rows and closing the popup by polling. SetGadget must run
 * first, because both the layout and the close timer read the gadget's menu lists.
 * CreateOutputMenu then rebuilds rows and columns and gives each button its border, corners,
 * alignment and enabled state before placing it in the top, center or bottom grid. Show opens the
 * popup and starts a timer that closes it and raises MenuClosedEvent once nothing holds it open;
 * Close hides it without raising the event.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// Output Menu(Popup)class
    /// </summary>
    public partial class CDtOutputMenu : UserControl
    {
        //Flag for output menu open
        public bool IsOpen
        {
            get { return outputSelectMenu.IsOpen; }
        }
        //Flag for under limitation
        public bool OnLimitation
        {
            get { return m_onLimitation; }
            set { m_onLimitation = value; }
        }
        /// <summary>
        /// Defaults to true, so outputs other than Print, Fax and PrintTemplate are built disabled
        /// unless this is set false before CreateOutputMenu. It is read only while laying out, so a
        /// later change has no effect until the menu is rebuilt.
        /// </summary>
        private bool m_onLimitation = true;
        //Timer to judge mouse cursor leave gadget area
        private System.Windows.Threading.DispatcherTimer m_closeTimer;
        //Output menu Constructor
        public CDtOutputMenu()
        {
            InitializeComponent();
            m_closeTimer = new System.Windows.Threading.DispatcherTimer();
            // The tick handler polls at this interval to decide whether the popup may close.
            m_closeTimer.Interval = TimeSpan.FromSeconds(0.2);
            m_closeTimer.Tick += new EventHandler(closeTimerTickEventHandler);
        }
        /// <summary>
        /// Show output menu
        /// </summary>
        public void Show()
        {
            this.outputSelectMenu.IsOpen = true;
            // A running timer is stopped and started again, so each Show restarts the polling.
            if (m_closeTimer.IsEnabled)
            {
                m_closeTimer.Stop();
            }
            m_closeTimer.Start();
        }
        /// <summary>
        /// Close output menu
        /// </summary>
        public void Close()
        {
            this.outputSelectMenu.IsOpen = false;
            // Closing here stops polling but does not raise MenuClosedEvent; only the timer path
            // raises it.
            m_closeTimer.Stop();
        }
        /// <summary>
        /// Setting m_gadgetObj and Create Menu
        /// </summary>
        /// <param name="i_gadget"></param>
        public void SetGadget(GadgetObject i_gadget)
        {
            m_gadgetObj = i_gadget;
            // XAML bindings in this control resolve against the gadget object.
            this.DataContext = m_gadgetObj;
        }
        /// <summary>
        /// Create Output Menu
        /// </summary>
        public void CreateOutputMenu()
        {
            this.createMenuLayout();
        }
        private GadgetObject m_gadgetObj;
        #region "CreateOutputMenu"

        /// <summary>
        /// Create Menu Layout(Rows)
        /// </summary>
        private void createMenuLayout()
        {
            // Order matters: column creation clears all three grids, and the column counts read
            // below come from the definitions it has just built.
            this.createMenuLayoutRow();
            this.createMenuLayoutColumn();
            int MenuCount = m_gadgetObj.OutputMenuInUse.Count;
            var list = m_gadgetObj.OutputMenuInUse.Where(x => x.Visible == true).ToList();
            // The value used from here on is the number of visible buttons, not the full in-use
            // count.
            MenuCount = list.Count;
            int TopColCount = this.gridTopRow.ColumnDefinitions.Count;
            int CenterColCount = this.gridCenterRow.ColumnDefinitions.Count;
            int BottomColCount = this.gridBottomRow.ColumnDefinitions.Count;
            for (int i = 0; i < list.Count; i++)
            {
                int thisCount = i + 1;
                // BottomColCount is zero only when there are zero or one visible buttons; that
                // single button then fills the top row with no border and all corners rounded.
                if (BottomColCount == 0)
                {
                    //Header/Bottom case
                    list[i].Alignment = AlignmentType.All;
                    list[i].Border = BorderType.None;
                    list[i].Corner = CornerType.All;
                    this.setMenuEnable(list[i]);
                    this.gridTopRow.Children.Add(list[i]);
                    continue;
                }
                //Border Setting
                bool bottomFlag = false;
                bool rightFlag = false;
                // Marks buttons outside the last row, which get a bottom border. With 5 buttons
                // and 3 bottom columns, buttons 1 and 2 qualify.
                if (MenuCount - BottomColCount >= thisCount)
                {
                    //Down Flag
                    bottomFlag = true;
                }
                // A button whose position matches the total modulo the bottom column count ends
                // its row and gets no right border. With 5 buttons and 3 columns, 5 % 3 = 2, so
                // buttons 2 and 5 have none while 1, 3 and 4 do.
                if ((MenuCount % BottomColCount) == (thisCount % BottomColCount))
                {
                    //No Right Flag
                    rightFlag = false;
                }
                else
                {
                    //Right Flag
                    rightFlag = true;
                }
                if (bottomFlag && rightFlag)
                {
                    //BorderType.Both
                    list[i].Border = BorderType.Both;
                }
                else if (bottomFlag)
                {
                    //BorderType.Horizontal
                    list[i].Border = BorderType.Horizontal;
                }
                else if (rightFlag)
                {
                    //BorderType.Vertical 
                    list[i].Border = BorderType.Vertical;
                }
                else
                {
                    //No Border
                    list[i].Border = BorderType.None;
                }
                //Corner Setting
                bool TopLeft = false;
                bool TopRight = false;
                bool BottomLeft = false;
                bool BottomRight = false;
                if (thisCount == 1)
                {
                    //Top Left
                    TopLeft = true;
                }
                if (thisCount == TopColCount)
                {
                    //TopRight
                    TopRight = true;
                }
                // The first button of the last row; with 5 buttons and 3 bottom columns this is
                // button 3.
                if (thisCount == MenuCount - BottomColCount + 1)
                {
                    //BottomLeft
                    BottomLeft = true;
                }
                if (thisCount == MenuCount)
                {
                    //BottomRight
                    BottomRight = true;
                }
                // Top corners are set first and bottom corners then overwrite them. With 2 buttons
                // (one top and one bottom column), button 1 gets TopBoth and button 2 gets
                // BottomBoth.
                if (TopLeft && TopRight)
                {
                    //TopBoth
                    list[i].Corner = CornerType.TopBoth;
                }
                else if (TopLeft)
                {
                    //TopLeft
                    list[i].Corner = CornerType.TopLeft;
                }
                else if (TopRight)
                {
                    //TopRight
                    list[i].Corner = CornerType.TopRight;
                }
                else
                {
                    //No Corner
                    list[i].Corner = CornerType.None;
                }
                // Without a bottom corner the value set above, None included, is kept.
                if (BottomLeft && BottomRight)
                {
                    //BottomBoth
                    list[i].Corner = CornerType.BottomBoth;
                }
                else if (BottomLeft)
                {
                    //BottomLeft
                    list[i].Corner = CornerType.BottomLeft;
                }
                else if (BottomRight)
                {
                    //BottomRoght
                    list[i].Corner = CornerType.BottomRight;
                }
                // Column indexes restart in each grid by subtracting the buttons in earlier rows.
                // With 7 buttons (1, 3 and 3 columns), button 4 goes to center column 2 and button
                // 5 to bottom column 0.
                if (thisCount <= TopColCount)
                {
                    //Top Row
                    list[i].Alignment = AlignmentType.Top;
                    Grid.SetRow(list[i], 0);
                    Grid.SetColumn(list[i], i);
                    this.setMenuEnable(list[i]);
                    this.gridTopRow.Children.Add(list[i]);
                }
                else
                {
                    //Bottom or Center Row
                    list[i].Alignment = AlignmentType.Bottom;
                    if (CenterColCount > 0 && thisCount <= TopColCount + CenterColCount)
                    {
                        Grid.SetRow(list[i], 1);
                        Grid.SetColumn(list[i], i - TopColCount);
                        this.setMenuEnable(list[i]);
                        this.gridCenterRow.Children.Add(list[i]);
                    }
                    else
                    {
                        Grid.SetRow(list[i], 1);
                        Grid.SetColumn(list[i], i - (TopColCount + CenterColCount));
                        this.setMenuEnable(list[i]);
                        this.gridBottomRow.Children.Add(list[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Create Row in MenuGrid
        /// </summary>
        private void createMenuLayoutRow()
        {
            // The base grid gets one row for zero or one visible buttons, two for 2 to 6, and
            // three for more than 6; the center grid is visible only with three rows.
            var list = m_gadgetObj.OutputMenuInUse.Where(x => x.Visible == true).ToList();
            this.gridMenuBase.RowDefinitions.Clear();
            if (list.Count > 1)
            {
                //if 1 Row
                RowDefinition defineRowOne = new RowDefinition();
                defineRowOne.Height = new GridLength(1.0, GridUnitType.Star);
                this.gridMenuBase.RowDefinitions.Add(defineRowOne);

                //if 2 Row
                RowDefinition defineRowTwo = new RowDefinition();
                defineRowTwo.Height = new GridLength(1.0, GridUnitType.Star);
                this.gridMenuBase.RowDefinitions.Add(defineRowTwo);
                this.gridTopRow.Visibility = Visibility.Visible;
                this.gridBottomRow.Visibility = Visibility.Visible;

                if (list.Count > 6)
                {
                    // if 3 Row
                    RowDefinition defineRowThree = new RowDefinition();
                    defineRowThree.Height = new GridLength(1.0, GridUnitType.Star);
                    this.gridMenuBase.RowDefinitions.Add(defineRowThree);
                    this.gridCenterRow.Visibility = Visibility.Visible;
                }
                else
                {
                    this.gridCenterRow.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                // if 1 Row
                RowDefinition defineRowOne = new RowDefinition();
                defineRowOne.Height = new GridLength(1.0, GridUnitType.Star);
                this.gridMenuBase.RowDefinitions.Add(defineRowOne);
                this.gridTopRow.Visibility = Visibility.Visible;
                this.gridCenterRow.Visibility = Visibility.Collapsed;
                this.gridBottomRow.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Create Column in MenuGrid
        /// </summary>
        private void createMenuLayoutColumn()
        {
            var list = m_gadgetObj.OutputMenuInUse.Where(x => x.Visible == true).ToList();
            this.gridTopRow.ColumnDefinitions.Clear();
            // Removing the children lets a rebuild add the same button objects again without them
            // still belonging to a previous grid.
            this.gridTopRow.Children.Clear();
            this.gridCenterRow.ColumnDefinitions.Clear();
            this.gridCenterRow.Children.Clear();
            this.gridBottomRow.ColumnDefinitions.Clear();
            this.gridBottomRow.Children.Clear();

            if (list.Count > 4)
            {
                //Create two rows
                int addCol = 3;
                // Trace: 5 buttons give top 2, bottom 3; 6 give 3 and 3; 7 give top 1, center 3,
                // bottom 3; 8 give top 2, center 3, bottom 3.
                int rowCount = list.Count / addCol;
                int remainder = list.Count % addCol;
                //TopRow
                if (remainder == 0)
                {
                    for (int i = 0; i < addCol; i++)
                    {
                        this.gridTopRow.ColumnDefinitions.Add(getNewColumnDefinition());
                    }
                }
                else
                {
                    for (int i = 0; i < remainder; i++)
                    {
                        this.gridTopRow.ColumnDefinitions.Add(getNewColumnDefinition());
                    }
                }

                //BottomRow
                for (int i = 0; i < addCol; i++)
                {
                    this.gridBottomRow.ColumnDefinitions.Add(getNewColumnDefinition());
                }
                //CenterRow
                if (rowCount == 2 && remainder != 0)
                {
                    for (int i = 0; i < addCol; i++)
                    {
                        this.gridCenterRow.ColumnDefinitions.Add(getNewColumnDefinition());
                    }
                }
            }
            else
            {
                //Create One or Two rows
                int addCol = 2;
                // Trace: 0 or 1 buttons give one top column and no bottom row; 2 give 1 and 1; 3
                // give 1 top and 2 bottom; 4 give 2 and 2.
                int count = list.Count - addCol;
                if (count < 0)
                {
                    count = 1;
                    addCol = 0;
                }
                else if (count == 0)
                {
                    count = 1;
                    addCol = 1;
                }
                //TopRow
                for (int i = 0; i < count; i++)
                {
                    this.gridTopRow.ColumnDefinitions.Add(getNewColumnDefinition());
                }
                //BottomRow
                for (int i = 0; i < addCol; i++)
                {
                    this.gridBottomRow.ColumnDefinitions.Add(getNewColumnDefinition());
                }
            }
        }
        /// <summary>
        /// Set Menu enable/disable
        /// </summary>
        /// <param name="i_menu"></param>
        private void setMenuEnable(CDtOutputMenuButton i_menu)
        {
            // Print, Fax and PrintTemplate stay enabled regardless; all other outputs are enabled
            // only when not under limitation.
            if (i_menu.Output == OutputType.Print || i_menu.Output == OutputType.Fax || i_menu.Output == OutputType.PrintTemplate)
            {
                i_menu.IsEnable = true;
            }
            else
            {
                i_menu.IsEnable = !(this.m_onLimitation);
            }
        }

        //Create New ColumnDefifnition
        private static ColumnDefinition getNewColumnDefinition()
        {
            ColumnDefinition defineCol = new ColumnDefinition();
            // Star width makes every column in a row share its width equally.
            defineCol.Width = new GridLength(1.0, GridUnitType.Star);
            return defineCol;
        }
        #endregion
        #region "DragDrpo&Timer"

        /// <summary>
        /// Close Timer that judge mouse cursor leave gadget.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void closeTimerTickEventHandler(object sender, EventArgs e)
        {
            bool closeFlag = true;
            // Scans OutputMenuList, so a drag-over on any button in that list keeps the popup open
            // for another tick.
            foreach (CDtOutputMenuButton button in m_gadgetObj.OutputMenuList)
            {
                if (button.IsDragOver == true)
                {
                    closeFlag = false;
                    break;
                }
            }
            // An open output-select context menu also keeps the popup open.
            if (contextMenuOutputSelect.IsOpen == true)
            {
                closeFlag = false;
            }

            if (closeFlag == true)
            {
                //Close timer stop
                m_closeTimer.Stop();
                //Close output menu
                this.outputSelectMenu.IsOpen = false;
                if (MenuClosedEvent != null)
                {
                    // The sender passed on is the timer, not this control.
                    MenuClosedEvent(sender, e);
                }
            }
        }

        public event System.EventHandler MenuClosedEvent;
        #endregion
    }
}
