// Stand-in for the native iW CPDFL PDF engine (DALVINIA): the search interface (ICNPLSearchManager*): search a
// page for words, count the hits, give a hit's quadrilaterals.
using System;

namespace DALVINIA
{
    public unsafe partial struct ICNPLSearchManager
    {
        public ushort SearchWord(uint i_pageIndex, string[] i_words, int i_mode, int i_option, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplSearchManager>(m_object, s => s.SearchWord((int)i_pageIndex, i_words, i_mode, i_option), out o_detailedErrorCode);
        }

        public ushort GetNumWords(out uint o_numWords, out uint o_detailedErrorCode)
        {
            int count = 0;
            ushort result = CNplCall.Run<CNplSearchManager>(m_object, s => { count = s.WordCount; }, out o_detailedErrorCode);
            o_numWords = (uint)count;
            return result;
        }

        /// <summary>The IW_QUAD_INFO blocks (40 bytes each) of a hit, valid until the next call; their count; the index of the word matched.</summary>
        public ushort GetQuad(uint i_wordIndex, out IntPtr o_quadInfos, out uint o_count, out uint o_relatedIndex, out uint o_detailedErrorCode)
        {
            IntPtr quads = IntPtr.Zero;
            int count = 0;
            int related = 0;
            ushort result = CNplCall.Run<CNplSearchManager>(m_object, s => { quads = s.GetQuad((int)i_wordIndex, out count, out related); }, out o_detailedErrorCode);
            o_quadInfos = quads;
            o_count = (uint)count;
            o_relatedIndex = (uint)related;
            return result;
        }
    }
}
