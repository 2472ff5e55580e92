/*
 * WPF user control for a print-copy entry on the ribbon's quick access toolbar, built around a
 * spin box declared in XAML. It takes on the ribbon service's attached properties with AddOwner,
 * so the ribbon can treat it like a ribbon control. It also defines label, key tip, tooltip title
 * and description, spin box value and maximum copy properties. Key tip and tooltip changes are
 * pushed into KeyTipService, RibbonControlService and the RibbonToolTip that the constructor
 * assigns. When the key tip is accessed, focus moves to the spin box.
 */
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.EditorSystemSettings;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Integrate.Common;
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;


namespace Selnevel.elroVo.Editor.Integrate.Editor.Controls.Ribbon
{
    /// <summary>
    /// CDtQatPrintCopyControl.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtQatPrintCopyControl:UserControl
    {


        /// <summary>
        /// ロック用オブジェクト。
        /// </summary>
        private static object s_LockObject = new object();

        #region ラッピング

        /// <summary>
        /// Ribbonが依存しているプロパティ。
        /// </summary>
        public static readonly DependencyProperty RibbonProperty = RibbonControlService.RibbonProperty.AddOwner(typeof(CDtQatPrintCopyControl));

        /// <summary>
        /// クイックアクセスツールバーIDが依存しているプロパティ。
        /// </summary>
        public static readonly DependencyProperty QuickAccessToolBarIdProperty = RibbonControlService.QuickAccessToolBarIdProperty.AddOwner(typeof(CDtQatPrintCopyControl));

        /// <summary>
        /// ユーザーがクイックアクイックアクセスツールバーにRibbonControlをダイレクトで追加できるかを表すプロパティ。
        /// </summary>
        public static readonly DependencyProperty CanAddToQuickAccessToolBarDirectlyProperty = RibbonControlService.CanAddToQuickAccessToolBarDirectlyProperty.AddOwner(typeof(CDtQatPrintCopyControl), new FrameworkPropertyMetadata(true));

        /// <summary>
        /// クイックアクセスツールバーに保存されているかを表すプロパティ。
        /// </summary>
        public static readonly DependencyProperty IsInQuickAccessToolBarProperty = RibbonControlService.IsInQuickAccessToolBarProperty.AddOwner(typeof(CDtQatPrintCopyControl));

        /// <summary>
        /// クイックアクセスツールバーに追加されているかを取得・設定します。
        /// </summary>
        public bool IsInQuickAccessToolBar
        {
            // AddOwner shares the property identity, so reading through RibbonControlService sees
            // the value stored on this control.
            get { return RibbonControlService.GetIsInQuickAccessToolBar(this); }
            // This goes through the static helper, which throws on a null element.
            set { SetIsInQuickAccessToolBar(this, value); }
        }

        /// <summary>
        /// クイックアクセスへ追加されているかを設定します。
        /// </summary>
        /// <param name="element">コントロール。</param>
        /// <param name="value">クイックアクセス追加済みフラグ</param>
        internal static void SetIsInQuickAccessToolBar(DependencyObject element, bool value)
        {
            if (element == null)
            {
                // The attached property cannot be stored without a target object.
                throw new ArgumentNullException("element");
            }
            // This writes the shared IsInQuickAccessToolBar property that RibbonControlService
            // reads.
            element.SetValue(IsInQuickAccessToolBarProperty, value);
        }

        /// <summary>
        /// Ribbonを取得します。
        /// </summary>
        public System.Windows.Controls.Ribbon.Ribbon Ribbon
        {
            // The property is read-only here; its value comes from the ribbon service's attached
            // property.
            get { return RibbonControlService.GetRibbon(this); }
        }

        /// <summary>
        /// クイックアクセスIDを取得・設定します。
        /// </summary>
        public object QuickAccessToolBarId
        {
            // This is the identifier the ribbon service uses to match this control with its
            // toolbar copy.
            get { return RibbonControlService.GetQuickAccessToolBarId(this); }
            set { RibbonControlService.SetQuickAccessToolBarId(this, value); }
        }

        /// <summary>
        /// ダイレクトにクイックアクセスに保存を可能かを取得・設定します。
        /// </summary>
        public bool CanAddToQuickAccessToolBarDirectly
        {
            // Default true, taken from the metadata given in AddOwner.
            get { return RibbonControlService.GetCanAddToQuickAccessToolBarDirectly(this); }
            set { RibbonControlService.SetCanAddToQuickAccessToolBarDirectly(this, value); }
        }

        /// <summary>
        /// ラベルを取得・設定するプロパティ。
        /// </summary>
        public static readonly DependencyProperty LabelProperty =
           DependencyProperty.Register("Label", typeof(string), typeof(CDtQatPrintCopyControl), new FrameworkPropertyMetadata(String.Empty, null));

        /// <summary>
        /// ラベルを取得・設定します。
        /// </summary>
        public string Label
        {
            // The registered default is an empty string; the "as" cast yields null only if a
            // non-string value is stored.
            get
            {
                return GetValue(LabelProperty) as string;
            }

            set
            {
                SetValue(LabelProperty, value);
            }
        }

        /// <summary>
        /// キーティップを取得・設定するプロパティ。
        /// </summary>
        public static readonly DependencyProperty KeyTipProperty =
           DependencyProperty.Register("KeyTip", typeof(string), typeof(CDtQatPrintCopyControl), new FrameworkPropertyMetadata(String.Empty, keyTipPropertyChangedCallback));

        /// <summary>
        /// キーティップの値が変更した時のコールバック。
        /// </summary>
        /// <param name="i_object">プロパティ値</param>
        private static void keyTipPropertyChangedCallback(DependencyObject i_object, DependencyPropertyChangedEventArgs io_eventArgs)
        {

            // The callback is registered only for this class, so the cast is expected to succeed;
            // otherwise nothing happens.
            CDtQatPrintCopyControl ridEdDocumentView = i_object as CDtQatPrintCopyControl;

            if (null != ridEdDocumentView)
            {
                // The key tip is mirrored into KeyTipService, which is what shows key tips and
                // raises the accessed event.
                KeyTipService.SetKeyTip(ridEdDocumentView, io_eventArgs.NewValue as string);
            }

        }

        /// <summary>
        /// キーティップを取得・設定します。
        /// </summary>
        public string KeyTip
        {
            get
            {
                // This reads the local property, not the value held by KeyTipService.
                return GetValue(KeyTipProperty) as string;
            }

            set
            {
                SetValue(KeyTipProperty, value);
            }
        }

        /// <summary>
        /// ツールチップのタイトルを取得・設定するプロパティ。
        /// </summary>
        public static readonly DependencyProperty ToolTipTitleProperty =
            DependencyProperty.Register("ToolTipTitle", typeof(string), typeof(CDtQatPrintCopyControl), new FrameworkPropertyMetadata(String.Empty, toolTipTitlePropertyChangedCallback));

        /// <summary>
        /// ツールチップのタイトルの値が変更した時のコールバック。
        /// </summary>
        /// <param name="i_object">プロパティ値</param>
        private static void toolTipTitlePropertyChangedCallback(DependencyObject i_object, DependencyPropertyChangedEventArgs io_eventArgs)
        {

            // The same guard pattern as the key tip callback applies here.
            CDtQatPrintCopyControl ridEdDocumentView = i_object as CDtQatPrintCopyControl;

            if (null != ridEdDocumentView)
            {
                // The value is set both on the ribbon service and on the RibbonToolTip instance,
                // so the visible tooltip updates without rebinding.
                RibbonControlService.SetToolTipTitle(ridEdDocumentView, io_eventArgs.NewValue as string);
                // The constructor assigns a RibbonToolTip. If ToolTip is replaced by another type,
                // only the service value is updated.
                var toolTip = ridEdDocumentView.ToolTip as RibbonToolTip;
                if (null != toolTip)
                {
                    toolTip.Title = io_eventArgs.NewValue as string;
                }

            }

        }

        /// <summary>
        /// ツールチップのタイトルを取得・設定します。
        /// </summary>
        public string ToolTipTitle
        {
            get
            {
                // The registered default is an empty string.
                return GetValue(ToolTipTitleProperty) as string;
            }

            set
            {
                SetValue(ToolTipTitleProperty, value);
            }
        }

        /// <summary>
        /// ツールチップの説明を取得・設定するプロパティ。
        /// </summary>
        public static readonly DependencyProperty ToolTipDescriptionProperty =
           DependencyProperty.Register("ToolTipDescription", typeof(string), typeof(CDtQatPrintCopyControl), new FrameworkPropertyMetadata(String.Empty, toolTipDescriptionPropertyChangedCallback));

        /// <summary>
        /// ツールチップの説明の値が変更した時のコールバック。
        /// </summary>
        /// <param name="i_object">プロパティ値</param>
        private static void toolTipDescriptionPropertyChangedCallback(DependencyObject i_object, DependencyPropertyChangedEventArgs io_eventArgs)
        {

            CDtQatPrintCopyControl ridEdDocumentView = i_object as CDtQatPrintCopyControl;

            if (null != ridEdDocumentView)
            {
                // This mirrors the title callback, but for the description.
                RibbonControlService.SetToolTipDescription(ridEdDocumentView, io_eventArgs.NewValue as string);
                var toolTip = ridEdDocumentView.ToolTip as RibbonToolTip;
                if (null != toolTip)
                {
                    toolTip.Description = io_eventArgs.NewValue as string;
                }

            }

        }
        /// <summary>
        /// Default 0. No coercion against MaxPrintCopy is registered here, so the two values are
        /// independent at this level.
        /// </summary>
        public static readonly DependencyProperty SpinBoxValueProperty = DependencyProperty.Register("SpinBoxValue", typeof(int), typeof(CDtQatPrintCopyControl),
                                                                                                                                new FrameworkPropertyMetadata(0));
       
        /// <summary>
        /// Default 0, with no change callback.
        /// </summary>
        public static readonly DependencyProperty MaxPrintCopyProperty = DependencyProperty.Register("MaxPrintCopy", typeof(int), typeof(CDtQatPrintCopyControl),
                                                                                                                                                new FrameworkPropertyMetadata(0));
        public int SpinBoxValue
        {
            // The unboxing cast is valid because the property is registered as int.
            get { return (int)this.GetValue(SpinBoxValueProperty); }
            set { this.SetValue(SpinBoxValueProperty, value); }
        }

        /// <summary>
        /// Max value of Print Copy
        /// </summary>
        public int MaxPrintCopy
        {
            // The same int unboxing as SpinBoxValue applies here.
            get { return (int)GetValue(MaxPrintCopyProperty); }
            set { SetValue(MaxPrintCopyProperty, value); }
        }


        /// <summary>
        /// ツールチップの説明を取得・設定します。
        /// </summary>
        public string ToolTipDescription
        {
            get
            {
                // The registered default is an empty string.
                return GetValue(ToolTipDescriptionProperty) as string;
            }

            set
            {
                SetValue(ToolTipDescriptionProperty, value);
            }
        }

        #endregion

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtQatPrintCopyControl()
        {
            // The log entry name is built by reflection from the declaring type and method names.
            CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name
                                               + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);

            try
            {
                // The lock is static, so all instances share it, and only one of them runs
                // InitializeComponent at a time.
                lock (s_LockObject)
                {
                    InitializeComponent();

                }

                // The handler is added after InitializeComponent, so spinBox exists by the time a
                // key tip can be accessed.
                KeyTipService.AddKeyTipAccessedHandler(this, keyTipAccessedEventHandler);

                // The tooltip is assigned after the controls are set up. A title or description
                // set before this point reaches the ribbon service but not this tooltip object.
                this.ToolTip = new RibbonToolTip();
     
            }
            finally
            {
                // Inside finally, the end entry is logged even if InitializeComponent or the
                // handler registration throws.
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// KeyTip付加時に呼ばれるイベント。
        /// </summary>
        /// <param name="i_sender">送信元。</param>
        /// <param name="i_e">イベント引数。</param>
        private void keyTipAccessedEventHandler(object i_sender, KeyTipAccessedEventArgs i_e)
        {


            // The handler is attached to this instance, so the sender is expected to be this
            // control.
            var control = i_sender as CDtQatPrintCopyControl;

            // Focus is requested only when the spin box does not already have it, so existing
            // focus is left unchanged.
            if (!control.spinBox.IsFocused)
                control.spinBox.Focus();

       }
    }
}
