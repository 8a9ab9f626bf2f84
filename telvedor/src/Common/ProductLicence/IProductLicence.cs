/*
 * Builds a licence string and checks whether its serial is valid.
 */
namespace telvedor.Common.ProductLicence
{
    public interface IProductLicence
    {
        string Generate();
        bool IsSerialValid();
    }
}
