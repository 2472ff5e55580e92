/*
 * Keeps one helper per ListView in a static list, and each helper owns the
 * CDtMouseSelectionEventHandler created for that view. EnableMouseSelection registers a view once.
 * DisableMouseSelection tears down that view's handler and then unregisters it. The two Judge
 * methods are stateless checks: whether a mouse-down should start rubber-band selection, and
 * whether the view's scroll presenter holds mouse capture.
 */
using Selnevel.elroVo.Browser.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;  //Collection
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// Mouse selection helper class.
    /// </summary>
    public class CDtMouseSelectionHelper
    {
#pragma warning disable 1591 // Do not output the information of XML comment for following public methods.

        #region Property

        /// <summary>
        /// Shared by every call. EnableMouseSelection checks before adding, so it never adds a
        /// second helper for the same view. This matters because DisableMouseSelection looks up
        /// with SingleOrDefault, which throws on duplicates.
        /// </summary>
        private static IList<CDtMouseSelectionHelper> s_helperList = new Collection<CDtMouseSelectionHelper>();

        /// <summary>
        /// Its ListView is the key used to find this helper in s_helperList.
        /// </summary>
        private CDtMouseSelectionEventHandler m_eventHandler;

        #endregion

#pragma warning restore 1591 // Do not output the information of XML comment for following public methods.

        #region Constructor

        /// <summary>
        /// Private, so instances come only from EnableMouseSelection.
        /// </summary>
        private CDtMouseSelectionHelper(ListView i_targetListView)
        {
            this.m_eventHandler = new CDtMouseSelectionEventHandler(i_targetListView);
        }
        #endregion

        #region Event methods

        internal static void EnableMouseSelection(ListView i_targetListView)
        {
            // This is a bool telling whether the view is already registered. Views are matched
            // with Equals, and a repeated call does nothing.
            var helper = s_helperList.Any(x => x.m_eventHandler.ListView.Equals(i_targetListView));
            if (!helper)
            {
                CDtMouseSelectionHelper x_helper = new CDtMouseSelectionHelper(i_targetListView);
                s_helperList.Add(x_helper);
            }
        }

        /// <summary>
        /// Does nothing for a view that was never enabled.
        /// </summary>
        internal static void DisableMouseSelection(ListView i_targetListView)
        {
            // Collect an event handler corresponding to i_targetListView.
            CDtMouseSelectionHelper x_helper = s_helperList.SingleOrDefault(x => x.m_eventHandler.ListView.Equals(i_targetListView));
            if (x_helper != null)
            {
                // The handler is disabled while it is still in the list and is removed afterwards,
                // so a later Enable for the same view creates a fresh helper.
                CDtMouseSelectionEventHandler.DisableMouseSelection(x_helper.m_eventHandler, i_targetListView);
                s_helperList.Remove(x_helper);
            }
        }

        /// <summary>
        /// Returns true only when the sender and event are non-null, MouseSelection is on, the
        /// clicked item is not already selected, and no rename, memo or property edit is active.
        /// The click must also land either on empty space (no item) or, in GridView, on blank cell
        /// area. A click on an item in any other view returns false.
        /// </summary>
        internal static bool JudgeStartMouseSelection(ListView i_sender, ListBoxItem i_clickedItem, MouseButtonEventArgs e)
        {
            bool x_retValue = false;
            try
            {
                if (i_sender != null && e != null)
                {
                    // Check if MouseSelection is enabled.
                    if (!CDtItemsControlBehavior.GetMouseSelection(i_sender))
                    {
                        return x_retValue;
                    }

                    // If the item you pressed mouse button is already selected, do not drag.
                    if (i_clickedItem != null && i_clickedItem.IsSelected)
                    {
                        return x_retValue;
                    }

                    Window x_window = Window.GetWindow(i_sender);
                    if (!CDtViewCheckUtility.CheckRenaming(x_window) &&
                        !CDtViewCheckUtility.CheckMemoEditing(x_window) &&
                        !CDtViewCheckUtility.CheckPropertyEditing(x_window))
                    {
                        if (i_clickedItem == null)
                        {
                            x_retValue = true;
                        }
                        else
                        {
                            #region Check DirectlyOver is Icon or Clumns blank

                            // Specify only the clumns blank in the list view.
                            if (i_sender.View is GridView)
                            {
                                // A TextBlock under the mouse means the click landed inside a
                                // cell. The click counts as blank only if it is outside the drawn
                                // text.
                                TextBlock textBlock = e.MouseDevice.DirectlyOver as TextBlock;
                                if (textBlock != null)
                                {
                                    // Specify the click point of the TextBlock as cell areas, check if you clicked indicating characters.
                                    Point x_relativeMouseDownPosition = e.GetPosition(textBlock);
                                    // Consider the horizontal position.
                                    if (textBlock.TextAlignment == TextAlignment.Left)
                                    {
                                        // Left-aligned text occupies 0 to DesiredSize.Width.
                                        // Example: desired width 60 and a click at X 75 starts
                                        // selection, and an empty text (width 0) always does.
                                        if (textBlock.DesiredSize.Width == 0f || x_relativeMouseDownPosition.X > textBlock.DesiredSize.Width)
                                        {
                                            x_retValue = true;
                                        }
                                    }
                                    else if (textBlock.TextAlignment == TextAlignment.Right)
                                    {
                                        // Right-aligned text starts at ActualWidth -
                                        // DesiredSize.Width. Example: 120 - 50 = 70, so a click at
                                        // X 30 starts selection.
                                        double x_desiredPlace = textBlock.ActualWidth - textBlock.DesiredSize.Width;
                                        if (textBlock.DesiredSize.Width == 0f || x_relativeMouseDownPosition.X < x_desiredPlace)
                                        {
                                            x_retValue = true;
                                        }
                                    }
                                    else
                                    {
                                        // Centered or justified text is not supported. The result
                                        // stays false.
                                        CDtDefines.Logger.LogError("MouseSelection not supported.");
                                    }
                                }
                                else
                                {
                                    // A non-text hit starts selection unless it is an image or the
                                    // memo button.
                                    if (!(e.MouseDevice.DirectlyOver is Image) && !CDtBrowserCheckUtility.IsMouseOverMemoButton(i_sender))
                                    {
                                        x_retValue = true;
                                    }
                                }
                            }

                            #endregion
                        }
                    }
                }

                return x_retValue;
            }
            finally
            {
                // Runs after every return path, including the early ones, so each decision is
                // logged.
                CDtDefines.Logger.LogComment(1, "JudgeStartMouseSelection Result={0}", x_retValue);
            }
        }

        /// <summary>
        /// Returns false when the sender is null, MouseSelection is off, or no scroll content
        /// presenter is found. Otherwise it returns that presenter's current mouse capture state.
        /// </summary>
        internal static bool JudgeIsMouseCaptured(ListView i_sender)
        {
            if (i_sender != null && CDtItemsControlBehavior.GetMouseSelection(i_sender))
            {
                ScrollContentPresenter x_scroller = i_sender.GetScrollContentPresenter();
                if (x_scroller == null)
                {
                    return false;
                }

                return x_scroller.IsMouseCaptured;
            }

            return false;
        }

        #endregion
    }
}
