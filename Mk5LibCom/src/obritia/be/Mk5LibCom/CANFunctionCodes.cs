namespace obritia.be.Mk5LibCom
{
    /// <summary>
    /// Function codes in a CAN message.
    /// </summary>
    public static class CANFunctionCodes
    {
        /// <summary>
        /// Network Management.
        /// </summary>
        public const byte NMT = 0;

        /// <summary>
        /// Synchronisation signal.
        /// </summary>
        public const byte SYNC = 1;

        /// <summary>
        /// TIME_STAMP message.
        /// </summary>
        public const byte TIME_STAMP = 2;

        /// <summary>
        /// PDO1 transmission.
        /// </summary>
        public const byte PDO1tx = 3;
        
        /// <summary>
        /// PDO1 reception.
        /// </summary>
        public const byte PDO1rx = 4;
        
        /// <summary>
        /// PDO2 transmission.
        /// </summary>
        public const byte PDO2tx = 5;

        /// <summary>
        /// PDO2 reception.
        /// </summary>
        public const byte PDO2rx = 6;

        /// <summary>
        /// PDO3 transmission.
        /// </summary>
        public const byte PDO3tx = 7;

        /// <summary>
        /// PDO3 reception.
        /// </summary>
        public const byte PDO3rx = 8;

        /// <summary>
        /// PDO4 transmission.
        /// </summary>
        public const byte PDO4tx = 9;

        /// <summary>
        /// PDO4 reception.
        /// </summary>
        public const byte PDO4rx = 10;
        
        /// <summary>
        /// SDO transmission.
        /// </summary>
        public const byte SDOtx = 11;
        
        /// <summary>
        /// SDO reception.
        /// </summary>
        public const byte SDOrx = 12;

        /// <summary>
        /// Error control node guarding.
        /// </summary>
        public const byte NODE_GUARD = 14;

        /// <summary>
        /// LSS protocol response.
        /// </summary>
        public const byte LSS = 15;
    }
}
