/*
 * Thin wrappers that read cabinet properties from the protocol handler attached to a root item, so
 * callers need not reach the handler directly.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using System.Windows;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// プロトコルハンドラのインスタンス化をラップするクラス。
    /// </summary>
    internal static class CDtProtocolHandlerCabinetHelper
    {
        /// <summary>
        /// キャビネットの特性を取得する
        /// </summary>
        /// <param name="i_cabinet">キャビネット情報のキャビネット項目</param>
        /// <param name="i_item">キャビネットに接続するファイル情報</param>
        /// <returns>キャビネットの特性</returns>
        internal static CDtCabinetCapability GetCabinetCapability(CDtAbstractRootItemInfo i_cabinet, CDtItem i_item)
        {
            if (i_cabinet == null)
            {
                // A null cabinet is passed to ValidateArgument with its parameter name, and the
                // result replaces the argument before the handler is used.
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtAbstractRootItemInfo>(i_cabinet, "i_cabinet");
            }

            // Capability depends on the item as well as the cabinet, so the item is forwarded
            // unchanged to the handler.
            return i_cabinet.ProtocolHandler.GetCabinetCapability(i_item);
        }

        /// <summary>
        /// ファイル名禁止文字を取得する
        /// </summary>
        /// <param name="i_cabinet">キャビネット情報</param>
        /// <returns>ファイル名禁止文字</returns>
        internal static string GetNameRestrict(CDtAbstractRootItemInfo i_cabinet)
        {
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtAbstractRootItemInfo>(i_cabinet, "i_cabinet");
            }

            return i_cabinet.ProtocolHandler.GetNameRestrict();
        }
    }
}
