using Selnevel.elroVo.DocumentModel.PDFModel;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel
{
}
