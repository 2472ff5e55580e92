/*
 * Turns the XML behind a CDtFeedModel's reader data into content and item values using
 * System.ServiceModel.Syndication. ParseFeed loads the whole feed, fills the content model, then
 * builds one CDtFeedItem per syndication item and adds it to the items model under its guid. Dates
 * are written with the "G" pattern of the culture captured at the start of ParseFeed. Item
 * version, level and range come from attributes on each item's first category, and an item without
 * a publish date gets one from the reference history or the current time. Missing required values
 * raise CDtFeederParseException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel.Syndication;
using System.Xml;
using System.Xml.Linq;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Feeder
{
    /// <summary>
    /// Parse a syndication feed.
    /// </summary>
    public class CDtSyndicationFeedParser : CDtFeedParserBase
    {
        /// <summary>
        /// Key of the pubDate name.
        /// </summary>
        private const string PUBDATE = "pubDate";

        /// <summary>
        /// Key of the version name.
        /// </summary>
        private const string DT_VERSION = "version";

        /// <summary>
        /// Key of the range name.
        /// </summary>
        private const string VERSION_RANGE = "range";

        /// <summary>
        /// Key of the level name.
        /// </summary>
        private const string LEVEL = "level";

        /// <summary>
        /// Date-and-time format to the default date-and-time format of the culture.
        /// </summary>
        private const string DATE_FORMAT = "G";

        /// <summary>
        /// Represents a culture.
        /// </summary>
        private CultureInfo m_cultureInfo;

        /// <summary>
        /// Class ID
        /// </summary>
        private string CLASS_ID = "16";

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtSyndicationFeedParser"/> class.
        /// </summary>
        public CDtSyndicationFeedParser()
        {
        }

        /// <summary>
        /// Parse a syndication parse.
        /// </summary>
        /// <param name="i_model">An instance of the feed model.</param>
        public override void ParseFeed(CDtFeedModel i_model)
        {
            // Method number for codes raised in ParseFeed, class 16, method 01.
            string errorNo = "01";

            SyndicationFeed feed = null;

            try
            {
                CDtDefines.Logger.LogPerformanceStart("ParseFeed");
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("ParseFeed"));

                // A null model is reported as a parse error with detail 003 before anything is
                // read.
                if (i_model == null)
                {
                    throw new CDtFeederParseException(
                                                    "FeedModel data is null.",
                                                    "FED",
                                                    CDtFeederUtility.CreateFullErrorCode(CLASS_ID, errorNo, "003"));
                }

                // The culture is captured once per parse, so the content and every item format
                // their dates the same way.
                m_cultureInfo = CultureInfo.CurrentCulture;
                // Reads the whole feed from the model's reader data, which CDtFeedModel.LoadFeed
                // must already have set. Malformed or unrecognised XML raises XmlException and is
                // reported with detail 002.
                feed = SyndicationFeed.Load(i_model.ReaderData.XmlReader);

                // set Content
                this.setContentData(feed, i_model.Content);

                // set Items
                this.setItemsData(i_model, feed);
            }
            catch (CDtFeederParseException)
            {
                // Parse errors from the content and item steps keep their own codes.
                throw;
            }
            catch (XmlException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtFeederParseException(
                                              "XML format error.",
                                              ex,
                                              "FED",
                                              CDtFeederUtility.CreateFullErrorCode(CLASS_ID, errorNo, "002"));
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Any other failure, such as a null reader, becomes an internal error with detail
                // 001.
                throw new CDtFeederInternalException(
                                                  "Parsefeed exception error.",
                                                  ex,
                                                  "FED",
                                                  CDtFeederUtility.CreateFullErrorCode(CLASS_ID, errorNo, "001"));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("ParseFeed"));
                CDtDefines.Logger.LogPerformanceEnd("ParseFeed");
            }
        }

        /// <summary>
        /// Set item data.
        /// </summary>
        /// <param name="i_model">An instance of the CDtFeedModel.</param>
        /// <param name="feed">Feed data.</param>
        private void setItemsData(CDtFeedModel i_model, SyndicationFeed feed)
        {
            try
            {
                CDtDefines.Logger.LogPerformanceStart("setItemsData");
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("setItemsData"));

                // Items are added in feed order. The first item that fails validation stops the
                // loop, so earlier items may already be in the items model when the exception
                // leaves ParseFeed.
                foreach (SyndicationItem syndicationItem in feed.Items)
                {
                    this.setItemData(syndicationItem, i_model.Item);
                }

                // feed.Items is enumerated a second time here only to count it for the log.
                CDtDefines.Logger.LogComment(15, "Items Count  = {0}", feed.Items.Count());
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("setItemsData"));
                CDtDefines.Logger.LogPerformanceEnd("setItemsData");
            }
        }

        /// <summary>
        /// Get Feed content data.
        /// </summary>
        /// <param name="i_feed">Feed data.</param>
        /// <param name="i_content">An instance of the content of Feed.</param>
        private void setContentData(SyndicationFeed i_feed, CDtFeedContentModel i_content)
        {
            string errorNo = "02";

            try
            {
                CDtDefines.Logger.LogPerformanceStart("setContentData");
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("setContentData"));

                if (i_feed.Title != null)
                {
                    i_content.Title = i_feed.Title.Text;
                }
                else
                {
                    throw new CDtFeederParseException(
                                                    "Invalid Content title value.",
                                                    "FED",
                                                    CDtFeederUtility.CreateFullErrorCode(CLASS_ID, errorNo, "001"));
                }

                if (i_feed.Links != null && i_feed.Links.Count != 0)
                {
                    // Only the first link is used. Empty link text leaves Link unset without an
                    // error, while relative link text makes AbsoluteUri throw, which is reported
                    // with detail 004.
                    if (i_feed.Links[0].Uri.OriginalString.Length != 0)
                    {
                        i_content.Link = i_feed.Links[0].Uri.AbsoluteUri;
                    }
                }
                else
                {
                    throw new CDtFeederParseException(
                                                    "Invalid Content link value.",
                                                    "FED",
                                                    CDtFeederUtility.CreateFullErrorCode(CLASS_ID, errorNo, "002"));
                }

                if (i_feed.Language != null)
                {
                    i_content.Language = i_feed.Language;
                }

                if (i_feed.Description != null)
                {
                    i_content.Description = i_feed.Description.Text;
                }
                else
                {
                    throw new CDtFeederParseException(
                                                    "Invalid Content description value.",
                                                    "FED",
                                                    CDtFeederUtility.CreateFullErrorCode(CLASS_ID, errorNo, "003"));
                }

                if (i_feed.Copyright != null)
                {
                    i_content.Copyright = i_feed.Copyright.Text;
                }

                // A feed with no last-updated time leaves the default DateTimeOffset, whose
                // DateTime is DateTime.MinValue, so that value means no date.
                if (i_feed.LastUpdatedTime.DateTime != DateTime.MinValue)
                {
                    i_content.LastBuildDate = i_feed.LastUpdatedTime.DateTime.ToString(DATE_FORMAT, m_cultureInfo);
                }

                // The channel's pubDate is read from the extension elements because the
                // syndication model has no property for it.
                if (i_feed.ElementExtensions != null)
                {
                    string pubDate = GetContentExtensionValue(i_feed, PUBDATE);

                    // if exist pubDate.
                    if (!string.IsNullOrEmpty(pubDate))
                    {
                        // Parsed with the invariant culture. Text that does not parse raises
                        // FormatException, which is reported as a content parse error.
                        DateTime datestr = DateTime.Parse(pubDate, CultureInfo.InvariantCulture);
                        // The parsed value is reformatted, so the content PubDate uses the same
                        // "G" form as the other dates.
                        i_content.PubDate = datestr.ToString(DATE_FORMAT, m_cultureInfo);
                    }
                }
            }
            catch (CDtFeederParseException)
            {
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Other failures, including duplicate pubDate elements rejected by Single, become
                // content parse errors with detail 004.
                throw new CDtFeederParseException(
                                                "Content exception  occurs.",
                                                ex,
                                                "FED",
                                                CDtFeederUtility.CreateFullErrorCode(CLASS_ID, errorNo, "004"));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("setContentData"));
                CDtDefines.Logger.LogPerformanceEnd("setContentData");
            }
        }

        /// <summary>
        /// Get item data.
        /// </summary>
        /// <param name="i_syndicationItem">Feed item per line.</param>
        /// <param name="i_feedItems">An instance of the item of Feed.</param>
        private void setItemData(SyndicationItem i_syndicationItem, CDtFeedItemsModel i_feedItems)
        {
            // Method number 03 is used in every error code raised for an item.
            string errorNo = "03";

            try
            {
                CDtFeedItem feedItem = new CDtFeedItem();

                if (i_syndicationItem.Id != null)
                {
                    // A null Id is caught here with detail 001. The Guid setter itself rejects
                    // empty or whitespace text with its own parse error under class 13.
                    feedItem.Guid = i_syndicationItem.Id;
                }
                else
                {
                    throw new CDtFeederParseException(
                                                    "Invalid Item guid value.",
                                                    "FED",
                                                    CDtFeederUtility.CreateFullErrorCode(CLASS_ID, errorNo, "001"));
                }
                
                // Without any category, the item keeps its defaults: null version, null range and
                // level 0.
                if (i_syndicationItem.Categories != null && i_syndicationItem.Categories.Count != 0)
                {
                    string version = GetAttributeExtensionValue(i_syndicationItem, DT_VERSION);
                    if (!string.IsNullOrEmpty(version))
                    {
                        // Only non-empty version text is validated, and empty text is stored as
                        // null, the same as when it is absent.
                        if (!CDtFeederUtility.IsCorrectVersionStr(version))
                        {
                            throw new CDtFeederParseException(
                                                            "Invalid Item version value.",
                                                             "FED",
                                                             CDtFeederUtility.CreateFullErrorCode(CLASS_ID, errorNo, "004"));
                        }
                    }
                    else
                    {
                        version = null;
                    }

                    feedItem.Version = version;

                    string levelStr = GetAttributeExtensionValue(i_syndicationItem, LEVEL);
                    int level = 0;
                    // Absent level text gives 0. Otherwise ConvertToItemLevel accepts only
                    // "important" in any letter case, returning 1, and throws for any other value.
                    if (!string.IsNullOrEmpty(levelStr))
                    {
                        level = CDtFeedItem.ConvertToItemLevel(levelStr);
                    }

                    feedItem.Level = level;

                    string range = GetAttributeExtensionValue(i_syndicationItem, VERSION_RANGE);
                    // A range must be "or above" or "or below" in any letter case, or
                    // CheckItemVersionRange throws. Empty text is stored as null.
                    if (!string.IsNullOrEmpty(range))
                    {
                        CDtFeedItem.CheckItemVersionRange(range);
                    }
                    else
                    {
                        range = null;
                    }

                    feedItem.Range = range;
                }

                if (i_syndicationItem.Title != null)
                {
                    feedItem.Title = i_syndicationItem.Title.Text;
                }
                else
                {
                    // The item title is required (detail 002), while link and summary are
                    // optional.
                    throw new CDtFeederParseException(
                                                    "Invalid Item title value.",
                                                    "FED",
                                                    CDtFeederUtility.CreateFullErrorCode(CLASS_ID, errorNo, "002"));
                }

                if (i_syndicationItem.Links != null && i_syndicationItem.Links.Count != 0)
                {
                    // Unlike the content link, the item link keeps its text exactly as written in
                    // the feed.
                    feedItem.Link = i_syndicationItem.Links[0].Uri.OriginalString;
                }

                if (i_syndicationItem.Summary != null)
                {
                    feedItem.Description = i_syndicationItem.Summary.Text;
                }

                // A missing publish date leaves DateTime.MinValue, which sends the item to the
                // history or current-time fallback.
                if (i_syndicationItem.PublishDate.DateTime == DateTime.MinValue)
                {
                    this.setPubDate(feedItem);
                }
                else
                {
                    feedItem.PubDate =
                        i_syndicationItem.PublishDate.DateTime.ToString(DATE_FORMAT, m_cultureInfo);
                }

                // add to feedItem.
                i_feedItems.AddItem(feedItem.Guid, feedItem);
            }
            catch (CDtFeederParseException)
            {
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Other failures are reported as item parse errors with detail 003. Invalid
                // version, level or range text has already thrown its own parse error and passes
                // through the handler above.
                throw new CDtFeederParseException(
                                                "Item exception  occurs.",
                                                ex,
                                                "FED",
                                                CDtFeederUtility.CreateFullErrorCode(CLASS_ID, errorNo, "003"));
            }
        }

        /// <summary>
        /// Get feed pubdate.
        /// </summary>
        /// <param name="feedItem">An instance of the CDtFeedItem.</param>
        private void setPubDate(CDtFeedItem feedItem)
        {
            // The history is loaded again for each item that lacks a publish date.
            string pubDateStr = getItemPubDateFromRefHistory(feedItem.Guid);
            if (string.IsNullOrEmpty(pubDateStr))
            {
                DateTime today = DateTime.Now;
                // With no stored date the item gets the current local time, so its date changes on
                // every load until the history holds an entry for it.
                feedItem.PubDate = today.ToString(DATE_FORMAT, m_cultureInfo);
            }
            else
            {
                // The stored history string is used as is, with no parsing or reformatting.
                feedItem.PubDate = pubDateStr;
            }
        }

        /// <summary>
        /// Get content extension value.
        /// </summary>
        /// <param name="i_item">An instance of the SyndicationFeed.</param>
        /// <param name="i_extenstionKeyName">Name of the extension key name.</param>
        /// <returns>Value of the content extension.</returns>
        private static string GetContentExtensionValue(SyndicationFeed i_item, string i_extenstionKeyName)
        {
            // Matches element local names only, ignoring namespaces. No match returns null, and
            // two or more matches make Single throw.
            if (i_item.ElementExtensions.All(x => x.OuterName != i_extenstionKeyName))
            {
                return null;
            }

            // GetObject<XElement> deserializes the matching element, and Value is its text
            // content.
            return i_item.ElementExtensions
                        .Single(x => x.OuterName == i_extenstionKeyName)
                        .GetObject<XElement>()
                        .Value;
        }

        /// <summary>
        /// Get attribute extension value.
        /// </summary>
        /// <param name="i_item">An instance of the SyndicationItem.</param>
        /// <param name="i_extenstionKeyName">Name of the extension key.</param>
        /// <returns>Value of the attribute extension.</returns>
        private static string GetAttributeExtensionValue(SyndicationItem i_item, string i_extenstionKeyName)
        {
            // Reads attributes only from the first category and matches on local name only.
            // Callers check that at least one category exists before calling.
            if (i_item.Categories[0].AttributeExtensions.All(x => x.Key.Name != i_extenstionKeyName))
            {
                return null;
            }

            return i_item.Categories[0].AttributeExtensions
                                       .Single(x => x.Key.Name == i_extenstionKeyName)
                                       .Value;
        }

        /// <summary>
        /// Get pubdate from refrence history.
        /// </summary>
        /// <param name="i_guid">Character string of the Guid.</param>
        /// <returns>Character string of the pubDate.</returns>
        private static string getItemPubDateFromRefHistory(string i_guid)
        {
            string dateStr = null;

            try
            {
                CDtRefHistoryManager refHistoryManager = new CDtRefHistoryManager();
                Dictionary<string, string> rtnData = refHistoryManager.LoadRefHistory();

                // With no history there is no stored date, so the caller falls back to the current
                // time.
                if (rtnData == null)
                {
                    return dateStr;
                }

                if (rtnData.ContainsKey(i_guid))
                {
                    dateStr = rtnData[i_guid];
                }

                return dateStr;
            }
            catch (Exception)
            {
                // Any failure while loading the history is swallowed and treated as no stored
                // date, so a history problem does not stop item parsing.
                return dateStr;
            }
        }
    }
}
