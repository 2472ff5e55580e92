using Selnevel.elroVo.DocumentModel.Common.BatesNumber;

/// <summary>
/// The Binder common
/// </summary>
namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// Execute callback
    /// </summary>
    public delegate void ExecuteProcedureHandler();

}
