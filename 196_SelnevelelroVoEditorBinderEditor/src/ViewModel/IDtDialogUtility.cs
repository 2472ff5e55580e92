/*
 * Defines the public contract a dialog-side caller uses to reach editor services. It exposes
 * resource and save managers and a facade access agent, stores and returns custom colours, and
 * triggers a change notification. The colours pass both ways as ReadOnlyCollection, so neither
 * side can change the other's list through that reference.
 */
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Dialog;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Selection;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.WorkPane;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using System.Drawing;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Binder.Editor.Resources;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel
{
    /// <summary>
    /// 外部との接続(今回は f1b Import)を担当する窓口です。
    /// 呼び出し元ライブラリでは M12iReceiverCommunication クラスからキャストして使ってください。
    /// </summary>
    public interface IDtDialogUtility
    {
        /// <summary>
        /// Read-only property; callers receive the manager but cannot replace it through this
        /// interface.
        /// </summary>
        CDtResourceManager ResourceManager { get; }
        CDtSaveManager SaveManager { get; }
        /// <summary>
        /// Unlike the two managers above, the agent is fetched through a method call rather than a
        /// property.
        /// </summary>
        CDtFacadeAccessAgent GetFacadeAccessAgent();

        /// <summary>
        /// 記憶したカスタムカラーを取得する。
        /// </summary>
        ReadOnlyCollection<Color> GetCustomColors();

        /// <summary>
        /// カスタムカラーを記憶する。
        /// </summary>
        void SetCustomColors(ReadOnlyCollection<Color> i_customColor);
        /// <summary>
        /// Takes no arguments and returns nothing, so a caller cannot tell which change is reported
        /// or whether it was handled.
        /// </summary>
        void TriggerNotifyChangeCommand();
    }
}
