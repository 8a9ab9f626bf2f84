using System;

namespace telvedor.Common.ProductLicence
{
    public class AirConnectLicence : ProductLicence<AirConnectLicenceType>
    {
        public AirConnectLicence(IProductUser user, string id, string serial, AirConnectLicenceType type, DateTime startDate, bool temporary, int validDays)
            : base(user, id, serial, type, startDate, temporary, validDays) { }

        protected override Product Product => Product.AirConnect;
    }
}
