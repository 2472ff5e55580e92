namespace Selnevel.elroVo.Feeder
{
    /// <summary>
    /// A base class for feeds.
    /// </summary>
    public class CDtFeedParserBase
    {
        /// <summary>
        /// Parses a processing of the feed.
        /// </summary>
        /// <param name="i_model">An instance of the feed model.</param>
        public virtual void ParseFeed(CDtFeedModel i_model)
        {
        }
    }
}
