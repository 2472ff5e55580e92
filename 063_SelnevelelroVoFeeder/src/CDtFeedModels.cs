/*
 * Loads every configured feed URL into its own CDtFeedModel, keeps the models that loaded, and
 * then prunes reference history entries whose keys no longer match any loaded item. A URL that
 * reports item-not-found or an HTTP 404 is skipped, while other remote or parse failures stop the
 * whole load. State changes are forwarded to every loaded model, and callers share the model list
 * itself through GetFeedModels. Pruning depends on the list being complete, so it runs only after
 * the URL loop finishes.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Feeder
{
    /// <summary>
    /// Model class of Feed.
    /// </summary>
    public class CDtFeedModels
    {
        /// <summary>
        /// IList of the model.
        /// </summary>
        private IList<CDtFeedModel> m_modelList = new List<CDtFeedModel>();

        /// <summary>
        /// Class ID
        /// </summary>
        private string CLASS_ID = "15";

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtFeedModels"/> class.
        /// </summary>
        public CDtFeedModels()
        {
        }

        /// <summary>
        /// Load Feed.
        /// </summary>
        public void LoadFeeds()
        {
            // Method number for error codes raised in LoadFeeds, class 15, method 01.
            string errorNo = "01";

            try
            {
                CDtDefines.Logger.LogPerformanceStart("LoadFeeds");
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("LoadFeeds"));

                // get Feeder URLs
                string[] urls = CDtFeederConnectionUrls.GetFeederUrls(null);

                // A null URL array is treated as a configuration error with detail code 002, not
                // as an empty load.
                if (urls == null)
                {
                    throw new CDtFeederUrlsException(
                                                   "Feeder site url is null.",
                                                   "FED",
                                                   CDtFeederUtility.CreateFullErrorCode(CLASS_ID, errorNo, "002"));
                }

                // URLs are processed in order, and a model is added only after its LoadFeed
                // returns, so a failed feed never appears in the list.
                foreach (string urlstr in urls)
                {
                    try
                    {
                        CDtFeedModel model = new CDtFeedModel(urlstr);
                        model.LoadFeed();

                        m_modelList.Add(model);
                    }
                    catch (CDtFeederItemNotFoundException)
                    {
                        // no action
                    }
                    catch (CDtFeederRemoteException ex)
                    {
                        // A remote error is tolerated only when the server answered with HTTP 404.
                        // A failure without an HTTP response, or any other status, is rethrown and
                        // stops the remaining URLs from loading.
                        WebException webException = ex.InnerException as WebException;

                        if (webException.Response == null)
                        {
                            throw;
                        }

                        // The response is cast to HttpWebResponse to read its status code.
                        HttpStatusCode statusCode = ((HttpWebResponse)webException.Response).StatusCode;
                        if (HttpStatusCode.NotFound != statusCode)
                        {
                            throw;
                        }
                    }
                    catch (Exception)
                    {
                        // Every other exception leaves the loop, so later URLs are not loaded and
                        // the history is not pruned.
                        throw;
                    }
                }

                // refHistory item delete.
                deleteRefHitoryItems();
            }
            catch (CDtFeederResourceException)
            {
                // Known feeder exceptions keep their own codes, and anything else is logged and
                // wrapped as an internal error, class 15, method 01, detail 001.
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
            catch (CDtFeederRemoteException)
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
                throw new CDtFeederInternalException(
                                                "LoadFeeds exception error.",
                                                ex,
                                                "FED",
                                                CDtFeederUtility.CreateFullErrorCode(CLASS_ID, errorNo, "001"));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("LoadFeeds"));
                CDtDefines.Logger.LogPerformanceEnd("LoadFeeds");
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

                // The same guid and state are passed to every loaded model in list order, and with
                // no models loaded nothing happens.
                foreach (CDtFeedModel model in m_modelList)
                {
                    model.ChangeFeedItemState(i_guid, i_state);
                }
            }
            catch (CDtFeederRefHistoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Failures other than history errors are wrapped as internal errors with method
                // number 02.
                throw new CDtFeederInternalException(
                                                "LoadFeeds exception error.",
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
        /// Get list of CDtFeedModel.
        /// </summary>
        /// <returns>ModelList of the CDtFeedModel.</returns>
        public IList<CDtFeedModel> GetFeedModels()
        {
            // Returns the field itself, not a copy, so changes a caller makes to the list are seen
            // by later ChangeFeedItemState and pruning calls.
            return this.m_modelList;
        }

        /// <summary>
        /// RefHistory item delete.
        /// compare refHistoryItem and Models data.
        /// </summary>
        private void deleteRefHitoryItems()
        {
            string errorNo = "03";

            try
            {
                CDtDefines.Logger.LogPerformanceStart("deleteRefHitoryItems");
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("deleteRefHitoryItems"));

                CDtRefHistoryManager refHistoryManager = new CDtRefHistoryManager();
                // The history is read fresh from the history manager, so pruning works on the
                // stored data and not on anything the models hold.
                Dictionary<string, string> rtnData = refHistoryManager.LoadRefHistory();

                // With no history there is nothing to prune, and nothing is saved.
                if (rtnData == null)
                {
                    return;
                }

                // Keys are collected first and removed afterwards, because removing from a
                // Dictionary while enumerating its Keys throws InvalidOperationException.
                List<string> noExistRefHistoryItems = new List<string>();

                // compare refHistoryItem and Models data.
                foreach (string key in rtnData.Keys)
                {
                    // A key is kept when any loaded model has an item with that key. Example:
                    // history {a, b, c} with loaded items a and c collects only b.
                    if (isExistKeyInModels(key) == false)
                    {
                        noExistRefHistoryItems.Add(key);
                    }
                }

                // When every key still matches, the history file is not rewritten.
                if (noExistRefHistoryItems.Count == 0)
                {
                    return;
                }

                // remove no exist refHistory Items.
                foreach (string noexistItem in noExistRefHistoryItems)
                {
                    // Continuing the example, b is removed and {a, c} is saved. Entries for a feed
                    // skipped because of a 404 are removed as well, since that feed has no model
                    // in the list.
                    rtnData.Remove(noexistItem);
                }

                // update ref_hitory.xml
                refHistoryManager.SaveRefHistory(rtnData);
            }
            catch (CDtFeederRefHistoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Unexpected errors while pruning are reported as history errors, class 15, method
                // 03.
                throw new CDtFeederRefHistoryException(
                                                "removeRefHistoryItem exception error.",
                                                ex,
                                                "FED",
                                                CDtFeederUtility.CreateFullErrorCode(CLASS_ID, errorNo, "001"));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("deleteRefHitoryItems"));
                CDtDefines.Logger.LogPerformanceEnd("deleteRefHitoryItems");
            }
        }

        /// <summary>
        /// Determine if the key exists in model.
        /// </summary>
        /// <param name="i_key">string of key.</param>
        /// <returns>return (true : exist false : not exist).</returns>
        private bool isExistKeyInModels(string i_key)
        {
            // Starts false, so an empty model list reports the key as missing.
            bool result = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("isExistKeyInModels"));

                foreach (CDtFeedModel model in m_modelList)
                {
                    // The loop stops at the first model that has the key, and the finally block
                    // logs the same result that is returned.
                    result |= model.IsExistKeyInModel(i_key);

                    if (result)
                    {
                        break;
                    }
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("isExistKeyInModels"),
                    "result ={0}",
                    new object[] { result });
            }
        }
    }
}
