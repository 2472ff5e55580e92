using System;
using System.Collections.Generic; // List<>
using System.Diagnostics; // Debug

using Selnevel.elroVo.Editor.Annotation.Editor.View.Controls;

using System.Collections.ObjectModel; // ObservableCollection<>
using System.ComponentModel; // CollectionViewSource, ICollectionView, PropertyChangedEventHandler, SortDescription

using System.IO;  // Path

using System.Linq; // FirstOrDefault, OfType
using System.Threading; // Thread

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Threading; // DispatcherTimer


using Selnevel.elroVo.DocumentModel.PDFModel;

using Selnevel.elroVo.Editor.Annotation.Editor.Resources;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel;


using Microsoft.Expression.Interactivity.Core;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View
{
    /// <summary>
    /// Interaction logic for NavigationAnnotationList.xaml
    /// </summary>
    public partial class CDtNavigationAnnotationList : UserControl
    {
        #region Static field

        /// <summary>
        /// Exclusive control object
        /// </summary>
        private static object s_LockObject = new object();
        #endregion

        #region Dependency property

        /// <summary>
        /// Identifies the <see cref="RegisterCommandBindings"/>
        /// </summary>
        public static readonly DependencyProperty RegisterCommandBindingsProperty =
                DependencyProperty.RegisterAttached("RegisterCommandBindings", typeof(CommandBindingCollection), typeof(CDtNavigationAnnotationList), new PropertyMetadata(null, OnRegisterCommandBindingChanged));
        #endregion

        #region Static methods

        /// <summary>
        /// Attaches a registered command to a specified objects.
        /// property.
        /// </summary>
        /// <param name="i_object">Target object</param>
        /// <param name="i_value">Target value</param>
        public static void SetRegisterCommandBindings(DependencyObject i_object, CommandBindingCollection i_value)
        {
            // A null target is ignored instead of throwing.
            if (i_object != null)
            {
                i_object.SetValue(RegisterCommandBindingsProperty, i_value);
            }
        }

        /// <summary>
        /// Gets the registered command binding from the specified object.
        /// property.
        /// </summary>
        /// <param name="i_object">Target object</param>
        /// <returns>Registered command's collection </returns>
        public static CommandBindingCollection GetRegisterCommandBindings(DependencyObject i_object)
        {
            // Returns null for a null target, the same as the registered default for an element
            // with no value set.
            if (i_object == null)
            {
                return null;
            }

            return (CommandBindingCollection)i_object.GetValue(RegisterCommandBindingsProperty);
        }

        /// <summary>
        /// Occurs when the command registration is changed.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">The event arguments</param>
        private static void OnRegisterCommandBindingChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Bindings are copied into the element's own CommandBindings, so only UIElement
            // targets are affected. Other dependency objects keep the value but gain no commands.
            var currentObject = sender as UIElement;
            if (currentObject != null)
            {
                var bindings = e.NewValue as CommandBindingCollection;

                // A null value adds nothing. Nothing here removes bindings, so bindings added for
                // an earlier value stay on the element.
                if (bindings != null)
                {
                    foreach (CommandBinding binding in bindings)
                    {
                        // Skips a binding the element already holds, so a binding that appears in
                        // several collections is added only once.
                        if (!currentObject.CommandBindings.Contains(binding))
                        {
                            currentObject.CommandBindings.Add(binding);
                        }
                    }
                }
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtNavigationAnnotationList()
        {
            // Only other annotation lists wait on this lock. Views of other classes lock their own
            // objects.
            lock (s_LockObject)
            {
                InitializeComponent();
            }

            this.m_filterTimer = new DispatcherTimer();
            this.m_filterTimer.Tick += this.filterTimerTickEventHandler;
            this.DataContextChanged += this.dataContextChangedEventHandler;
        }
        #endregion

        #region Filtering word

        /// <summary>
        /// Waits FilterTimeSpan after the view model's filtering word changes before the list is filtered again.
        /// </summary>
        private DispatcherTimer m_filterTimer;

        /// <summary>
        /// Follows the filtering word of the view model given as DataContext.
        /// </summary>
        /// <param name="i_sender">Sender</param>
        /// <param name="i_e">The event arguments</param>
        private void dataContextChangedEventHandler(object i_sender, DependencyPropertyChangedEventArgs i_e)
        {
            var oldViewModel = i_e.OldValue as INotifyPropertyChanged;
            if (oldViewModel != null)
            {
                oldViewModel.PropertyChanged -= this.viewModelPropertyChangedEventHandler;
            }

            var newViewModel = i_e.NewValue as INotifyPropertyChanged;
            if (newViewModel != null)
            {
                newViewModel.PropertyChanged += this.viewModelPropertyChangedEventHandler;
            }
        }

        /// <summary>
        /// A new filtering word filters the list after FilterTimeSpan milliseconds, at once when that is 0 (as the
        /// view model sets it while it clears the word).
        /// </summary>
        /// <param name="i_sender">The view model</param>
        /// <param name="i_e">The event arguments</param>
        private void viewModelPropertyChangedEventHandler(object i_sender, PropertyChangedEventArgs i_e)
        {
            var viewModel = i_sender as CDtNavigationAnnotationListViewModel;
            if (viewModel == null || i_e.PropertyName != "FilteringWord")
            {
                return;
            }

            this.m_filterTimer.Stop();
            if (viewModel.FilterTimeSpan <= 0)
            {
                updateList(viewModel);
            }
            else
            {
                this.m_filterTimer.Interval = TimeSpan.FromMilliseconds(viewModel.FilterTimeSpan);
                this.m_filterTimer.Start();
            }
        }

        /// <summary>
        /// The wait is over: the list is filtered again.
        /// </summary>
        /// <param name="i_sender">The timer</param>
        /// <param name="i_e">The event arguments</param>
        private void filterTimerTickEventHandler(object i_sender, EventArgs i_e)
        {
            this.m_filterTimer.Stop();
            updateList(this.DataContext as CDtNavigationAnnotationListViewModel);
        }

        /// <summary>
        /// Filters the list again with the view model's current word (UpdateListCommand without a filter item).
        /// </summary>
        /// <param name="i_viewModel">The view model</param>
        private static void updateList(CDtNavigationAnnotationListViewModel i_viewModel)
        {
            if (i_viewModel != null && i_viewModel.UpdateListCommand.CanExecute(null))
            {
                i_viewModel.UpdateListCommand.Execute(null);
            }
        }
        #endregion

        #region Event Handler (XAML)

        private void PART_FilterButton_ContextMenuOpening(object i_sender, ContextMenuEventArgs i_e)
        {
            var button = i_sender as ToggleButton;
            if (button != null)
            {
                // Marking the event handled stops the filter button's context menu from opening
                // through the usual context-menu gesture.
                i_e.Handled = true;
            }
        }

        private void PART_FilterButton_Loaded(object i_sender, RoutedEventArgs i_e)
        {
            var btn = i_sender as ToggleButton;
            if (btn != null)
            {
                // Places the menu under the filter button, so it appears as a drop-down instead of
                // at the mouse pointer.
                btn.ContextMenu.PlacementTarget = this.PART_FilterButton;
                btn.ContextMenu.Placement = PlacementMode.Bottom;
            }
        }
        #endregion
    }
}
