using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.DMS.SMB
{
    /// <summary>
    /// SMBのCapParameter
    /// </summary>
    public class CDtAccessInfoCapabilitySMB : CDtAccessInfoCapability
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:DecrareTypeValidation", Justification = "Difference of nullable.")] 
        public CDtAccessInfoCapabilitySMB()
        {
        }
    }
 }
