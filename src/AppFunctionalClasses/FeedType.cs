/*
 * Enumerates the syndication feed formats a feed can be classified as.
 */
using Microsoft.Extensions.Logging;
using System.Data.SqlTypes;

namespace HotNewsUpdates.AppFunctionalClasses
{
    public enum FeedType
    {
        /// <summary>
        /// Underlying values default to 0, 1 and 2 in declaration order.
        /// </summary>
        RSS, RDF, Atom
    }
}
