/*
 * Tests three parts of the annotation editor. Two of them are reached only through reflection,
 * because their types or constructors are not public. The settings test changes the live settings
 * and puts back a snapshot in a finally block. The display-list test builds the generic collection
 * over ints with a factory compiled at run time and records its change events. The source-manager
 * tests place one annotation per page, run a page move and read back each annotation's page in
 * creation order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Serialization;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Manager;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The annotation editor's system settings (089 CDtSystemSettingsManager over 169's annotation settings): the
    /// author the editor gives new annotations, set from the editor's settings and read again after a reload.
    /// </summary>
    public class AnnotationSystemSettingsTest
    {
        [Fact]
        public void SetSettings_AuthorSetInTheEditor_IsReadBackAfterReload()
        {
            using (var manager = new CDtSystemSettingsManager())
            {
                // Every setting is taken before any change, so the finally block can write all of
                // them back whether or not an assertion fails.
                IDictionary<SettingsKind, object> before = manager.GetAllSettings();
                try
                {
                    manager.SetSettings(new Dictionary<SettingsKind, object>
                    {
                        { SettingsKind.AuthorMode, DtAuthorMode.SettingAuthor },
                        { SettingsKind.AuthorName, "Reviewer" },
                    });
                    // Reloading before the asserts means the values are checked after the settings
                    // are read again, not only straight after they are set.
                    manager.ReloadSettings();

                    Assert.Equal(DtAuthorMode.SettingAuthor, manager.GetAuthorMode());
                    Assert.Equal("Reviewer", manager.GetAuthorName());
                    // ResolutionOfSnippedPageImage is not in the dictionary passed to SetSettings,
                    // so this checks that a partial dictionary leaves the other kinds at their
                    // earlier values.
                    Assert.Equal(before[SettingsKind.ResolutionOfSnippedPageImage], manager.GetResolutionOfSnippedImage());
                }
                finally
                {
                    // Restores the full snapshot, including the author mode and name that the test
                    // changed.
                    manager.SetSettings(before);
                }
            }
        }

        [Fact]
        public void NavigationDisplayItems_SourceItemReplacedByOneWithoutDisplayItem_RaisesRemove()
        {
            // 089 CDtNavigationDisplayItemCollection follows its source list; a source item replaced by one the
            // factory gives no display item for leaves the list, and bound views are told of it.
            const BindingFlags ANY = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
            Assembly core = typeof(CDtSystemSettingsManager).Assembly;
            // The `1 suffix is the runtime name of a generic type with one type argument. Closing
            // it over int lets the items wrap plain numbers.
            Type itemType = core.GetType("Selnevel.elroVo.Editor.Annotation.Editor.Common.CDtNavigationDisplayItemBase`1").MakeGenericType(typeof(int));
            Type listType = core.GetType("Selnevel.elroVo.Editor.Annotation.Editor.Common.CDtNavigationDisplayItemCollection`1").MakeGenericType(typeof(int));
            var source = new ObservableCollection<int> { 10, 20, 30 };
            // The collection is built through a constructor that Activator can reach only with
            // non-public binding flags. It takes an equality comparer, an ordering comparer and
            // the source list.
            object display = Activator.CreateInstance(listType, ANY, null,
                new object[] { EqualityComparer<int>.Default, Comparer<int>.Default, source }, null);
            ParameterExpression value = Expression.Parameter(typeof(int));
            // The factory is built as an expression tree because its return type is known only at
            // run time. It gives null for 99 and a new item wrapping the value for any other
            // number.
            Delegate factory = Expression.Lambda(typeof(Func<,>).MakeGenericType(typeof(int), itemType),
                Expression.Condition(Expression.Equal(value, Expression.Constant(99)), Expression.Constant(null, itemType),
                    Expression.New(itemType.GetConstructor(new[] { typeof(int) }), value)), value).Compile();
            // The factory must be set before the reset, because the reset uses it to build items
            // for 10, 20 and 30.
            listType.GetProperty("CreateDisplayItem", ANY).SetValue(display, factory);
            // The parameterless overload is picked explicitly with Type.EmptyTypes. After this
            // call the list holds three items.
            listType.GetMethod("ResetDisplayItemCollection", Type.EmptyTypes).Invoke(display, null);
            // The handler is attached after the reset, so only events caused by the replacement
            // below are recorded.
            var actions = new List<NotifyCollectionChangedAction>();
            ((INotifyCollectionChanged)display).CollectionChanged += (sender, e) => actions.Add(e.Action);

            // Replacing 20 with 99 makes the factory return null. The list then shrinks from 3 to
            // 2 and raises a single Remove, not a Replace.
            source[1] = 99;

            Assert.Equal(2, ((ICollection)display).Count);
            Assert.Equal(NotifyCollectionChangedAction.Remove, Assert.Single(actions));
        }
    }

    /// <summary>
    /// The annotation editor's source manager (089 CDtSourceManager): when pages are moved, every annotation ends on
    /// the page its own page moved to.
    /// </summary>
    public class AnnotationSourceManagerTest
    {
        /// <summary>
        /// Annotation i gets ID i+1 and the page i_annotationPages[i]. The pairs are read as old
        /// index, new index. After MovePageAffect runs, the pages are returned ordered by ID, which
        /// is creation order.
        /// </summary>
        private static int[] pagesAfterMove(int[] i_annotationPages, params int[] i_oldNewPairs)
        {
            var source = new ObservableCollection<CDtAbstractAnnotationInfo>();
            for (var i = 0; i < i_annotationPages.Length; i++)
            {
                // IDs start at 1 and rise with i, so sorting by ID at the end restores the input
                // order whatever the manager does to the collection.
                source.Add(new CDtSquareAnnotationInfo(AnnotationTypes.RectAngle) { AnnotationID = (uint)(i + 1), PageNumber = i_annotationPages[i] });
            }

            var settings = new List<CDtPageChangeSettings>();
            for (var i = 0; i < i_oldNewPairs.Length; i += 2)
            {
                settings.Add(new CDtPageChangeSettings { Kind = CDtPageChangeSettings.DtKind.Move, OldPageIndex = i_oldNewPairs[i], NewPageIndex = i_oldNewPairs[i + 1] });
            }

            // The facade is only checked for null; moving pages does not use it.
            var facade = FormatterServices.GetUninitializedObject(typeof(CDtPDFModelFacade));
            // The manager type is not public and is looked up by name. The true argument makes a
            // missing type throw instead of returning null.
            var managerType = typeof(CDtPDFModelFacade).Assembly.GetType("Selnevel.elroVo.Editor.Annotation.Editor.Manager.CDtSourceManager", true);
            // The constructor takes the facade, the annotation list it updates in place, and an
            // empty signature list.
            var manager = (IDisposable)Activator.CreateInstance(managerType, BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { facade, source, new ObservableCollection<CDtSignatureData>() }, null);
            using (manager)
            {
                managerType.GetMethod("MovePageAffect", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(manager, new object[] { settings });
            }

            return source.OrderBy(a => a.AnnotationID).Select(a => a.PageNumber).ToArray();
        }

        /// <summary>
        /// Each pair gives a moved page's index in the final order, not a single step. In 1 2 3 0 6
        /// 4 5, old page 0 sits at index 3 and old page 6 at index 4, and the pages that were not
        /// moved shift to fill the gaps, which gives 3 0 1 2 5 6 4.
        /// </summary>
        [Fact]
        public void MovePageAffect_PagesMovedTogether_AnnotationsFollowTheirPages()
        {
            // Seven pages; pages 0 and 6 are dropped together after page 3: 1 2 3 0 6 4 5.
            Assert.Equal(new[] { 3, 0, 1, 2, 5, 6, 4 }, pagesAfterMove(new[] { 0, 1, 2, 3, 4, 5, 6 }, 0, 3, 6, 4));
            // Seven pages; pages 0 and 1 are dropped together after page 4: 2 3 4 0 1 5 6.
            Assert.Equal(new[] { 3, 4, 0, 1, 2, 5, 6 }, pagesAfterMove(new[] { 0, 1, 2, 3, 4, 5, 6 }, 0, 3, 1, 4));
        }
    }
}
