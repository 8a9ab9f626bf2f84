using System;

namespace telvedor.Common.ProductLicence
{
    public class Mk5Licence : ProductLicence<Mk5LicenceType>
    {
        public Mk5Licence(IProductUser user, string id, string serial, Mk5LicenceType type, DateTime startDate, bool temporary, int validDays)
            : base(user, id, serial, type, startDate, temporary, validDays) { }

        protected override Product Product => Product.Mk5;
    }
}
