namespace Main
{
    /// <summary>
    /// Object dictionary index of the control loop, read and written over UDP by the desiccant
    /// dryer test (its commands go to 0x3000 as well).
    /// </summary>
    public enum eUDPINDEX : ushort
    {
        CLL_STATE = 0x3000
    }

    /// <summary>
    /// Subindexes of the control loop index; 0x08 is the machine state.
    /// </summary>
    public enum eCLSUBINDEX : byte
    {
        ES_I_CL_STATE = 0x01,
        CSC_I_COMMAND = 0x02,
        MC_I_COMMAND = 0x03
    }

    /// <summary>Compressor control commands (subindex CSC_I_COMMAND).</summary>
    public enum eCOMPRESSORCONTR : uint
    {
        UPDATE = 1,
        MANUAL_CONTROL_REQ = 2
    }

    /// <summary>Machine states requested through subindex MC_I_COMMAND.</summary>
    public enum eMASTATUS : uint
    {
        MA_STOP = 0,
        MA_MANUAL_CONTR = 1
    }

    /// <summary>Machine commands through subindex MC_I_COMMAND.</summary>
    public enum eMACOMMAND : uint
    {
        INC_ALL_TIMERS = 0x10
    }

    /// <summary>Regulation types of general setting 2601 ("Regulation Type").</summary>
    public enum RegulationTypeNumbers
    {
        DryerAfterCooler = 5
    }

    /// <summary>
    /// The interface an address map is made for: a Combox (C, Mk4 profile) or a gateway (G, Mk5
    /// profile), each Modbus or Profibus.
    /// </summary>
    public enum eInterfaceType
    {
        ComboxS,
        ComboxP,
        GWModbus,
        GWProfibus
    }
}
