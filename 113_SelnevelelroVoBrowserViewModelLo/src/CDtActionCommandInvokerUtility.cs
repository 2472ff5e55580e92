/*
 * Provides the type list that the invoker's push and cancel logic use to find running list-get
 * commands.
 */
using System;
using System.Collections.ObjectModel;

using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// CDtActionCommandInvokerの使用を簡易化するユーティリティ
    /// </summary>
    public static class CDtActionCommandInvokerUtility
    {
        /// <summary>
        /// ListGetActionCommandTypes (ListGetActionCommandのタイプリスト)
        /// </summary>
        public static Collection<Type> ListGetActionCommandTypes 
        {
            get 
            {
                 // A new collection on each call, so a caller that changes it affects no one else.
                 return new Collection<Type> {typeof(IDtListGetActionCommand)};
            }
        }
   }
}
