/*
 * Maps print-template setting values to UI resource keys. The constructor fills one ordered list
 * of rows. Each row ties an enum value to a key, and page-layout and binding rows also carry a
 * paper orientation and a page order. The GetResourceKey overloads search that list and return the
 * first matching row, after an optional preset check that can answer first. A separate dictionary,
 * built on first use, serves the GetResourceKey4AutoPaperOrient overloads: each wraps its
 * condition values in a list and looks up a row stored under the same attribute with the same set
 * of values in any order. Every lookup returns an empty string when nothing matches, and
 * exceptions are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Globalization;
using Selnevel.elroVo.Binder.Common;

namespace 	Selnevel.elroVo.Binder.PrintTemplate {
    /// <summary>
    /// CDtAlternativeResourceManager
    ///  DocType:Class
    /// </summary>
    public class CDtAlternativeResourceManager {

        /// <summary>
        /// Backing list for ResourceDataList. The constructor fills it once, and afterwards it is
        /// only read by the GetResourceKey overloads, whose results depend on its order because
        /// each takes the first match.
        /// </summary>
        private Collection<CDtAlternativeResourceData> _resourceDataList;

        /// <summary>
        /// Creates the list on first access, so the fill step can call Clear and Add straight away;
        /// every later read returns the same collection instance.
        /// </summary>
        private Collection<CDtAlternativeResourceData> ResourceDataList {
            get {

                // The null check means only the first access creates the collection, normally from
                // createAlternativeResourceDataList during construction.
                try {
                    // 初回コールの場合
                    if (_resourceDataList == null) {

                        // 設定を取得
                        _resourceDataList = new Collection<CDtAlternativeResourceData>();
                    }
                } finally {
                }
                // 設定を返却
                return _resourceDataList;
            }
        }

        /// <summary>
        /// CDtAlternativeResourceManager
        /// </summary>
        public CDtAlternativeResourceManager() {
            
            // Fills the list at construction, so the GetResourceKey overloads work on any new
            // instance without a setup call; the auto-orientation dictionary is built later, on
            // its first lookup.
            try {

                //　代替リソースのデータ作成
                createAlternativeResourceDataList();

            } finally {
            }
        }

        /// <summary>
        /// 代替リソースのデータ作成.
        /// </summary>
        private void createAlternativeResourceDataList() {
            // Entry order matters: the lookups use First(), so when several rows match, the one
            // added earliest wins. Inserting a new row above an existing one for the same value
            // can change what callers receive.
            try {
                // Clears before adding so that running this again rebuilds the same rows instead
                // of appending a second copy; the constructor is its only caller here.
                ResourceDataList.Clear();
                // OneUp is stored with orientation Auto and order None, which the three-value
                // GetResourceKey treats as wildcards, so a OneUp lookup matches this row for every
                // orientation and page order passed.
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.OneUp, DtPaperOrient.Auto, DtPageLayoutOrder.None, "TEMPLATE_SETTINGS_PAGE_LAYOUT_ONEUP"));
                // First TwoUp row, so the attribute-only GetResourceKey returns this top-to-bottom
                // key for DtPageLayout.TwoUp when the preset flag is off; with the flag on, TwoUp
                // is answered by the preset check and never reaches this list.
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.TwoUp, DtPaperOrient.Auto, DtPageLayoutOrder.TopToBottom, "TEMPLATE_SETTINGS_PAGE_LAYOUT_TWOUP_ORDER_UP_TO_DOWN"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.TwoUp, DtPaperOrient.Auto, DtPageLayoutOrder.LeftToRight, "TEMPLATE_SETTINGS_PAGE_LAYOUT_TWOUP_ORDER_LEFT_TO_RIGHT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.TwoUp, DtPaperOrient.Auto, DtPageLayoutOrder.RightToLeft, "TEMPLATE_SETTINGS_PAGE_LAYOUT_TWOUP_ORDER_RIGHT_TO_LEFT"));
                // The manuscript-order variant uses a GL_BND key rather than the TEMPLATE_SETTINGS
                // naming; the three-value lookup picks it only when the caller passes
                // DtPageLayoutOrder.ManuscriptOrder.
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.TwoUp, DtPaperOrient.Auto, DtPageLayoutOrder.ManuscriptOrder, "GL_BND_0073_0064"));
                // FourUp rows carry orientation Auto, so the three-value lookup matches them for
                // any orientation passed, and only the page order decides the key; the
                // attribute-only lookup returns this across-from-upper-left row because it is the
                // first FourUp row.
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.FourUp, DtPaperOrient.Auto, DtPageLayoutOrder.AcrossFromUpperLeft, "TEMPLATE_SETTINGS_PAGE_LAYOUT_FOURUP_ORDER_ACROSSFROMUPPERLEFT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.FourUp, DtPaperOrient.Auto, DtPageLayoutOrder.DownFromUpperLeft, "TEMPLATE_SETTINGS_PAGE_LAYOUT_FOURUP_ORDER_DOWNFROMUPPERLEFT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.FourUp, DtPaperOrient.Auto, DtPageLayoutOrder.AcrossFromUpperRight, "TEMPLATE_SETTINGS_PAGE_LAYOUT_FOURUP_ORDER_ACROSSFROMUPPERRIGHT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.FourUp, DtPaperOrient.Auto, DtPageLayoutOrder.DownFromUpperRight, "TEMPLATE_SETTINGS_PAGE_LAYOUT_FOURUP_ORDER_DOWNFROMUPPERRIGHT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.FourUp, DtPaperOrient.Auto, DtPageLayoutOrder.ManuscriptOrderLeftHorizontal, "GL_BND_0073_0065"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.FourUp, DtPaperOrient.Auto, DtPageLayoutOrder.ManuscriptOrderLeftVertical, "GL_BND_0073_0070"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.FourUp, DtPaperOrient.Auto, DtPageLayoutOrder.ManuscriptOrderRightHorizontal, "GL_BND_0073_0075"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.FourUp, DtPaperOrient.Auto, DtPageLayoutOrder.ManuscriptOrderRightVertical, "GL_BND_0073_0080"));
                // SixUp is listed once per orientation, with Portrait and Landscape instead of
                // Auto. The three-value lookup therefore needs the caller's orientation to equal
                // one of them, and passing DtPaperOrient.Auto matches none of the SixUp rows.
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.SixUp, DtPaperOrient.Portrait, DtPageLayoutOrder.AcrossFromUpperLeft, "TEMPLATE_SETTINGS_PAGE_LAYOUT_SIXUP_ORDER_ACROSSFROMUPPERLEFT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.SixUp, DtPaperOrient.Portrait, DtPageLayoutOrder.DownFromUpperLeft, "TEMPLATE_SETTINGS_PAGE_LAYOUT_SIXUP_ORDER_DOWNFROMUPPERLEFT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.SixUp, DtPaperOrient.Portrait, DtPageLayoutOrder.AcrossFromUpperRight, "TEMPLATE_SETTINGS_PAGE_LAYOUT_SIXUP_ORDER_ACROSSFROMUPPERRIGHT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.SixUp, DtPaperOrient.Portrait, DtPageLayoutOrder.DownFromUpperRight, "TEMPLATE_SETTINGS_PAGE_LAYOUT_SIXUP_ORDER_DOWNFROMUPPERRIGHT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.SixUp, DtPaperOrient.Portrait, DtPageLayoutOrder.ManuscriptOrderLeftHorizontal, "GL_BND_0073_0066"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.SixUp, DtPaperOrient.Portrait, DtPageLayoutOrder.ManuscriptOrderLeftVertical, "GL_BND_0073_0071"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.SixUp, DtPaperOrient.Portrait, DtPageLayoutOrder.ManuscriptOrderRightHorizontal, "GL_BND_0073_0076"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.SixUp, DtPaperOrient.Portrait, DtPageLayoutOrder.ManuscriptOrderRightVertical, "GL_BND_0073_0081"));
                // The Landscape rows repeat the Portrait keys exactly, so for SixUp the
                // orientation decides only whether a row matches, not which text comes back. For
                // example, (SixUp, Landscape, DownFromUpperLeft) gives the same key as the
                // Portrait row.
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.SixUp, DtPaperOrient.Landscape, DtPageLayoutOrder.AcrossFromUpperLeft, "TEMPLATE_SETTINGS_PAGE_LAYOUT_SIXUP_ORDER_ACROSSFROMUPPERLEFT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.SixUp, DtPaperOrient.Landscape, DtPageLayoutOrder.DownFromUpperLeft, "TEMPLATE_SETTINGS_PAGE_LAYOUT_SIXUP_ORDER_DOWNFROMUPPERLEFT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.SixUp, DtPaperOrient.Landscape, DtPageLayoutOrder.AcrossFromUpperRight, "TEMPLATE_SETTINGS_PAGE_LAYOUT_SIXUP_ORDER_ACROSSFROMUPPERRIGHT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.SixUp, DtPaperOrient.Landscape, DtPageLayoutOrder.DownFromUpperRight, "TEMPLATE_SETTINGS_PAGE_LAYOUT_SIXUP_ORDER_DOWNFROMUPPERRIGHT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.SixUp, DtPaperOrient.Landscape, DtPageLayoutOrder.ManuscriptOrderLeftHorizontal, "GL_BND_0073_0066"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.SixUp, DtPaperOrient.Landscape, DtPageLayoutOrder.ManuscriptOrderLeftVertical, "GL_BND_0073_0071"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.SixUp, DtPaperOrient.Landscape, DtPageLayoutOrder.ManuscriptOrderRightHorizontal, "GL_BND_0073_0076"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.SixUp, DtPaperOrient.Landscape, DtPageLayoutOrder.ManuscriptOrderRightVertical, "GL_BND_0073_0081"));
                // EightUp follows the SixUp pattern: Portrait and Landscape rows with identical
                // keys and no Auto row, so an Auto orientation finds nothing for EightUp in the
                // three-value lookup.
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.EightUp, DtPaperOrient.Portrait, DtPageLayoutOrder.AcrossFromUpperLeft, "TEMPLATE_SETTINGS_PAGE_LAYOUT_EIGHTUP_ORDER_ACROSSFROMUPPERLEFT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.EightUp, DtPaperOrient.Portrait, DtPageLayoutOrder.DownFromUpperLeft, "TEMPLATE_SETTINGS_PAGE_LAYOUT_EIGHTUP_ORDER_DOWNFROMUPPERLEFT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.EightUp, DtPaperOrient.Portrait, DtPageLayoutOrder.AcrossFromUpperRight, "TEMPLATE_SETTINGS_PAGE_LAYOUT_EIGHTUP_ORDER_ACROSSFROMUPPERRIGHT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.EightUp, DtPaperOrient.Portrait, DtPageLayoutOrder.DownFromUpperRight, "TEMPLATE_SETTINGS_PAGE_LAYOUT_EIGHTUP_ORDER_DOWNFROMUPPERRIGHT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.EightUp, DtPaperOrient.Portrait, DtPageLayoutOrder.ManuscriptOrderLeftHorizontal, "GL_BND_0073_0067"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.EightUp, DtPaperOrient.Portrait, DtPageLayoutOrder.ManuscriptOrderLeftVertical, "GL_BND_0073_0072"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.EightUp, DtPaperOrient.Portrait, DtPageLayoutOrder.ManuscriptOrderRightHorizontal, "GL_BND_0073_0077"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.EightUp, DtPaperOrient.Portrait, DtPageLayoutOrder.ManuscriptOrderRightVertical, "GL_BND_0073_0082"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.EightUp, DtPaperOrient.Landscape, DtPageLayoutOrder.AcrossFromUpperLeft, "TEMPLATE_SETTINGS_PAGE_LAYOUT_EIGHTUP_ORDER_ACROSSFROMUPPERLEFT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.EightUp, DtPaperOrient.Landscape, DtPageLayoutOrder.DownFromUpperLeft, "TEMPLATE_SETTINGS_PAGE_LAYOUT_EIGHTUP_ORDER_DOWNFROMUPPERLEFT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.EightUp, DtPaperOrient.Landscape, DtPageLayoutOrder.AcrossFromUpperRight, "TEMPLATE_SETTINGS_PAGE_LAYOUT_EIGHTUP_ORDER_ACROSSFROMUPPERRIGHT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.EightUp, DtPaperOrient.Landscape, DtPageLayoutOrder.DownFromUpperRight, "TEMPLATE_SETTINGS_PAGE_LAYOUT_EIGHTUP_ORDER_DOWNFROMUPPERRIGHT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.EightUp, DtPaperOrient.Landscape, DtPageLayoutOrder.ManuscriptOrderLeftHorizontal, "GL_BND_0073_0067"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.EightUp, DtPaperOrient.Landscape, DtPageLayoutOrder.ManuscriptOrderLeftVertical, "GL_BND_0073_0072"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.EightUp, DtPaperOrient.Landscape, DtPageLayoutOrder.ManuscriptOrderRightHorizontal, "GL_BND_0073_0077"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.EightUp, DtPaperOrient.Landscape, DtPageLayoutOrder.ManuscriptOrderRightVertical, "GL_BND_0073_0082"));
                // NineUp goes back to orientation Auto, so, like FourUp, it matches whatever
                // orientation the caller passes.
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.NineUp, DtPaperOrient.Auto, DtPageLayoutOrder.AcrossFromUpperLeft, "TEMPLATE_SETTINGS_PAGE_LAYOUT_NINEUP_ORDER_ACROSSFROMUPPERLEFT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.NineUp, DtPaperOrient.Auto, DtPageLayoutOrder.DownFromUpperLeft, "TEMPLATE_SETTINGS_PAGE_LAYOUT_NINEUP_ORDER_DOWNFROMUPPERLEFT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.NineUp, DtPaperOrient.Auto, DtPageLayoutOrder.AcrossFromUpperRight, "TEMPLATE_SETTINGS_PAGE_LAYOUT_NINEUP_ORDER_ACROSSFROMUPPERRIGHT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.NineUp, DtPaperOrient.Auto, DtPageLayoutOrder.DownFromUpperRight, "TEMPLATE_SETTINGS_PAGE_LAYOUT_NINEUP_ORDER_DOWNFROMUPPERRIGHT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.NineUp, DtPaperOrient.Auto, DtPageLayoutOrder.ManuscriptOrderLeftHorizontal, "GL_BND_0073_0068"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.NineUp, DtPaperOrient.Auto, DtPageLayoutOrder.ManuscriptOrderLeftVertical, "GL_BND_0073_0073"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.NineUp, DtPaperOrient.Auto, DtPageLayoutOrder.ManuscriptOrderRightHorizontal, "GL_BND_0073_0078"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.NineUp, DtPaperOrient.Auto, DtPageLayoutOrder.ManuscriptOrderRightVertical, "GL_BND_0073_0083"));
                // SixteenUp rows close the page-layout block. All page-layout rows use the
                // four-argument constructor, and the rows after this block use the shorter
                // constructors.
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.SixteenUp, DtPaperOrient.Auto, DtPageLayoutOrder.AcrossFromUpperLeft, "TEMPLATE_SETTINGS_PAGE_LAYOUT_SIXTEENUP_ORDER_ACROSSFROMUPPERLEFT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.SixteenUp, DtPaperOrient.Auto, DtPageLayoutOrder.DownFromUpperLeft, "TEMPLATE_SETTINGS_PAGE_LAYOUT_SIXTEENUP_ORDER_DOWNFROMUPPERLEFT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.SixteenUp, DtPaperOrient.Auto, DtPageLayoutOrder.AcrossFromUpperRight, "TEMPLATE_SETTINGS_PAGE_LAYOUT_SIXTEENUP_ORDER_ACROSSFROMUPPERRIGHT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.SixteenUp, DtPaperOrient.Auto, DtPageLayoutOrder.DownFromUpperRight, "TEMPLATE_SETTINGS_PAGE_LAYOUT_SIXTEENUP_ORDER_DOWNFROMUPPERRIGHT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.SixteenUp, DtPaperOrient.Auto, DtPageLayoutOrder.ManuscriptOrderLeftHorizontal, "GL_BND_0073_0069"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.SixteenUp, DtPaperOrient.Auto, DtPageLayoutOrder.ManuscriptOrderLeftVertical, "GL_BND_0073_0074"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.SixteenUp, DtPaperOrient.Auto, DtPageLayoutOrder.ManuscriptOrderRightHorizontal, "GL_BND_0073_0079"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPageLayout.SixteenUp, DtPaperOrient.Auto, DtPageLayoutOrder.ManuscriptOrderRightVertical, "GL_BND_0073_0084"));
                // From here most rows pair a single setting value with a key. They are found by
                // the attribute-only GetResourceKey, which compares only the stored value.
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPrintStyle.BothSides, "TEMPLATE_SETTINGS_PRINT_STYLE_BOTHSIDES"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPrintStyle.OneSide, "TEMPLATE_SETTINGS_PRINT_STYLE_ONESIDE"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPrintStyle.Booklet, "TEMPLATE_SETTINGS_PRINT_STYLE_BOOKLET"));
                // Binding locations are stored with an explicit orientation, one row per edge and
                // orientation, and the value-and-orientation GetResourceKey must match both. With
                // the preset flag set, every DtBindingLocation is answered by the preset check
                // before these rows are searched.
                ResourceDataList.Add(new CDtAlternativeResourceData(DtBindingLocation.Down, DtPaperOrient.Landscape, "TEMPLATE_SETTINGS_BINDING_LOCATION_BOTTOMEDGE_LANDSCAPE"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtBindingLocation.Down, DtPaperOrient.Portrait, "TEMPLATE_SETTINGS_BINDING_LOCATION_BOTTOMEDGE_PORTRAIT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtBindingLocation.Left, DtPaperOrient.Landscape, "TEMPLATE_SETTINGS_BINDING_LOCATION_LEFTEDGE_LANDSCAPE"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtBindingLocation.Left, DtPaperOrient.Portrait, "TEMPLATE_SETTINGS_BINDING_LOCATION_LEFTEDGE_PORTRAIT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtBindingLocation.Right, DtPaperOrient.Landscape, "TEMPLATE_SETTINGS_BINDING_LOCATION_RIGHTEDGE_LANDSCAPE"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtBindingLocation.Right, DtPaperOrient.Portrait, "TEMPLATE_SETTINGS_BINDING_LOCATION_RIGHTEDGE_PORTRAIT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtBindingLocation.Up, DtPaperOrient.Landscape, "TEMPLATE_SETTINGS_BINDING_LOCATION_TOPEDGE_LANDSCAPE"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtBindingLocation.Up, DtPaperOrient.Portrait, "TEMPLATE_SETTINGS_BINDING_LOCATION_TOPEDGE_PORTRAIT"));
                // Book opening rows carry no orientation. With the preset flag on,
                // getPresetResourceKey answers for every DtBookOpening value, so these keys are
                // reached only when the flag is off.
                ResourceDataList.Add(new CDtAlternativeResourceData(DtBookOpening.OPENING_LEFT, "TEMPLATE_SETTINGS_BOOK_OPENING_LEFT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtBookOpening.OPENING_RIGHT, "TEMPLATE_SETTINGS_BOOK_OPENING_RIGHT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtBookOpening.OPENING_TOP, "TEMPLATE_SETTINGS_BOOK_OPENING_TOP"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtBookOpening.OPENING_BOTTOM, "TEMPLATE_SETTINGS_BOOK_OPENING_BOTTOM"));
                // DtStaple.Off is added again further down with the same key. Because lookups take
                // the first match, this earlier row is the one returned.
                ResourceDataList.Add(new CDtAlternativeResourceData(DtStaple.Off, "TEMPLATE_SETTINGS_STAPLE_OFF"));
                // Staple positions are listed here on their own, without binding or orientation;
                // the texts that depend on binding and orientation come from the separate
                // auto-orientation dictionary.
                ResourceDataList.Add(new CDtAlternativeResourceData(DtStaplePosition.BottomLeft, "TEMPLATE_SETTINGS_STAPLE_POSITION_BOTTOMLEFT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtStaplePosition.BottomRight, "TEMPLATE_SETTINGS_STAPLE_POSITION_BOTTOMRIGHT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtStaplePosition.DualBottom, "TEMPLATE_SETTINGS_STAPLE_POSITION_DUALBOTTOM"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtStaplePosition.Dualleft, "TEMPLATE_SETTINGS_STAPLE_POSITION_DUALLEFT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtStaplePosition.DualRight, "TEMPLATE_SETTINGS_STAPLE_POSITION_DUALRIGHT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtStaplePosition.DualTop, "TEMPLATE_SETTINGS_STAPLE_POSITION_DUALTOP"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtStaplePosition.TopLeft, "TEMPLATE_SETTINGS_STAPLE_POSITION_TOPLEFT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtStaplePosition.TopRight, "TEMPLATE_SETTINGS_STAPLE_POSITION_TOPRIGHT"));
                // Hole punching has only these two rows, so any other DtHolePunch value yields an
                // empty string from GetResourceKey.
                ResourceDataList.Add(new CDtAlternativeResourceData(DtHolePunch.RegionalHole, "GL_BND_0046_0080"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtHolePunch.TwoHoles, "GL_BND_0046_0079"));
                // Enum.Equals compares type as well as value, so DtColorMode.Auto and
                // DtPaperOrient.Auto never match each other's rows, even if their underlying
                // numbers are equal.
                ResourceDataList.Add(new CDtAlternativeResourceData(DtColorMode.Auto, "TEMPLATE_SETTINGS_COLOR_MODE_AUTO"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtColorMode.Color, "TEMPLATE_SETTINGS_COLOR_MODE_COLOR"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtColorMode.Monochrome, "TEMPLATE_SETTINGS_COLOR_MODE_MONO"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtColorMode.TwoToneAndColor, "GL_BND_0073_0049"));
                // Each two-tone combination has its own row, so each one resolves to a distinct
                // GL_BND key.
                ResourceDataList.Add(new CDtAlternativeResourceData(DtTwoToneColorCombinations.KcrWhite, "GL_BND_0073_0051"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtTwoToneColorCombinations.CgrayWhite, "GL_BND_0073_0052"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtTwoToneColorCombinations.BWhite, "GL_BND_0073_0053"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtTwoToneColorCombinations.KcrCgray, "GL_BND_0073_0054"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtTwoToneColorCombinations.BCgray, "GL_BND_0073_0055"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtTwoToneColorCombinations.BKcr, "GL_BND_0073_0056"));
                // ZFold is the only DtFolding row, so other folding values return an empty string.
                ResourceDataList.Add(new CDtAlternativeResourceData(DtFolding.ZFold, "GL_BND_0073_0058"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtFoldPattern.TripleRollFoldingL, "GL_BND_0073_0060"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtFoldPattern.TripleRollFoldingR, "GL_BND_0073_0061"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtFoldPattern.TripleRollFoldingZ, "GL_BND_0073_0062"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtFoldPattern.TripleRollFoldingW, "GL_BND_0073_0063"));
                // Booklet types, None included, each have a row, so None still resolves to a
                // displayable key rather than an empty string.
                ResourceDataList.Add(new CDtAlternativeResourceData(DtBookletType.None, "TEMPLATE_SETTINGS_BOOKLET_TYPE_NONE"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtBookletType.Fold, "TEMPLATE_SETTINGS_BOOKLET_TYPE_FOLD"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtBookletType.SaddleStitch, "TEMPLATE_SETTINGS_BOOKLET_TYPE_SADDLESTITCH"));
                // DtPaperOrient values also appear here as settings in their own right; Auto in
                // this row is a value to display, not the wildcard that the page-layout rows use.
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPaperOrient.Auto, "TEMPLATE_SETTINGS_ORIENTATION_AUTO"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPaperOrient.Landscape, "TEMPLATE_SETTINGS_ORIENTATION_LANDSCAPE"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPaperOrient.Portrait, "TEMPLATE_SETTINGS_ORIENTATION_PORTRAIT"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtChapterEnd.No, "TEMPLATE_SETTINGS_CHAPTER_END_NONE"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtChapterEnd.LayoutOnly, "TEMPLATE_SETTINGS_CHAPTER_END_FROM_NEW_PAGE"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtChapterEnd.Yes, "TEMPLATE_SETTINGS_CHAPTER_END_FROM_NEW_SHEET"));
                // Each manuscript adjustment value has exactly one row, so the Off-before-On order
                // does not affect results.
                ResourceDataList.Add(new CDtAlternativeResourceData(DtManuscriptAdjustment.Off, "GL_BND_0073_0035"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtManuscriptAdjustment.On, "GL_BND_0073_0034"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtBookletManuscriptAdjustment.Fit, "GL_BND_0073_0012"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtBookletManuscriptAdjustment.Off, "GL_BND_0073_0011"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtBookletPrintMethod.AllPagesAtOnce, "GL_BND_0073_0014"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtBookletPrintMethod.DivideIntoSets, "GL_BND_0073_0015"));
                // Second DtStaple.Off row. The earlier row always matches first, and both carry
                // the same key, so lookups never return this one.
                ResourceDataList.Add(new CDtAlternativeResourceData(DtStaple.Off, "TEMPLATE_SETTINGS_STAPLE_OFF"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtStaple.Pin2, "GL_BND_0073_0018"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtStaple.Pin4, "GL_BND_0073_0019"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtStaple.Pin6, "GL_BND_0073_0020"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtStaple.Pin4Right, "GL_BND_0073_0107"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtStaple.Pin4Left, "GL_BND_0073_0108"));
                // Security print, output method, face-up/down and the rows that follow are all
                // single-value rows found only by the attribute-only lookup.
                ResourceDataList.Add(new CDtAlternativeResourceData(DtSecurityPrint.Mask, "GL_BND_0073_0087"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtSecurityPrint.Pinned, "GL_BND_0073_0086"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtOutputMethod.Group, "GL_BND_0073_0093"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtOutputMethod.Collate, "GL_BND_0073_0094"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtOutputMethod.SetByChapter, "GL_BND_0073_0095"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtOutputMethod.Captain, "GL_BND_0073_0096"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtOutputMethod.FullOutput, "GL_BND_0073_0097"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtOutputMethod.ChapterByFullOutput, "GL_BND_0073_0098"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtOutputMethod.CaptainByFullOutput, "GL_BND_0073_0099"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtFaceUpDown.FaceUp, "GL_BND_0073_0102"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtFaceUpDown.FaceDown, "GL_BND_0073_0103"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtFaceUpDown.Alternate, "GL_BND_0073_0104"));
                // DtOutputBin.Auto is the only output-bin row, so any other bin returns an empty
                // string.
                ResourceDataList.Add(new CDtAlternativeResourceData(DtOutputBin.Auto, "GL_BND_0073_0106"));
                // FitPrintArea comes before OriginalSize here; order matters only between rows for
                // the same value, and these two are different values.
                ResourceDataList.Add(new CDtAlternativeResourceData(DtScaleAccordingPrintArea.FitPrintArea, "GL_BND_0073_0111"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtScaleAccordingPrintArea.OriginalSize, "GL_BND_0073_0110"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPrintAreaType.PaperArea, "GL_BND_0073_0113"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPrintAreaType.ManuscriptSize, "GL_BND_0073_0114"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPrintAreaType.DevicePrintableArea, "GL_BND_0073_0142"));
                // The nine arrangement positions each map to one key, in grid order from the
                // top-left to the bottom-right position.
                ResourceDataList.Add(new CDtAlternativeResourceData(DtManuscriptArrange.LeftTop, "GL_BND_0073_0116"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtManuscriptArrange.CenterTop, "GL_BND_0073_0117"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtManuscriptArrange.RightTop, "GL_BND_0073_0118"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtManuscriptArrange.LeftCenter, "GL_BND_0073_0119"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtManuscriptArrange.Center, "GL_BND_0073_0120"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtManuscriptArrange.RightCenter, "GL_BND_0073_0121"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtManuscriptArrange.LeftBottom, "GL_BND_0073_0122"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtManuscriptArrange.CenterBottom, "GL_BND_0073_0123"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtManuscriptArrange.RightBottom, "GL_BND_0073_0124"));
                // Borderline includes a None row, so the no-borderline setting still gets a key.
                ResourceDataList.Add(new CDtAlternativeResourceData(DtBorderline.None, "GL_BND_0073_0126"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtBorderline.BellyFoldFold, "GL_BND_0073_0127"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtBorderline.BellyFoldCut, "GL_BND_0073_0128"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtBorderline.A3ZWindowedFold, "GL_BND_0073_0129"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtBorderline.A3ZWindowedCut, "GL_BND_0073_0130"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtBorderline.A4ZWindowedFold, "GL_BND_0073_0131"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtBorderline.A4ZWindowedCut, "GL_BND_0073_0132"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtBorderline.BellyBinding, "GL_BND_0073_0133"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtBorderline.BellyBindingInsertion, "GL_BND_0073_0134"));
                // First-page and last-page settings are separate enum types, so FollowPageOrder of
                // each type matches only its own row.
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPrintFirstPage.FollowPageOrder, "GL_BND_0073_0136"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPrintFirstPage.NonPrint, "GL_BND_0073_0137"));
                // Only DtPrintLastPage has an Insertion value here; these are the last rows added
                // and so the last ones searched.
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPrintLastPage.FollowPageOrder, "GL_BND_0073_0139"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPrintLastPage.NonPrint, "GL_BND_0073_0140"));
                ResourceDataList.Add(new CDtAlternativeResourceData(DtPrintLastPage.Insertion, "GL_BND_0073_0141"));
            } finally {
            }
        }

        #region Method

        /// <summary>
        /// 属性値に対応するリソースキーを取得.
        /// </summary>
        public string GetResourceKey(Enum i_attributeValue, bool i_isPreset) {

            // 初期化.
            string strResource = string.Empty;

            // The preset check runs first. When it yields a key, the list is not searched, so a
            // preset key overrides any row for the same value.
            try {
                // With i_isPreset false this is skipped and strResource stays empty, which sends
                // control into the list search below.
                if (i_isPreset) {
                    strResource = getPresetResourceKey(i_attributeValue);
                }

                // キーが取得できなかった場合
                if (string.IsNullOrEmpty(strResource)) {

                    // Deferred LINQ query over the list. Equals on the stored value checks enum
                    // type and value, so only rows of the caller's enum type can match; for
                    // example, DtPageLayout.FourUp matches the eight FourUp rows.
                    var resource = from r in ResourceDataList
                                   where r.AttributeValue.Equals(i_attributeValue)
                                   select r;

                    // 永続化リソースのキーを取得.
                    if (0 < resource.Count()) {
                        // Takes the earliest-added match. For FourUp that is the
                        // across-from-upper-left row, even though seven other rows also matched.
                        strResource = resource.First().ResourceKey;
                    }
                }
            } catch (Exception ex) {
                // Logs through the shared logger, and the bare throw rethrows the same exception
                // with its original stack, so callers still see the failure.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            // Returns an empty string when neither the preset check nor the list found a key;
            // callers read empty as "no key".
            return strResource;
        }

        /// <summary>
        /// 属性値、紙方向、ページレイアウト順に対応するリソースキーを取得.
        /// </summary>
        public string GetResourceKey(Enum i_attributeValue, Enum i_paperOrient, Enum i_pageLayoutOrder, bool i_isPreset) {

            // 初期化.
            string strResource = string.Empty;

            // Same flow as the attribute-only overload, preset check first and then the list, but
            // here the list search also filters on orientation and page order.
            try {
                // A TwoUp value with the flag set returns the preset key whatever order or
                // orientation is passed.
                if (i_isPreset) {
                    strResource = getPresetResourceKey(i_attributeValue);
                }

                // キーが取得できなかった場合
                if (string.IsNullOrEmpty(strResource)) {

                    // A row matches when its value equals the argument, its orientation is Auto or
                    // equals i_paperOrient, and its order is None or equals i_pageLayoutOrder. For
                    // example, (TwoUp, Landscape, RightToLeft) passes all three tests only on the
                    // right-to-left TwoUp row.
                    var resource = from r in ResourceDataList
                                   where r.AttributeValue.Equals(i_attributeValue)
                                   && (r.PaperOrient.Equals(DtPaperOrient.Auto) || r.PaperOrient.Equals(i_paperOrient))
                                   && (r.PageLayoutOrder.Equals(DtPageLayoutOrder.None) || r.PageLayoutOrder.Equals(i_pageLayoutOrder))
                                   select r;

                    // 永続化リソースのキーを取得.
                    if (0 < resource.Count()) {
                        // First match wins. Wildcard rows let one entry serve every combination,
                        // as the single OneUp row does for any orientation and order.
                        strResource = resource.First().ResourceKey;
                    }
                }
            } catch (Exception ex) {
                // The failure is logged here and rethrown unchanged to the caller.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            // Empty when no row passes all three tests, for example (SixUp, Auto,
            // AcrossFromUpperLeft), since the SixUp rows only carry Portrait or Landscape.
            return strResource;
        }

        /// <summary>
        /// 属性値と紙方向に対応するリソースキーを取得.
        /// </summary>
        public string GetResourceKey(Enum i_attributeValue, Enum i_paperOrient, bool i_isPreset) {

            // 初期化.
            string strResource = string.Empty;

            // This variant requires the row's orientation to equal i_paperOrient exactly, with no
            // Auto wildcard and no page-order test.
            try {
                // With the flag set, every DtBindingLocation value takes the preset key here, so
                // the binding rows matter only when the flag is off.
                if (i_isPreset) {
                    strResource = getPresetResourceKey(i_attributeValue);
                }

                // キーが取得できなかった場合
                if (string.IsNullOrEmpty(strResource)) {

                    // Example: (DtBindingLocation.Left, DtPaperOrient.Landscape) matches only the
                    // left-edge landscape row. Passing DtPaperOrient.Auto finds no binding row, so
                    // the result stays empty.
                    var resource = from r in ResourceDataList
                                   where r.AttributeValue.Equals(i_attributeValue)
                                   && r.PaperOrient.Equals(i_paperOrient)
                                   select r;

                    // 永続化リソースのキーを取得.
                    if (0 < resource.Count()) {
                        // Takes the first row with the same value and orientation; for binding
                        // locations there is exactly one such row per pair.
                        strResource = resource.First().ResourceKey;
                    }
                }
            } catch (Exception ex) {
                // The failure is logged, then rethrown to the caller unchanged.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            // Empty when the value has no row for that orientation.
            return strResource;
        }

        /// <summary>
        /// get pre-set UI Resource kye.
        /// </summary>
        /// <param name="i_attributeValue"></param>
        /// <returns></returns>
        static private string getPresetResourceKey(Enum i_attributeValue) {

            // Starts empty and is returned unchanged when none of the three tests applies, which
            // tells the public callers to search the list instead.
            string presetResourceKey = string.Empty;
            // Equals is called on the argument, so a null value throws NullReferenceException,
            // which the public callers log and rethrow. Enum.Equals also checks the type, so only
            // DtPageLayout.TwoUp matches here.
            try {

                // ページレイアウト 見開きレイアウト
                if (i_attributeValue.Equals(DtPageLayout.TwoUp)) {
                    // TwoUp is tested first; for any other page-layout value the two type tests
                    // below also fail, so the result stays empty.
                    presetResourceKey = "TEMPLATE_SETTINGS_PRESAET_PAGE_LAYOUT_TWOUP";
                }
                // 綴じ方
                else if ((typeof(DtBookOpening)).Name == i_attributeValue.GetType().Name) {
                    // Compares simple type names instead of values, so every DtBookOpening value
                    // (left, right, top or bottom) gets this one preset key.
                    presetResourceKey = "TEMPLATE_SETTINGS_PRESAET_BOOK_OPENING";
                }
                // 綴じ位置
                else if ((typeof(DtBindingLocation)).Name == i_attributeValue.GetType().Name) {
                    // In the same way, any DtBindingLocation value gets the preset binding key
                    // regardless of edge.
                    presetResourceKey = "TEMPLATE_SETTINGS_PRESAET_BINDING_LOCATION";
                }
            } finally {
            }
            // Empty means there is no preset for this value.
            return presetResourceKey;
        }
        #region 紙方向自動用リソースID取得

        /// <summary>
        /// 紙方向自動用のリソースIDを取得.
        /// </summary>
       public string GetResourceKey4AutoPaperOrient(DtAttribute i_attributeValue, DtPageLayoutOrder i_pageLayoutOrder) {
            // Only LEFTTORIGHT, UPTODOWN, RIGHTTOLEFT and MANUSCRIPTORDER have entries, and they
            // were added under DtAttribute.PageLayout. Any other order or attribute returns an
            // empty string.
            string n = string.Empty;
            // Example: (DtAttribute.PageLayout, RightToLeft) builds the one-element list
            // {RightToLeft} and resolves to GL_BND_0046_0131.
            try {
                List<Enum> conditionList = new List<Enum>();
                conditionList.Add(i_pageLayoutOrder);

                // The private helper wraps the attribute and list into a key object and looks it
                // up in the lazily built dictionary.
                n = getResourceKey4AutoPaperOrient(i_attributeValue, conditionList);
    


            } catch (Exception ex) {
                // The helper has already logged this exception before rethrowing it, so one
                // failure is written to the log twice.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            // Empty when the order has no row under the attribute passed.
            return n;
        }
        /// <summary>
        /// 紙方向自動用のリソースIDを取得.
        /// </summary>
        public string GetResourceKey4AutoPaperOrient(DtAttribute i_attributeValue, DtPaperOrient i_paperOrient, DtBindingLocation i_bindingLocation) {
            // The entries for these values were added under DtAttribute.BindingLocation, and only
            // for PORTRAIT and LANDSCAPE. For example, (LEFTEDGE, LANDSCAPE) gives
            // GL_BND_0046_0133.
            string n = string.Empty;
            // Conditions go in as orientation then binding location, while the stored rows list
            // binding location first; they still match because equality checks membership, not
            // position.
            try {
                List<Enum> conditionList = new List<Enum>();
                conditionList.Add(i_paperOrient);
                conditionList.Add(i_bindingLocation);
                // Example: (BindingLocation, Portrait, Right) builds {Portrait, Right} and
                // resolves to GL_BND_0046_0132.
                n = getResourceKey4AutoPaperOrient(i_attributeValue, conditionList);

            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return n;
        }
        /// <summary>
        /// 紙方向自動用のリソースIDを取得.
        /// </summary>
        public string GetResourceKey4AutoPaperOrient(DtAttribute i_attributeValue, DtBookOpening i_bookOpening) {
            // The entries for these values were added under DtAttribute.BookOpening. LEFT gives
            // the preset book opening key and RIGHT gives GL_BND_0046_0140.
            string n = string.Empty;
            // Example: OPENING_TOP under DtAttribute.BookOpening resolves to the preset book
            // opening key, the same as OPENING_LEFT, and OPENING_BOTTOM shares the key of
            // OPENING_RIGHT.
            try {
                List<Enum> conditionList = new List<Enum>();
                conditionList.Add(i_bookOpening);

                n = getResourceKey4AutoPaperOrient(i_attributeValue, conditionList);
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return n;
        }
        /// <summary>
        /// 紙方向自動用のリソースIDを取得.
        /// </summary>
        public string GetResourceKey4AutoPaperOrient(DtAttribute i_attributeValue, DtPaperOrient i_paperOrient, DtBindingLocation i_bindingLocation, DtStaplePosition i_staplePosition) {
            // The entries for these values were added under DtAttribute.StaplePosition and cover
            // 24 combinations. For example, (PORTRAIT, RIGHTEDGE, DUALRIGHT) gives
            // GL_BND_0046_0138.
            string n = string.Empty;
            // Three conditions in the order orientation, binding, staple position; list order
            // again does not matter. A combination absent from the table, such as (Portrait, Left,
            // TopRight), returns an empty string.
            try {
                List<Enum> conditionList = new List<Enum>();
                conditionList.Add(i_paperOrient);
                conditionList.Add(i_bindingLocation);
                conditionList.Add(i_staplePosition);
                // The attribute passed must be DtAttribute.StaplePosition for these rows to be
                // found, because the attribute is part of the key's hash.
                n = getResourceKey4AutoPaperOrient(i_attributeValue, conditionList);

            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return n;
        }

        #endregion

        #region Object methods

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>文字列形式を返却する</returns>
        public override String ToString() {

            // base.ToString() is Object.ToString here, which returns the full type name. The
            // result reads "Base :
            // Selnevel.elroVo.Binder.PrintTemplate.CDtAlternativeResourceManager".
            return string.Format(CultureInfo.CurrentCulture, "Base : {0}", base.ToString());

        }
        #endregion Object methods
        /// <summary>
        /// 紙方向が自動の場合、比較する値と、変更する属性が一致する場合に取得するリソースキー
        /// </summary>
        private class CDtAlternativeAutoPaperOrientResourceData {
            /// <summary>
            /// Attribute the row is stored under. It feeds GetHashCode but is not compared in
            /// Equals.
            /// </summary>
            private DtAttribute m_targetResourceAttribute;
            /// <summary>
            /// Condition values, held as the same list reference given to the constructor.
            /// </summary>
            private List<Enum> _comparisonAttributeValue;
            /// <summary>
            /// 比較対象属性値
            /// </summary>
            public List<Enum> ComparisonAttributeValue {
                // Returns the stored list itself, so changing that list after the object is used
                // as a dictionary key would change its hash and its equality.
                get { return _comparisonAttributeValue; }
            }
            /// <summary>
            /// Kept private so that instances come only from the two-argument constructor.
            /// </summary>
            private CDtAlternativeAutoPaperOrientResourceData() {
            }

            /// <summary>
            /// Stores both arguments without checks; getResourceKey4AutoPaperOrient rejects a null
            /// list before it constructs one.
            /// </summary>
            public CDtAlternativeAutoPaperOrientResourceData(DtAttribute i_targetAttribute, List<Enum> i_args) {
                this.m_targetResourceAttribute = i_targetAttribute;
                this._comparisonAttributeValue = i_args;
            }

            /// <summary>
            /// Two objects are equal when their condition lists have the same count and every value
            /// of this list appears in the other, so {Left, Portrait} equals {Portrait, Left}; the
            /// target attribute is not compared.
            /// </summary>
            public override bool Equals(Object i_obj) {
                bool b = true;
                // A null or differently typed argument clears the flag, and each later step checks
                // the flag instead of returning early.
                if (i_obj == null || GetType() != i_obj.GetType()) {
                    b = false;
                }
                // Counted before the flag is checked, so this object's list must not be null
                // whenever Equals runs.
                var cmpCount = this.ComparisonAttributeValue.Count();
                CDtAlternativeAutoPaperOrientResourceData objAltAuto = null;

                if (b) {
                    objAltAuto = i_obj as CDtAlternativeAutoPaperOrientResourceData;
                    // Unequal lengths mean not equal; this stops the one-way containment test
                    // below from treating a short list as equal to a longer list that contains it.
                    if (objAltAuto == null || !(cmpCount == objAltAuto.ComparisonAttributeValue.Count())) {
                        b = false;
                    }
                }
                // 条件が一致するものチェック
                if (b) {
                    // Contains uses each value's Equals, which checks enum type as well as value,
                    // so DtBindingLocation.Left never matches a DtPaperOrient value with the same
                    // number.
                    foreach (var cmpVal in ComparisonAttributeValue) {
                        if (!objAltAuto.ComparisonAttributeValue.Contains(cmpVal)) {
                            b = false;
                            // One missing value is enough to decide, so the loop stops there.
                            break;
                        }
                    }
                }
                // True only when every earlier check left the flag set.
                return b;

            }

            /// <summary>
            /// Combines the attribute hash with each condition hash by XOR, which ignores order
            /// just as Equals does. For example, (BindingLocation, {Left, Portrait}) and
            /// (BindingLocation, {Portrait, Left}) hash alike, while the same values under another
            /// attribute normally hash differently and miss in the dictionary.
            /// </summary>
            public override int GetHashCode() {
                int i = this.m_targetResourceAttribute.GetHashCode();

                // A null list is tolerated here and leaves only the attribute hash.
                if (this.ComparisonAttributeValue != null) {
                    var valCount = this.ComparisonAttributeValue.Count();
                    if (valCount > 0) {
                        for (int j = 0; j < valCount; j++) {
                            // Each value's hash is folded in by XOR, so the list order used by the
                            // public overloads has no effect on the result.
                            i ^= this.ComparisonAttributeValue[j].GetHashCode();
                        }
                    }
                }
                // Equal objects stored under the same attribute always produce the same value
                // here, which the dictionary relies on.
                return i;
            }
        }
        /// <summary>
        /// Auto-orientation table, null until the first lookup fills it. Each key is an attribute
        /// plus a set of condition values, and each value is the resource key text.
        /// </summary>
        Dictionary<CDtAlternativeAutoPaperOrientResourceData, string> m_autoPaperOrientResourceData = null;
        /// <summary>
        /// Returns the text for a wrapped condition set, building the table on the first call, or
        /// an empty string when there is no row.
        /// </summary>
        private string getAutoPaperOrientResourceKey(CDtAlternativeAutoPaperOrientResourceData i_resourceData) {
            string s = string.Empty;
            try {
                // Built lazily, so the cost falls on the first GetResourceKey4AutoPaperOrient call
                // and not on the constructor.
                if (this.m_autoPaperOrientResourceData == null) {
                    // Dictionary.Add throws ArgumentException when a key with the same hash and
                    // equal values already exists, so a new row must not repeat an existing
                    // attribute and value set.
                    m_autoPaperOrientResourceData = new Dictionary<CDtAlternativeAutoPaperOrientResourceData, string>();
                    // ページレイアウト順番自動
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.PageLayout, new List<Enum>() { DtPageLayoutOrder.LeftToRight })
                        ,"TEMPLATE_SETTINGS_PRESAET_PAGE_LAYOUT_TWOUP"
                        );
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.PageLayout, new List<Enum>() { DtPageLayoutOrder.TopToBottom })
                        , "TEMPLATE_SETTINGS_PRESAET_PAGE_LAYOUT_TWOUP"
                        );
                    // Right-to-left and manuscript order share one key, just as left-to-right and
                    // top-to-bottom share the preset key above.
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.PageLayout, new List<Enum>() { DtPageLayoutOrder.RightToLeft })
                        ,"GL_BND_0046_0131"
                        );
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.PageLayout, new List<Enum>() { DtPageLayoutOrder.ManuscriptOrder })
                        , "GL_BND_0046_0131"
                        );

                    // 綴じ位置 綴じ開き位置に応じて綴じ位置を決める
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.BindingLocation
                        , new List<Enum>() { DtBindingLocation.Left, DtPaperOrient.Portrait })
                        ,"TEMPLATE_SETTINGS_PRESAET_BINDING_LOCATION"
                        );
                    // Binding rows pair an edge with an orientation, and each key covers one
                    // portrait edge and one landscape edge. For example, Left with Portrait and Up
                    // with Landscape both give the preset binding key.
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.BindingLocation
                        , new List<Enum>() { DtBindingLocation.Up, DtPaperOrient.Landscape })
                        , "TEMPLATE_SETTINGS_PRESAET_BINDING_LOCATION"
                        );
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.BindingLocation
                        , new List<Enum>() { DtBindingLocation.Right, DtPaperOrient.Portrait })
                        , "GL_BND_0046_0132"
                        );
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.BindingLocation
                        , new List<Enum>() { DtBindingLocation.Down, DtPaperOrient.Landscape })
                        , "GL_BND_0046_0132"
                        );
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.BindingLocation
                        , new List<Enum>() { DtBindingLocation.Up, DtPaperOrient.Portrait })
                        , "GL_BND_0046_0133"
                        );
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.BindingLocation
                        , new List<Enum>() { DtBindingLocation.Left, DtPaperOrient.Landscape })
                        , "GL_BND_0046_0133"
                        );
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.BindingLocation
                        , new List<Enum>() { DtBindingLocation.Down, DtPaperOrient.Portrait })
                        , "GL_BND_0046_0134"
                        );
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.BindingLocation
                        , new List<Enum>() { DtBindingLocation.Right, DtPaperOrient.Landscape })
                        , "GL_BND_0046_0134"
                        );

                    // 綴じ開き
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.BookOpening
                        , new List<Enum>() { DtBookOpening.OPENING_LEFT })
                        ,"TEMPLATE_SETTINGS_PRESAET_BOOK_OPENING"
                        );
                    // OPENING_TOP shares the left key and OPENING_BOTTOM shares the right key, so
                    // the four opening values produce only two texts.
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.BookOpening
                        , new List<Enum>() { DtBookOpening.OPENING_TOP })
                        ,"TEMPLATE_SETTINGS_PRESAET_BOOK_OPENING"
                        );
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.BookOpening
                        , new List<Enum>() { DtBookOpening.OPENING_RIGHT })
                        , "GL_BND_0046_0140"
                        );
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.BookOpening
                        , new List<Enum>() { DtBookOpening.OPENING_BOTTOM })
                        , "GL_BND_0046_0140"
                        );

                    // ステープル開き用
                    // 0 綴じ位置,1 給紙方向,2 ステープル位置
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.StaplePosition
                        , new List<Enum>() { DtBindingLocation.Left, DtPaperOrient.Portrait, DtStaplePosition.TopLeft })
                        , "TEMPLATE_SETTINGS_STAPLE_POSITION_TOPLEFT"
                        );
                    // Staple rows are matched as sets whatever order their values are listed in.
                    // TopLeft stapling with Left or Up binding, in either orientation, gives the
                    // top-left key in all four cases.
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.StaplePosition
                        , new List<Enum>() { DtBindingLocation.Up, DtPaperOrient.Portrait, DtStaplePosition.TopLeft })
                        , "TEMPLATE_SETTINGS_STAPLE_POSITION_TOPLEFT"
                        );
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.StaplePosition
                        , new List<Enum>() { DtBindingLocation.Up, DtPaperOrient.Landscape, DtStaplePosition.TopLeft })
                        , "TEMPLATE_SETTINGS_STAPLE_POSITION_TOPLEFT"
                        );
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.StaplePosition
                        , new List<Enum>() { DtBindingLocation.Left, DtPaperOrient.Landscape, DtStaplePosition.TopLeft })
                        , "TEMPLATE_SETTINGS_STAPLE_POSITION_TOPLEFT"
                        );
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.StaplePosition
                        , new List<Enum>() { DtBindingLocation.Left, DtPaperOrient.Portrait, DtStaplePosition.BottomLeft })
                        , "GL_BND_0046_0135"
                        );
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.StaplePosition
                        , new List<Enum>() { DtBindingLocation.Left, DtPaperOrient.Landscape, DtStaplePosition.BottomLeft })
                        , "GL_BND_0046_0135"
                        );
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.StaplePosition
                        , new List<Enum>() { DtBindingLocation.Left, DtPaperOrient.Portrait, DtStaplePosition.Dualleft })
                        , "GL_BND_0046_0136"
                        );
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.StaplePosition
                        , new List<Enum>() { DtBindingLocation.Up, DtPaperOrient.Portrait, DtStaplePosition.DualTop })
                        , "GL_BND_0046_0136"
                        );
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.StaplePosition
                        , new List<Enum>() { DtBindingLocation.Up, DtPaperOrient.Landscape, DtStaplePosition.DualTop })
                        , "GL_BND_0046_0136"
                        );
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.StaplePosition
                        , new List<Enum>() { DtBindingLocation.Left, DtPaperOrient.Landscape, DtStaplePosition.Dualleft })
                        , "GL_BND_0046_0136"
                        );
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.StaplePosition
                        , new List<Enum>() { DtBindingLocation.Right, DtPaperOrient.Portrait, DtStaplePosition.TopRight })
                        , "GL_BND_0046_0137"
                        );
                    // BottomLeft with Down binding gives the same key as TopRight with Right
                    // binding, in both orientations.
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.StaplePosition
                        , new List<Enum>() { DtBindingLocation.Down, DtPaperOrient.Portrait, DtStaplePosition.BottomLeft })
                        , "GL_BND_0046_0137"
                        );
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.StaplePosition
                        , new List<Enum>() { DtBindingLocation.Down, DtPaperOrient.Landscape, DtStaplePosition.BottomLeft })
                        , "GL_BND_0046_0137"
                        );
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.StaplePosition
                        , new List<Enum>() { DtBindingLocation.Right, DtPaperOrient.Landscape, DtStaplePosition.TopRight })
                        , "GL_BND_0046_0137"
                        );
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.StaplePosition
                        , new List<Enum>() { DtBindingLocation.Right, DtPaperOrient.Portrait, DtStaplePosition.DualRight })
                        , "GL_BND_0046_0138"
                        );
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.StaplePosition
                        , new List<Enum>() { DtBindingLocation.Down, DtPaperOrient.Portrait, DtStaplePosition.DualBottom })
                        , "GL_BND_0046_0138"
                        );
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.StaplePosition
                        , new List<Enum>() { DtBindingLocation.Down, DtPaperOrient.Landscape, DtStaplePosition.DualBottom })
                        , "GL_BND_0046_0138"
                        );
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.StaplePosition
                        , new List<Enum>() { DtBindingLocation.Right, DtPaperOrient.Landscape, DtStaplePosition.DualRight })
                        , "GL_BND_0046_0138"
                        );
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.StaplePosition
                        , new List<Enum>() { DtBindingLocation.Up, DtPaperOrient.Portrait, DtStaplePosition.TopRight })
                        , "GL_BND_0046_0139"
                        );
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.StaplePosition
                        , new List<Enum>() { DtBindingLocation.Up, DtPaperOrient.Landscape, DtStaplePosition.TopRight })
                        , "GL_BND_0046_0139"
                        );
                    // The last four rows map BottomRight with Right or Down binding, in either
                    // orientation, to the bottom-right key.
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.StaplePosition
                        , new List<Enum>() { DtBindingLocation.Right, DtPaperOrient.Portrait, DtStaplePosition.BottomRight })
                        , "TEMPLATE_SETTINGS_STAPLE_POSITION_BOTTOMRIGHT"
                        );
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.StaplePosition
                        , new List<Enum>() { DtBindingLocation.Down, DtPaperOrient.Portrait, DtStaplePosition.BottomRight })
                        , "TEMPLATE_SETTINGS_STAPLE_POSITION_BOTTOMRIGHT"
                        );
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.StaplePosition
                        , new List<Enum>() { DtBindingLocation.Right, DtPaperOrient.Landscape, DtStaplePosition.BottomRight })
                        , "TEMPLATE_SETTINGS_STAPLE_POSITION_BOTTOMRIGHT"
                        );
                    m_autoPaperOrientResourceData.Add(new CDtAlternativeAutoPaperOrientResourceData
                        (DtAttribute.StaplePosition
                        , new List<Enum>() { DtBindingLocation.Down, DtPaperOrient.Landscape, DtStaplePosition.BottomRight })
                        , "TEMPLATE_SETTINGS_STAPLE_POSITION_BOTTOMRIGHT"
                        );
                }

                // ContainsKey uses GetHashCode and then Equals, so the caller's object must carry
                // the attribute its row was stored under and the same value set; anything else
                // leaves the empty string set above.
                if (this.m_autoPaperOrientResourceData.ContainsKey(i_resourceData)) {
                    // The indexer repeats the lookup that ContainsKey just did and returns the
                    // stored text.
                    s = this.m_autoPaperOrientResourceData[i_resourceData];
                }
            } finally {

            }
            // Empty string when no row matched.
            return s;
        }

        /// <summary>
        /// Shared by the four public overloads: it validates the list, wraps it with the attribute
        /// into a key object, and returns the table's text or an empty string.
        /// </summary>
        private string getResourceKey4AutoPaperOrient(DtAttribute i_attributeValue, List<Enum> i_comparisonAttributeValueList) {
            string s = string.Empty;

            try {

                // A null list throws ArgumentNullException, which the catch below logs and
                // rethrows.
                if (i_comparisonAttributeValueList == null) {
                    throw new ArgumentNullException("i_comparisonAttributeValueList");
                }

                // An empty list skips the lookup and returns an empty string; the public overloads
                // always add at least one value.
                if (i_comparisonAttributeValueList.Count > 0) {

                    // The caller's list becomes part of the key object as is, and that same list
                    // is used for hashing and comparison.
                    CDtAlternativeAutoPaperOrientResourceData rData = new CDtAlternativeAutoPaperOrientResourceData(i_attributeValue, i_comparisonAttributeValueList);
                    // Builds the table on the first call if needed, then returns the matching
                    // text.
                    s = getAutoPaperOrientResourceKey(rData);
                }

            } catch (Exception ex) {
                // Logs the failure before rethrowing it to the public overload, which logs it
                // again.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            } finally {
            }
            // Empty for an empty list or an unmatched condition set.
            return s;
        }

        #endregion Method
    }
}
