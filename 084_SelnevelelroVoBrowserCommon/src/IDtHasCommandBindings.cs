using System.Windows.Input;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// A view model whose command bindings a window adds to its own.
    /// </summary>
    public interface IDtHasCommandBindings
    {
        /// <summary>
        /// Command bindings of the view model.
        /// </summary>
        CommandBindingCollection CommandBindings { get; }
    }
}
