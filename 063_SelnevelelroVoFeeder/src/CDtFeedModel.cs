/*
 * Holds one feed source named by a URL. LoadFeed gets reader data for the URL, has
 * CDtSyndicationFeedParser fill the Content and Item models from it, and then marks items already
 * listed in the reference history as Read. The parser reads ReaderData, Content and Item straight
 * from this object, so reader data must be set before parsing and both models must exist from
 * construction. Reader data is closed in LoadFeed's finally block whether parsing succeeds or
 * fails. State changes and key lookups are forwarded to the items model, and failures become
 * feeder exceptions whose codes combine CLASS_ID, a method number and a detail number.
 */
using System;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Feeder
{
    /// <summary>
    /// Model class of URL Feed.
    /// </summary>
    public class CDtFeedModel
    {
        /// <summary>
        /// Character string of the URL.
        /// </summary>
        private string m_url;

        /// <summary>
        /// Instance of the content.
        /// </summary>
        private CDtFeedContentModel m_content;

        /// <summary>
        /// Instance of the items.
        /// </summary>
        private CDtFeedItemsModel m_item;

        /// <summary>
        /// Instance of the XmlReader.
        /// </summary>
        private CDtReaderData m_readerData;

        /// <summary>
        /// Class ID
        /// </summary>
        private string CLASS_ID = "14";

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtFeedModel"/> class.
        /// </summary>
        /// <param name="i_url">Character string of the URL.</param>
        public CDtFeedModel(string i_url)
        {
            // The URL is stored as given and is first used when getXmlReader asks the connector
            // for reader data.
            m_url = i_url;
            // Both models are created here, not during loading, because the parser writes into
            // them through the Content and Item getters and never creates them itself.
            m_content = new CDtFeedContentModel();
            m_item = new CDtFeedItemsModel();
        }

        /// <summary>
        /// Gets value of the content.
        /// </summary>
        public CDtFeedContentModel Content
        {
            get { return m_content; }
        }

        /// <summary>
        /// Gets value of the item.
        /// </summary>
        public CDtFeedItemsModel Item
        {
            get { return m_item; }
        }

        /// <summary>
        /// Gets value of the FeedConnector.
        /// </summary>
        public CDtReaderData ReaderData
        {
            // Stays null until LoadFeed calls getXmlReader, and the parser dereferences it, so
            // parsing is only valid after that call.
            get { return m_readerData; }
        }

        /// <summary>
        /// Load Feed.
        /// </summary>
        public void LoadFeed()
        {
            // Method number used in the wrapped exception's error code below, so codes read as
            // class 14, method 01.
            string errorNo = "01";

            try
            {
                CDtDefines.Logger.LogPerformanceStart("LoadFeed");
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("LoadFeed"));

                // Get XmlReader.
                m_readerData = getXmlReader();

                // Parse Feed data.
                CDtSyndicationFeedParser parser = new CDtSyndicationFeedParser();
                // The parser fills Content and Item on this instance, and a missing required
                // element comes back as CDtFeederParseException. Parsing must finish before
                // updateRefHistoryItem, which can only mark items that already exist in the items
                // model.
                parser.ParseFeed(this);

                // refHistory.xml content is set to Item.
                updateRefHistoryItem();
            }
            catch (CDtFeederItemNotFoundException)
            {
                // Feeder exception types that callers tell apart are rethrown untouched so their
                // own error codes are kept, and only other exceptions reach the generic handler.
                throw;
            }
            catch (CDtFeederRemoteException)
            {
                throw;
            }
            catch (CDtFeederParseException)
            {
                throw;
            }
            catch (CDtFeederRefHistoryException)
            {
                throw;
            }
            catch (CDtFeederInternalException)
            {
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Any other exception is logged and reported as a parse error with code class 14,
                // method 01, detail 001, keeping the original as the inner exception.
                throw new CDtFeederParseException(
                                                "parse exception error.",
                                                ex,
                                                "FED",
                                                CDtFeederUtility.CreateFullErrorCode(CLASS_ID, errorNo, "001"));
            }
            finally
            {
                // Reader data is closed on success and on failure alike, and the null check covers
                // a failure inside getXmlReader before anything was assigned.
                if (m_readerData != null)
                {
                    m_readerData.Close();
                }

                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("LoadFeed"));
                CDtDefines.Logger.LogPerformanceEnd("LoadFeed");
            }
        }

        /// <summary>
        /// ChangeFeedItemState.
        /// </summary>
        /// <param name="i_guid">Target of change Guid.</param>
        /// <param name="i_state">Chage status.</param>
        public void ChangeFeedItemState(string i_guid, DtItemStateType i_state)
        {
            string errorNo = "02";

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("ChangeFeedItemState"));

                // The lookup and the state change happen in the items model. This method only adds
                // logging and maps unexpected exceptions to CDtFeederRefHistoryException with
                // method number 02.
                m_item.ChangeFeedItemState(i_guid, i_state);
            }
            catch (CDtFeederRefHistoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtFeederRefHistoryException(
                                                 "ChangeFeedItemState exception error.",
                                                 ex,
                                                "FED",
                                                 CDtFeederUtility.CreateFullErrorCode(CLASS_ID, errorNo, "001"));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("ChangeFeedItemState"));
            }
        }

        /// <summary>
        /// Determine if the key exists in Model passed as an argument.
        /// </summary>
        /// <param name="i_key">string of key.</param>
        /// <returns>return (true : exist false : not exist).</returns>
        public bool IsExistKeyInModel(string i_key)
        {
            // CDtFeedModels calls this when deciding which reference history entries still match a
            // loaded item.
            return this.Item.IsExistKeyInItems(i_key);
        }

        /// <summary>
        /// Get XmlReader Data.
        /// </summary>
        /// <returns>XmlReader Data.</returns>
        private CDtReaderData getXmlReader()
        {
            string errorNo = "03";

            CDtSyndicationFeedConnector feedConnector = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("getXmlReader"));

                // Reader data that is already held is returned as is, and otherwise a new
                // connector opens the URL. Item-not-found and remote errors from the connector
                // pass through so CDtFeedModels can skip or report that URL.
                if (m_readerData == null)
                {
                    feedConnector = new CDtSyndicationFeedConnector();
                    return feedConnector.GetXmlReader(m_url);
                }
                else
                {
                    return m_readerData;
                }
            }
            catch (CDtFeederItemNotFoundException)
            {
                throw;
            }
            catch (CDtFeederRemoteException)
            {
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Other failures while opening are reported as internal errors, class 14, method
                // 03.
                throw new CDtFeederInternalException(
                                                 "getXmlReader exception error.",
                                                 ex,
                                                "FED",
                                                 CDtFeederUtility.CreateFullErrorCode(CLASS_ID, errorNo, "001"));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("getXmlReader"));
            }
        }

        /// <summary>
        ///  update refHistory item.
        /// </summary>
        private void updateRefHistoryItem()
        {
            string errorNo = "04";

            try
            {
                CDtDefines.Logger.LogPerformanceStart("updateRefHistoryItem");
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("updateRefHistoryItem"));

                CDtRefHistoryManager refHistoryManager = new CDtRefHistoryManager();
                // The history maps an item guid to a stored string, and the parser also uses that
                // string as a fallback publish date.
                System.Collections.Generic.Dictionary<string, string> rtnData = refHistoryManager.LoadRefHistory();

                // With no history there is nothing to mark, so every item keeps the UnRead state
                // set by the CDtFeedItem constructor.
                if (rtnData == null)
                {
                    return;
                }

                System.Collections.Generic.Dictionary<string, CDtFeedItem> items
                        = m_item.GetItemsDictionary();

                // History keys with no matching item in this feed are ignored here, and
                // CDtFeedModels removes such entries after all feeds are loaded. Example: with
                // history {a, b} and feed items {a, c}, item a becomes Read, c stays UnRead, and b
                // is skipped.
                foreach (string key in rtnData.Keys)
                {
                    if (items.ContainsKey(key))
                    {
                        CDtFeedItem feedItem = items[key];
                        feedItem.Status = DtItemStateType.Read;
                    }
                }
            }
            catch (CDtFeederRefHistoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Unexpected errors during the history merge are reported as history errors, class
                // 14, method 04.
                throw new CDtFeederRefHistoryException(
                                                 "removeRefHistoryItem exception error.",
                                                 ex,
                                                 "FED",
                                                 CDtFeederUtility.CreateFullErrorCode(CLASS_ID, errorNo, "001"));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("updateRefHistoryItem"));
                CDtDefines.Logger.LogPerformanceEnd("updateRefHistoryItem");
            }
        }

        /// <summary>
        /// set FeedConnector.
        /// </summary>
        /// <param name="i_readerData">Instance of the CDtReaderData.</param>
        private void setFeedConnector(CDtReaderData i_readerData)
        {
            // Replaces the reader data that getXmlReader would otherwise open from the URL.
            m_readerData = i_readerData;
        }
    }
}
