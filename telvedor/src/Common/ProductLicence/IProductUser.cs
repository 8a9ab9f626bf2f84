/*
 * Exposes a product user's name, licensed products and product checks. Products is a Product flags
 * value, so one user can hold several products.
 */
using System;

namespace telvedor.Common.ProductLicence
{
    public interface IProductUser
    {
        String FirstName { get; }
        String LastName { get; }

        Product Products { get; } 
 
        bool IsProductUser(Product product);

        bool IsAirConnectUser();
        bool IsMk5User();
        bool IsCtsUser();

        String GetId();
    }
}
