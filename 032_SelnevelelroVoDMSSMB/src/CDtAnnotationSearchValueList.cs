/*
 * Defines a search value list subtype that adds no state or behavior, relying wholly on the base
 * list.
 */
using Selnevel.elroVo.Common.Data;

// 20221201 iW-1888_Stack_HangUp対応 append S
using Selnevel.iW.Common.Library.Log;
// 20221201 iW-1888_Stack_HangUp対応 append E

namespace Selnevel.elroVo.DMS.SMB
{
    public class CDtAnnotationSearchValueList : CDtSearchValueList
    {
        /// <summary>
        /// Both arguments pass unchanged to the base constructor.
        /// </summary>
        public CDtAnnotationSearchValueList(
            CDtSearchValueList i_parent, 
            bool i_isNot) :
            base(i_parent, i_isNot)
        {
            return;
        }
    }
}
