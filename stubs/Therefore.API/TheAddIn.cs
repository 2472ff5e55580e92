// Stand-in for the Therefore client API (Therefore.API): the objects the Therefore client hands to an add-in (part
// 059's CDtThereforeAddInMain and CDtThereforeEventModel), written from those calls. The Therefore client is not
// installed here, so nothing loads the add-in; the objects keep what the add-in puts in them. ITheAddIn and ITheMenu
// are 059's own files, linked into this project.

using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Therefore.API
{
    /// <summary>
    /// The events an add-in asks the client for.
    /// </summary>
    [ComImport]
    [Guid("5993bf01-ab1c-440e-b17d-42795fc655e3")]
    [CoClass(typeof(TheEventSetClass))]
    public interface TheEventSet
    {
        /// <summary>Asks for an event.</summary>
        void Add(TheEventType nEventType);
    }

    /// <summary>
    /// An event set kept on the client.
    /// </summary>
    public class TheEventSetClass : TheEventSet
    {
        private readonly HashSet<TheEventType> m_events = new HashSet<TheEventType>();

        /// <summary>Asks for an event.</summary>
        public void Add(TheEventType nEventType)
        {
            m_events.Add(nEventType);
        }

        /// <summary>Whether the event was asked for.</summary>
        internal bool Contains(TheEventType nEventType)
        {
            return m_events.Contains(nEventType);
        }
    }

    /// <summary>
    /// A menu or menu item; its members are ITheMenu's.
    /// </summary>
    [ComImport]
    [Guid("c4c8e7b2-e831-49b0-be6e-4c9573652787")]
    [CoClass(typeof(TheMenuClass))]
    public interface TheMenu : ITheMenu
    {
    }

    /// <summary>
    /// A menu kept on the client: its text, number and items.
    /// </summary>
    public class TheMenuClass : TheMenu
    {
        private readonly List<TheMenu> m_items = new List<TheMenu>();

        /// <summary>Text.</summary>
        public string Text { get; set; }

        /// <summary>Menu number.</summary>
        public int ID { get; set; }

        /// <summary>Whether the item is checked.</summary>
        public bool Checked { get; set; }

        /// <summary>Image.</summary>
        public string Image { get; set; }

        /// <summary>Adds an item.</summary>
        public void Add(TheMenu pMenuItem)
        {
            m_items.Add(pMenuItem);
        }

        /// <summary>Adds an item with a text and a number.</summary>
        public void Add(string strMenuText, int nMenuID)
        {
            m_items.Add(new TheMenuClass { Text = strMenuText, ID = nMenuID });
        }

        /// <summary>Adds a separator (an item without text).</summary>
        public void AddSeparator()
        {
            m_items.Add(new TheMenuClass());
        }

        /// <summary>The items.</summary>
        public IEnumerator GetEnumerator()
        {
            return m_items.GetEnumerator();
        }
    }

    /// <summary>
    /// An event the client hands to an add-in.
    /// </summary>
    [ComImport]
    [Guid("a6e28a3a-6e77-4987-84a0-63bfbb44baee")]
    [CoClass(typeof(TheEventClass))]
    public interface TheEvent
    {
        /// <summary>What happened.</summary>
        TheEventType EventType { get; }

        /// <summary>The menu of a menu event.</summary>
        TheMenu Menu { get; }

        /// <summary>The server the client is connected to.</summary>
        TheServer Server { get; }

        /// <summary>The index data of the documents selected in the client.</summary>
        IList<TheIndexData> IndexDataList { get; }
    }

    /// <summary>
    /// An event; only the client raises one.
    /// </summary>
    public class TheEventClass : TheEvent
    {
        /// <summary>What happened.</summary>
        public TheEventType EventType { get; internal set; }

        /// <summary>The menu of a menu event.</summary>
        public TheMenu Menu { get; internal set; }

        /// <summary>The server the client is connected to.</summary>
        public TheServer Server { get; internal set; }

        /// <summary>The index data of the documents selected in the client.</summary>
        public IList<TheIndexData> IndexDataList { get; } = new List<TheIndexData>();
    }
}
