using System;
using System.Windows;

namespace Selnevel.elroVo.OfficeToolbar.Dialog
{
    public class App : Application, System.Windows.Markup.IComponentConnector
    {
        private bool _contentLoaded;

        [STAThread()]
        [System.Diagnostics.DebuggerNonUserCode()]
        public static void Main()
        {
            App AppInstance = new App();
            AppInstance.InitializeComponent();
            AppInstance.Run();
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            this.StartupUri = new System.Uri("ModalMainWindow.xaml", System.UriKind.Relative);

            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/elroVo.OfficeToolbar.Dialog;component/app.xaml", System.UriKind.Relative);

            System.Windows.Application.LoadComponent(this, resourceLocater);
        }


        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            this._contentLoaded = true;
        }
    }

    // License Control
    static class CDtLicenseControler
    {
        public static bool GetValidLicenseResult()
        {
            bool result = true;

            return result;
        }
    }
}
