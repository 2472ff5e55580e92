/*
 * Keeps a process-wide list of model IDs under one lock, so the number of live model instances can
 * be counted from any thread.
 */
using System;
using System.Collections.Generic;


namespace Selnevel.elroVo.DocumentModel.Common
{
    public static class CDtDocumentModelState
    {
        private static object s_modelIdListLocker = new object();
        private static List<string> s_modelIdList = new List<string>();

        public static void CreateModelInstance(string i_modelId)
        {
            lock(s_modelIdListLocker){
                // Duplicates are kept, so adding the same ID twice counts as two instances.
                s_modelIdList.Add(i_modelId);
            }
        }
        public static void DeleteModelInstance(string i_modelId)
        {
            lock(s_modelIdListLocker){
                // Removes only the first matching ID and does nothing when the ID is absent.
                s_modelIdList.Remove(i_modelId);
            }
        }
        public static Int32 GetModelInstanceCount()
        {
            Int32 modelCount = 0;
            
            lock(s_modelIdListLocker){
                modelCount = s_modelIdList.Count;
            }

            return modelCount;
        }


    }
}
