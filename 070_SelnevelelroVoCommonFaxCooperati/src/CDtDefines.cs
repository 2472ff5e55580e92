/*
 * Holds the plugin's module identifier, and each read of Logger asks the log manager for the
 * logger registered under that identifier.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.SystemSettings.Plugin;

namespace Selnevel.elroVo.Common.FaxCooperationSystemSettingsPlugin
{
    public static class CDtDefines
    {
        internal const string MODULE_ID = "MFS";

        internal static CIwLogger Logger
        {
            get { return CIwLogManager.GetLogger( MODULE_ID ); }
        }
    }
}
