/*
 * Returns the ProductUser for whoever is currently signed in.
 */
namespace telvedor.Common.ProductLicence
{
    public interface IProductUserRepository
    {
        ProductUser GetCurrentProductUser();
    }
}
