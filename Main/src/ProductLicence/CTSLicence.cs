using System;

namespace telvedor.Common.ProductLicence
{
    public class CTSLicence : ProductLicence<CTSLicenceType>
    {
        public CTSLicence(IProductUser user, string id, string serial, CTSLicenceType type, DateTime startDate, bool temporary, int validDays)
            : base(user, id, serial, type, startDate, temporary, validDays) { }

        protected override Product Product => Product.CTS;
    }
}
