/*
 * Looks up listings in a DataCore object by name and version, and looks up single items within
 * them.
 */
using System.Linq;

namespace telvedor.Helpers
{
    public static class ListingsHelper
    {
        public static Ixnera.ClsListing FindHighestVersion(Ixnera.ClsDc5 dc5, string name)
        {
            return FindHighestVersion(dc5, name, int.MaxValue);
        }

        /// <summary>
        /// Filters by exact name and by Version at most max, then takes the highest version.
        /// Returns null when no listing qualifies. Any exception is replaced by one that names the
        /// listing.
        /// </summary>
        public static Ixnera.ClsListing FindHighestVersion(Ixnera.ClsDc5 dc5, string name, int max)
        {
            try
            {
                return dc5.Listings.Items
                    .Where(l => l.Name == name && l.Version <= max)
                    .OrderByDescending(l => l.Version)
                    .FirstOrDefault();
            }
            catch
            {
                throw new System.Exception("Unsupported " + name + " Listing in DataCore !");
            }
        }

        public static Ixnera.ClsListingItem GetMeasurementPointListingItem(Ixnera.ClsDc5 dc5, byte measurmentPoint)
        {
            Ixnera.ClsListing listing = FindHighestVersion(dc5, "Measurement points FIT");

            if (listing.TryGetValue(measurmentPoint, out Ixnera.ClsListingItem listingItem))
            {
                return listingItem;
            }

            // A point missing from the listing gives an item with empty Text and Comment instead
            // of null.
            return new Ixnera.ClsListingItem { Text = "", Comment = "" };
        }
    }
}
