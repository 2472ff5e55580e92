using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// リソースディクショナリの登録を行うヘルパー (編集モードが自分のリソースをアプリケーションに登録する)
    /// </summary>
    public static class CDtResourceHelper
    {
        #region 公開メソッド

        /// <summary>
        /// 指定した URI のリソースディクショナリをアプリケーションのリソースに追加する
        /// </summary>
        /// <remarks>
        /// A dictionary whose Source is the same URI is already merged: it is not loaded a second time.
        /// </remarks>
        /// <param name="i_resourceUri">リソースディクショナリの URI</param>
        public static void AddApplicationCurrentResource(Uri i_resourceUri)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_resourceUri);

                Collection<ResourceDictionary> mergedDictionaries = Application.Current.Resources.MergedDictionaries;
                if (mergedDictionaries.Any(dictionary => dictionary.Source == i_resourceUri))
                {
                    return;
                }

                // Setting Source loads the dictionary at once.
                mergedDictionaries.Add(new ResourceDictionary { Source = i_resourceUri });
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
    }
}
