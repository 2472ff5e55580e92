using System;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Binder.Upgrade
{
    /// <summary>
    /// <para>Ĺ_ĽŘćCé╠ĺ└ťWôIé╚Ê¤ĺĶé­ö­ŹséĚéŚéĮé▀é╠é─é╠é╩é½é╔é─éáéĶé▄éĚÅ┌ŚpĺPĺ╝Ģąé╠é╚éóÄ╚é¬é╔éĚéŚé«é×é𠊷ŹsŚpé╠Dtä╠ŚLé╠é╚éóé±é╠é╚érŹĂ</para>
    /// <para>é═öpÄ~</para>
    /// <para>ä┐Ä[ Ź¤ŹĘé╠Ģ¹Łë╠¢ö­üA</para>
    /// <para>Ź¤ŹĘĢ¹Ź¤é╠é╚éó╣ĖŻ|</para>
    /// </summary>
    static class CDtDefines
    {
        #region ME̎₢ßegSύX™˔¬é¤éĚéQΩ¤gpµ«¦
        /// <summary>êŗWɶΦ</summary>
        public const string MODULE_ID = "BUP";

        #region ME̎₢ßegSύX™˔¬é¤éĚéQÇΝí`¢¡ĻS°
        /// <summary>öÕČöÆ(êŗWé≈gpĹœí╠éÚé╦Ul')</summary>
        public static readonly CIwLogger LOGGER = CIwLogManager.GetLogger(MODULE_ID);
        #endregion ME̎₢ßegSύX™˔¬é¤éĚéQÇΝí`¢¡ĻS°
        #endregion ME̎₢ßegSύX™˔¬é¤éĚéQΩ¤gpµ«¦

        /// <summary>
        /// G[
        /// </summary>
        [FlagsAttribute]
        public enum DtErrorCode
        {
            /// <summary>s</summary>
            UnknownError = 0,               // s̈

            /// <summary>êŗüīQüG[</summary>
            BinderEditorError       = 0x0001,
            /// <summary>fġĶŇź[[[G[</summary>
            DefaultPrintSettingsError   = 0x0002,
            /// <summary>üŚĖłv[[[G[</summary>
            PrintTemplateError      = 0x0004,
            /// <summary>êŗüLĎGüG[</summary>
            BinderLibraryError      = 0x0008,
            /// <summary>ÅłüLĎGüG[</summary>
            WriterLibraryError      = 0x0010,

            /// <summary>āvüG[</summary>
            StampFileError      = 0x0020,
            /// <summary>ņ _üG[</summary>
            CommonError      = 0x0040,
        }
    }
}
