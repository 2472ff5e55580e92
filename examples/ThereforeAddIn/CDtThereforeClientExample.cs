using System;
using System.Collections.Generic;
using Selnevel.elroVo.Common.AddIn.Therefore;
using Therefore.API;

namespace Selnevel.elroVo.Examples.ThereforeAddIn
{
    /// <summary>
    /// The Therefore client's part with an add-in: it creates the add-in, asks for the events it
    /// handles, lets it add its item to the context menu, and raises a click on the add-in's item
    /// (which opens the selected documents in the editor once the client is connected to a
    /// Therefore server).
    /// </summary>
    internal static class CDtThereforeClientExample
    {
        /// <summary>
        /// Runs the client's part.
        /// </summary>
        [STAThread]
        private static int Main()
        {
            CDtThereforeAddInMain addIn = new CDtThereforeAddInMain();

            // The events the add-in handles in the Navigator client.
            TheEventSetClass eventSet = new TheEventSetClass();
            addIn.GetHandledEvents(TheClientType.NavigatorClient, eventSet);

            // The client's connection; the client signs in before it raises document events.
            TheServer server = new TheServerClass();
            try
            {
                server.Connect(TheClientType.NavigatorClient, Environment.UserName, string.Empty);
            }
            catch (Exception exception)
            {
                Console.WriteLine("Connect: {0}", exception.Message);
            }

            // The main menu (InitMenu, MenuClick) is not raised: its item is the client's own COM menu
            // class, which the add-in creates by CLSID (CDtThereforeEventModel.CreateMenu) and only the
            // installed client registers. Its click runs the same processing as the context menu's.
            // The context menu: the add-in adds its item on the init event.
            TheMenuClass contextMenu = new TheMenuClass();
            Console.WriteLine("InitContextMenu: {0}", addIn.HandleEvent(new CDtClientEvent(TheEventType.InitContextMenu, contextMenu, server)));

            // A click on each item of the context menu: the add-in acts on its own item's ID.
            foreach (TheMenu item in contextMenu)
            {
                Console.WriteLine("Context menu item {0} \"{1}\"", item.ID, item.Text);
                if (item.Text != null)
                {
                    // An exception out of the add-in reaches the client as a failed call.
                    try
                    {
                        Console.WriteLine("ContextMenuClick: {0}", addIn.HandleEvent(new CDtClientEvent(TheEventType.ContextMenuClick, item, server)));
                    }
                    catch (Exception exception)
                    {
                        Console.WriteLine("ContextMenuClick: {0}", exception.GetBaseException().Message);
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// An event as the client raises it.
        /// </summary>
        private sealed class CDtClientEvent : TheEvent
        {
            /// <summary>
            /// Creates an event.
            /// </summary>
            /// <param name="i_eventType">What happened.</param>
            /// <param name="i_menu">The menu (init events) or the clicked item (click events).</param>
            /// <param name="i_server">The client's server.</param>
            public CDtClientEvent(TheEventType i_eventType, TheMenu i_menu, TheServer i_server)
            {
                this.EventType = i_eventType;
                this.Menu = i_menu;
                this.Server = i_server;
                this.IndexDataList = new List<TheIndexData>();
            }

            /// <summary>What happened.</summary>
            public TheEventType EventType { get; private set; }

            /// <summary>The menu or the clicked item.</summary>
            public TheMenu Menu { get; private set; }

            /// <summary>The client's server.</summary>
            public TheServer Server { get; private set; }

            /// <summary>The index data of the documents selected in the client.</summary>
            public IList<TheIndexData> IndexDataList { get; private set; }
        }
    }
}
