using System.Reflection;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel;
using Selnevel.elroVo.Editor.Variable.VariableLib.DataBase;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.View
{
    /// <summary>
    /// UIImageField.xaml の相互作用ロジック (画像フィールド)
    /// </summary>
    public partial class CDtUIImageField : CDtUIField
    {
        /// <summary>
        /// CDtUIImageFieldクラスのコンストラクタ
        /// </summary>
        /// <param name="i_editStatusViewModel">CDtEditStatusViewModelクラスのインスタンス</param>
        /// <param name="i_variableDB">CDtVariableDataBaseクラスのインスタンス</param>
        /// <param name="i_VariableEditIFManager">CDtVariableEditIFManagerクラスのインスタンス</param>
        public CDtUIImageField(CDtEditStatusViewModel i_editStatusViewModel, CDtVariableDataBase i_variableDB,
            CDtVariableEditIFManager i_VariableEditIFManager)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                    i_editStatusViewModel);
                InitializeComponent();
                // ImageFrame and ImageArea exist only after InitializeComponent and are handed to
                // the view model: the frame as the field's element (adorned with the handles), the
                // image it draws into.
                DataContext = new CDtUIImageFieldViewModel(i_editStatusViewModel,
                    ImageFrame, ImageArea, i_variableDB, i_VariableEditIFManager);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// CDtUIImageFieldクラスのコンストラクタ(Xamlコンパイル用)
        /// </summary>
        public CDtUIImageField()
        {
            InitializeComponent();
        }
    }
}
