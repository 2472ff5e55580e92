/*
 * Builds the item list of a font combo box once, when the box has neither items nor an
 * ItemsSource, either when the template is applied or at the first selection change. Font names
 * come from LoadFontNameCollectionData for the current FontDirection. For vertical fonts the
 * displayed name drops every "@" while the stored name keeps it, and the finished list is exposed
 * read-only through ItemsSource.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Data;


namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Common
{
    /// <summary>
    /// CDtFontTypeComboBox.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtFontTypeComboBox
    {
        #region Fields

        private static object s_LockObject = new object();

        /// <summary>
        /// フォントリストのセットが完了しているかどうか
        /// </summary>
        private bool m_isSettedFontList = false;

        /// <summary>
        /// フォント名のリスト
        /// </summary>
        private ObservableCollection<CDtFontTypeComboBoxData> _fontNameCollection;

        #endregion

        #region Const Field

        /// <summary>
        /// <see cref="FontDirection"/> 用のDependencyProperty
        /// </summary>
        public static readonly DependencyProperty FontDirectionProperty =
            DependencyProperty.Register("FontDirection", typeof(DtFontDirections), typeof(CDtFontTypeComboBox),
                                        new PropertyMetadata(DtFontDirections.Horizontal));

        #endregion

        #region Constructor

        public CDtFontTypeComboBox()
        {
            // The lock is static, so only one instance at a time runs InitializeComponent.
            lock (s_LockObject)
            {
                this.InitializeComponent();
            }
        }

        #endregion

        #region Public Function

        /// <summary>
        /// アプリケーション コードまたは内部プロセスで制御テンプレートを作成した後に呼び出されるメソッド
        /// </summary>
        public override void OnApplyTemplate()
        {
            // 親クラスのメソッド呼び出し
            base.OnApplyTemplate();

            // フォント一覧初期化
            if (!this.HasItems && this.ItemsSource == null)
            {
                // A list supplied by the caller through Items or ItemsSource is kept; the font
                // list is built only when both are empty.
                this.initializeFontList();
            }
        }

        #endregion

        #region Event handler

        /// <summary>
        /// Marks the query handled without setting CanExecute, which stays false, so the command is
        /// disabled for this element and stops routing.
        /// </summary>
        private void OnDeferScrollToOffsetExecuted(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
        }
        /// <summary>
        /// SelectedIndexが変更されたときに発生するイベントを処理するメソッドの上書き
        /// </summary>
        /// <param name="e">SelectionChangedEventArgs</param>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("OnSelectionChanged"));

            // itemsourceが登録されていないなどでArrangeが呼ばれないときでも
            // フォント一覧を初期化するためにここに処理を追加します
            if (!this.HasItems && this.ItemsSource == null)
            {
                // Runs before base.OnSelectionChanged. Whichever of this path and OnApplyTemplate
                // comes first builds the list, and m_isSettedFontList stops the other from
                // building it again.
                this.initializeFontList();
            }

            base.OnSelectionChanged(e);
        }

        #endregion
        /// <summary>
        /// 横書きフォント、縦書きフォントの区別を取得、設定する
        /// </summary>
        public DtFontDirections FontDirection
        {
            get { return (DtFontDirections)this.GetValue(FontDirectionProperty); }
            set { this.SetValue(FontDirectionProperty, value); }
        }

        /// <summary>
        /// コンボボックスに表示するフォント一覧を作成する
        /// </summary>
        private void initializeFontList()
        {
            // The list is built once per instance, and FontDirection is read only here, so
            // changing it afterwards does not rebuild the list.
            if (!m_isSettedFontList)
            {
                ObservableCollection<string> fontNameCollection = CDtControlsInternalUtility.LoadFontNameCollectionData(this.FontDirection);

                _fontNameCollection = new ObservableCollection<CDtFontTypeComboBoxData>();

                int max = fontNameCollection.Count;
                for (int i = 0; i < max; i++)
                {
                    var cmbdata = new CDtFontTypeComboBoxData();
                    cmbdata.SelectedFontName = fontNameCollection[i];
                    if (this.FontDirection == DtFontDirections.Vertical)
                    {
                        // Every "@" is removed for display, so "@Name" shows as "Name", while
                        // SelectedFontName keeps the original text.
                        cmbdata.DisplayFontName = fontNameCollection[i].Replace("@", "");
                    }
                    else
                    {
                        cmbdata.DisplayFontName = fontNameCollection[i];
                    }
                    _fontNameCollection.Add(cmbdata);
                }

                // The read-only wrapper blocks edits through ItemsSource but still reflects later
                // changes to _fontNameCollection.
                this.ItemsSource = new ReadOnlyObservableCollection<CDtFontTypeComboBoxData>(_fontNameCollection);

                m_isSettedFontList = true;
            }
        }
    }
}
