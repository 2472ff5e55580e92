/*
 * Converts loaded definition objects into the editor's database and field model. ConvertDBData
 * copies the file path, unbracketed table name and filter conditions onto a CDtVariableDataBase,
 * shifting the filter separators first and then mapping them through SetFilterSetting.
 * ConvertFieldData rebuilds a CDtFieldDictionary: for each field property it clones the template
 * RichTextBox and calls ConvertField to build position and decoration settings. Text fields then
 * go to CDtTextFieldConvertExecute and image fields to ConvertImageField, after which the field is
 * created, named and added, and matching old field IDs on each page are rewritten to the new ID.
 * GetCorrectDBFieldName normalizes quoted field names for text and CSV sources and is also used by
 * the text-field converter.
 */
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.Editor.Variable.Common;
using Selnevel.elroVo.Editor.Variable.VariableLib.DataBase;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;
using System;
using System.Collections.ObjectModel;
using System.Data.OleDb;
using System.IO;
using System.Text;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.DataConvert
{
    internal class CDtUsuallyConvertExecute
    {
        //i_dbFilePathを除く、CDtVariableDataBaseのプロパティ値を設定する。
        internal static void ConvertDBData(CDtVariableDataBase i_variableDataBase, string i_dbFilePath, CDtRecordPreview i_recordPreview)
        {
            //DBファイルのファイル名をセットする
            i_variableDataBase.FilePath = i_dbFilePath;

            //現在が採用しているテーブル名をセットする
            //テーブル名が"["と"]"を含めています。
            if (i_recordPreview.TableName.StartsWith("[", StringComparison.Ordinal) && i_recordPreview.TableName.EndsWith("]", StringComparison.Ordinal))
            {
                // Strips one pair of enclosing brackets: "[Orders]" becomes "Orders"; names
                // without both brackets are kept as they are.
                i_variableDataBase.CurrentTableName = i_recordPreview.TableName.Substring(1, i_recordPreview.TableName.Length - 2);
            }
            else
            {
                i_variableDataBase.CurrentTableName = i_recordPreview.TableName;
            }

            //フィルタリング設定情報からフィルタリング条件をセットする
            if (i_recordPreview.DBFilter != null)
            {
                //Javadataのバグ回避用の対応
                //セパレータの一個目が"AND"もしくは"OR"の場合特別に取り扱う
                for (int i = i_recordPreview.DBFilter.FilterFuncs.Count - 1; i >= 0; i--)
                {
                    // Going backward moves each separator one entry later before that earlier
                    // entry is overwritten: ["AND","OR","AND"] becomes ["","AND","OR"], so each
                    // separator now links its entry to the one before it.
                    if (i == 0)
                    {
                        i_recordPreview.DBFilter.FilterFuncs[i].Separator = "";
                        continue;
                    }

                    i_recordPreview.DBFilter.FilterFuncs[i].Separator = i_recordPreview.DBFilter.FilterFuncs[i - 1].Separator;
                }

                // The shift above changes the preview's filter objects in place, so calling
                // ConvertDBData twice on the same preview shifts them again.
                i_variableDataBase.FilteringSettings = SetFilterSetting(i_recordPreview.DBFilter);
                if (i_variableDataBase.FilteringSettings.Count != 0)
                {
                    // Only ever set to true here; with no resulting settings the flag keeps
                    // whatever value it already had.
                    i_variableDataBase.IsFilteringSetting = true;
                }
            }
        }

        //DBテーブル名 &DBフィドル名に対して正規化する。
        //前後の"\""を対で削除して、"\\\\"を"\\"に置き換える。
        internal static string GetCorrectDBFieldName(string i_DBFieldName)
        {
            // Peels matching outer double quotes repeatedly: "\"\"Name\"\"" becomes "Name". A
            // string shorter than 3, such as two quotes alone, is left unchanged.
            while (true)
            {
                //0,1,2の文字数しかない場合があるので、外している
                if (i_DBFieldName.Length >= 3 && i_DBFieldName.StartsWith("\"", StringComparison.Ordinal) && i_DBFieldName.EndsWith("\"", StringComparison.Ordinal))
                {
                    i_DBFieldName = i_DBFieldName.Substring(1, i_DBFieldName.Length - 2);
                }
                else
                {
                    break;
                }
            }

            //CSVの場合だけ
            i_DBFieldName = i_DBFieldName.Replace(@"\\", "\\");

            // The backslash collapse runs after quote stripping, so a\\b becomes a\b only once the
            // quotes are gone.
            return i_DBFieldName;
        }

        //i_fieldDictionaryを除く、CDtField：CDtTextField &CDtImageFieldを作成して、CDtFieldDictionaryに足す
        internal static void ConvertFieldData(CDtFieldDictionary i_fieldDictionary, Collection<CDtVariableBinderPage> i_Pages, RichTextBox i_rtb, Collection<CDtVFDFFieldProperty> i_vfdfFieldProperties, CDtFormat i_defaultFormat, bool i_dbFileIsTextOrCsv)
        {
            //CDtTextField &CDtImageFieldを作成して、CDtFieldDictionaryを設定する
            //CVariableBinderDataのFieldIDにあるFieldIDを新規値に交換
            i_fieldDictionary.FieldDictionary.Clear();

            // The dictionary is emptied first, so afterwards it holds only the fields built in
            // this loop.
            foreach (var field in i_vfdfFieldProperties)
            {
                if (field.Format == null)
                {
                    // A missing format is filled with the shared default instance, written back
                    // onto the input property.
                    field.Format = i_defaultFormat;
                }
              
                //i_rtbをディープコピー
                string xamlString = XamlWriter.Save(i_rtb);
                RichTextBox rtbClone = null;

                // The XAML round trip gives each field its own independent RichTextBox, since the
                // text converter writes font and content into the one it receives.
                using (MemoryStream memoryStream = new MemoryStream(new UTF8Encoding().GetBytes(xamlString)))
                {
                    rtbClone = XamlReader.Load(memoryStream) as RichTextBox;
                }
                
                //VFDFFieldPropertyからCDtFieldPropertyを作成
                CDtFieldProperty fieldProperty = ConvertField(field, rtbClone, i_dbFileIsTextOrCsv);

                //FieldPropertyからfieldを作成
                //FieldDictionaryに足す
                CDtField f = i_fieldDictionary.CreateField(fieldProperty);

                //ServerClassライブラリ側は、フィールド名を登録する機能が実装されていないので、
                //Editor側で実装して、ServerClassから叩いてもらうように対応する。
                Common.CDtUndoRedoManager.GetInstance().StartUndoRedoGroup();

                //フィールド名をセット
                f.SetFieldName(field.Attributes.FieldName);
                // Setting the name inside a start/end group records it as one undo/redo step.
                Common.CDtUndoRedoManager.GetInstance().EndUndoRedoGroup();
                
                i_fieldDictionary.AddField(f);

                //可変WPLページクラスを作成して、CVariableBinderDataのFieldIDにあるFieldIDを新規値に交換
                foreach(CDtVariableBinderPage vbPage in i_Pages)
                {
                    // Only the first occurrence of the old ID on each page is replaced with the
                    // new field's ID.
                    bool contains = vbPage.FieldIDCollection.Contains(field.FieldID);
                    if (contains == true)
                    {
                        int index = vbPage.FieldIDCollection.IndexOf(field.FieldID);
                        vbPage.FieldIDCollection[index] = f.FieldID;
                    }
                }
            }
        }

        //FilterSettingsをセットする
        private static Collection<CDtFilteringSetting> SetFilterSetting(CDtDBFilter i_DBFilter)
        {
            // Builds one CDtFilteringSetting per filter entry, in order.
            var filteringSettings = new Collection<CDtFilteringSetting>();

            foreach (var filterFunc in i_DBFilter.FilterFuncs)
            {
                if (string.IsNullOrEmpty(filterFunc.DBField))
                {
                    // Stops at the first entry with no field name, so any entries after it are
                    // ignored even if filled.
                    break;
                }

                var filter = new CDtFilteringSetting();
                filter.DBFieldName = filterFunc.DBField;
                filter.FilteringValue = filterFunc.Value;

                // Separators other than "AND" or "OR", including the "" given to the first entry,
                // leave LogicOperator at its default.
                if (filterFunc.Separator == "AND")
                {
                    filter.LogicOperator = DtLogicOperator.AND;
                }
                else if(filterFunc.Separator == "OR")
                {
                    filter.LogicOperator = DtLogicOperator.OR;
                }

                // An unrecognized descriptor leaves FilterCondition at its default.
                switch (filterFunc.Descriptor)
                {
                    case "=":
                        filter.FilterCondition = DtFilterCondition.Equal;
                        break;
                    case "<>":
                        filter.FilterCondition = DtFilterCondition.NotEqual;
                        break;
                    case "<":
                        filter.FilterCondition = DtFilterCondition.Less;
                        break;
                    case ">":
                        filter.FilterCondition = DtFilterCondition.Greater;
                        break;
                    case "<=":
                        filter.FilterCondition = DtFilterCondition.LessOrEqual;
                        break;
                    case ">=":
                        filter.FilterCondition = DtFilterCondition.GreaterOrEqual;
                        break;
                }

                filteringSettings.Add(filter);
            }

            return filteringSettings;
        }
        
        //VFDFFieldPropertyからFieldPropertyを作成
        private static CDtFieldProperty ConvertField(CDtVFDFFieldProperty i_vfdfFieldProperty, RichTextBox i_rtb, bool i_dbFileIsTextOrCsv)
        {
            // Lower bound applied below to the field's height and width.
            var minDistance = (IW_DALVINIA_FIXED)1966080; // 1966080 == 30
            CDtFieldProperty fieldProperty = null;
            CDtAttributes attribute = i_vfdfFieldProperty.Attributes;
            CDtFieldPositionSetting fieldPositionSetting = null;

            if (attribute.FieldType == DtVFDFFieldType.Text)
            {
                // The default setting is cloned so that the assignments below do not alter the
                // shared defaults.
                fieldPositionSetting = Common.CDtDefaultSetting.DefaultProperty.TextFieldPositionSetting.Clone();
            }
            else
            {
                fieldPositionSetting = Common.CDtDefaultSetting.DefaultProperty.ImageFieldPositionSetting.Clone();
            }
            fieldPositionSetting.Left = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(attribute.FieldPosition.X);
            fieldPositionSetting.Top = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(attribute.FieldPosition.Y);
            fieldPositionSetting.Height = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(attribute.FieldSize.Height);
            fieldPositionSetting.Width = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(attribute.FieldSize.Width);
            // Sizes below minDistance are raised to it, so a zero-sized stored field still gets
            // the minimum height and width.
            if (fieldPositionSetting.Height < minDistance)
            {
                fieldPositionSetting.Height = minDistance;
            }
            if (fieldPositionSetting.Width < minDistance)
            {
                fieldPositionSetting.Width = minDistance;
            }
            // Angles above 180 become negative: 270 becomes -90, while 180 itself stays 180.
            if (attribute.RotationAngle <= 180)
            {
                fieldPositionSetting.Angle = attribute.RotationAngle;
            }
            else
            {
                fieldPositionSetting.Angle = attribute.RotationAngle - 360;
            }

            //DtFieldProperty用
            CDtFieldDecorationSetting fieldDecorationSetting = Common.CDtDefaultSetting.DefaultProperty.FieldDecorationSetting.Clone();
            fieldDecorationSetting.Background = attribute.Color.FillingColor;
            fieldDecorationSetting.LineColor = attribute.Color.FrameColor;
            fieldDecorationSetting.LinePoint = attribute.FrameWidth;

            // A dash pattern is set only when a line style is chosen and the frame has width; the
            // pattern values are copied into a new collection.
            if (attribute.LineStyle != DtLineTypes.None && attribute.FrameWidth != 0)
            {
                var collecitonPt = CDtDrawPattern.GetLinePatternPt(attribute.LineStyle);
                var collection = new Collection<double>();
                foreach (var val in collecitonPt)
                {
                    collection.Add(val);
                }
                fieldDecorationSetting.LineStyleCollection = collection;
            }
            
            if (attribute.Transparency)
            {
                // Transparency maps to half opacity; otherwise the field is fully opaque.
                fieldDecorationSetting.Opacity = 0.5;
            }
            else
            {
                fieldDecorationSetting.Opacity = 1;
            }

            //DtTextPositionSetting用
            if (attribute.FieldType == DtVFDFFieldType.Text)
            {
                // Margins become padding only for text fields; image fields keep the default
                // padding from the cloned setting.
                fieldPositionSetting.Padding.Bottom = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(attribute.Margin.Bottom);
                fieldPositionSetting.Padding.Left = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(attribute.Margin.Left);
                fieldPositionSetting.Padding.Right = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(attribute.Margin.Right);
                fieldPositionSetting.Padding.Top = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(attribute.Margin.Top);

                //テキストフィールド作成
                fieldProperty = CDtTextFieldConvertExecute.ConvertTextField(i_vfdfFieldProperty, i_rtb, fieldPositionSetting, fieldDecorationSetting, i_dbFileIsTextOrCsv);
            }
            else
            {
                //イメージフィールド作成
                fieldProperty = ConvertImageField(i_vfdfFieldProperty, fieldPositionSetting, fieldDecorationSetting, i_dbFileIsTextOrCsv);
            }

            return fieldProperty;
        }

        //VFDFField&CDtFieldPositionSetting&CDtFieldDecorationSetting&CDtImageSettingからイメージフィールドを作成
        private static CDtImageFieldProperty ConvertImageField(CDtVFDFFieldProperty i_vfdfFieldProperty, CDtFieldPositionSetting i_fieldPositionSetting, CDtFieldDecorationSetting i_fieldDecorationSetting, bool i_dbFileIsTextOrCsv)
        {
            //imageSettingの作成
            var imageSetting = new CDtImageSetting();

            imageSetting.ImageDBField = new CDtDBField();

            //i_vfdfFieldProperty.Attributes.FieldLogicから"<>"を取る
            if (i_vfdfFieldProperty.Attributes.FieldLogic.Length >= 4)
            {
                // Drops two characters from each end, so "\<Photo\>" becomes "Photo". This
                // rewrites the input's FieldLogic, so converting the same property again would
                // strip it again.
                i_vfdfFieldProperty.Attributes.FieldLogic = i_vfdfFieldProperty.Attributes.FieldLogic.Substring(2, i_vfdfFieldProperty.Attributes.FieldLogic.Length - 4);
            }
            // Field logic shorter than 4 characters is used unchanged as the database field name.
            imageSetting.ImageDBField.DBFieldName = i_vfdfFieldProperty.Attributes.FieldLogic;

            //データベースのテキストファイルかCSVファイルはフィールド名の前後の訂正処理を行う。
            if (i_dbFileIsTextOrCsv)
            {
                imageSetting.ImageDBField.DBFieldName = GetCorrectDBFieldName(imageSetting.ImageDBField.DBFieldName);
            }

            imageSetting.ImageFolderPath = i_vfdfFieldProperty.Attributes.Directory;

            switch (i_vfdfFieldProperty.Attributes.Alignment)
            {
                // Alignment codes "0" to "4" map to corner or center positions; any other value
                // leaves the image position defaults.
                case "0":
                    imageSetting.ImagePositionX = DtImagePositionX.Left;
                    imageSetting.ImagePositionY = DtImagePositionY.Up;
                    break;
                case "1":
                    imageSetting.ImagePositionX = DtImagePositionX.Right;
                    imageSetting.ImagePositionY = DtImagePositionY.Up;
                    break;
                case "2":
                    imageSetting.ImagePositionX = DtImagePositionX.Center;
                    imageSetting.ImagePositionY = DtImagePositionY.Center;
                    break;
                case "3":
                    imageSetting.ImagePositionX = DtImagePositionX.Left;
                    imageSetting.ImagePositionY = DtImagePositionY.Down;
                    break;
                case "4":
                    imageSetting.ImagePositionX = DtImagePositionX.Right;
                    imageSetting.ImagePositionY = DtImagePositionY.Down;
                    break;
            }

            switch (i_vfdfFieldProperty.Attributes.FittingMethod)
            {
                // Fitting codes "0" to "2" map to zoom, stretch or clip; other values leave
                // MagniAndReduc at its default.
                case "0":
                    imageSetting.MagniAndReduc = DtMagniAndReduc.Zoom;
                    break;
                case "1":
                    imageSetting.MagniAndReduc = DtMagniAndReduc.Stretch;
                    break;
                case "2":
                    imageSetting.MagniAndReduc = DtMagniAndReduc.Clip;
                    break;
            }

            //imageFieldPropertyの作成
            return new CDtImageFieldProperty(i_fieldPositionSetting, i_fieldDecorationSetting, imageSetting);
        }
    }
}
