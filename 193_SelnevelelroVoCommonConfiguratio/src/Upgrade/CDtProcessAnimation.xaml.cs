/*
 * User control for the upgrade progress animation; after loading its XAML it merges the shared
 * upgrade glossary so its text resources resolve.
 */
using System;
using System.Windows.Controls;
using System.CodeDom.Compiler;

namespace Selnevel.elroVo.Common.Configuration.Upgrade {

    /// <summary>
    /// CDtProcessAnimation.xaml の相互作用ロジック
    /// </summary>

    [CLSCompliant(false)]
    public partial class CDtProcessAnimation : UserControl {

        public CDtProcessAnimation() {
            InitializeComponent();


            Library.UI.CDtGlossaryHelper.AddGlossaryResource(Resources.MergedDictionaries, "CommonUpgrade.xaml");
        }
    }
}
