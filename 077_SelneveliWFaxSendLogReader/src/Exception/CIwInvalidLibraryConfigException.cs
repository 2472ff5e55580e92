using System;
using Selnevel.iW.Common.Exception;

namespace Selnevel.iW.FaxSendLog.Reader.Exception
{
    /// <summary>
    /// sÓÈWÝèáORXg[Nuvbpñ
    /// màÝè¡¦àé¡¦èé¡¦àé¡:
    ///            InvalidLibraryConfigException
    /// [JX¿M¬îÇÝÌáONX
    /// </summary>
    [Serializable]
    [System.CLSCompliant(false)]
    public class CIwInvalidLibraryConfigException : CIwException
    {

        #region RXgN^
        /// <summary>
        /// lµçþ³©çgpó¢IðID InvalidLibraryConfigExceptionN¹ñÎÌVµ¢CX^Xðú·éB
        /// </summary>
        public CIwInvalidLibraryConfigException()
            :base()
        {}

        /// <summary>
        /// ot[N[ÚÍOðgpµçþ³©çgpó¢IðID InvalidLibraryConfigExceptionN¹ñÎÌVµ¢CX^Xðú·éB
        /// </summary>
        public CIwInvalidLibraryConfigException(string message)
            :base(message)
        {}

        /// <summary>
        /// ot[N[ÚÍOÛ·éOÖÌQÆðwè·é InvalidLibraryConfigExceptionN¹ñÎÌVµ¢CX^Xðú·éB
        /// </summary>
        public CIwInvalidLibraryConfigException(string message, System.Exception innerException)
            :base(message, innerException)
        {}

        /// <summary>
        /// ot[N[ÚÍOðgpµçþ³¸ºID InvalidLibraryConfigExceptionN¹ñÎÌVµ¢CX^Xðú·éB
        /// </summary>
        public CIwInvalidLibraryConfigException(string message, string i_moduleId)
            :base(message,i_moduleId)
        {}


        /// <summary>
        /// ot[N[ÚÍOÛ·éOÖÌQÆðwè·é InvalidLibraryConfigExceptionN¹ñÎÌVµ¢CX^Xðú·éB
        /// </summary>
        public CIwInvalidLibraryConfigException(string message, System.Exception innerException, string i_moduleId)
            :base(message, innerException, i_moduleId)
        {}

        /// <summary>
        /// ot[N[ÚÍOðgpµçþ³¸ºID InvalidLibraryConfigExceptionN¹ñÎÌVµ¢CX^Xðú·éB
        /// </summary>
        public CIwInvalidLibraryConfigException(string message, string i_moduleId, int i_returnCode)
            :base(message, i_moduleId, i_returnCode)
        {}

        /// <summary>
        /// ot[N[ÚÍOÛ·éOÖÌQÆðwè·é InvalidLibraryConfigExceptionN¹ñÎÌVµ¢CX^Xðú·éB
        /// </summary>
        public CIwInvalidLibraryConfigException(string message, System.Exception innerException, string i_moduleId, int i_returnCode)
            :base(message, innerException, i_moduleId, i_returnCode)
        {}
        #endregion
    }
}
