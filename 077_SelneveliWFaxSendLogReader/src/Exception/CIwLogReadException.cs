using System;
using Selnevel.iW.Common.Exception;

namespace Selnevel.iW.FaxSendLog.Reader.Exception
{
    /// <summary>
    /// ¬îÇÝÝRXg[Nuvbpñ
    /// màÝè¡¦àé¡¦èé¡¦àé¡:
    ///            IwLogReaderException
    /// [JX¿M¬îÇÝÌáONX
    /// </summary>
    [Serializable]
    [System.CLSCompliant(false)]
    public class CIwLogReadException : CIwException
    {
        #region RXgN^
        /// <summary>
        /// lµçþ³©çgpó¢IðÌIwLogReadExceptionN¹ñÎÌVµ¢CX^Xðú·éB
        /// </summary>
        public CIwLogReadException()
            :base()
        {}

        /// <summary>
        /// ot[N[ÚÍOðgpµçþ³©çgpó¢Io[p[^ðwè·èIwLogReadExceptionN¹ñÎÌVµ¢CX^Xðú·éB
        /// </summary>
        public CIwLogReadException(string message)
            :base(message)
        {}

        /// <summary>
        /// ot[N[ÚÍOÛ·éOÖÌQÆðwè·èIwLogReadExceptionN¹ñÎÌVµ¢CX^Xðú·éB
        /// </summary>
        public CIwLogReadException(string message, System.Exception innerException)
            :base(message, innerException)
        {}

        /// <summary>
        /// ot[N[ÚÍOðgpµçþ³¸ºËIðÌIwLogReadExceptionN¹ñÎÌVµ¢CX^Xðú·éB
        /// </summary>
        public CIwLogReadException(string message, string i_moduleId)
            :base(message,i_moduleId)
        {}


        /// <summary>
        /// ot[N[ÚÍOÛ·éOÖÌQÆðwè·èIwLogReadExceptionN¹ñÎÌVµ¢CX^Xðú·éB
        /// </summary>
        public CIwLogReadException(string message, System.Exception innerException, string i_moduleId)
            :base(message, innerException, i_moduleId)
        {}

        /// <summary>
        /// ot[N[ÚÍOðgpµçþ³¸ºËIðÌIwLogReadExceptionN¹ñÎÌVµ¢CX^Xðú·éB
        /// </summary>
        public CIwLogReadException(string message, string i_moduleId, int i_returnCode)
            :base(message, i_moduleId, i_returnCode)
        {}

        /// <summary>
        /// ot[N[ÚÍOÛ·éOÖÌQÆðwè·èIwLogReadExceptionN¹ñÎÌVµ¢CX^Xðú·éB
        /// </summary>
        public CIwLogReadException(string message, System.Exception innerException, string i_moduleId, int i_returnCode)
            :base(message, innerException, i_moduleId, i_returnCode)
        {}
        #endregion
    }
}
