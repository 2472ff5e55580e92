using System.ComponentModel;
using System.Windows;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor.View
{
    /// <summary>
    /// スキャン設定ダイアログ View (DataContext は <see cref="CDtScanSettingViewModel"/>)。
    /// OK でビューモデルが設定を保存して AllowClose を true にすると閉じる。
    /// </summary>
    public partial class CDtScanSettingDialog : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtScanSettingDialog" /> class.
        /// </summary>
        public CDtScanSettingDialog()
        {
            InitializeComponent();
            this.DataContextChanged += dataContextChangedHandler;
        }

        /// <summary>
        /// ビューモデルの AllowClose の変化を監視する
        /// </summary>
        private void dataContextChangedHandler(object sender, DependencyPropertyChangedEventArgs e)
        {
            INotifyPropertyChanged oldViewModel = e.OldValue as INotifyPropertyChanged;
            if (oldViewModel != null)
            {
                oldViewModel.PropertyChanged -= viewModelPropertyChangedHandler;
            }
            INotifyPropertyChanged newViewModel = e.NewValue as INotifyPropertyChanged;
            if (newViewModel != null)
            {
                newViewModel.PropertyChanged += viewModelPropertyChangedHandler;
            }
        }

        /// <summary>
        /// 設定が保存された (AllowClose が true になった) ら OK で閉じる
        /// </summary>
        private void viewModelPropertyChangedHandler(object sender, PropertyChangedEventArgs e)
        {
            CDtImageViewModelBase viewModel = sender as CDtImageViewModelBase;
            if (e.PropertyName == "AllowClose" && viewModel != null && viewModel.AllowClose)
            {
                this.DialogResult = true;
            }
        }
    }
}
