/*
 * Puts a data object on the WPF clipboard and can later clear it again, but only if the clipboard
 * still looks like what was put there. SetShutdownClearDataObject retries once after an
 * ExternalException and records the format names of the data it set. ClearLastSettedClipData reads
 * those recorded names back, so it does nothing until the setter has run with non-null data. Only
 * the lists of format names are compared, not the data itself.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;

namespace Selnevel.elroVo.Editor.Integrate.Common
{
    public static class CDtClipboardManager
    {
        /// <summary>
        /// Format names of the last data object set through SetShutdownClearDataObject. It stays
        /// null until non-null data has been set, and nothing here resets it after a clear.
        /// </summary>
        private static string[] s_lastClipDataFormats = null;

        /// <summary>
        /// クリップボードデータ設定
        /// 1. Exceptionが発生したら、 1回待って、再試行
        /// 2. シャットダウン時のクリアを可能にするようにデータ保存
        /// </summary>
        /// <param name="i_data">クリップボードデータ</param>
        /// <param name="i_copy">データをシステムメモリにさらにデータ格納するかどうか</param>
        public static void SetShutdownClearDataObject( IDataObject i_data, bool i_copy )
        {
            try
            {
                Clipboard.SetDataObject( i_data, i_copy );
            }
            catch ( ExternalException ex )
            {
                CDtDefines.Logger.LogErrorException( ex );
                // Sleep(0) gives up the rest of the current time slice before the single retry, so
                // another thread that holds the clipboard can run first.
                Thread.Sleep( 0 );

                try
                {
                    Clipboard.SetDataObject( i_data, i_copy );
                }
                catch ( ExternalException exRetry )
                {
                    CDtDefines.Logger.LogErrorException( exRetry );
                    // When the retry also fails, the exception goes to the caller and the recorded
                    // formats are left unchanged.
                    throw;
                }
            }

            if ( i_data != null )
            {
                s_lastClipDataFormats = i_data.GetFormats();
            }
        }

        /// <summary>
        /// 直近にSetShutdownClearDataObjectで設定したクリップボードデータは、
        /// 他プロセスで上書きされていないかを調べ、
        /// 設定したデータのままだったら、ClearBitmapClipboardメソッドでクリア
        /// </summary>
        public static void ClearLastSettedClipData()
        {
            if( s_lastClipDataFormats != null )
            {
                // The list copy is made only so that Contains can be used in the membership check
                // below.
                List<string> lastFormatList = new List<string>( s_lastClipDataFormats );

                IDataObject currentData = null;

                try
                {
                    currentData = Clipboard.GetDataObject();
                }
                catch ( ExternalException ex )
                {
                    CDtDefines.Logger.LogErrorException( ex );
                    Thread.Sleep( 0 );

                    try
                    {
                        currentData = Clipboard.GetDataObject();
                    }
                    catch ( ExternalException exRetry )
                    {
                        // When the retry fails, currentData stays null, so the clipboard is not
                        // cleared and nothing is thrown, unlike in the setter.
                        CDtDefines.Logger.LogErrorException( exRetry );
                    }
                }

                if ( currentData != null )
                {
                    bool is_Same = true;

                    string[] currentFormats = currentData.GetFormats();
                    if ( is_Same )
                    {
                        // Example: after setting {Text, UnicodeText}, a clipboard showing
                        // {UnicodeText, Text} matches and is cleared. One showing {Bitmap} differs
                        // in length and is kept. A clipboard from another process with exactly the
                        // same format names would also be cleared.
                        is_Same = ( s_lastClipDataFormats.Length == currentFormats.Length );
                    }
                    if ( is_Same )
                    {
                        foreach ( string format in currentFormats )
                        {
                            // The lengths already match, so finding every current name in the
                            // recorded list treats the two sets as equal, order ignored.
                            is_Same = lastFormatList.Contains( format );
                            if ( !is_Same )
                            {
                                break;
                            }
                        }
                    }
                    if ( is_Same )
                    {
                        // Unlike the reads above, this call has no retry.
                        Clipboard.Clear();
                    }
                }
            }
        }
    }
}
