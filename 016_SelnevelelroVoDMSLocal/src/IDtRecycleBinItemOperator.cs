using Selnevel.elroVo.Common.Data;
using System;
using System.Threading;
using IProgress = System.IProgress<string>;

namespace Selnevel.elroVo.DMS.Local
{
    /// <summary>
    /// Definition : Operation processing interface in the recycle bin
    /// </summary>
    internal interface IDtRecycleBinItemOperator
    {
        /// <summary>
        /// Move to Dead Item
        /// </summary>
        /// <param name="activeItem">Move target Item</param>
        /// <param name="bForce">Whether to perform processing to overwrite if the same item exists in the data move destination</param>
        /// <returns>Return dead Item</returns>
        CDtRecycleBinItem MoveTo(CDtItem activeItem, bool bForce);

        /// <summary>
        /// Returns from dead Item
        /// </summary>
        /// <param name="deadItm">Data (dead item) in recycle bin</param>
        /// <param name="isReadOnlyOperation">Is read only operation</param>
        /// <param name="i_progress">IProgress</param>
        /// <param name="i_cancellationToken">CancellationToken</param>
        /// <returns>Item to return</returns>
        CDtItem RestoreFrom(CDtRecycleBinItem deadItm, bool isReadOnlyOperation, IProgress i_progress, CancellationToken i_cancellationToken);

        /// <summary>
        /// Remove the specified dead item from the recycle bin
        /// </summary>
        /// <param name="deadItem">dead item to erase</param>
        void Clear(CDtRecycleBinItem deadItem);
    }
}
