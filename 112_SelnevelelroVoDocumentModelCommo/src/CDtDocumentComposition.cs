using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.Common
{
    [Serializable]
    public class CDtDocumentComposition : ISerializable
    {
        // Debug information
        private const String LOG_CLASS_NAME = "CDtDocumentComposition";                                           // Class name

        // Serialized Information Key array
        protected const String SERIALIZABLE_CHAPTER_COMPOSITION_LIST_KEY = "m_chapterCompositionList";

        /// <summary>Chapter Composition List</summary>
        private IList<CDtChapterComposition> m_chapterCompositionList;

        /// <summary>Cached chapter count</summary>
        protected Int32 m_chapterCount;

        /// <summary>
        /// Returns the last unique chapter ID. 
        /// NOTE that when a chapter is deleted the ID will not be recreated in order 
        /// to maintain uniqueness.
        /// Delete then create new chapter does not allow using the same ID.
        /// </summary>
        [CLSCompliant(false)]
        public UInt32 LastChapterID { get; set; }

        ///<summary>Returns the last assigned page ID. 
        /// NOTE that when a page is deleted the id is not decremented and reused
        /// in order to keep page IDs unique
        /// Delete then create new page does not allow using the same ID.
        ///</summary>
        [CLSCompliant(false)]
        public UInt32 LastPageID { get; set; }

        /// MP 8.2.21 Constructor
        ///</summary>
        public CDtDocumentComposition()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentComposition.CDtDocumentComposition");

                LastChapterID = 0;
                LastPageID = 0;
                m_chapterCount = 0;
                m_chapterCompositionList = new List<CDtChapterComposition>();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentComposition.CDtDocumentComposition");
            }
        }

        /// MP 8.3.22 Copy Constructor
        ///</summary>
        public CDtDocumentComposition(CDtDocumentComposition i_documentComposition)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentComposition.CDtDocumentComposition",
                                                "Argument1 = {0}", LOG_CLASS_NAME);

                if (i_documentComposition == null)
                {
                    throw new ArgumentNullException("i_documentComposition");
                }

                // The counters are copied so that chapters and pages created in the copy keep
                // receiving numbers above those already issued by the source.
                LastChapterID = i_documentComposition.LastChapterID;
                LastPageID = i_documentComposition.LastPageID;

                Int32 chapterCount = i_documentComposition.GetChapterCount();

                // The capacity is preset to the source count, so filling the list does not trigger
                // regrowth.
                m_chapterCompositionList = new List<CDtChapterComposition>(chapterCount);

                // The source is read through its virtual accessors, so an override in a derived
                // source decides what gets copied.
                for (Int32 i = 0; i < chapterCount; i++)
                {
                    CDtChapterComposition chapterComposition = i_documentComposition.GetChapterComposition(i);

                    // Each chapter is rebuilt with its own copy constructor, so the two
                    // compositions never share the list or the chapter objects in it.
                    m_chapterCompositionList.Add(new CDtChapterComposition(chapterComposition));
                }

                m_chapterCount = chapterCount;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentComposition.CDtDocumentComposition");
            }
        }

        /// MP 8.3.28 Deserialization Constructor
        ///</summary>
        /// <param name = "i_serialzationInfo">The data needed to serialize or deserialize an object</param>
        /// <param name = "i_context">The source and destination of a given serialized stream</param>
        protected CDtDocumentComposition(SerializationInfo i_serialzationInfo, StreamingContext i_context)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentComposition.CDtDocumentComposition",
                                                    "Argument1 = {0} : Argument2 = {1}",
                                                    "SerializationInfo", "i_context");

                if (i_serialzationInfo == null)
                {
                    throw new ArgumentNullException("i_serialzationInfo");
                }

                SerializationInfoEnumerator serializationInfoEnum = i_serialzationInfo.GetEnumerator();

                // Entries are scanned by name instead of calling GetValue directly, because
                // GetValue throws when the key is absent. If the key is missing, the list stays
                // null and the chapter count stays 0.
                while (serializationInfoEnum.MoveNext())
                {
                    String id = serializationInfoEnum.Name;
                    if (id == SERIALIZABLE_CHAPTER_COMPOSITION_LIST_KEY) // "m_chapterCompositionList"
                    {
                        m_chapterCompositionList = (List<CDtChapterComposition>)
                                                    i_serialzationInfo.GetValue(
                                                        SERIALIZABLE_CHAPTER_COMPOSITION_LIST_KEY,
                                                        typeof(List<CDtChapterComposition>));
                        
                        // The cached count is recomputed from the restored list, since it is not
                        // serialized itself.
                        m_chapterCount = m_chapterCompositionList.Count;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentComposition.CDtDocumentComposition");
            }
        }

        ///MP 8.3.23 GetObjectData
        ///</summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentComposition.GetObjectData",
                                                "Argument1 = {0} : Argument2 = {1}",
                                                "SerializationInfo", "StreamingContext");

                if (info == null)
                {
                    throw new ArgumentNullException("info");
                }

                // Only the chapter list is written. LastChapterID and LastPageID are not stored,
                // so an instance rebuilt by the deserialization constructor starts both counters
                // at 0. The type given here must match the one passed to GetValue when reading
                // back.
                info.AddValue(SERIALIZABLE_CHAPTER_COMPOSITION_LIST_KEY,
                                this.m_chapterCompositionList,
                                typeof(List<CDtChapterComposition>));
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentComposition.GetObjectData");
            }
        }

        /// <summary>
        /// Gets the number of chapters in the document
        /// </summary>
        /// <returns>The number of chapters in the document</returns>
        public virtual Int32 GetChapterCount()
        {
            // This returns the cached counter rather than the list's own count. It stays correct
            // only while every list change goes through InsertChapter, RemoveAtChapter or the
            // constructors.
            return m_chapterCount;
        }

        /// <summary>
        /// Gets a chapter composition by index
        /// </summary>
        /// <param name="i_chapterIndex">The index of the desired chapter</param>
        /// <returns>The chapter composition at the requested index</returns>
        public virtual CDtChapterComposition GetChapterComposition(Int32 i_chapterIndex)
        {
            // An index outside 0 to the chapter count minus one throws
            // ArgumentOutOfRangeException.
            return m_chapterCompositionList[i_chapterIndex];
        }
        
        /// <summary>
        /// MP 8.2.36 Inserts a new chapter from where user wants
        /// </summary>
        public virtual void InsertChapter(Int32 i_index, CDtChapterComposition i_chapter)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentComposition.InsertChapter",
                                                 "Argument1 = {0} : Argument2 = {1}",
                                                 i_index, i_chapter);

                m_chapterCompositionList.Insert(i_index, i_chapter);

                // The count is raised only after Insert succeeds, so an out-of-range index leaves
                // the list and the cached count in step. Valid indexes run from 0 to the chapter
                // count inclusive, and a null chapter is accepted.
                m_chapterCount++;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentComposition.InsertChapter");
            }
        }

        /// MP 8.2.39 Removes a chapter corresponding to an index
        /// </summary>
        public virtual void RemoveAtChapter(Int32 i_index)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentComposition.RemoveAtChapter",
                                                 "Argument1 = {0}", i_index);

                m_chapterCompositionList.RemoveAt(i_index);

                // As with insertion, the count drops only after RemoveAt succeeds. Valid indexes
                // run from 0 to the chapter count minus one.
                m_chapterCount--;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentComposition.RemoveAtChapter");
            }
        }

        /// MP 8.2.44 ToString
        ///</summary>
        public override String ToString()
        {
            String chapterComp = String.Empty;

            try
            {
                StringBuilder sb = new StringBuilder();

                // Only the type name and the two counters are reported; the chapters are not
                // listed.
                sb.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
                sb.AppendFormat(CultureInfo.CurrentCulture, ", LastChapterID: {0}", LastChapterID);
                sb.AppendFormat(CultureInfo.CurrentCulture, ", LastPageID: {0}", LastPageID);

                chapterComp = sb.ToString();
            }
            catch (Exception)
            {
                chapterComp = String.Empty;
                throw;
            }

            return chapterComp;
        }

    }
}
