using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;

namespace Selnevel.elroVo.CommonUI.Controls.Ribbon
{
    /// <summary>
    /// CDtQatSeparator.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtQatSeparator : UserControl
    {
        #region Member Variables

        /// <summary>
        /// 排他制御用のオブジェクト
        /// </summary>
        private static object s_LockObject = new object();

        #endregion

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtQatSeparator()
        {
            // The XAML declares no content, so this control only occupies a slot. Its ribbon
            // properties are RibbonControlService's attached properties taken over with AddOwner,
            // so the ribbon and quick access toolbar read them as on their own controls.
            // CanAddToQuickAccessToolBarDirectly defaults to true for this type. This start entry
            // is written outside the try, so if it throws, no end entry follows.
            CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            try
            {
                // s_LockObject is static, so InitializeComponent runs for only one separator at a
                // time across the whole process, whichever thread creates it.
                lock (s_LockObject)
                {
                    this.InitializeComponent();
                }
            }
            finally
            {
                // Written even when InitializeComponent throws, so each start entry logged above
                // has a matching end.
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region RibbonProperty

        /// <summary>
        /// このコントロールに設定されている Ribbon を取得します。(親を尋ねて取得することができなかったときのため)
        /// </summary>
        public System.Windows.Controls.Ribbon.Ribbon Ribbon { get { return RibbonControlService.GetRibbon(this); } }

        /// <summary>
        /// このコントロールに設定されている Ribbon を設定します。(親を尋ねて取得することができなかったときのため)
        /// </summary>
        public new static readonly DependencyProperty RibbonProperty =
            RibbonControlService.RibbonProperty.AddOwner(typeof(CDtQatSeparator));

        #endregion

        #region QuickAccessToolBarIdProperty

        /// <summary>
        /// コントロールの Id を取得します。
        /// </summary>
        /// <value>このプロパティの値は、コントロールのインスタンスが Fluent インターフェイスのクイック アクセス ツール バーに配置されている間だけ保存されます。これにより、クイック アクセス ツール バーのメモリ フットプリントは、インスタンスを削除して再度作成して保ちます。API により、ユーザーはクイック アクセス ツール バーからコントロールを削除して再度追加できます。このプロパティは、既存のコントロールを再度使用するのに便利です。また、リボン上のソース コントロールに Id プロパティを追加で設定することもできます。</value>
        public object QuickAccessToolBarId { get { return RibbonControlService.GetQuickAccessToolBarId(this); } set { RibbonControlService.SetQuickAccessToolBarId(this, value); } }

        /// <summary>
        /// コントロールの Id を設定します。
        /// </summary>
        /// <value>このプロパティの値は、コントロールのインスタンスが Fluent インターフェイスのクイック アクセス ツール バーに配置されている間だけ保存されます。これにより、クイック アクセス ツール バーのメモリ フットプリントは、インスタンスを削除して再度作成して保ちます。API により、ユーザーはクイック アクセス ツール バーからコントロールを削除して再度追加できます。このプロパティは、既存のコントロールを再度使用するのに便利です。また、リボン上のソース コントロールに Id プロパティを追加で設定することもできます。</value>
        public static readonly DependencyProperty QuickAccessToolBarIdProperty =
            RibbonControlService.QuickAccessToolBarIdProperty.AddOwner(typeof(CDtQatSeparator));

        #endregion

        #region CanAddToQuickAccessToolBarDirectlyProperty

        /// <summary>
        /// ユーザーが、クイック アクセス ツール バーにコントロールを直接追加できるかどうかを取得します。
        /// </summary>
        /// <value>例えば、非表示のラベルが付いた ComboBox & DropDownButton のコントロールは、クイック アクセス ツール バーに追加する候補に入らないことがあります。</value>
        public bool CanAddToQuickAccessToolBarDirectly { get { return RibbonControlService.GetCanAddToQuickAccessToolBarDirectly(this); } set { RibbonControlService.SetCanAddToQuickAccessToolBarDirectly(this, value); } }

        /// <summary>
        /// ユーザーが、クイック アクセス ツール バーにコントロールを直接追加できるかどうかを設定します。
        /// </summary>
        /// <value>例えば、非表示のラベルが付いた ComboBox & DropDownButton のコントロールは、クイック アクセス ツール バーに追加する候補に入らないことがあります。</value>
        public static readonly DependencyProperty CanAddToQuickAccessToolBarDirectlyProperty =
            RibbonControlService.CanAddToQuickAccessToolBarDirectlyProperty.AddOwner(typeof(CDtQatSeparator), new FrameworkPropertyMetadata(true));

        #endregion
    }

}
