namespace Mk5Common
{
    /// <summary>
    /// Module type codes (aClsModule.ModuleTypeCode) of the CAN modules whose CAN inputs UcModuleBase
    /// offers special units for. The hardware list (telvedor.Ixnera.eExpansions) has no such modules
    /// yet, so the codes follow its CAN modules (100 to 105) and match no module of it.
    /// </summary>
    public enum MK5TypeCodes
    {
        MK5_MT_PA = 106,
        MK5_MT_PA_ATEX = 107,
        MK5_MT_IMF = 108
    }
}
