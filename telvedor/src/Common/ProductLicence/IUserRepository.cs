/*
 * Gives the same call and result type as IProductUserRepository.
 */
namespace telvedor.Common.ProductLicence
{
    public interface IUserRepository
    {
        ProductUser GetCurrentProductUser();
    }
}
