using System;

namespace telvedor.Common.ProductLicence
{
    public class ProductUser : IProductUser
    {
        private readonly int id;

        public String FirstName { get; }
        public String LastName { get; }
        public Product Products { get; }

        public ProductUser(String firstName, String lastName, int id, Product products)
        {
            FirstName = firstName;
            LastName = lastName;
            this.id = id;
            Products = products;
        }

        public bool IsProductUser(Product product) => Products.HasFlag(product);

        public bool IsAirConnectUser() => IsProductUser(Product.AirConnect);
        public bool IsMk5User() => IsProductUser(Product.Mk5);
        public bool IsCtsUser() => IsProductUser(Product.CTS);

        public String GetId() => id.ToString();
    }
}
