using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace telvedor.Common.ProductLicence
{
    /// <summary>
    /// A licence of one product type for the controller with the MAC address given as serial:
    /// Generate gives the licence file (&lt;licence serialnr="MAC" …/&gt;) that goes into the
    /// controller's licence block.
    /// </summary>
    public abstract class ProductLicence<TLicenceType> : IProductLicence where TLicenceType : Enum
    {
        private readonly IProductUser user;
        private readonly string id;
        private readonly string serial;
        private readonly TLicenceType type;
        private readonly DateTime startDate;
        private readonly bool temporary;
        private readonly int validDays;

        protected ProductLicence(IProductUser user, string id, string serial, TLicenceType type, DateTime startDate, bool temporary, int validDays)
        {
            this.user = user;
            this.id = id;
            this.serial = serial;
            this.type = type;
            this.startDate = startDate;
            this.temporary = temporary;
            this.validDays = validDays;
        }

        protected abstract Product Product { get; }

        public string Generate()
        {
            return new XElement("licence",
                new XAttribute("serialnr", serial),
                new XAttribute("product", Product),
                new XAttribute("type", Convert.ToInt32(type)),
                new XAttribute("id", id),
                new XAttribute("user", user.GetId()),
                new XAttribute("startdate", startDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)),
                new XAttribute("temporary", temporary),
                new XAttribute("days", validDays)).ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>The serial is a MAC address: twelve hexadecimal digits, separators left out.</summary>
        public bool IsSerialValid() => Regex.IsMatch(Regex.Replace(serial ?? string.Empty, "[-:. ]", ""), "^[0-9A-Fa-f]{12}$");
    }
}
