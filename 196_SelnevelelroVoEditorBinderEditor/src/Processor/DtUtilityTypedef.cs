using System.Collections.Generic;

using Selnevel.elroVo.Editor.Binder.Editor.ViewModel;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using DtAttribute = Selnevel.elroVo.Binder.Common.DtAttribute;

namespace Selnevel.elroVo.Editor.Binder.Editor.Processor
{
    internal delegate void NotifyChangeCommandCallback(CDtUndoRedoCommand i_undoRedoCommand);
    internal delegate void ChangeCanUpdateViewCallBack(bool i_canUpdateView);
    internal interface IDtPrintSettingsCommon
    {
        CDtBinderStatusViewModel GetBinderStatusViewModel();
        object GetDocumentValue(DtAttribute i_attribute);
        void SetDocumentPrintSetting(DtAttribute i_attribute, object i_value);
        void SetDocumentPrintSettings(IDictionary<DtAttribute, object> i_attributeList);
    }
}
namespace Selnevel.elroVo.Editor.Binder.Editor.Processor.Import
{
    public delegate System.Threading.ManualResetEvent GetReadyImportBinderPluginEventCallback();

    /// <summary>
    /// This is a different delegate type from the NotifyChangeCommandCallback in the Processor
    /// namespace, which takes an CDtUndoRedoCommand. A file using both namespaces must qualify the
    /// name.
    /// </summary>
    public delegate void NotifyChangeCommandCallback();
}
