/*
 * Builds the property values to register or update on an item from its annotation text, using the
 * regex extract settings that the extract manager holds for the cabinet's address.
 * updatePropertyExtractSettings splits the annotations into trimmed lines and runs each setting's
 * pattern over every line. It turns each setting's matches into one space-joined, deduplicated
 * string and writes it into a clone of the matching editable string property taken with
 * CloneExceptValue. Those extract properties come first in the result, followed by the base
 * properties whose Item they do not cover. When the annotations are null or no setting resolves to
 * a property, the base list is returned as is; updateEmptyValueExtractSettingPropertyList does the
 * same merge using the clones alone, without writing extracted text.
 */
namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using System.Text;
    using System.Windows;
    using Selnevel.iW.Common.Library.IO;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Common.Data;

    /// <summary>
    /// 抽出設定共通クラス
    /// </summary>
    public static class CDtExtractSettingCommon
    {
        /// <summary>
        /// 抽出設定の登録更新プロパティ一覧を取得します。
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_annotationTextCollection">注釈テキスト</param>
        /// <param name="i_baseUpdatePropertyList">基底となる登録更新プロパティ一覧</param>
        /// <returns>登録更新プロパティ一覧</returns>
        internal static IList<CDtItemProperty> updatePropertyExtractSettings( CDtCabinet i_cabinet,
                                                                              StringCollection i_annotationTextCollection,
                                                                              IList<CDtItemProperty> i_baseUpdatePropertyList )
        {
            // try/finally makes sure the end log is written on every exit, including an
            // ArgumentException from building a Regex with an invalid pattern or from the
            // surrogate handling below.
            try
            {
                // Null arguments are logged as an empty address or a count of -1, so this log call
                // itself never dereferences a null argument.
                CDtDefines.Logger.LogFunctionStart( nameof( CDtExtractSettingCommon ) + "." + CIwLogger.GetMethodName(),
                                                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                                                    ( i_cabinet != null ) ? i_cabinet.Address : string.Empty,
                                                    ( i_annotationTextCollection != null ) ? i_annotationTextCollection.Count : -1,
                                                    ( i_baseUpdatePropertyList != null ) ? i_baseUpdatePropertyList.Count : -1 );

                // Starts empty so that, when the annotations are null or no setting yields a
                // property, the Count check below falls back to the base list.
                IList<CDtItemProperty> updatePropertyList = new List<CDtItemProperty>( );

                if( i_annotationTextCollection != null )
                {
                    // i_cabinet must be non-null from here on, because the helpers read its
                    // Address, BasicProperties and RestrictData.
                    IList<CDtItemProperty> extractSettingPropertyList = getExtractSettingPropertyList( i_cabinet, i_annotationTextCollection );

                    if( extractSettingPropertyList.Count > 0 )
                    {
                        // The merged list is the extract list itself with base entries appended,
                        // so the entries built from extract settings always come first.
                        updatePropertyList = getUpdateProperties( i_baseUpdatePropertyList, extractSettingPropertyList );
                    }
                }

                if( updatePropertyList.Count == 0 )
                {
                    // The fallback returns the caller's own list object, which is null when the
                    // caller passed null.
                    updatePropertyList = i_baseUpdatePropertyList;
                }

                return updatePropertyList;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd( nameof( CDtExtractSettingCommon ) + "." + CIwLogger.GetMethodName(), null );
            }
        }

        /// <summary>
        /// 更新プロパティ一覧を取得します。
        /// </summary>
        /// <param name="i_baseUpdatePropertyList">基底となる登録更新プロパティ一覧</param>
        /// <param name="i_extractSettingPropertyList">抽出設定プロパティ一覧</param>
        /// <returns>更新プロパティ一覧</returns>
        private static IList<CDtItemProperty> getUpdateProperties( IList<CDtItemProperty> i_baseUpdatePropertyList, IList<CDtItemProperty> i_extractSettingPropertyList )
        {
            // No copy is made: base properties are appended to the list passed in as
            // i_extractSettingPropertyList, and that same list object is returned.
            IList<CDtItemProperty> updatePropertyList = i_extractSettingPropertyList;

            if( i_baseUpdatePropertyList != null && i_baseUpdatePropertyList.Count > 0 )
            {
                // A base property is kept only if no extract property has the same Item, so an
                // extracted value replaces the base value for that Item. Example: base [A, B, C]
                // with extract [B'] gives [B', A, C].
                foreach( CDtItemProperty baseUpdateProperty in i_baseUpdatePropertyList )
                {
                    bool isEqual = false;

                    foreach( CDtItemProperty extractSettingProperty in i_extractSettingPropertyList )
                    {
                        // Item is a string, so Equals is an exact, case-sensitive comparison;
                        // duplicate Items within the base list are all kept.
                        if( baseUpdateProperty.Item.Equals( extractSettingProperty.Item ) )
                        {
                            isEqual = true;
                            break;
                        }
                    }

                    if( !isEqual )
                    {
                        updatePropertyList.Add( baseUpdateProperty );
                    }
                }
            }

            return updatePropertyList;
        }

        /// <summary>
        /// 空値になった場合の抽出設定プロパティ一覧を取得する。
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_basePropertyList">基底となる更新プロパティ一覧</param>
        /// <returns>空値になった場合の抽出設定プロパティ一覧</returns>
        internal static IList<CDtItemProperty> updateEmptyValueExtractSettingPropertyList( CDtCabinet i_cabinet, IList<CDtItemProperty> i_basePropertyList )
        {
            // Returned unchanged, possibly null, when no extract setting of the cabinet's library
            // resolves to a visible, user-editable string property.
            IList<CDtItemProperty> updatePropertyList = i_basePropertyList;
            // Keyed by PropertyId, so each target property gets one clone however many settings
            // point at it; the first setting that resolves wins.
            Dictionary<string, CDtItemProperty> emptyValuePropertyDictionary = new Dictionary<string, CDtItemProperty>( );

            CDtExtractManager.ClearInstance( );

            // Reads every extract setting whose library path matches the cabinet's Address; the
            // manager is cleared just before, as getExtractSettingPropertyDictionary also does.
            foreach( CDtExtractSettingsData extractData in CDtExtractManager.Instance.GetSameLibraryPathExtractData( i_cabinet.Address ) )
            {
                if( !emptyValuePropertyDictionary.ContainsKey( extractData.PropertyId ) )
                {
                    // A null result leaves the id out of the dictionary, so a later setting with
                    // the same id repeats the lookup with the same outcome.
                    CDtItemProperty targetProperty = getTargetTextPropertyCloneExceptValue( i_cabinet, extractData.PropertyId );

                    if( targetProperty != null )
                    {
                        emptyValuePropertyDictionary.Add( extractData.PropertyId, targetProperty );
                    }
                }
            }
            // 抽出値作成
            if( emptyValuePropertyDictionary.Count > 0 )
            {
                // Clones come first, then the base properties whose Item is not a PropertyId key.
                // Example: target {X} with base [W, X, Y] gives [X clone, W, Y].
                IList<CDtItemProperty> emptyValuePropertyList = new List<CDtItemProperty>(  );

                foreach( CDtItemProperty property in emptyValuePropertyDictionary.Values )
                {
                    emptyValuePropertyList.Add( property );
                }

                if( i_basePropertyList != null && i_basePropertyList.Count > 0 )
                {
                    foreach( CDtItemProperty updateProperty in i_basePropertyList )
                    {
                        if( !emptyValuePropertyDictionary.ContainsKey( updateProperty.Item ) )
                        {
                            emptyValuePropertyList.Add( updateProperty );
                        }
                    }
                }

                updatePropertyList = emptyValuePropertyList;
            }

            return updatePropertyList;
        }

        /// <summary>
        /// 抽出設定プロパティ一覧を設定する
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_annotationTextCollection">注釈テキスト</param>
        private static IList<CDtItemProperty> getExtractSettingPropertyList( CDtCabinet i_cabinet, StringCollection i_annotationTextCollection )
        {
            // One entry per PropertyId that resolves to a property; its Value is the joined,
            // length-limited text, or empty when there are no matches or the check returns Error.
            IList<CDtItemProperty> extractSettingPropertyList = new List<CDtItemProperty>( );

            IList<string> annotationTextList = getAnnotationTextList( i_annotationTextCollection );

            // 抽出値作成
            Dictionary<string, CDtUpdateExtractTextData> updateExtractTextDiction = getExtractSettingPropertyDictionary( i_cabinet, annotationTextList );

            foreach( string propertyId in updateExtractTextDiction.Keys )
            {
                string extractText = string.Empty;
                CDtUpdateExtractTextData updateData = updateExtractTextDiction[propertyId];
                List<string> preparingExtractTextList = updateData.PropertyList;
                // When IsClassifyCase is false, the comparison with the previously kept string
                // ignores case.
                CompareOptions compareOptions = CompareOptions.None;

                if( !updateData.IsClassifyCase )
                {
                    compareOptions |= CompareOptions.IgnoreCase;
                }

                // With no matches extractText stays empty, and the property is still added below
                // with an empty Value.
                if( preparingExtractTextList.Count > 0 )
                {
                    // 昇順ソート
                    preparingExtractTextList.Sort( StringComparer.CurrentCulture );
                    // 降順化
                    preparingExtractTextList.Reverse( );
                    // 重複文字列の排除
                    string preExtractText = string.Empty;
                    // Sorting ascending by the current culture and then reversing gives descending
                    // order. browseredTextList drops exact repeats, and the culture comparison
                    // drops a string equal to the previously kept one, which also covers case-only
                    // differences when case is ignored. Example: matches [b, a, b] sort to [a, b,
                    // b], reverse to [b, b, a] and join as "b a".
                    List<string> browseredTextList = new List<string>( );

                    foreach( string preExtractTextSource in preparingExtractTextList )
                    {
                        if( !browseredTextList.Contains( preExtractTextSource ) )
                        {
                            browseredTextList.Add( preExtractTextSource );

                            // preExtractText starts empty, so an empty match that comes first is
                            // never appended; kept values are joined with one space and the
                            // trailing space is trimmed below.
                            if( string.Compare( preExtractText, preExtractTextSource, CultureInfo.CurrentCulture, compareOptions ) != 0 )
                            {
                                extractText += preExtractTextSource + " ";
                                preExtractText = preExtractTextSource;
                            }
                        }
                    }

                    extractText = extractText.Trim( );
                }

                // The PropertyId is looked up again; null means the setting points at no visible,
                // editable string property, so nothing is added and the check below is skipped.
                CDtItemProperty extractProperty = getTargetTextPropertyCloneExceptValue( i_cabinet, propertyId );

                if( extractProperty != null )
                {
                    int maxLength = CDtPropertyValueConverter.GetSingleTextMaxLength( extractProperty,
                                                                                      i_cabinet.RestrictData );

                    // Truncation keeps the first maxLength characters and trims trailing
                    // whitespace. Example: maxLength 4 on "abc def" gives "abc " and then "abc".
                    if( maxLength < extractText.Length )
                    {
                        extractText = extractText.Substring( 0, maxLength ).TrimEnd( );
                    }

                    extractProperty.Value = extractText;

                    extractSettingPropertyList.Add( extractProperty );
                }

                bool isMultiSelectTextProperty = false;

                // ファイル名の場合は入力チェックを行わない
                if( extractProperty != null && !"Selnevel.elroVo.FileLeafName".Equals( extractProperty.Item, StringComparison.OrdinalIgnoreCase ) )
                {
                    // The check runs on the already truncated text; only a result of Error changes
                    // anything, clearing Value to an empty string while the property stays in the
                    // list.
                    CDtPropertyDataChecker checker = new CDtPropertyDataChecker( i_cabinet.RestrictData );

                    CDtResultData checkResult = checker.CheckProperty( extractText,
                                                                       extractProperty.Value,
                                                                       extractProperty,
                                                                       null,
                                                                       null,
                                                                       ref isMultiSelectTextProperty );

                    // The log call is wrapped so that an ArgumentOutOfRangeException from it does
                    // not stop the check result from being applied.
                    try
                    {
                        CDtDefines.Logger.LogComment( CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "propertyCheck ID:{0}, Format:{1}, oldValue:{2}, textBox.Text:{3}, Result={4} at {5}",
                                                                        propertyId,
                                                                        ( extractProperty != null && extractProperty.Format != null ) ? extractProperty.Format.ToString( ) : string.Empty,
                                                                        ( extractProperty.Value != null ) ? extractProperty.Value.ToString( ) : "null",
                                                                        extractText,
                                                                        ( checkResult != null ) ? checkResult.Result : 0,
                                                                        nameof( CDtExtractSettingCommon ) + "." + CIwLogger.GetMethodName( ) );
                    }
                    catch( ArgumentOutOfRangeException )
                    { }

                    if( DtResultType.Error.Equals( checkResult.Result ) )
                    {
                        extractProperty.Value = string.Empty;
                    }
                }
            }

            return extractSettingPropertyList;
        }

        /// <summary>
        /// 注釈テキスト一覧を取得する。
        /// </summary>
        /// <param name="i_annotationTextCollection">注釈テキスト</param>
        /// <returns>注釈テキスト一覧</returns>
        private static IList<string> getAnnotationTextList( StringCollection i_annotationTextCollection )
        {
            // Each annotation is split on '\n' and each piece is trimmed, which also removes a
            // trailing '\r', and blank lines are dropped. Example: "A\r\n\r\n B" becomes ["A",
            // "B"].
            IList<string> annotationTextList = new List<string>( );

            foreach( string annotationText in i_annotationTextCollection )
            {
                string[] singlelineAnnotationArray = annotationText.Split( '\n' );

                foreach( string singlelineAnnotationText in singlelineAnnotationArray )
                {
                    string singlelineAnnotation = singlelineAnnotationText.Trim();

                    if( !string.IsNullOrEmpty( singlelineAnnotation ) )
                    {
                        annotationTextList.Add( singlelineAnnotation );
                    }
                }
            }

            return annotationTextList;
        }

        /// <summary>
        /// 指定のプロパティアイテムを持つプロパティを返却する。
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_propertyItem">プロパティアイテム</param>
        /// <returns>値をクリアしたプロパティ</returns>
        private static CDtItemProperty getTargetTextPropertyCloneExceptValue( CDtCabinet i_cabinet, string i_propertyItem )
        {
            // Stays null when neither list has a qualifying property; callers treat null as no
            // target.
            CDtItemProperty targetProperty = null;

            // BasicProperties is searched first; a match needs the same Item (case-sensitive), a
            // string Format, the String text type, and visible and user-editable flags, and
            // FileLeafName is excluded only in this first list.
            foreach( CDtItemProperty property in i_cabinet.BasicProperties )
            {
                if( property != null && property.Item.Equals( i_propertyItem ) && typeof( string ).Equals( property.Format ) )
                {
                    if( DtTextType.String.Equals( property.TextType ) && property.IsVisible && property.IsUserEditable
                        && !property.Item.Equals( "Selnevel.elroVo.FileLeafName" ) )
                    {
                        // The first qualifying property wins; a property with the right Item that
                        // fails the other tests does not end the search.
                        targetProperty = property.CloneExceptValue( );
                        break;
                    }
                }
            }

            // DisableAnnotationProperties is searched only when BasicProperties gave nothing, with
            // the same tests except the FileLeafName exclusion.
            if( targetProperty == null )
            {
                // 固有プロパティの場合、値を保持しているのは非表示AnnotationProperties
                foreach( CDtItemProperty property in i_cabinet.DisableAnnotationProperties )
                {
                    if( property != null && property.Item.Equals( i_propertyItem ) && typeof( string ).Equals( property.Format ) )
                    {
                        if( DtTextType.String.Equals( property.TextType ) && property.IsVisible && property.IsUserEditable )
                        {
                            targetProperty = property.CloneExceptValue( );
                            break;
                        }
                    }
                }
            }

            return targetProperty;
        }

        /// <summary>
        /// 注釈テキスト一覧から抽出設定ごとに抽出した文字列を取得する。
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_annotationTextList">注釈テキスト一覧</param>
        /// <returns>プロパティIDごとの抽出データ</returns>
        private static Dictionary<string, CDtUpdateExtractTextData> getExtractSettingPropertyDictionary( CDtCabinet i_cabinet, IList<string> i_annotationTextList )
        {
            // Keyed by PropertyId; each value collects every match of that setting across all
            // lines, together with the setting's case flag.
            Dictionary<string, CDtUpdateExtractTextData> updateExtractTextDiction = new Dictionary<string, CDtUpdateExtractTextData>( );

            CDtExtractManager.ClearInstance( );

            foreach( CDtExtractSettingsData extractData in CDtExtractManager.Instance.GetSameLibraryPathExtractData( i_cabinet.Address ) )
            {
                CDtUpdateExtractTextData updateData = new CDtUpdateExtractTextData( );

                // A new Regex is built for each setting, and an invalid pattern makes the
                // constructor throw ArgumentException. Singleline lets '.' match '\n', although
                // the lines were already split on it.
                Regex regex = new Regex( extractData.RegexPattern, RegexOptions.Singleline );

                CDtDefines.Logger.LogComment( CIwLogger.LogLevel.LOG_LEVEL_MESSAGE,"Extract Match Data: RegexPattern=[{0}]", extractData.RegexPattern );

                foreach( string singlelineAnnotation in i_annotationTextList )
                {
                    MatchCollection match = regex.Matches( singlelineAnnotation );

                    // Reset for each line, so a lone surrogate match left at the end of a line is
                    // dropped rather than joined with the next line.
                    string highSurrogate = string.Empty;
                    foreach( Match m in match )
                    {
                        // A match of exactly one UTF-16 code unit (2 bytes) that is a surrogate is
                        // held and joined with the next such match. A pattern that matches single
                        // code units therefore still yields whole supplementary characters, and
                        // those pairs skip half-width normalization.
                        if(new UnicodeEncoding().GetByteCount(m.Value) == 2 && char.IsSurrogate( m.Value[0] )    ) // サロゲートペア判定
                        {
                            if( string.IsNullOrEmpty( highSurrogate ))
                            {
                                highSurrogate = m.Value;
                            }
                            else
                            {
                                updateData.PropertyList.Add( highSurrogate + m.Value );
                                highSurrogate = string.Empty;
                                CDtDefines.Logger.LogComment( CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "Extract Match Data: singlelineAnnotation=[{0}] match.Value=[{1}] matchValue=[{2}] ", singlelineAnnotation, m.Value, highSurrogate + m.Value);
                            }
                        }
                        else
                        {
                            // A non-surrogate match while half of a pair is held ends the whole
                            // extraction with an ArgumentException.
                            if( !string.IsNullOrEmpty( highSurrogate )  )
                            {
                                CDtDefines.Logger.LogComment( CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "Extract Match Data: singlelineAnnotation=[{0}] match.Value=[{1}] highSurrogate=[{2}] ", singlelineAnnotation, m.Value, highSurrogate );
                                throw new ArgumentException( "highSurrogate is illegal." );

                            }

                            // Every other match goes through CIwString.ToHalfWidthNormalize before
                            // it is stored.
                            string matchValue = CIwString.ToHalfWidthNormalize( m.Value );

                            updateData.PropertyList.Add( matchValue );
                            CDtDefines.Logger.LogComment( CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "Extract Match Data: singlelineAnnotation=[{0}] match.Value=[{1}] matchValue=[{2}] ", singlelineAnnotation, m.Value, matchValue );
                        }
                    }
                }

                // Every setting gets an entry even with no matches, so its target property is
                // later written with an empty value.
                updateData.IsClassifyCase = extractData.RegexClassifyCase;
                // If two settings of the library share a PropertyId, the first is kept, as
                // updateEmptyValueExtractSettingPropertyList also does.
                if( !updateExtractTextDiction.ContainsKey( extractData.PropertyId ) )
                {
                    updateExtractTextDiction.Add( extractData.PropertyId, updateData );
                }
            }

            return updateExtractTextDiction;
        }
    }
}
