/*
 * Returns the factory-setting counterpart of the aClsField passed in.
 */
namespace telvedor.Helpers
{
    public interface IFactorySettingsHelper
    {
        aClsField GetFactorySetting(aClsField field);
    }
}
