using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using System.Windows.Media;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;

namespace Selnevel.elroVo.CommonUI.Controls.Ribbon
{
    /// <summary>
    /// CDtCustomRibbonGroup class.
    /// </summary>
    public partial class CDtCustomRibbonGroup : RibbonGroup
    {
        /// <summary>
        /// The lock object.
        /// </summary>
        private static object s_lockObject = new object();

        /// <summary>
        /// Comand dependency property instance.
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(CDtCustomRibbonGroup), new PropertyMetadata(OnCommandChanged));
        
        /// <summary>
        /// Command dependency property instance.
        /// </summary>
        public ICommand Command
        {
            // WPF bindings, styles and XAML set the dependency property directly without calling
            // this wrapper. Logic belongs in the change callback, not in the getter or setter.
            get
            {
                return (ICommand)GetValue(CommandProperty);
            }

            // Setting the same reference again raises no change callback, so OnCommandChanged runs
            // only when the value actually differs.
            set
            {
                SetValue(CommandProperty, value);
            }
        }

        /// <summary>
        /// Command changed.
        /// </summary>
        /// <param name="obj">Dependency object instance.</param>
        /// <param name="args">Property change arguments.</param>
        private static void OnCommandChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as CDtCustomRibbonGroup).OnCommandChanged(args);
        }

        /// <summary>
        /// On command changed.
        /// </summary>
        /// <param name="args">Property change arguments.</param>
        public virtual void OnCommandChanged(DependencyPropertyChangedEventArgs args)
        {

        }

        /// <summary>
        /// Comand parameter dependency property instance.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(CDtCustomRibbonGroup), new PropertyMetadata(OnCommandPropertyChanged));

        /// <summary>
        /// Comand parameter dependency property instance.
        /// </summary>
        public object CommandParameter
        {
            // CommandParameter may be any object, including null. Changes are routed to
            // OnCommandPropertyChanged, which derived classes can override.
            get { return (object)this.GetValue(CommandParameterProperty); }
            set { this.SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// On command parameter changed.
        /// </summary>
        /// <param name="obj">Dependency object instance.</param>
        /// <param name="args">Property change arguments.</param>
        private static void OnCommandPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as CDtCustomRibbonGroup).OnCommandPropertyChanged(args);
        }

        /// <summary>
        /// On command parameter changed.
        /// </summary>
        /// <param name="args">Property change arguments.</param>
        public virtual void OnCommandPropertyChanged(DependencyPropertyChangedEventArgs args)
        {

        }

        /// <summary>
        /// Launcher button enable dependency property instance.
        /// </summary>
        public static readonly DependencyProperty IsLauncherButtonEnabledProperty = DependencyProperty.Register("IsLauncherButtonEnabled", typeof(bool), typeof(CDtCustomRibbonGroup), new PropertyMetadata(true, OnIsLauncherButtonEnabledChanged));

        /// <summary>
        /// Launcher button enable property.
        /// </summary>
        public bool IsLauncherButtonEnabled
        {
            // Defaults to true, so the launcher button is enabled unless a value is set.
            get
            {
                return (bool)GetValue(IsLauncherButtonEnabledProperty);
            }
            set
            {
                SetValue(IsLauncherButtonEnabledProperty, value);
            }
        }

        /// <summary>
        /// Is Launcher Button Enabled Changed.
        /// </summary>
        /// <param name="obj">Dependency object instance.</param>
        /// <param name="args">Property change arguments.</param>
        private static void OnIsLauncherButtonEnabledChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as CDtCustomRibbonGroup).OnIsLauncherButtonEnabledChanged(args);
        }

        /// <summary>
        /// Is Launcher Button Enabled Changed.
        /// </summary>
        /// <param name="args">Property change arguments.</param>
        public virtual void OnIsLauncherButtonEnabledChanged(DependencyPropertyChangedEventArgs args)
        {

        }

        /// <summary>
        /// Launcher button visibility dependency property instance.
        /// </summary>
        public static readonly DependencyProperty LauncherButtonVisibilityProperty = DependencyProperty.Register("LauncherButtonVisibility", typeof(Visibility), typeof(CDtCustomRibbonGroup), new PropertyMetadata(Visibility.Visible, OnLauncherButtonVisibilityChanged));

        /// <summary>
        /// Launcher button visibility property.
        /// </summary>
        public Visibility LauncherButtonVisibility
        {
            // Defaults to Visibility.Visible, so the launcher button shows unless hidden
            // explicitly.
            get
            {
                return (Visibility)GetValue(LauncherButtonVisibilityProperty);
            }
            set
            {
                SetValue(LauncherButtonVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Launcher Button Visibility Changed.
        /// </summary>
        /// <param name="obj">Dependency object instance.</param>
        /// <param name="args">Property change arguments.</param>
        private static void OnLauncherButtonVisibilityChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as CDtCustomRibbonGroup).OnLauncherButtonVisibilityChanged(args);
        }

        /// <summary>
        /// Launcher Button Visibility Changed.
        /// </summary>
        /// <param name="args">Property change arguments.</param>
        public virtual void OnLauncherButtonVisibilityChanged(DependencyPropertyChangedEventArgs args)
        {

        }

        /// <summary>
        /// Launcher button tootlip title dependency property instance.
        /// </summary>
        public static readonly DependencyProperty LauncherButtonToolTipTitleProperty = DependencyProperty.Register("LauncherButtonToolTipTitle", typeof(string), typeof(CDtCustomRibbonGroup));

        /// <summary>
        /// Launcher button tootlip title property.
        /// </summary>
        public string LauncherButtonToolTipTitle
        {
            // Has no default value and no change callback, so it stays null until set. The other
            // tooltip text and image properties below behave the same way.
            get
            {
                return (string)GetValue(LauncherButtonToolTipTitleProperty);
            }
            set
            {
                SetValue(LauncherButtonToolTipTitleProperty, value);
            }
        }

        /// <summary>
        /// Launcher button tooltip description dependency property instance.
        /// </summary>
        public static readonly DependencyProperty LauncherButtonToolTipDescriptionProperty = DependencyProperty.Register("LauncherButtonToolTipDescription", typeof(string), typeof(CDtCustomRibbonGroup));

        /// <summary>
        /// Launcher button tooltip description property.
        /// </summary>
        public string LauncherButtonToolTipDescription
        {
            get
            {
                return (string)GetValue(LauncherButtonToolTipDescriptionProperty);
            }
            set
            {
                SetValue(LauncherButtonToolTipDescriptionProperty, value);
            }
        }

        /// <summary>
        /// Launcher button tooltip image source dependency property instance.
        /// </summary>
        public static readonly DependencyProperty LauncherButtonToolTipImageSourceProperty = DependencyProperty.Register("LauncherButtonToolTipImageSource", typeof(ImageSource), typeof(CDtCustomRibbonGroup));

        /// <summary>
        /// Launcher button tooltip image source property.
        /// </summary>
        public ImageSource LauncherButtonToolTipImageSource
        {
            get
            {
                return (ImageSource)GetValue(LauncherButtonToolTipImageSourceProperty);
            }
            set
            {
                SetValue(LauncherButtonToolTipImageSourceProperty, value);
            }
        }

        /// <summary>
        /// Launcher button tooltip footer tilte dependency property instance.
        /// </summary>
        public static readonly DependencyProperty LauncherButtonToolTipFooterTitleProperty = DependencyProperty.Register("LauncherButtonToolTipFooterTitle", typeof(string), typeof(CDtCustomRibbonGroup));

        /// <summary>
        /// Launcher button tooltip footer tilte property.
        /// </summary>
        public string LauncherButtonToolTipFooterTitle
        {
            get
            {
                return (string)GetValue(LauncherButtonToolTipFooterTitleProperty);
            }
            set
            {
                SetValue(LauncherButtonToolTipFooterTitleProperty, value);
            }
        }

        /// <summary>
        /// Launcher button tooltip footer description dependency property instance.
        /// </summary>
        public static readonly DependencyProperty LauncherButtonToolTipFooterDescriptionProperty = DependencyProperty.Register("LauncherButtonToolTipFooterDescription", typeof(string), typeof(CDtCustomRibbonGroup));

        /// <summary>
        /// Launcher button tooltip footer description property.
        /// </summary>
        public string LauncherButtonToolTipFooterDescription
        {
            get
            {
                return (string)GetValue(LauncherButtonToolTipFooterDescriptionProperty);
            }
            set
            {
                SetValue(LauncherButtonToolTipFooterDescriptionProperty, value);
            }
        }

        /// <summary>
        /// Launcher button tooltip image dependency property instance.
        /// </summary>
        public static readonly DependencyProperty LauncherButtonToolTipFooterImageSourceProperty = DependencyProperty.Register("LauncherButtonToolTipFooterImageSource", typeof(ImageSource), typeof(CDtCustomRibbonGroup));

        /// <summary>
        /// Launcher button tooltip image property.
        /// </summary>
        public ImageSource LauncherButtonToolTipFooterImageSource
        {
            get
            {
                return (ImageSource)GetValue(LauncherButtonToolTipFooterImageSourceProperty);
            }
            set
            {
                SetValue(LauncherButtonToolTipFooterImageSourceProperty, value);
            }
        }

        /// <summary>
        /// Launcher button keytip dependency property instance.
        /// </summary>
        public static readonly DependencyProperty LauncherButtonKeyTipProperty = DependencyProperty.Register("LauncherButtonKeyTip", typeof(string), typeof(CDtCustomRibbonGroup), new PropertyMetadata());

        /// <summary>
        /// Launcher button keytip property.
        /// </summary>
        public string LauncherButtonKeyTip
        {
            // Registered with empty metadata, so the key tip is null until assigned.
            get
            {
                return (string)GetValue(LauncherButtonKeyTipProperty);
            }
            set
            {
                SetValue(LauncherButtonKeyTipProperty, value);
            }
        }

        /// <summary>
        /// Is alignment center dependency property instance.
        /// </summary>
        public static readonly DependencyProperty IsAlignmentCenterProperty = DependencyProperty.Register("IsAlignmentCenter", typeof(bool), typeof(CDtCustomRibbonGroup), new PropertyMetadata(false, OnIsAlignmentCenterChanged));

        /// <summary>
        /// Is alignment center property.
        /// </summary>
        public bool IsAlignmentCenter
        {
            // Defaults to false, so items keep their normal alignment unless centring is
            // requested.
            get
            {
                return (bool)GetValue(IsAlignmentCenterProperty);
            }
            set
            {
                SetValue(IsAlignmentCenterProperty, value);
            }
        }

        /// <summary>
        /// Is Alignment Center Changed.
        /// </summary>
        /// <param name="obj">Dependency object instance.</param>
        /// <param name="args">Property change arguments.</param>
        private static void OnIsAlignmentCenterChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as CDtCustomRibbonGroup).OnIsAlignmentCenterChanged(args);
        }

        /// <summary>
        /// Is Alignment Center Changed.
        /// </summary>
        /// <param name="args">Property change arguments.</param>
        public virtual void OnIsAlignmentCenterChanged(DependencyPropertyChangedEventArgs args)
        {

        }

        /// <summary>
        /// Initializes a new instance of the CDtCustomRibbonGroup class.
        /// </summary>
        public CDtCustomRibbonGroup()
        {
            // Start and end entries use the same "Type.Method" text so the two can be matched in
            // the log.
            CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // The finally block writes the end log entry even when InitializeComponent throws; the
            // exception still reaches the caller.
            try
            {
                // The lock is static, so construction of all instances is serialised, including on
                // different threads, while the XAML content loads.
                lock (s_lockObject)
                {
                    InitializeComponent();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Relay command instance.
        /// </summary>
        private CDtRelayCommand _layoutUpdatedCommand;

        /// <summary>
        /// Gets LayoutUpdatedCommand
        /// </summary>
        public ICommand LayoutUpdatedCommand
        {
            get
            {
                // Created on first access and then reused, so every binding to
                // LayoutUpdatedCommand shares one command instance.
                if (_layoutUpdatedCommand == null)
                {
                    _layoutUpdatedCommand = new CDtRelayCommand(layoutUpdatedExecute);
                }
                return _layoutUpdatedCommand;
            }
        }

        /// <summary>
        /// Layout updated execute command.
        /// </summary>
        /// <param name="parameter">Parameter as object instance.</param>
        private void layoutUpdatedExecute(object parameter)
        {
            // The parameter is expected to be the items panel of this group; anything that isn't a
            // Panel is passed on as null to the search.
            Panel panel = parameter as Panel;
            //Locate Collpased Group Popup DropDown with Center alignment Support
            Grid grid = CDtCommonUIControlsUtility.FindDependencyObjectFromParent(panel, typeof(Grid), "MainGrid") as Grid;
            // MainGrid is searched for first. When it isn't found, PopupGrid is tried, so centring
            // also reaches the drop-down shown while the group is collapsed.
            if (grid == null)
            {
                grid = CDtCommonUIControlsUtility.FindDependencyObjectFromParent(panel, typeof(Grid), "PopupGrid") as Grid;
            }

            // Centring is applied only while IsAlignmentCenter is true. Setting it back to false
            // doesn't undo a centring already applied, because nothing here or in
            // OnIsAlignmentCenterChanged writes the alignment back.
            if (grid != null && this.IsAlignmentCenter)
            {
                // The items presenter is searched for below whichever grid was found, so the same
                // steps serve both the normal and the collapsed layout.
                ItemsPresenter itemsPresenter = CDtCommonUIControlsUtility.FindDependencyObjectFromChild(grid, "ItemsPresenter") as ItemsPresenter;
                // If the presenter or its grid isn't found, the layout is left unchanged. Each
                // later layout update runs this again and can still apply the centring.
                if (itemsPresenter != null)
                {
                    // The alignment is set on a grid above the items presenter, not on the
                    // presenter or the panel. This centres the whole block of items inside the
                    // space the group gives it.
                    Grid parentGrid = CDtCommonUIControlsUtility.FindDependencyObjectFromParent(itemsPresenter, typeof(Grid)) as Grid;
                    if (parentGrid != null)
                    {
                        // Both axes are set on every call. Repeating the same values on each
                        // layout update leaves the result unchanged.
                        parentGrid.VerticalAlignment = VerticalAlignment.Center;
                        parentGrid.HorizontalAlignment = HorizontalAlignment.Center;
                    }
                }
            }
        }
        /// <summary>
        /// Overridden the ToString method
        /// </summary>
        /// <returns>Returns value indicating specific the instance</returns>
        public override string ToString()
        {
            // Only Command, CommandParameter and IsLauncherButtonEnabled are included, formatted
            // with the current culture. A null Command or CommandParameter appears as empty text.
            return string.Format(CultureInfo.CurrentCulture, "Command: {0} CommandParameter: {1} IsLauncherButtonEnabled: {2} ", this.Command, this.CommandParameter, this.IsLauncherButtonEnabled);
        }
    }
}
