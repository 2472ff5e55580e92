/*
 * Represents one page of a variable-data document as an ordered list of field IDs held in a binder
 * page, while the field objects themselves live in a shared field dictionary. Field edits go
 * through the nested undo/redo command classes, which look the page up through a document adapter
 * and call the private create, add and delete helpers; those helpers keep the dictionary and the
 * ID list in step and roll back the dictionary when the list update fails. The page also draws its
 * field frames into a WPF bitmap and tests whether a field, rotated or not, stays inside the page.
 * It exports itself through a PDF interface, switching field positions into PDF coordinates for
 * the export and back to WPF coordinates afterwards.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.Variable;
using Selnevel.elroVo.Editor.Variable.Common;
using Selnevel.elroVo.Editor.Variable.Common.Exception;
using Selnevel.elroVo.Editor.Variable.VariableLib.Common;
using Exception = System.Exception;
using Selnevel.elroVo.Editor.Variable.VariableLib.DataBase;
using Selnevel.elroVo.Editor.Variable.VariableLib.DrawInfo;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;
using Selnevel.elroVo.Editor.Variable.VariableLib.PDF;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.Document
{
    /// <summary>
    /// Documentのページのクラス
    ///  ※DtFieldPositionConverterに依存しているので注意。
    ///  変更する場合は、CDtFieldPositionConverterを確認してください。
    /// </summary>
    public class CDtVariablePage
    {
        #region フィールド

        private const double PEN_THICKNESS_FIELD_FRAME = 1.0;

        private int m_PageNumber;
        private CDtPDFManager m_PDFManager = null ;
        /// <summary>
        /// Shared store of field objects keyed by field ID; this page holds only IDs, so every
        /// field lookup and every add or delete also goes through this dictionary.
        /// </summary>
        private CDtFieldDictionary m_FieldDictionary;
        /// <summary>
        /// Owner of FieldIDCollection, the page's ordered list of field IDs; the order of this list
        /// is what the change-order command rearranges and where add and delete insert or remove.
        /// </summary>
        private CDtVariableBinderPage m_VariableBinderPage;
        
        /// <summary>
        /// Page size and coordinate data; only the first constructor and ExportPage assign it, and
        /// IsOutOfRange reads PageSize from it, so it must be set before that call.
        /// </summary>
        private CDtPDFPageCoordinateInfo m_PDFPageCoordinateInfo;
        #endregion


        /// <summary>
        /// ページ番号
        /// </summary>
        internal int PageNumber
        {
            get { return m_PageNumber; }
        }

        internal CDtPDFPageCoordinateInfo PDFPageCoordinateInfo
        {
            get { return m_PDFPageCoordinateInfo; }
        }

        /// <summary>
        /// Returns the binder page's collection object itself rather than a copy, so a caller that
        /// edits it edits the page's field order directly.
        /// </summary>
        internal Collection<string> FieldIDList 
        {
            get { return m_VariableBinderPage.FieldIDCollection; }
        }

        /// <summary>
        /// Coordinate system the field positions are currently expressed in; ExportPage compares it
        /// with DtCoordinate.PDF to decide whether a conversion is needed.
        /// </summary>
        internal DtCoordinate m_FieldCoordinate = DtCoordinate.PDF;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_PageNumber">ページ番号</param>
        /// <param name="io_VariableBinderPage">バインダーページへの参照参照</param>
        /// <param name="i_FieldDictionary">IField辞書への参照参照</param>
        /// <param name="i_PDFManager">i_PDFManager</param>
        internal CDtVariablePage(int i_PageNumber, CDtVariableBinderPage io_VariableBinderPage, CDtFieldDictionary i_FieldDictionary, CDtPDFManager i_PDFManager, DtCoordinate i_Coordinate)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_PageNumber, io_VariableBinderPage, i_FieldDictionary,i_PDFManager);

                // Every reference is checked before any member is assigned; the FieldIDCollection
                // check matters because the rest of the class dereferences that collection without
                // further null checks.
                if (io_VariableBinderPage == null)
                    throw new CDtArgumentException("io_VariableBinderPage", CDtDefines.MODULE_ID, System.Reflection.MethodInfo.GetCurrentMethod());
                if (io_VariableBinderPage.FieldIDCollection == null)
                    throw new CDtArgumentException("io_VariableBinderPage.FieldIDCollection", CDtDefines.MODULE_ID, System.Reflection.MethodInfo.GetCurrentMethod());
                if (i_FieldDictionary == null)
                    throw new CDtArgumentException("i_FieldDictionary", CDtDefines.MODULE_ID, System.Reflection.MethodInfo.GetCurrentMethod());

                if (i_PDFManager == null)
                    throw new CDtArgumentException("i_PDFManager", CDtDefines.MODULE_ID, System.Reflection.MethodInfo.GetCurrentMethod());

                this.m_PDFManager      = i_PDFManager ;
                this.m_PageNumber              = i_PageNumber;
                this.m_FieldDictionary         = i_FieldDictionary;
                this.m_VariableBinderPage      = io_VariableBinderPage;

                // The coordinate info is derived from the PDF manager for this page number, which
                // is why this constructor requires a non-null manager.
                this.m_PDFPageCoordinateInfo = new CDtPDFPageCoordinateInfo(this.m_PDFManager, m_PageNumber);
                this.m_FieldCoordinate = i_Coordinate;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// コンストラクタ（PDFManagerなし）
        /// </summary>
        /// <param name="i_PageNumber">ページ番号</param>
        /// <param name="io_VariableBinderPage">バインダーページへの参照</param>
        /// <param name="i_FieldDictionary">IField辞書への参照</param>
        internal CDtVariablePage(int i_PageNumber, CDtVariableBinderPage io_VariableBinderPage, CDtFieldDictionary i_FieldDictionary, DtCoordinate i_Coordinate)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_PageNumber, io_VariableBinderPage, i_FieldDictionary);

                if (io_VariableBinderPage == null)
                    throw new CDtArgumentException("io_VariableBinderPage", CDtDefines.MODULE_ID, System.Reflection.MethodInfo.GetCurrentMethod());
                if (io_VariableBinderPage.FieldIDCollection == null)
                    throw new CDtArgumentException("io_VariableBinderPage.FieldIDCollection", CDtDefines.MODULE_ID, System.Reflection.MethodInfo.GetCurrentMethod());
                if (i_FieldDictionary == null)
                    throw new CDtArgumentException("i_FieldDictionary", CDtDefines.MODULE_ID, System.Reflection.MethodInfo.GetCurrentMethod());

                // Without a PDF manager, m_PDFManager and m_PDFPageCoordinateInfo stay null here
                // until ExportPage builds coordinate info from the PDF interface it is given.
                this.m_PageNumber              = i_PageNumber;
                this.m_FieldDictionary         = i_FieldDictionary;
                this.m_VariableBinderPage      = io_VariableBinderPage;
                this.m_FieldCoordinate = i_Coordinate;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~CDtVariablePage()
        {
            // The finalizer only logs its entry and exit; it releases nothing.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        #region フィールド操作

        public Collection<CDtField> GetFieldCollection()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                // Passes the page's ordered ID list to the dictionary, which resolves each ID to
                // its field object.
                return m_FieldDictionary.GetFieldCollection(m_VariableBinderPage.FieldIDCollection);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        public BitmapSource GetFieldFrameBitmapSource(double i_zoom, Size i_size)
        {
            BitmapSource toret = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_zoom, i_size);

                Collection<CDtField> fieldCol = GetFieldCollection();
                // With no fields no bitmap is built at all, so callers get null rather than an
                // empty transparent image and must handle that.
                if (fieldCol.Count <= 0)
                {
                    toret = null;
                    return toret;
                }

                Grid variableFrameGrid = new Grid();
                //GridはStretchを無視するので、GridにWidth,Heightを設定する。
                variableFrameGrid.Width = i_size.Width;
                variableFrameGrid.Height = i_size.Height;
                // The dictionary is found through Application.Current.MainWindow's owned windows,
                // so this needs a running WPF application with a main window.
                ResourceDictionary dic = GetResourceDictionary();
                foreach (CDtField item in fieldCol)
                {
                    // Each Path arrives already measured and arranged at its zoomed position by
                    // GetFieldFramePath, so the grid only collects them for rendering.
                    variableFrameGrid.Children.Add(GetFieldFramePath(item, i_zoom, i_size, dic));
                }

                // The int casts truncate, so a requested size of 800.7 by 600.2 gives an 800 by
                // 600 bitmap; at 96 DPI one device-independent unit maps to one pixel.
                RenderTargetBitmap bitmap = new RenderTargetBitmap((int)variableFrameGrid.Width, (int)variableFrameGrid.Height, 96.0, 96.0, PixelFormats.Default);
                bitmap.Render(variableFrameGrid);

                toret = bitmap;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Return = {0} : Result1 = {1}", toret);
            }
            return toret;
        }

        /// <summary>
        /// Searches the main window's owned windows in order and returns the first window resource
        /// dictionary that has top-level keys; a window whose own dictionary has no keys is
        /// searched instead for its first merged dictionary with keys, and null comes back when no
        /// window yields one.
        /// </summary>
        static ResourceDictionary GetResourceDictionary()
        {
            ResourceDictionary dic = null;
            foreach (Window wnd in Application.Current.MainWindow.OwnedWindows)
            {
                // Only the top-level key count is checked, so a window whose keys live solely in
                // merged dictionaries takes this branch and its merged dictionaries are searched.
                if (wnd.Resources.Keys.Count == 0)
                {
                    foreach (ResourceDictionary tgtDic in wnd.Resources.MergedDictionaries)
                    {
                        if (tgtDic.Keys.Count > 0)
                        {
                            dic = tgtDic;
                            break;
                        }
                    }
                    if (dic != null)
                        break;
                }
                else
                {
                    dic = wnd.Resources;
                    break;
                }
            }
            return dic;
        }
        /// <summary>
        /// Reduces a field to its position setting and kind and forwards them to the public
        /// overload with the same zoom.
        /// </summary>
        static private Path GetFieldFramePath(CDtField field, double i_zoom, Size i_size, ResourceDictionary i_Dictionary)
        {
            return GetFieldFramePath(field.FieldProperty.FieldPositionSetting, field.FieldKind, i_zoom);
        }

        #endregion

        #region 共通関数

        /// <summary>
        /// Builds one WPF Path for a field frame: size and position come from the field's point
        /// values converted to device pixels and scaled by i_zoom, the outline shape depends on the
        /// field kind, and the frame is rotated about its own center by the field angle.
        /// </summary>
        static public Path GetFieldFramePath(CDtFieldPositionSetting i_FieldPosition, DtFieldKind i_FieldKind, double i_zoom)
        {
            if (i_FieldPosition == null)
                throw new CDtArgumentException(CDtDefines.MODULE_ID, System.Reflection.MethodInfo.GetCurrentMethod());

            Path path = new Path();
            // Width and Height are cast to int before conversion, so fractions of a point are
            // dropped; for example 50.9 pt is converted as 50 pt, and the result is then
            // multiplied by the zoom.
            path.Width = CIwUnitConverter.PtToDevPixel((int)i_FieldPosition.Width) * i_zoom;
            path.Height = CIwUnitConverter.PtToDevPixel((int)i_FieldPosition.Height) * i_zoom;
            // Measure with the Path's own size precedes the Arrange further down, so the Path can
            // be laid out without being placed in a visual tree first.
            path.Measure(new Size(path.Width, path.Height));

            // The as cast yields null when the loaded resource is not a ResourceDictionary, which
            // selects the fallback branch below.
            ResourceDictionary dic = Application.LoadComponent(
                                        new Uri(
                                            "/elroVo.Editor.Variable.Common;component/FieldFrameStyleDictionary.xaml",
                                            UriKind.Relative)) as ResourceDictionary;
            // 'Load'よるアセンブリ参照が期待通りに動作しない為、'LoadComponent'を使用し、
            // まだ生成されていない場合は参照オブジェクトのリソースを参照する様になっている。
            if (dic != null)
            {
                path.Resources = dic;
                // Only DtFieldKind.Text gets the text outline; every other kind uses the image
                // outline geometry.
                if (i_FieldKind == DtFieldKind.Text)
                {
                    path.Data = (Geometry)dic["TextThumbnailPath"];
                }
                else
                {
                    path.Data = (Geometry)dic["ImageThumbnailPath"];
                }
                // next statements are not neccessary if the ResourceDictionary is the right.
                path.Stroke = (SolidColorBrush)dic["VariableFieldPathBrush"];
            }
            else
            {
                // The color string is split into four two-digit hex pairs read as alpha, red,
                // green and blue, so the stroke exists even without the style dictionary.
                string colorStr = "#FF00FF00";
                path.Stroke = new SolidColorBrush(Color.FromArgb(Convert.ToByte(colorStr.Substring(1, 2), 16), Convert.ToByte(colorStr.Substring(3, 2), 16), Convert.ToByte(colorStr.Substring(5, 2), 16), Convert.ToByte(colorStr.Substring(7, 2), 16)));
            }
            // Fill stretches the resource geometry to the Path's Width and Height, so the outline
            // follows the field size whatever size the stored geometry has.
            path.Stretch = Stretch.Fill;
            path.StrokeThickness = 2.0;

            // RotateTransform takes degrees, and the origin (0.5, 0.5) is relative to the element,
            // so the frame turns about its own center and not its top-left corner.
            RotateTransform rt = new RotateTransform();
            rt.Angle = i_FieldPosition.Angle;
            path.RenderTransformOrigin = new Point(0.5, 0.5);
            path.RenderTransform = rt;

            // The top-left corner uses the same int truncation, conversion and zoom as the size,
            // keeping position and size consistent.
            double x = CIwUnitConverter.PtToDevPixel((int)i_FieldPosition.Left) * i_zoom;
            double y = CIwUnitConverter.PtToDevPixel((int)i_FieldPosition.Top) * i_zoom;
            Point topLeft = new Point(x, y);

            // Right and bottom are left plus width and top plus height in the same units, so the
            // arranged rectangle matches the measured size exactly.
            double right = CIwUnitConverter.PtToDevPixel((int)i_FieldPosition.Left) * i_zoom + CIwUnitConverter.PtToDevPixel((int)i_FieldPosition.Width) * i_zoom;
            double bottom = CIwUnitConverter.PtToDevPixel((int)i_FieldPosition.Top) * i_zoom + CIwUnitConverter.PtToDevPixel((int)i_FieldPosition.Height) * i_zoom;
            Point bottomRight = new Point(right, bottom);

            // Arrange places the Path at its page position; the grid in GetFieldFrameBitmapSource
            // keeps these positions when it renders.
            path.Arrange(new Rect(topLeft, bottomRight));

            // Forces layout to finish now so the Path is ready to render as soon as it is added to
            // the grid.
            path.UpdateLayout();
            return path;
        }
        #endregion

        #region 内部用

        /// <summary>
        /// Registers a field in the dictionary, then inserts its ID at i_InsertIndex in the page
        /// list; when the insert fails the dictionary entry is deleted again, so the two stay
        /// consistent.
        /// </summary>
        private void AddFieldLocal(CDtField i_Field, Int32 i_InsertIndex)
        {
            Boolean setField = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_Field);

                // Fieldのリストに追加
                m_FieldDictionary.AddField(i_Field);
                // The flag records that the dictionary step succeeded, so the catch block undoes
                // it only in that case.
                setField = true;
                // Collection.Insert accepts indexes 0 through Count; Count appends, and a larger
                // or negative index throws and triggers the rollback below.
                m_VariableBinderPage.FieldIDCollection.Insert(i_InsertIndex, i_Field.FieldID);

            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // Deleting the just-added field restores the dictionary to its prior state before
                // the original exception is rethrown.
                if (setField)
                {
                    try
                    {
                        m_FieldDictionary.DeleteField(i_Field);
                    }
                    catch (Exception e1)
                    {
                        CDtDefines.Logger.LogErrorException(e1);
                        // When the rollback itself fails, the dictionary and the ID list may
                        // disagree, so a restore-failed exception wrapping the rollback error
                        // replaces the original one.
                        throw new CDtModelRestoreFailedException("Add Field", e1, CDtDefines.MODULE_ID, System.Reflection.MethodInfo.GetCurrentMethod());
                    }
                }

                // A bare throw keeps the original exception and its stack trace for the caller.
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Returns the field whose ID is last in the page order, which is the most recent one only
        /// when fields were appended; on an empty list the index -1 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal CDtField GetLastAddedField()
        {
            Collection<string> ids = this.m_VariableBinderPage.FieldIDCollection;
            return this.m_FieldDictionary.GetField(ids[ids.Count - 1]);
        }

        /// <summary>
        /// Creates a new field object through the dictionary from the given properties; it does not
        /// put the field's ID on the page, which AddFieldLocal must do afterwards.
        /// </summary>
        private CDtField CreateFieldLocal(CDtFieldProperty i_FieldProperty)
        {
            CDtField toret = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_FieldProperty);

                if (i_FieldProperty == null)
                    throw new CDtArgumentException("i_FieldProperty is null", CDtDefines.MODULE_ID, System.Reflection.MethodInfo.GetCurrentMethod());

                // 新規のFieldを作る。
                toret = m_FieldDictionary.CreateField(i_FieldProperty);

                return toret;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Return = {0} : Result1 = {1}", toret);
            }
        }

        /// <summary>
        /// Deletes the field from the dictionary, then removes its ID from the page list and
        /// returns the ID's former index, which the delete command keeps so that undo can reinsert
        /// the field at the same position.
        /// </summary>
        private Int32 DeleteFieldLocal(CDtField i_Field)
        {
            Boolean deletedField = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_Field);

                if (i_Field == null)
                    throw new CDtArgumentException("Field is null", CDtDefines.MODULE_ID, System.Reflection.MethodInfo.GetCurrentMethod());

                m_FieldDictionary.DeleteField(i_Field);
                deletedField = true;

                // The index is read before Remove; an ID not on this page gives -1, and Remove
                // then returns false without throwing.
                Int32 deletedFieldIndex = m_VariableBinderPage.FieldIDCollection.IndexOf(i_Field.FieldID);
                m_VariableBinderPage.FieldIDCollection.Remove(i_Field.FieldID);
                
                return deletedFieldIndex;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // Re-adding the field restores the dictionary when a later step failed after the
                // dictionary deletion had succeeded.
                if (deletedField)
                {
                    try
                    {
                        m_FieldDictionary.AddField(i_Field);
                    }
                    catch (Exception e1)
                    {
                        CDtDefines.Logger.LogErrorException(e1);
                        throw new CDtModelRestoreFailedException("DeleteField", e1, CDtDefines.MODULE_ID, System.Reflection.MethodInfo.GetCurrentMethod());
                    }
                }

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        #endregion

        /// <summary>
        /// Appends the ID at the end, since inserting at Count equals Add; the dictionary is not
        /// touched, so the field must already be registered there.
        /// </summary>
        internal void AddFieldID(string i_fieldID)
        {
            this.m_VariableBinderPage.FieldIDCollection.Insert(this.m_VariableBinderPage.FieldIDCollection.Count, i_fieldID );
        }

        /// <summary>
        /// Removes the first matching ID only; an absent ID is ignored without an exception, and
        /// the dictionary keeps the field.
        /// </summary>
        internal void DeleteFieldID(string i_fieldID)
        {
            this.m_VariableBinderPage.FieldIDCollection.Remove( i_fieldID );
        }

        internal bool ContainFieldID(string i_fieldID)
        {
            return this.m_VariableBinderPage.FieldIDCollection.Contains( i_fieldID );
        }

        /// <summary>
        /// 引数Fieldが、ページの範囲外にあるかどうか
        /// </summary>
        public Boolean IsOutOfRange(CDtField i_Field)
        {
            // Positions are truncated to whole points and converted to device pixels, and the page
            // size goes through the same converter, so all comparisons below use one unit.
            Boolean flg = false;

            if (i_Field == null)
                throw new CDtArgumentException("Field", CDtDefines.MODULE_ID, System.Reflection.MethodInfo.GetCurrentMethod());

            CDtFieldPositionSetting fpSetting = i_Field.FieldProperty.FieldPositionSetting;
            double left = CIwUnitConverter.PtToDevPixel((int)fpSetting.Left);     // Fieldの左座標
            double top = CIwUnitConverter.PtToDevPixel((int)fpSetting.Top);     // Fieldの上座標
            double width = CIwUnitConverter.PtToDevPixel((int)fpSetting.Width);  // Fieldの幅
            double height = CIwUnitConverter.PtToDevPixel((int)fpSetting.Height); // Fieldの高さ
            // Reads the page size from m_PDFPageCoordinateInfo, so the page needs coordinate info
            // set before this is called.
            double pageWidth = CIwUnitConverter.PtToDevPixel(m_PDFPageCoordinateInfo.PageSize.Width);        // ページサイズ
            double pageHeight = CIwUnitConverter.PtToDevPixel(m_PDFPageCoordinateInfo.PageSize.Height);        // ページサイズ

            double angle = i_Field.FieldProperty.FieldPositionSetting.Angle;                              // Fieldの角度
            // An unrotated field needs only its rectangle checked; a rotated one needs its four
            // turned corners checked by the helper.
            if (angle != 0)
            {
                flg = isOutOfRange(left, top, width, height, pageWidth, pageHeight, angle);
            }
            else
            {
                // The right and bottom limits use >=, so a field ending exactly on the page edge
                // counts as out of range; for a page 600 wide, left 500 plus width 100 gives 600
                // and returns true.
                if (left < 0 || top < 0 || left + width >= pageWidth || top + height >= pageHeight)
                {
                    flg = true;
                }
            }
            return flg;

        }

        /// <summary>
        /// 引数Fieldが、ページの範囲外にあるかどうか
        /// </summary>
        private static bool isOutOfRange(double left, double top, double width, double height, double pageWidth, double pageHeight, double angle)
        {
            // Rotates the field's four corners about its center by the angle and reports out of
            // range when any corner leaves the page.
            Boolean flg = false;

            // Fieldのポジション決定

            // change angle
            Matrix rot = Matrix.Identity;
            // RotateAt uses the field center, matching the centered RenderTransformOrigin used
            // when drawing the frame, so the check tests the rotated frame as it is drawn.
            rot.RotateAt(angle, (left + (width / 2.0)), (top + (height / 2.0)));

            Point leftTopPos = new Point(left, top);                            // Fieldの左上座標
            Point rightTopPos = new Point(left + width, top);          // Fieldの右上座標
            Point rightBottomPos = new Point(left + width, top + height); // Fieldの右下座標
            Point leftBottomPos = new Point(left, top + height);         // Fieldの左下座標

            // For a field at 0, 0 sized 100 by 50 and turned 90 degrees about (50, 25), the
            // top-left corner moves to (75, -25); the negative Y makes a field that fits unrotated
            // out of range.
            leftTopPos = rot.Transform(leftTopPos);
            rightTopPos = rot.Transform(rightTopPos);
            rightBottomPos = rot.Transform(rightBottomPos);
            leftBottomPos = rot.Transform(leftBottomPos);

            // The short-circuit OR stops at the first corner found outside, so the corner checks
            // end there.
            if (isOutOfRange(leftTopPos, pageWidth, pageHeight)
                || isOutOfRange(rightTopPos, pageWidth, pageHeight)
                || isOutOfRange(rightBottomPos, pageWidth, pageHeight)
                || isOutOfRange(leftBottomPos, pageWidth, pageHeight)
            )
            {
                flg = true;
            }

            return flg;
        }
        private static bool isOutOfRange(Point pt, double pageWidth, double pageHeight)
        {
            bool flg = false;
            // Valid coordinates form the half-open ranges 0 <= X < pageWidth and 0 <= Y <
            // pageHeight, the same edge rule as the unrotated check.
            if (pt.X < 0 || pageWidth <= pt.X || pt.Y < 0 || pageHeight <= pt.Y)
            {
                flg = true;
            }
            return flg;
        }

        /// <summary>
        /// ページをPDFに出力する
        /// </summary>
        internal void ExportPage(CDtPDFVariableIF i_PDFVariableIF, int i_PageIndex, CDtVariableDataBase i_DataBase)
        {
            // The coordinate info is replaced from the PDF interface and stays on the page after
            // the export, so later size checks use this page's export geometry.
            m_PDFPageCoordinateInfo = new CDtPDFPageCoordinateInfo(i_PDFVariableIF, i_PageIndex);
            bool converted = false;
            try
            {
                // Draw info is built from PDF coordinates, so field positions held in another
                // system are converted first, and the flag records that a conversion back is owed.
                if (m_FieldCoordinate != DtCoordinate.PDF)
                {
                    CDtFieldPositionConverter.Convert(this, DtCoordinate.PDF);
                    converted = true;
                }
                // Field positions and database values are combined into the page drawing data;
                // image export errors go to the handler supplied by the PDF interface.
                CDtPageDrawInfo pageDrawInfo = CDtDrawInfoMaker.GetPageDrawInfo(this, i_DataBase, i_PDFVariableIF.ExportImageExceptionHandler);
                i_PDFVariableIF.ExportPage(i_PageIndex, pageDrawInfo);
            }
            finally
            {
                // The finally block puts the positions back into WPF coordinates even when
                // building or exporting the page throws, so the editor keeps working with its
                // usual positions.
                if (converted)
                {
                    CDtFieldPositionConverter.Convert(this, DtCoordinate.WPF);
                }
            }
        }




        #region ページの操作と入力Filedの操作の分離作業用

        /// <summary>
        /// Undoable command that creates one new field from stored properties and appends it to a
        /// page; undo removes it and redo appends the same field object again.
        /// </summary>
        internal class CDtAddFieldCommand : CDtUndoRedoChangePageFieldsPairCommand, IUndoRedoCommand
        {
            CDtVariableDocumentAdapter m_VariableDocumentAdapter;
            CDtFieldProperty m_FieldProperty;

            CDtField         m_Field;

            /// <summary>
            /// Only the adapter and the properties are stored; the field itself is created later,
            /// in DoFunc.
            /// </summary>
            public CDtAddFieldCommand(CDtVariableDocumentAdapter variableDocumentAdapter, int pageIndex, CDtFieldProperty i_FieldProperty, Action prepareEditVariableLibraryAction)
                : base( pageIndex, prepareEditVariableLibraryAction, true )
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", variableDocumentAdapter, i_FieldProperty);
                    m_VariableDocumentAdapter = variableDocumentAdapter;
                    m_FieldProperty = i_FieldProperty;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }
            }

            #region override


            internal override Collection<String> DoFunc()
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                    // The page is looked up by index on each call instead of being kept, so the
                    // command works against whatever page object the adapter holds at that time.
                    CDtVariablePage page = m_VariableDocumentAdapter.GetVariablePage(base.PageIndex);

                    // A new field is created only here; undo and redo reuse this instance, so its
                    // field ID stays the same for the whole life of the command.
                    m_Field = page.CreateFieldLocal(m_FieldProperty);

                    // Passing Count as the index appends the new field's ID at the end of the page
                    // order.
                    page.AddFieldLocal(m_Field, page.m_VariableBinderPage.FieldIDCollection.Count);

                    // The returned list is the page's live ID collection, not a snapshot.
                    return page.FieldIDList;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }
            }

            internal override Collection<String> UndoFunc()
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                    CDtVariablePage page = m_VariableDocumentAdapter.GetVariablePage(base.PageIndex);
                    // Removes the field from both the dictionary and the page list, keeping
                    // m_Field so redo can put it back.
                    page.DeleteFieldLocal(m_Field);
                    return page.FieldIDList;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }
            }

            internal override Collection<String> RedoFunc()
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                    CDtVariablePage page = m_VariableDocumentAdapter.GetVariablePage(base.PageIndex);

                    // Re-adds the stored field instead of creating a new one and appends it at the
                    // end again.
                    page.AddFieldLocal(m_Field, page.m_VariableBinderPage.FieldIDCollection.Count);

                    return page.FieldIDList;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }
            }


            #endregion override

            #region IUndoRedoCommand メンバ

            /// <summary>
            /// Stays null until DoFunc has created the field.
            /// </summary>
            public object GetObject()
            {
                return m_Field;
            }

            #endregion

        }

        /// <summary>
        /// Undoable command that deletes one field from a page; undo reinserts the same field at
        /// the position it had when it was deleted.
        /// </summary>
        internal class CDtDeleteFieldCommand : CDtUndoRedoChangePageFieldsPairCommand, IUndoRedoCommand
        {
            CDtVariableDocumentAdapter m_VariableDocumentAdapter;
            CDtField m_Field;
            /// <summary>
            /// Position of the field's ID at the last delete, filled by DoFunc and RedoFunc and
            /// read by UndoFunc.
            /// </summary>
            Int32 deleteFieldIndex;

            public CDtDeleteFieldCommand(CDtVariableDocumentAdapter variableDocumentAdapter, int pageIndex, CDtField i_Field, Action prepareEditVariableLibraryAction)
                : base( pageIndex, prepareEditVariableLibraryAction, true )
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", variableDocumentAdapter, i_Field);
                    m_VariableDocumentAdapter = variableDocumentAdapter;
                    m_Field = i_Field;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }
            }

            internal override Collection<String> DoFunc()
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                    CDtVariablePage page = m_VariableDocumentAdapter.GetVariablePage(base.PageIndex);
                    // The returned index is kept so UndoFunc can put the field back at the same
                    // place in the page order.
                    deleteFieldIndex = page.DeleteFieldLocal(m_Field);

                    return page.FieldIDList;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }
            }

            internal override Collection<String> UndoFunc()
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                    CDtVariablePage page = m_VariableDocumentAdapter.GetVariablePage(base.PageIndex);
                    // Reinserts at the remembered position; if the ID had not been on the page the
                    // stored index is -1 and the insert fails and rolls back.
                    page.AddFieldLocal(m_Field, deleteFieldIndex);
                    return page.FieldIDList;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }
            }

            internal override Collection<String> RedoFunc()
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                    CDtVariablePage page = m_VariableDocumentAdapter.GetVariablePage(base.PageIndex);
                    // Refreshes the stored index, because the field may be at a different position
                    // after the undo.
                    deleteFieldIndex = page.DeleteFieldLocal(m_Field);

                    return page.FieldIDList;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }
            }

            #region IUndoRedoCommand メンバ

            public object GetObject()
            {
                return m_Field;
            }

            #endregion
        }

        /// <summary>
        /// Field順序を入れ替える
        /// CDtVariablePage.ChangeFieldOrder()を参考に実装
        /// </summary>
        internal class CDtChangeFieldOrderCommand : CDtUndoRedoChangePageFieldsPairCommand, IUndoRedoCommand
        {
            CDtVariableDocumentAdapter m_VariableDocumentAdapter;
            CDtField m_Field;
            /// <summary>
            /// Holds the target index before each move and the field's previous index after it,
            /// which lets one operation serve as do, undo and redo.
            /// </summary>
            Int32 m_InsertIndex;

            /// <summary>
            /// Unlike the add and delete commands, only the page index goes to the base class.
            /// </summary>
            public CDtChangeFieldOrderCommand(CDtVariableDocumentAdapter variableDocumentAdapter, int pageIndex, CDtField i_Field, Int32 i_InsertIndex)
                : base( pageIndex )
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", variableDocumentAdapter, i_Field, i_InsertIndex);
                    m_VariableDocumentAdapter = variableDocumentAdapter;
                    m_Field = i_Field;
                    m_InsertIndex = i_InsertIndex;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }
            }

            internal override Collection<String> DoFunc()
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                    // Each call moves the field and swaps m_InsertIndex with its previous
                    // position, so calling the same method again moves it back.
                    ChangeFieldOrder(m_Field.FieldID, m_InsertIndex);
                    return m_VariableDocumentAdapter.GetVariablePage(base.PageIndex).FieldIDList;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }
            }

            internal override Collection<String> UndoFunc()
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                    // Undo makes the same call as DoFunc; the swapped m_InsertIndex now names the
                    // original position.
                    ChangeFieldOrder(m_Field.FieldID, m_InsertIndex);

                    return m_VariableDocumentAdapter.GetVariablePage(base.PageIndex).FieldIDList;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }
            }

            internal override Collection<String> RedoFunc()
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                    // Redo again moves the field to the index the preceding undo stored.
                    ChangeFieldOrder(m_Field.FieldID, m_InsertIndex);

                    return m_VariableDocumentAdapter.GetVariablePage(base.PageIndex).FieldIDList;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }
            }

            /// <summary>
            /// Moves a field ID to a new index in the page order; for [A,B,C,D] moving A to 2, A is
            /// removed at index 0, giving [B,C,D], then inserted at 2 to give [B,C,A,D], and
            /// m_InsertIndex becomes 0 so the next call restores [A,B,C,D].
            /// </summary>
            private void ChangeFieldOrder(string i_FieldID, Int32 i_InsertIndex)
            {
                Boolean changedField = false;
                Int32 currentFieldIndex = -1;
                CDtVariablePage page = null;

                try
                {
                    page = m_VariableDocumentAdapter.GetVariablePage(base.PageIndex);
                    currentFieldIndex = page.m_VariableBinderPage.FieldIDCollection.IndexOf(i_FieldID);
                    // An ID not on the page is rejected before anything changes, so nothing needs
                    // restoring.
                    if (currentFieldIndex == -1)
                        throw new CDtArgumentException("Field None", CDtDefines.MODULE_ID, System.Reflection.MethodInfo.GetCurrentMethod());

                    // Indexes 0 through the current Count are accepted, and Count means move to
                    // the end; for four IDs, index 4 passes and index 5 throws.
                    if (page.m_VariableBinderPage.FieldIDCollection.Count < i_InsertIndex || i_InsertIndex < 0)
                        throw new CDtArgumentException("InsertIndex OutofRange", CDtDefines.MODULE_ID, System.Reflection.MethodInfo.GetCurrentMethod());


                    // Removal comes first, so the insert index below applies to the list without
                    // the moved ID.
                    page.m_VariableBinderPage.FieldIDCollection.Remove(i_FieldID);
                    changedField = true;

                    // After removal Count is one smaller, so this test is true only for the
                    // original Count, that is a move to the end; with four IDs, index 4 appends A
                    // to give [B,C,D,A].
                    if (page.m_VariableBinderPage.FieldIDCollection.Count + 1 == i_InsertIndex)
                    {
                        page.m_VariableBinderPage.FieldIDCollection.Add(i_FieldID);
                    }
                    else
                    {
                        page.m_VariableBinderPage.FieldIDCollection.Insert(i_InsertIndex, i_FieldID);
                    }
                    // The field's previous index becomes the target of the next call, which is how
                    // undo and redo reverse each other.
                    m_InsertIndex = currentFieldIndex;
                }
                catch (Exception e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                    // When the move failed after removal, the ID is reinserted at its original
                    // index so the page order is as it was before the call.
                    if (changedField)
                    {
                        try
                        {
                            page.m_VariableBinderPage.FieldIDCollection.Insert(currentFieldIndex, i_FieldID);
                        }
                        catch (Exception e1)
                        {
                            CDtDefines.Logger.LogErrorException(e1);
                            throw new CDtModelRestoreFailedException("ChangeFieldOrder", e1, CDtDefines.MODULE_ID, System.Reflection.MethodInfo.GetCurrentMethod());
                        }
                    }

                    throw;
                }
            }

            #region IUndoRedoCommand メンバ

            public object GetObject()
            {
                return m_Field;
            }

            #endregion
        }
        #endregion


    }
}
