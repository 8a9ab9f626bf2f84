/*
 * Upgrade outcomes, with None as the default value 0.
 */
namespace telvedor.PF.Mk5_Source.Upgrade_SDO
{
    public enum UpgradeResult
    {
        None,
        Upgrade,
        UpgradeIgnore,
        UpgradeSkip
    }
}
