/*
 * Implements a CANopen node over an ICanOpenDriver. An EDS file fills ObjectDictionary. Received
 * frames pass through DriverCanDataReceived to CanDispatch, which routes them by COB-ID >> 7 to
 * the NMT, SYNC/EMCY, PDO, SDO, guarding/heartbeat and LSS handlers, and replies leave through
 * SendCanDataToDriver. SetState runs the NMT state machine, and SwitchCommunicationState starts or
 * stops each service only when its flag changes. The handlers share the dictionary, the
 * quickIndexFirst/Last ranges, the four SDO lines in transfers, PDOStatusList and several
 * System.Timers timers whose handlers re-enter this code from pool threads. Init, with Driver set,
 * loads and prepares all of this and may then enter Initialisation, which cascades to
 * Pre_operational.
 */
using Mk5LibCom.CAN1;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Timers;
using Timer = System.Timers.Timer;

namespace obritia.be.Mk5LibCom.CanOpen
{
    /// <summary>
    /// One instance is one node. Most handlers take a device argument but also read this instance's
    /// own fields and events, such as transfers, PDOStatusList and the callbacks. Device is
    /// therefore expected to be this instance, so that both views refer to the same state.
    /// </summary>
    public class CanOpenDev
    {
        #region Defines

        /// <summary>
        /// Sizes NMTTable and nodeGuardStatus, which are both indexed directly by node ID. Node
        /// guarding loops over IDs 0 to 127, so a node ID must stay below 128 to be tracked.
        /// </summary>
        private const int NMT_MAX_NODE_ID = 128; // Maximum number of nodes managed by Master node
        /// <summary>
        /// Init creates exactly this many TransferSDO lines and resetSDO walks the same count. At
        /// most four SDO transfers, client and server together, can be open at once. A fifth
        /// request finds no SDO_RESET line and is refused or aborted.
        /// </summary>
        private const int SDO_MAX_SIMULTANEOUS_TRANSFERS = 4; // maximum number of simultaneous SDO transfer
        /// <summary>
        /// Capacity of each line's data buffer. SDOtoLine, lineToSDO and setSDOlineRestBytes reject
        /// any transfer that would pass it, and objdictToSDOline offers only this many bytes to
        /// GetODEntry. An object larger than 32 bytes therefore cannot travel by SDO here.
        /// </summary>
        private const int SDO_MAX_LENGTH_TRANSFER = 32; // maximum number of bytes in SDO transfer
        /// <summary>
        /// Interval of the one-shot per-line timer set by StartSDO_TIMER. Every SDO frame that
        /// advances a transfer restarts it, and when it expires SDOTimeoutAlarm sends
        /// SDOABT_TIMED_OUT.
        /// </summary>
        private const int SDO_TIMEOUT_MS = 3000; // timeout for SDO transfer
        #region SDO Specifier
        /// <summary>
        /// Stored in TransferSDO.whoami to record which side owns a line. ProceedSDO also tests the
        /// literals 1 and 2 when it picks the block branch, so these two values must keep matching
        /// them.
        /// </summary>
        private const int SDO_SERVER = 1;              //<! This node is SDO server
        private const int SDO_CLIENT = 2;               //<! This node is SDO client
        private const int SDO_UNKNOWN = 3;              //<! Server or client unknown
        #endregion SDO Specifier


        /// <summary>
        /// Sent to the peer as the block size in block-download initiate responses and block-upload
        /// requests. The receiving side acknowledges a sub-block when the sequence number reaches
        /// this value.
        /// </summary>
        private const int SDO_BLOCK_SIZE = 16;          //<!Max data size processed in sub-block by sdoBlock()
        #region SDO Command Specifier


        /// <summary>
        /// Block sub-commands, compared with GetSDOblockSC (the low two bits of SDO byte 0) in the
        /// block branch of ProceedSDO. BCS values are client commands that the server side reacts
        /// to. BSS values are server responses that the client side reacts to.
        /// </summary>
        private const byte SDO_BCS_INITIATE_UPLOAD_REQUEST = 0;
        private const byte SDO_BCS_END_UPLOAD_REQUEST = 1;
        private const byte SDO_BCS_UPLOAD_RESPONSE = 2;
        private const byte SDO_BCS_START_UPLOAD = 3;

        private const byte SDO_BSS_INITIATE_UPLOAD_RESPONSE = 0;
        private const byte SDO_BSS_END_UPLOAD_RESPONSE = 1;

        private const byte SDO_BCS_INITIATE_DOWNLOAD_REQUEST = 0;
        private const byte SDO_BCS_END_DOWNLOAD_REQUEST = 1;

        /// <summary>
        /// Checked by the client side of a block download: 0 answers the initiate request, 2
        /// acknowledges a sub-block and 1 closes the transfer.
        /// </summary>
        private const byte SDO_BSS_INITIATE_DOWNLOAD_RESPONSE = 0;
        private const byte SDO_BSS_END_DOWNLOAD_RESPONSE = 1;
        private const byte SDO_BSS_DOWNLOAD_RESPONSE = 2;
        #endregion SDO Command Specifier

        // Different types sent by nodes on CanOpen file.
        #region CanOpenType
        private const byte NMT = 0x00;
        /// <summary>
        /// Each value is matched against the COB-ID shifted right by 7 in CanDispatch, so 0x181
        /// &gt;&gt; 7 = 3 picks PDO1tx and 0x601 &gt;&gt; 7 = 0x0C picks SDOrx. SYNC shares code 1
        /// with the emergency IDs 0x81-0xFF, so CanDispatch separates them by the exact ID 0x80.
        /// </summary>
        private const byte SYNC = 0x01;
        private const byte TIME_STAMP = 0x02;
        protected const byte PDO1tx = 0x03;
        protected const byte PDO1rx = 0x04;
        protected const byte PDO2tx = 0x05;
        protected const byte PDO2rx = 0x06;
        protected const byte PDO3tx = 0x07;
        protected const byte PDO3rx = 0x08;
        protected const byte PDO4tx = 0x09;
        protected const byte PDO4rx = 0x0A;
        protected const byte SDOtx = 0x0B;
        protected const byte SDOrx = 0x0C;
        /// <summary>
        /// 0x700 + node ID gives code 0x0E, so heartbeat, boot-up and node-guard frames all arrive
        /// under this code.
        /// </summary>
        protected const byte NODE_GUARD = 0x0E;
        /// <summary>
        /// IDs 0x780-0x7FF give code 0x0F; the LSS reply ID 0x7E4 used by SendSlaveLSSMessage falls
        /// in this range.
        /// </summary>
        protected const byte LSS = 0x0F;
        #endregion CanOpenType

        #region Error Handler Variables (CiA 301)
        /// <summary>
        /// Cleared by emergencyInit; OnNumberOfErrorsUpdate wipes errorList only while this is 0.
        /// </summary>
        private byte Error_Number;                   //<! Objects 0x1001/0x1003
        /// <summary>
        /// Upper bound of the loop in OnNumberOfErrorsUpdate, so it must not exceed
        /// errorList.Count.
        /// </summary>
        private byte Error_History_Size;             //<! Object 0x1003 Sub-index 00h
        /// <summary>
        /// Read from 0x1016 sub-index 0 by Init. It sets how many entries ConsumerHeartbeatEntries
        /// and ConsumerHeartbeatTimers hold, and the two lists stay index-aligned.
        /// </summary>
        private byte ConsumerHeartbeatCount;
        /// <summary>
        /// Starts false, so the first node-guard reply carries the plain state and the next one
        /// sets bit 7. ProceedNODE_GUARD flips it after every reply.
        /// </summary>
        private bool toggle;                    //<! boolean for toggle byte when sending node state */
        /// <summary>
        /// Interval in milliseconds handed straight to ProducerHeartbeatTimer. A value of 0 means
        /// no heartbeat is produced, and ProducerHeartbeatAlarm stops the timer when it finds 0.
        /// </summary>
        private uint ProducerHeartbeatTime;           //<! Variable for writing OD entry 0x1017 - "Producer heartbeat time"
        /// <summary>
        /// Auto-reset timer created once by HeartbeatInit, together with its Elapsed handler. Init
        /// stops and nulls it so that a reload starts fresh.
        /// </summary>
        private Timer ProducerHeartbeatTimer;
        /// <summary>
        /// Period in milliseconds of GuardTimeTimer, read from 0x100C. Node guarding runs only when
        /// both this and LifeTimeFactor are above 0.
        /// </summary>
        private UInt16 GuardTime;
        /// <summary>
        /// Read from 0x100D; the number of guard periods a node may stay silent. It is copied into
        /// nodeGuardStatus when guarding starts and after each reply from a node.
        /// </summary>
        private byte LifeTimeFactor;
        /// <summary>
        /// Auto-reset timer driving GuardTimeAlarm, created lazily by NodeguardInit.
        /// </summary>
        private Timer GuardTimeTimer;
        #endregion

        #region NMT Message definition
        /// <summary>
        /// NMT command bytes, carried in byte 0 of an NMT frame (ID 0). ProceedNMTstateChange
        /// switches on them, and SetState sends NMT_Reset_Node when this device is a master.
        /// </summary>
        private const Byte NMT_Start_Node = 0x01;
        private const Byte NMT_Stop_Node = 0x02;
        private const Byte NMT_Enter_PreOperational = 0x80;
        private const Byte NMT_Reset_Node = 0x81;
        private const Byte NMT_Reset_Comunication = 0x82;
        #endregion

        #region PDO variables

        /// <summary>
        /// Flag in PDOStatus.transmit_type_parameter, set by SendOnePDOevent while the inhibit
        /// timer runs and cleared by PDOInhibitTimerAlarm. Its value equals PDO_RTR_SYNC_READY, so
        /// both flags live in the same bit 0, and a test of either one also sees the other.
        /// </summary>
        private const Byte PDO_INHIBITED = 0x01; //<! The transmission of the PDO is inhibited by the timer
        /// <summary>
        /// Set in transmit_type_parameter when SendPDOevent has sampled an RTR-synchronous TPDO
        /// into last_message on SYNC. ProceedPDO then answers the next RTR with that stored frame.
        /// </summary>
        private const Byte PDO_RTR_SYNC_READY = 0x01; //<! A RTR_SYNC message has been received, PDO is ready to transmit
        #endregion PDO variables


        #endregion Defines

        #region Events

        //Call back event NMT Reset Slave
        public event EventHandler<DevInfoArgs> NMT_Slave_Node_Reset_Callback;

        //Call back event NMT Reset Communication
        public event EventHandler<DevInfoArgs> NMT_Slave_Communications_Reset_Callback;

        //Call back event internal producer or consumer heartbeat erros
        public event EventHandler<DevInfoArgs> HeartbeatError_Callback;

        //Call back event new slave node state is received, after sending an UNSAFE NMT message/HEARTBEAT message/NODEGUARD FRAME
        public event EventHandler<DevInfoArgs> PostSlaveStateChanged_Callback;

        //Call back event new slave node bootup is received
        public event EventHandler<DevInfoArgs> PostSlaveBootup_Callback;

        //Call back event timers expired (RXPDO event timer timeouts expired)
        public event EventHandler<DevInfoArgs> RxPDO_EventTimers_Callback;

        //Call back event emergency message received
        public event EventHandler<DevInfoArgs> PostEMCY_Callback;

        //Call back event internal state  entering INITIALIZATION
        public event EventHandler<DevInfoArgs> Initialisation_Callback;

        //Call back event internal state  entering PRE-OPERATIONAL
        public event EventHandler<DevInfoArgs> PreOperational_Callback;

        //Call back event internal state  entering OPERATIONAL
        public event EventHandler<DevInfoArgs> Operational_Callback;

        //Call back event internal state  entering STOPPED
        public event EventHandler<DevInfoArgs> Stopped_Callback;

        //Call back event SYNC Message received
        public event EventHandler<DevInfoArgs> PostSync_Callback;

        //Call back event TPDO messages received
        public event EventHandler<DevInfoArgs> PostTPDO_Callback;

        //Call back event node guarding error
        public event EventHandler<DevInfoArgs> NodeGuardError_Callback;

        //Call back event for storing OD Parameters in the config file
        public event EventHandler<DevInfoArgs> StoreODSubIndex_Callback;

        //Call back event for InitSuccesfully
        public event Action InitSuccesfully_Callback;

        //Call back event when nodeId is changes
        public event Action<byte> NodeIdChanged_Callback;

        #endregion Events

        /// <summary>
        /// Filled from the [DeviceInfo] keys VendorNumber, ProductNumber and RevisionNumber, each
        /// parsed as hexadecimal.
        /// </summary>
        public uint VendorID { get; private set; }
        public uint ProductCode { get; private set; }
        public uint RevisionNumber { get; private set; }
        /// <summary>
        /// Set only by Init and SetNodeId. Heartbeat, boot-up and node-guard frames compute 0x700 +
        /// NodeID at send time. $NODEID default values in the EDS are resolved against the value
        /// held while the file is parsed.
        /// </summary>
        public byte NodeID { get; private set; }
        /// <summary>
        /// Must be set before the three-argument Init, which returns false without it.
        /// SendCanDataToDriver and SlaveSendBootUp call it directly.
        /// </summary>
        public ICanOpenDriver Driver { get; set; }
        /// <summary>
        /// When true, DriverCanDataReceived drops every incoming frame and SendCanDataToDriver
        /// returns false without sending. SlaveSendBootUp calls Driver.SendMsg directly, so this
        /// flag does not hold back the boot-up frame.
        /// </summary>
        public bool BlockCommunication { get; set; }
        public string VendorName { get; private set; } = string.Empty;
        public string ProductName { get; private set; } = string.Empty;
        /// <summary>
        /// Filled by SetMappedObjects from the mapping entries. SetMappedObjects only appends;
        /// LoadDictionary is what clears both lists.
        /// </summary>
        public List<MappedObject> RXMappedObjects { get; set; } = new List<MappedObject>();
        public List<MappedObject> TXMappedObjects { get; set; } = new List<MappedObject>();

        #region Private variables

        /// <summary>
        /// Taken from SimpleBootUpSlave in [DeviceInfo], where any value other than "0" means true.
        /// When false, CanDispatch ignores NMT frames, and entering Pre_operational broadcasts a
        /// node reset and moves straight on to Operational.
        /// </summary>
        private bool iam_a_slave = true;

        /// <summary>
        /// Sent as (byte)State in heartbeat and node-guard replies. It is checked by sendSDO,
        /// ProceedNMTstateChange and SetState.
        /// </summary>
        protected NodeState State = NodeState.Unknown_state; /* NMT state of local node for the device*/
        protected NodeState PreviousState = NodeState.Unknown_state; /*  Previous state */
        /// <summary>
        /// State last reported by each remote node, indexed by node ID. Guarding polls only entries
        /// other than Unknown_state and other than this node's own ID. Heartbeat and guarding
        /// timeouts set an entry to Disconnected.
        /// </summary>
        private NodeState[] NMTTable = new NodeState[NMT_MAX_NODE_ID];
        /// <summary>
        /// Each cs field is 1 (or true) while its service runs. CanDispatch gates every frame type
        /// on these flags. SwitchCommunicationState starts or stops a service only when the
        /// requested value differs from the one stored here.
        /// </summary>
        private CommunicationState ComState = new CommunicationState()
        {
            csBoot_Up = 0,
            csSDO = 0,
            csEmergency = 0,
            csSYNC = 0,
            csLifeGuard = 0,
            csPDO = 0,
            csLSS = false
        }; /*Active service list of the device */
        /// <summary>
        /// Indexes listed in [MandatoryObjects], [OptionalObjects] and [ManufacturerObjects].
        /// ProcessSection loads an object section only when its index is in one of these lists, so
        /// those list sections must come before the object sections they cover in the file.
        /// </summary>
        private readonly List<ushort> mandatoryObjects = new List<ushort>();
        private readonly List<ushort> optionalObjects = new List<ushort>();
        private readonly List<ushort> manufacturerObjects = new List<ushort>();
        /// <summary>
        /// Counts from [DeviceInfo]. NrOfTXPDO sizes PDOStatusList in RefreshPDO and NrOfRXPDO
        /// sizes RxPDO_EventTimers in Init. Both default to 1 when the file omits them.
        /// </summary>
        private int NrOfTXPDO = 1;
        private int NrOfRXPDO = 1;
        private List<UInt32> errorList = new List<uint>(); //<! OD entry 0x1003 - "predefined error field"
        /// <summary>
        /// Raw 32-bit values of 0x1016 sub-indices 1..n. Bits 16-23 hold the watched node ID and
        /// bits 0-15 the timeout in milliseconds, so 0x000503E8 watches node 5 with a 1000 ms
        /// timeout.
        /// </summary>
        private List<UInt32> ConsumerHeartbeatEntries = new List<uint>();
        /// <summary>
        /// One timer per consumer heartbeat value, at the same position. Entries start null;
        /// HeartbeatInit or ProceedNODE_GUARD creates them.
        /// </summary>
        private List<Timer> ConsumerHeartbeatTimers = new List<Timer>();
        /// <summary>
        /// Guard periods left for each node. A counter is loaded with LifeTimeFactor when guarding
        /// starts and on every reply, decremented by GuardTimeAlarm on every tick, and reported
        /// when it reaches 0.
        /// </summary>
        private byte[] nodeGuardStatus = new byte[NMT_MAX_NODE_ID];
        /// <summary>
        /// Holds the LSS mode, the node ID staged by SetNodeID and the bits of matched identity
        /// fields. StartDevice replaces it with a fresh instance.
        /// </summary>
        protected LssTransfer TransferLss = new LssTransfer();
        /// <summary>
        /// The key is the 16-bit object index. Each ODEntry's SubEntry list is indexed by
        /// sub-index, so position n must hold sub-index n; AddODEntry keeps this by filling gaps.
        /// </summary>
        public Dictionary<ushort, ODEntry> ObjectDictionary = new Dictionary<ushort, ODEntry>(); //<! CANOPEN object dictionary
        /// <summary>
        /// One PDOStatus per TPDO, in order: position n belongs to the communication entry
        /// quickIndexFirst.PDO_TRS + n. SendPDOevent, BuildPDO and the timer handlers all rely on
        /// this alignment.
        /// </summary>
        private List<PDOStatus> PDOStatusList = new List<PDOStatus>();
        /// <summary>
        /// One timer per RPDO, in order, created by Init. ProceedPDO sets its interval from
        /// sub-index 5 of the matching RPDO communication entry when a frame arrives.
        /// </summary>
        private List<Timer> RxPDO_EventTimers = new List<Timer>(); //<!Event timers for the TPDO
        /// <summary>
        /// First and last object index present in each communication range: SDO server, SDO client,
        /// RPDO, RPDO mapping, TPDO and TPDO mapping. A value of 0 means the range is empty. Loops
        /// from First to Last assume that every index in between exists in ObjectDictionary.
        /// </summary>
        private struct QuickIndex
        {
            public ushort SDO_SVR; //<! Object dictionary index of SDO server
            /// <summary>
            /// Client parameter index. Sub-index 3 of each client entry holds the server node ID
            /// that GetSDOClientFromNodeId searches for.
            /// </summary>
            public ushort SDO_CLT;
            public ushort PDO_RCV; //<! Receive PDO communication paramter index
            public ushort PDO_RCV_MAP; //<! Receive PDO mapping index
            /// <summary>
            /// TPDO communication index; PDO_TRS_MAP is the matching mapping index.
            /// </summary>
            public ushort PDO_TRS;
            public ushort PDO_TRS_MAP;
        }
        /// <summary>
        /// Set by RefreshQuickIndex. AddPDORX and AddPDORXMap extend the RPDO ranges as they add
        /// entries.
        /// </summary>
        private QuickIndex quickIndexFirst;
        private QuickIndex quickIndexLast;

        /// <summary>
        /// The SDO lines. A line is free while its state is SDO_RESET; getSDOfreeLine hands out the
        /// first free one and resetSDOline returns it. Init fills the list with
        /// SDO_MAX_SIMULTANEOUS_TRANSFERS lines.
        /// </summary>
        private List<TransferSDO> transfers = new List<TransferSDO>(SDO_MAX_SIMULTANEOUS_TRANSFERS);

        /// <summary>
        /// Single slots filled by readNetworkDictWithValueCallback and
        /// writeNetworkDictWithValueCallback and used by CheckReadSDO and CheckWriteSDO. A later
        /// request replaces the callback of an earlier one that is still in progress.
        /// </summary>
        private Action<object> sdoReadResCallback;
        private Action<object> sdoWriteResCallback;
        /// <summary>
        /// ODType code that CheckReadSDO uses to decode the uploaded bytes.
        /// </summary>
        private byte sdoReadDataType;

        /// <summary>
        /// Read from 0x1024 in Init. SetNodeId moves it to 0x80 + the new ID when it still equals
        /// 0x80 + the old ID.
        /// </summary>
        private uint error_cobid;
        private Timer syncTimer;
        /// <summary>
        /// When bit 30 (0x40000000) is set and Sync_Cycle_Period is above 0, this node produces
        /// SYNC frames. The low 11 bits are the frame ID that sendSYNCMessage uses.
        /// </summary>
        private uint COB_ID_Sync;
        /// <summary>
        /// Given directly to syncTimer.Interval, so it is treated as milliseconds; 0 disables SYNC
        /// production.
        /// </summary>
        private uint Sync_Cycle_Period;

        #endregion Private variables

        #region Constructor
        /// <summary>
        /// Stores the driver used for sending; Init still has to be called to load a dictionary.
        /// </summary>
        public CanOpenDev(ICanOpenDriver canDriverInterface)
        {
            Driver = canDriverInterface;
        }
        /// <summary>
        /// Creates a device without a driver. LoadSlavePDOToMaster uses such an instance only to
        /// parse a slave EDS; any send on it would dereference a null Driver.
        /// </summary>
        public CanOpenDev()
        {
        }

        #endregion 

        #region Public functions
        /// <summary>
        /// Adds func to the sub-entry's callback list; SetODEntry runs every callback after a
        /// successful write of that sub-entry. An unknown index or sub-index is ignored without
        /// error.
        /// </summary>
        public void SetCallback(Func<CanOpenDev, ushort, byte, uint> func, ushort index, byte subindex)
        {
            if (ObjectDictionary.ContainsKey(index) && ObjectDictionary[index].SubEntry.Count > subindex)
            {
                ObjectDictionary[index].SubEntry[subindex].Callbacks.Add(func);
            }

        }
        /// <summary>
        /// Sets only the node ID. Unlike the three-argument overload, nothing is loaded and no
        /// state changes.
        /// </summary>
        public void Init(byte nodeID)
        {
            NodeID = nodeID;
        }
        /// <summary>
        /// Returns false when Driver is null or the file does not exist; otherwise reloads
        /// everything and returns true. Calling it again resets all runtime state, stopping each
        /// old timer before its list is cleared.
        /// </summary>
        public bool Init(string pathToEDSFile, byte nodeID, bool goToInitState)
        {
            if (Driver != null)
            {
                // NodeID is set before LoadDictionary so that $NODEID default values resolve
                // against the new ID.
                NodeID = nodeID;
                if (File.Exists(pathToEDSFile))
                {
                    LoadDictionary(pathToEDSFile);
                    // RefreshPDO must follow LoadDictionary because NrOfTXPDO comes from the
                    // [DeviceInfo] section just parsed.
                    RefreshPDO();
                    #region Error Handler variables
                    //RxPDO timers
                    for (int i = 0; i < RxPDO_EventTimers.Count; i++)
                    {
                        // Old timers are stopped before the list is cleared, so none of them fires
                        // against the new configuration.
                        RxPDO_EventTimers[i]?.Stop();
                    }
                    RxPDO_EventTimers.Clear();
                    for (int i = 0; i < NrOfRXPDO; i++)
                    {
                        // Created without an interval; ProceedPDO sets the interval and starts the
                        // timer when a matching RPDO arrives.
                        RxPDO_EventTimers.Add(new Timer());
                        RxPDO_EventTimers[i].Elapsed += RxPDO_EventTimers_Elapsed;
                    }
                    //SDO
                    for (int i = 0; i < transfers.Count; i++)
                    {
                        if (transfers[i] != null && transfers[i].timer != null)
                        {
                            transfers[i].timer.Stop();
                        }
                    }
                    transfers.Clear();
                    // New lines start in SDO_RESET, which is the default SDOStatus, so all four
                    // are free.
                    for (int i = 0; i < SDO_MAX_SIMULTANEOUS_TRANSFERS; i++)
                    {
                        transfers.Add(new TransferSDO());
                    }


                    // State and ComState are reset so that the later SetState(Initialisation) sees
                    // a change and SwitchCommunicationState finds every service off, then starts
                    // each one fresh.
                    State = NodeState.Unknown_state;
                    ComState = new CommunicationState
                    {
                        csBoot_Up = 0,
                        csEmergency = 0,
                        csLifeGuard = 0,
                        csLSS = false,
                        csPDO = 0,
                        csSDO = 0,
                        csSYNC = 0
                    };
                    //Heartbeat and HeartbeatState
                    if (ObjectDictionary.ContainsKey(0x1016))
                    {
                        // Sub-index 0 of 0x1016 gives the entry count. The loop below reads
                        // sub-indices 1..count, so the EDS must define all of them.
                        ConsumerHeartbeatCount = Convert.ToByte(ObjectDictionary[0x1016].SubEntry[0].Value);
                    }
                    else
                    {
                        ConsumerHeartbeatCount = 0;
                    }
                    ConsumerHeartbeatEntries.Clear();
                    for (int i = 0; i < ConsumerHeartbeatTimers.Count; i++)
                    {
                        ConsumerHeartbeatTimers[i]?.Stop();
                    }
                    ConsumerHeartbeatTimers.Clear();

                    for (int i = 0; i < ConsumerHeartbeatCount; i++)
                    {
                        ConsumerHeartbeatEntries.Add(Convert.ToUInt32(ObjectDictionary[0x1016].SubEntry[i + 1].Value));
                        // Timers stay null here; HeartbeatInit creates those whose time is
                        // non-zero.
                        ConsumerHeartbeatTimers.Add(null);
                    }
                    if (ObjectDictionary.ContainsKey(0x1017))
                    {
                        ProducerHeartbeatTime = Convert.ToUInt32(ObjectDictionary[0x1017].SubEntry[0].Value);
                    }
                    else
                    {
                        ProducerHeartbeatTime = 0;
                    }
                    ProducerHeartbeatTimer?.Stop();
                    // Nulled so that HeartbeatInit builds a new timer and attaches its handler
                    // exactly once.
                    ProducerHeartbeatTimer = null;
                    // Remote node states are dropped; every entry returns to the enum's default
                    // value.
                    NMTTable = new NodeState[NMT_MAX_NODE_ID];
                    GuardTimeTimer?.Stop();
                    GuardTimeTimer = null;
                    if (ObjectDictionary.ContainsKey(0x100C))
                    {
                        GuardTime = Convert.ToUInt16(ObjectDictionary[0x100C].SubEntry[0].Value);
                    }
                    else
                    {
                        GuardTime = 0;
                    }
                    if (ObjectDictionary.ContainsKey(0x100D))
                    {
                        LifeTimeFactor = Convert.ToByte(ObjectDictionary[0x100D].SubEntry[0].Value);
                    }
                    else
                    {
                        LifeTimeFactor = 0;
                    }
                    // Guard counters are zeroed; NodeguardInit reloads them for the nodes it
                    // tracks.
                    nodeGuardStatus = new byte[NMT_MAX_NODE_ID];
                    syncTimer?.Stop();
                    syncTimer = null;
                    if (ObjectDictionary.ContainsKey(0x1005))
                    {
                        // Bit 30 of this value and the period below decide whether startSYNC runs
                        // the SYNC producer timer.
                        COB_ID_Sync = Convert.ToUInt32(ObjectDictionary[0x1005].SubEntry[0].Value);
                    }
                    else
                    {
                        COB_ID_Sync = 0;
                    }
                    if (ObjectDictionary.ContainsKey(0x1006))
                    {
                        Sync_Cycle_Period = Convert.ToUInt32(ObjectDictionary[0x1006].SubEntry[0].Value);
                    }
                    else
                    {
                        Sync_Cycle_Period = 0;
                    }

                    // The next node-guard reply is sent without bit 7.
                    toggle = false;
                    if (ObjectDictionary.ContainsKey(0x1024))
                    {
                        error_cobid = Convert.ToUInt32(ObjectDictionary[0x1024].SubEntry[0].Value);
                    }
                    else
                    {
                        error_cobid = 0;
                    }
                    #endregion Error Handler variables

                    // RefreshQuickIndex must run before SetMappedObjects, which walks the mapping
                    // ranges it computes.
                    RefreshQuickIndex();
                    SetMappedObjects();

                    if (goToInitState)
                    {
                        // Entering Initialisation cascades to Pre_operational inside SetState and
                        // sends the boot-up frame.
                        SetState(this, NodeState.Initialisation);
                    }
                    // Raised after a successful load, whether or not a state change was requested.
                    InitSuccesfully_Callback?.Invoke();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Do extra actions needed when entering the Initialisation state
        /// (For Master implemenation extra actions needed for starting the slave)
        /// </summary>
        protected virtual void StartDevice()
        {
            // A fresh LssTransfer puts LSS back to mode 0 (Waiting) with no staged node ID and no
            // identity match before the node restarts. Overrides add master-specific steps.
            TransferLss = new LssTransfer();
            SetState(this, NodeState.Initialisation);
        }

        /// <summary>
        /// Do extra actions needed when entering the stop state
        /// (For Master implemenation extra actions needed for stopping the slave)
        /// </summary>
        protected virtual void StopDevice()
        {
            // SetState refuses Stopped and returns 0xFF while State is Unknown_state, so this has
            // no effect before a state has been entered.
            SetState(this, NodeState.Stopped);
        }

        /// <summary>
        /// Configures local PDO structure as master based on slave PDO in slave od
        /// Allows for device definition as master, when no master can is used
        /// </summary>
        /// <param name="pathToSlaveEDSFile"></param>
        /// <param name="slaveID"></param>
        /// <param name="master"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public static void LoadSlavePDOToMaster(string pathToSlaveEDSFile, byte slaveID, CanOpenDev master)
        {
            // The slave's TPDO communication entries (0x1800-0x19FF) become the master's next RPDO
            // communication entries from 0x1400. Its TPDO mappings (0x1A00-0x1BFF) become RPDO
            // mappings from 0x1600, together with the objects they map. The master's quick indices
            // must already be current, as after Init, because AddPDORX and AddPDORXMap continue
            // from them.
            if (master == null)
            {
                throw new ArgumentNullException(nameof(master));
            }
            // The temporary slave has no driver and is used only to parse the EDS. slaveID
            // resolves its $NODEID values, such as the TPDO COB-IDs.
            var slave = new CanOpenDev();
            if (File.Exists(pathToSlaveEDSFile))
            {
                slave.NodeID = slaveID;
                slave.LoadDictionary(pathToSlaveEDSFile);
                // Communication entries are added before mappings. Both loops move the slave's
                // ODEntry objects themselves into the master after renaming and re-indexing them.
                foreach (var entry in slave.ObjectDictionary.Where(a => a.Key >= 0x1800 && a.Key < 0x1A00)
                    .Select(b => b.Value))
                {
                    master.AddPDORX(entry);
                }
                foreach (var entry in slave.ObjectDictionary.Where(a => a.Key >= 0x1A00 && a.Key < 0x1C00)
                    .Select(b => b.Value))
                {
                    master.AddPDORXMap(entry, slave);
                }
                // RefreshPDO rebuilds PDOStatusList from NrOfTXPDO, which AddPDORX raised once per
                // added entry. SetMappedObjects then appends the newly mapped objects.
                master.RefreshPDO();
                master.SetMappedObjects();
            }
        }

        /// <summary>
        ///  Checks and process CAN msg that is received by driver and is relevant to CanOpen.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DriverCanDataReceived(object sender, CanMsgEventArgs e)
        {
            // Meant to be attached to the driver's receive event. The frame is processed
            // synchronously on the caller's thread, so every event raised while handling it also
            // runs on that thread.
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }
            // Frames are dropped silently while BlockCommunication is set.
            if (BlockCommunication) { return; }

            CanDispatch(this, e.msg);
        }

        /// <summary>
        /// If communication is not blocked, sets CAN message in Driver message queue for transmission over CAN line.
        /// </summary>
        /// <param name="canMsg"></param>
        /// <returns>true if message has been successfully placed in the queue,
        /// false if communication for device is blocked or driver's current state does not support message transmission</returns>
        public bool SendCanDataToDriver(CanMsg canMsg)
        {
            if (BlockCommunication) { return false; }
            // Driver must be set; its result is returned unchanged.
            return Driver.SendMsg(canMsg);
        }

        /// <summary>
        /// Add an entry to the CANOPEN object dictionary
        /// </summary>
        /// <param name="index">index in dictionary</param>
        /// <param name="subindex">subindex in dictionary</param>
        /// <param name="entry">the entry of the object dictionary</param>
        protected void AddODEntry(ushort index, byte subindex, ODSubEntry entry)
        {
            // Entries whose ObjectType is 0x07 are stored as sub-entries at their sub-index. Any
            // other ObjectType describes the whole object, so its fields are copied onto the
            // ODEntry itself.
            if (entry == null)
            {
                throw new ArgumentNullException(nameof(entry));
            }
            if (!ObjectDictionary.ContainsKey(index))
            {
                ObjectDictionary[index] = new ODEntry();
            }
            //if subentry is added in subindex sequence add it at end of list 
            if (entry.ObjectType == 0x07)
            {
                //try adding in sequence
                if (ObjectDictionary[index].SubEntry.Count == subindex)
                {
                    // A Count equal to subindex means the new sub-entry comes next in order, so
                    // this Insert acts as an append.
                    ObjectDictionary[index].SubEntry.Insert(subindex, entry);
                    return;
                }

                // An existing slot is overwritten, so a later section for the same sub-index wins.
                if (ObjectDictionary[index].SubEntry.Count > subindex)
                {
                    ObjectDictionary[index].SubEntry[subindex] = entry;
                    return;
                }
                //fill all sub index until we have right index amount
                while (ObjectDictionary[index].SubEntry.Count < subindex)
                {
                    // Gaps are filled with read/write uint32 placeholders so that list position
                    // keeps matching sub-index. With index 0x1A00, Count 2 and subindex 5, fillers
                    // go to positions 2, 3 and 4 with Index built from hex text ("1A00" + "02" =
                    // 0x1A0002, and so on). The entry is then inserted at 5.
                    ObjectDictionary[index].SubEntry.Add(new ODSubEntry()
                    {
                        Type = ODType.uint32,
                        Value = (UInt32)0,
                        Name = "Compatibility Entry",
                        Attribute = ODAttribute.WritePermission | ODAttribute.ReadPermission,
                        Callbacks = new List<Func<CanOpenDev, ushort, byte, uint>>(),
                        Index = Convert.ToUInt32(index.ToString("X4") + ObjectDictionary[index].SubEntry.Count.ToString("X2"), 16)
                    });
                }
                ObjectDictionary[index].SubEntry.Insert(subindex, entry);
            }
            else
            {
                // The section's Callbacks are copied into a new list, so the ODEntry never shares
                // that list object with the parsed entry; SubEntry is left untouched.
                ODEntry temp = ObjectDictionary[index];
                temp.Attribute = entry.Attribute;
                temp.Callbacks = new List<Func<CanOpenDev, ushort, byte, uint>>();
                temp.Callbacks.AddRange(entry.Callbacks);
                temp.Index = entry.Index;
                temp.Name = entry.Name;
                temp.Type = entry.Type;
                temp.Value = entry.Value;
            }
        }
        #endregion Public functions

        #region Private Read EDS File
        /// <summary>
        /// reads part of an EDS file and adds relevant information to device
        /// </summary>
        /// <param name="section">list of string where each entry is a single line read from an EDS/DCF file</param>
        /// <param name="device">device of which</param>
        private void ProcessSection(List<string> section, CanOpenDev device)
        {
            // Handles one section, whose first line is the header. Known headers are compared
            // exactly, including case; any other header is treated as a possible object section.
            if (section.Count == 0)
            { return; }

            string sectionName = section[0];
            switch (sectionName)
            {
                case ("[DeviceInfo]"):
                    foreach (var entry in section.Where(a => a != "[DeviceInfo]"))
                    {
                        // Only lines with exactly one '=' are used; keys in this section are
                        // compared case-insensitively.
                        string[] line = entry.Split('=');
                        if (line.Length == 2)
                        {
                            string description = line[0];
                            if (string.Equals(description, "vendorname", StringComparison.InvariantCultureIgnoreCase))
                            {
                                device.VendorName = line[1];
                            }
                            else if (string.Equals(description, "vendornumber", StringComparison.InvariantCultureIgnoreCase))
                            {
                                // "0x" is removed and the rest is always parsed as hexadecimal, so
                                // "0x100" and "100" both give 256. A value that is not hex throws.
                                device.VendorID = UInt32.Parse(line[1].Replace("0x", string.Empty), System.Globalization.NumberStyles.HexNumber);
                            }
                            else if (string.Equals(description, "productname", StringComparison.InvariantCultureIgnoreCase))
                            {
                                device.ProductName = line[1];
                            }
                            else if (string.Equals(description, "productnumber", StringComparison.InvariantCultureIgnoreCase))
                            {
                                device.ProductCode = UInt32.Parse(line[1].Replace("0x", string.Empty), System.Globalization.NumberStyles.HexNumber);
                            }
                            else if (string.Equals(description, "revisionnumber", StringComparison.InvariantCultureIgnoreCase))
                            {
                                device.RevisionNumber = UInt32.Parse(line[1].Replace("0x", string.Empty), System.Globalization.NumberStyles.HexNumber);
                            }
                            else if (string.Equals(description, "simplebootupslave", StringComparison.InvariantCultureIgnoreCase))
                            {
                                // Any value other than "0" marks the device as a slave.
                                device.iam_a_slave = line[1] != "0";
                            }
                            else if (string.Equals(description, "nroftxpdo", StringComparison.InvariantCultureIgnoreCase))
                            {
                                // Int32.Parse throws on a non-numeric value and nothing here
                                // catches it, so a bad count stops the load.
                                device.NrOfTXPDO = Int32.Parse(line[1]);
                            }
                            else if (string.Equals(description, "nrofrxpdo", StringComparison.InvariantCultureIgnoreCase))
                            {
                                device.NrOfRXPDO = Int32.Parse(line[1]);
                            }
                        }
                    }
                    break;
                case ("[MandatoryObjects]"):
                    foreach (var entry in section.Where(a => a != "[MandatoryObjects]"))
                    {
                        string[] line = entry.Split('=');
                        if (line.Length == 2)
                        {
                            try
                            {
                                // Only lines whose key is a decimal number are kept, so the line
                                // giving the object count is skipped. The value is a hex index;
                                // bad values are swallowed by the catch below.
                                if (ushort.TryParse(line[0], out ushort _))
                                {
                                    device.mandatoryObjects.Add(UInt16.Parse(line[1].Replace("0x", string.Empty), System.Globalization.NumberStyles.HexNumber));
                                }
                            }
                            catch (Exception)
                            {
                                // ignored
                            }
                        }
                    }
                    break;
                case ("[OptionalObjects]"):
                    foreach (var entry in section.Where(a => a != "[OptionalObjects]"))
                    {
                        string[] line = entry.Split('=');
                        if (line.Length == 2)
                        {
                            try
                            {
                                if (ushort.TryParse(line[0], out ushort _))
                                {
                                    device.optionalObjects.Add(UInt16.Parse(line[1].Replace("0x", string.Empty), System.Globalization.NumberStyles.HexNumber));
                                }
                            }
                            catch (Exception)
                            {
                                //ignored
                            }
                        }
                    }
                    break;
                case ("[ManufacturerObjects]"):
                    foreach (var entry in section.Where(a => a != "[ManufacturerObjects]"))
                    {
                        string[] line = entry.Split('=');
                        if (line.Length == 2)
                        {
                            try
                            {
                                if (ushort.TryParse(line[0], out ushort _))
                                {
                                    device.manufacturerObjects.Add(UInt16.Parse(line[1].Replace("0x", string.Empty), System.Globalization.NumberStyles.HexNumber));
                                }
                            }
                            catch (Exception)
                            {
                                //ignored
                            }
                        }
                    }
                    break;
                case ("[FileInfo]"):
                    //Skip
                    break;
                case ("[Comments]"):
                    //Skip
                    break;
                case ("[DummyUsage]"):
                    //Skip
                    break;
                default:
                    {
                        // Headers shorter than three characters are ignored.
                        if (section[0].Length >= 3) //EDS Sections shorter then 3 character are skipped
                        {
                            bool cont = false;
                            bool sectionIsIndex = false;
                            byte subindex = 0;
                            ushort index = 0;
                            // A header like "[1018sub2]" splits on "sub" into "1018" and "2", both
                            // read as hex, giving index 0x1018 and sub-index 2. The match on "sub"
                            // is case-sensitive.
                            if (section[0].Contains("sub"))
                            {
                                var indexSubIndex = section[0].Replace("[", string.Empty).Replace("]", string.Empty).Split(new[] { "sub" }, StringSplitOptions.RemoveEmptyEntries);
                                subindex = Byte.Parse(indexSubIndex[1], System.Globalization.NumberStyles.HexNumber);
                                index = UInt16.Parse(indexSubIndex[0], System.Globalization.NumberStyles.HexNumber);
                                cont = true;
                            }
                            else
                            {
                                // A header without "sub" is a whole object with sub-index 0.
                                // Headers that are not hex numbers fail TryParse and are skipped.
                                sectionIsIndex = UInt16.TryParse(section[0].Replace("[", string.Empty).Replace("]", string.Empty), System.Globalization.NumberStyles.HexNumber, null, out index);
                            }
                            // Only indexes listed in the object-list sections are loaded.
                            // Sub-sections of a listed index are loaded too, since they share its
                            // index.
                            if ((cont || sectionIsIndex) && (device.mandatoryObjects.Contains(index) || device.optionalObjects.Contains(index) || device.manufacturerObjects.Contains(index)))
                            {
                                //a new subindex is found
                                //now read lines till we hit a new section or end of section
                                ODSubEntry entry = new ODSubEntry();
                                // Index packs the object index and sub-index as index << 8 | sub,
                                // built through hex text: 0x1018 and 2 give "101802", which is
                                // 0x101802.
                                entry.Index = UInt32.Parse(index.ToString("X4") + subindex.ToString("X2"), System.Globalization.NumberStyles.HexNumber);
                                var lineIndex = 1;
                                while (lineIndex < section.Count)
                                {
                                    string[] line = section[lineIndex].Split('=');
                                    if (line.Length == 2)
                                    {
                                        string description = line[0];
                                        // Keys are case-sensitive here, unlike in [DeviceInfo].
                                        switch (description)
                                        {
                                            case "ParameterName":
                                                entry.Name = line[1];
                                                break;

                                            case "ObjectType":
                                                entry.ObjectType = Byte.Parse(line[1].Replace("0x", string.Empty), System.Globalization.NumberStyles.HexNumber);
                                                break;

                                            // DataType must come before DefaultValue in the
                                            // section, because ConvertToType uses entry.Type. If
                                            // the type is still unset, the default value is kept
                                            // as a plain string.
                                            case "DataType":
                                                entry.Type = (ODType)UInt16.Parse(line[1].Replace("0x", string.Empty), System.Globalization.NumberStyles.HexNumber);
                                                break;

                                            // Only ro, rw and wo are recognised. Any other access
                                            // text leaves Attribute at 0, so GetODEntry with
                                            // access checking refuses reads and SetODEntry with
                                            // checking refuses writes.
                                            case "AccessType":
                                                switch (line[1])
                                                {
                                                    case "ro":
                                                        entry.Attribute = ODAttribute.ReadPermission;
                                                        break;

                                                    case "rw":
                                                        entry.Attribute = ODAttribute.WritePermission | ODAttribute.ReadPermission;
                                                        break;

                                                    case "wo":
                                                        entry.Attribute = ODAttribute.WritePermission;
                                                        break;
                                                }
                                                break;

                                            case "DefaultValue":
                                                if (line[1].Contains("$NODEID")) //The default value is the NODEID + the value
                                                {
                                                    // "$NODEID+0x180" becomes "0x180" once the token and
                                                    // '+' are removed. It is converted with the entry
                                                    // type and NodeID is added, so with NodeID 5 the
                                                    // value is 0x185, stored as a uint.
                                                    var possibleValue = (uint?)ConvertToType(line[1].Replace("$NODEID", string.Empty).Replace("+", string.Empty), entry.Type);
                                                    if (possibleValue != null)
                                                    {
                                                        entry.Value = possibleValue.Value + device.NodeID;
                                                    }
                                                }
                                                else
                                                {
                                                    // When conversion fails the previous Value is kept,
                                                    // which is null unless an earlier DefaultValue line
                                                    // set it.
                                                    entry.Value = ConvertToType(line[1], entry.Type) ?? entry.Value;
                                                }
                                                break;
                                        }
                                    }
                                    lineIndex++;
                                }
                                // The entry is added only after the whole section is read, so line
                                // order within the section matters only for DataType before
                                // DefaultValue.
                                device.AddODEntry(index, subindex, entry);
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Refreshes indexes of quick indices based on the current object dictionary
        /// </summary>
        private void RefreshQuickIndex()
        {
            //get all indexes closest to the quick index
            if (ObjectDictionary.ContainsKey(0x1200))
            {
                // Each First value is the range's base index when that exact index exists,
                // otherwise 0, even if later indexes of the range exist.
                quickIndexFirst.SDO_SVR = 0x1200;
            }
            else
            {
                quickIndexFirst.SDO_SVR = 0;
            }

            if (ObjectDictionary.ContainsKey(0x1280))
            {
                quickIndexFirst.SDO_CLT = 0x1280;
            }
            else
            {
                quickIndexFirst.SDO_CLT = 0;
            }
            if (ObjectDictionary.ContainsKey(0x1400))
            {
                quickIndexFirst.PDO_RCV = 0x1400;
            }
            else
            {
                quickIndexFirst.PDO_RCV = 0;
            }
            if (ObjectDictionary.ContainsKey(0x1600))
            {
                quickIndexFirst.PDO_RCV_MAP = 0x1600;
            }
            else
            {
                quickIndexFirst.PDO_RCV_MAP = 0;
            }
            if (ObjectDictionary.ContainsKey(0x1800))
            {
                quickIndexFirst.PDO_TRS = 0x1800;
            }
            else
            {
                quickIndexFirst.PDO_TRS = 0;
            }
            if (ObjectDictionary.ContainsKey(0x1A00))
            {
                quickIndexFirst.PDO_TRS_MAP = 0x1A00;
            }
            else
            {
                quickIndexFirst.PDO_TRS_MAP = 0;
            }
            // Each Last value is the highest key in the range, or 0 from FirstOrDefault when there
            // is none. Loops from First to Last step through every index, so the indexes of a
            // range must be contiguous.
            quickIndexLast.SDO_SVR = ObjectDictionary.Keys.Where(a => a >= 0x1200 && a <= 0x127F).OrderByDescending(b => b).FirstOrDefault();
            quickIndexLast.SDO_CLT = ObjectDictionary.Keys.Where(a => a >= 0x1280 && a <= 0x12FF).OrderByDescending(b => b).FirstOrDefault();
            quickIndexLast.PDO_RCV = ObjectDictionary.Keys.Where(a => a >= 0x1400 && a < 0x15FF).OrderByDescending(b => b).FirstOrDefault();
            quickIndexLast.PDO_RCV_MAP = ObjectDictionary.Keys.Where(a => a >= 0x1600 && a < 0x17FF).OrderByDescending(b => b).FirstOrDefault();
            quickIndexLast.PDO_TRS = ObjectDictionary.Keys.Where(a => a >= 0x1800 && a < 0x19FF).OrderByDescending(b => b).FirstOrDefault();
            quickIndexLast.PDO_TRS_MAP = ObjectDictionary.Keys.Where(a => a >= 0x1A00 && a < 0x1BFF).OrderByDescending(b => b).FirstOrDefault();
        }

        /// <summary>
        /// adds a entry from a slave dictionary to the correct RXPDO array in the object dictionary
        /// </summary>
        /// <param name="entry"></param>
        private void AddPDORX(ODEntry entry)
        {
            //find correct place to add entry
            //entry length is already checked so no need to check anymore!
            //check if dictionary already contains amount of rx objects that we need to add
            bool PDO_found = false;
            // Picks the next RPDO communication index. When the range already starts at 0x1400 and
            // has room, the new index is one past the current last; when the range is empty it is
            // 0x1400 itself; otherwise nothing is added.
            if (quickIndexFirst.PDO_RCV >= 0x1400 && quickIndexLast.PDO_RCV < 0x1600 - 1)
            {
                quickIndexLast.PDO_RCV++;
                PDO_found = true;
            }
            else
            {
                if (quickIndexFirst.PDO_RCV == 0)
                {
                    quickIndexFirst.PDO_RCV = 0x1400; //copy from the master added the first PDO
                    quickIndexLast.PDO_RCV = 0x1400;
                    PDO_found = true;
                }
            }
            if (PDO_found)
            {
                // NrOfTXPDO is raised once per added entry; RefreshPDO later sizes PDOStatusList
                // from it.
                NrOfTXPDO++;
                //now add rx variant of pdo to object dictionary
                var indexOffset = (uint)(entry.Index - (quickIndexLast.PDO_RCV << 8));
                entry.Name = entry.Name.Replace("Transmit", "Receive"); //replace names from object in slave to PDO names
                foreach (var subIndexEntry in entry.SubEntry)
                {
                    subIndexEntry.Index = subIndexEntry.Index - indexOffset;
                    subIndexEntry.Name = subIndexEntry.Name.Replace("Transmit", "Receive");
                }
                entry.Index = entry.Index - indexOffset;
                // The entry is stored only if that index is free, which keeps any RPDO the master
                // already defines.
                if (!ObjectDictionary.ContainsKey((ushort)(entry.Index >> 8)))
                {
                    ObjectDictionary[(ushort)(entry.Index >> 8)] = entry;
                }
            }
        }

        /// <summary>
        /// adds a entry from a slave dictionary to the correct RXPDO_MAP array in the object dictionary
        /// Also adds all the mapped objects in the object dictionary
        /// </summary>
        /// <param name="entry"></param>
        /// <param name="source"></param>
        private void AddPDORXMap(ODEntry entry, CanOpenDev source)
        {
            bool PDO_found = false;
            // Same placement rule as in AddPDORX, applied to the mapping range that starts at
            // 0x1600.
            if (quickIndexFirst.PDO_RCV_MAP >= 0x1600 && quickIndexLast.PDO_RCV_MAP < 0x1800 - 1)
            {
                quickIndexLast.PDO_RCV_MAP++;
                PDO_found = true;
            }
            else if (quickIndexFirst.PDO_RCV_MAP == 0)
            {
                quickIndexFirst.PDO_RCV_MAP = 0x1600;
                quickIndexLast.PDO_RCV_MAP = 0x1600;
                PDO_found = true;
            }
            if (PDO_found)
            {
                // Moves the mapping entry and its sub-entries onto the chosen index, as in
                // AddPDORX.
                var indexOffset = (uint)(entry.Index - (quickIndexLast.PDO_RCV_MAP << 8));
                entry.Name = entry.Name.Replace("Transmit", "Receive");
                foreach (var subIndexEntry in entry.SubEntry)
                {
                    subIndexEntry.Index = subIndexEntry.Index - indexOffset;
                    subIndexEntry.Name = subIndexEntry.Name.Replace("Transmit", "Receive");
                }
                entry.Index = entry.Index - indexOffset;
                // Mapped objects are copied only when the mapping entry itself is new.
                if (!ObjectDictionary.ContainsKey((ushort)(entry.Index >> 8)))
                {
                    //also add all mapped objects!
                    for (var i = 1; i <= Convert.ToByte(entry.SubEntry[0].Value); i++)
                    {
                        //find next index to put object in dictionary
                        ushort index = 0x2000;
                        // Each mapped object goes to the index after the highest one already used
                        // in 0x2000-0x5FFF, or to 0x2000 when none is used. The search runs again
                        // for every object, so consecutive objects get consecutive indexes.
                        var highestUsedIndex = ObjectDictionary.Keys.Where(a => a >= 0x2000 && a < 0x6000).OrderByDescending(b => b).FirstOrDefault();
                        if (highestUsedIndex != 0)
                        {
                            index = (ushort)(highestUsedIndex + 1);
                        }
                        // Bits 16-31 of a mapping value name the object in the slave dictionary. A
                        // missing object throws KeyNotFoundException from source.ObjectDictionary.
                        var objectIndex = (ushort)(Convert.ToUInt32(entry.SubEntry[i].Value) >> 16);
                        var objectEntry = source.ObjectDictionary[objectIndex];
                        //fix the index for the mapped objects
                        indexOffset = (uint)(objectIndex - index);
                        foreach (var subIndexEntry in objectEntry.SubEntry)
                        {
                            subIndexEntry.Index = subIndexEntry.Index - indexOffset;
                        }
                        objectEntry.Index = objectEntry.Index - indexOffset;
                        // The slave's ODEntry object itself is stored in the master, not a copy.
                        ObjectDictionary[index] = objectEntry;
                    }
                    ObjectDictionary[(ushort)(entry.Index >> 8)] = entry;
                }
            }
        }

        /// <summary>
        /// Recreated PDO status list based on total count of TXPDO/RXPDO
        /// </summary>
        private void RefreshPDO()
        {
            // Old timers are stopped before the list is cleared, so none fires into the rebuilt
            // list.
            for (int i = 0; i < PDOStatusList.Count; i++)
            {
                if (PDOStatusList[i] != null)
                {
                    PDOStatusList[i].event_timer?.Stop();
                    PDOStatusList[i].inhibit_timer?.Stop();
                }
            }

            PDOStatusList.Clear();
            // One fresh PDOStatus per TPDO: counter 0, no timers and a last_message with ID 0.
            for (int i = 0; i < NrOfTXPDO; i++)
            {
                PDOStatusList.Add(new PDOStatus());
            }
        }

        /// <summary>
        /// Set all object to the mapped objects of RX/TX PDO
        /// </summary>
        private void SetMappedObjects()
        {
            //TX
            for (ushort i = quickIndexFirst.PDO_TRS_MAP; i <= quickIndexLast.PDO_TRS_MAP; i++)
            {
                // With an empty range First and Last are both 0, so the loop runs once with i = 0
                // and stops here.
                if (i == 0)
                {
                    break;
                }
                // Sub-index 0 gives the number of mapped objects. Each following sub-index holds
                // index << 16 | sub << 8 | bit length, so 0x60000108 is index 0x6000, sub-index 1,
                // 8 bits.
                for (var j = 1; j <= Convert.ToByte(ObjectDictionary[i].SubEntry[0].Value); j++)
                {
                    var objectEntry = Convert.ToUInt32(ObjectDictionary[i].SubEntry[j].Value);
                    if (ObjectDictionary.ContainsKey((ushort)(objectEntry >> 16)))
                    {
                        // Only the object index (bits 16-31) is passed, with 0 as the second
                        // argument. Objects missing from the dictionary are skipped.
                        TXMappedObjects.Add(new MappedObject((ushort)(objectEntry >> 16), 0, this));
                    }
                }
            }
            //RX
            for (ushort i = quickIndexFirst.PDO_RCV_MAP; i <= quickIndexLast.PDO_RCV_MAP; i++)
            {
                if (i == 0)
                {
                    break;
                }
                for (var j = 1; j <= Convert.ToByte(ObjectDictionary[i].SubEntry[0].Value); j++)
                {
                    var objectEntry = Convert.ToUInt32(ObjectDictionary[i].SubEntry[j].Value);
                    if (ObjectDictionary.ContainsKey((ushort)(objectEntry >> 16)))
                    {
                        RXMappedObjects.Add(new MappedObject((ushort)(objectEntry >> 16), 0, this));
                    }
                }
            }
        }
        /// <summary>
        /// Loads dictionary from file.
        /// </summary>
        /// <param name="pathToEDSFile">Path to the EDS file to load</param>
        private void LoadDictionary(string pathToEDSFile)
        {
            // The dictionary is cleared first, so a missing file leaves it empty.
            ObjectDictionary.Clear();
            if (!File.Exists(pathToEDSFile))
            {
                return;
            }
            StreamReader inputFile = new StreamReader(pathToEDSFile);
            RXMappedObjects.Clear();
            TXMappedObjects.Clear();
            List<string> section = new List<string>(); //<! a new section disribed by [.*]
            var sectionStarted = false;
            do
            {
                string line = inputFile.ReadLine();

                // A header line must start with '[' and end with ']'. Trailing spaces turn it into
                // an ordinary line of the current section.
                if ((line.Length > 0) && (line[0] == '[') && (line[line.Length - 1] == ']'))
                {
                    if (!sectionStarted)
                    {
                        sectionStarted = true;
                        section.Add(line);
                    }
                    else //process section is new section starts
                    {
                        // A new header closes the previous section, which is processed before the
                        // new one starts.
                        ProcessSection(section, this);
                        section.Clear();
                        section.Add(line);
                        sectionStarted = true;
                    }
                }
                else
                {
                    section.Add(line);
                }
            } while (!inputFile.EndOfStream);
            // The last section has no header after it, so it is processed after the loop.
            ProcessSection(section, this);
        }
        #endregion

        #region Emergency Handling functions (CiA 301)
        /// <summary>
        /// Registers OnNumberOfErrorsUpdate on 0x1003 sub-index 0, so a write to the error count
        /// runs it, and resets Error_Number. Runs when the emergency service turns on.
        /// </summary>
        private void emergencyInit(CanOpenDev device)
        {
            /* Initialize variables for EMCY server */
            if (device.ObjectDictionary.ContainsKey(0x1003))
            {
                var subEntry = device.ObjectDictionary[0x1003].SubEntry;
                if (subEntry.Count >= 1)
                {
                    // Added each time the service starts; SetODEntry runs every entry in this list
                    // after a write.
                    subEntry[0].Callbacks.Add(OnNumberOfErrorsUpdate);
                }
            }
            device.Error_Number = 0;
        }

        private void emergencyStop(CanOpenDev device)
        { /* Do nothing. Inhibit time and error registers are updated after stack command */
        }

        /// <summary>
        /// Callback for writes to 0x1003 sub-index 0. While Error_Number is 0, the first
        /// Error_History_Size entries of errorList are set to zero. Always returns 0.
        /// </summary>
        private UInt32 OnNumberOfErrorsUpdate(CanOpenDev device, ushort index, byte subindex)
        { // empty errorlist on AbortCode = 0
            if (device.Error_Number == 0x00)
            {
                for (byte i = (byte)0x00; i < device.Error_History_Size; i++)
                {
                    device.errorList[i] = 0x00;
                }
            }
            return 0;
        }

        //Process incoming EMCY msg
        private void ProceedEMCY(CanOpenDev device, CanMsg canMsg)
        {
            if (canMsg.MsgLen != 8) return; //not a valid emcy message
            // The node ID is the low 7 bits of the COB-ID, the error code is bytes 0-1
            // little-endian and the error register is byte 2. ID 0x085 with data 10 81 11 gives
            // node 5, code 0x8110 and register 0x11.
            byte nodeId = (byte)(canMsg.ID & 0x7F);
            UInt16 emcyErrorCode = (UInt16)(canMsg.Data[0] | canMsg.Data[1] << 8);
            byte emcyErrorReg = canMsg.Data[2];

            // Emergency frames are only reported through this event; no local state changes.
            if (PostEMCY_Callback != null)
            {
                PostEMCY_Callback(device, new DevInfoArgs() { dev = device, NodeID = nodeId, errorReg = emcyErrorReg, errorCode = emcyErrorCode });
            }
        }
        #endregion Emergency Handling functions (CiA 301)

        #region Life guarding and error control configuration functions (CiA 301)

        /// <summary>
        /// Starts both heartbeat and node guarding; LifeGuardStop undoes both.
        /// </summary>
        private void LifeGuardInit(CanOpenDev device)
        {
            /*Hearbeat init and NodeGuard init are */
            HeartbeatInit(device);
            NodeguardInit(device);
        }

        /// <summary>
        /// Registers the producer-time callback once and starts a one-shot consumer timer for each
        /// entry with a non-zero time. It also starts the auto-reset producer timer when
        /// ProducerHeartbeatTime is above 0.
        /// </summary>
        private void HeartbeatInit(CanOpenDev device)
        {
            if (device.ObjectDictionary.ContainsKey(0x1017))
            {
                var subEntry = device.ObjectDictionary[0x1017].SubEntry;
                // The Contains check keeps OnHeartbeatProducerUpdate from being added twice, since
                // that callback itself calls HeartbeatInit.
                if (subEntry.Count >= 1 && !subEntry[0].Callbacks.Contains(OnHeartbeatProducerUpdate))
                {
                    subEntry[0].Callbacks.Add(OnHeartbeatProducerUpdate);
                }
            }
            device.toggle = false;
            for (byte i = 0; i < device.ConsumerHeartbeatCount; i++)
            {
                // The low 16 bits are the consumer time in ms, so 0x000503E8 gives 1000 ms.
                ulong consumerTime = device.ConsumerHeartbeatEntries[i] & 0xFFFF;
                if (consumerTime > 0)
                {
                    if (device.ConsumerHeartbeatTimers[i] == null)
                    {
                        device.ConsumerHeartbeatTimers[i] = new Timer();
                    }
                    device.ConsumerHeartbeatTimers[i].Interval = consumerTime;
                    device.ConsumerHeartbeatTimers[i].Elapsed += ConsumerHeartbeatTimer_Elapsed;
                    // One-shot: each expiry raises a single alarm, and ProceedNODE_GUARD restarts
                    // the timer whenever a frame from that node arrives.
                    device.ConsumerHeartbeatTimers[i].AutoReset = false;
                    device.ConsumerHeartbeatTimers[i].Start();
                }
            }
            if (device.ProducerHeartbeatTime > 0)
            {
                ulong producerTime = device.ProducerHeartbeatTime;
                if (ProducerHeartbeatTimer == null)
                {
                    ProducerHeartbeatTimer = new Timer();
                    ProducerHeartbeatTimer.Elapsed += ProducerHeartbeatTimer_Elapsed;
                }
                // Interval in ms; AutoReset keeps the heartbeat going until HeartbeatStop.
                ProducerHeartbeatTimer.Interval = producerTime;
                ProducerHeartbeatTimer.AutoReset = true;
                ProducerHeartbeatTimer.Start();
            }
        }

        private void ProducerHeartbeatTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Runs on a timer thread, concurrently with frames handled by DriverCanDataReceived.
            ProducerHeartbeatAlarm(this);
        }

        private void ProducerHeartbeatAlarm(CanOpenDev device)
        {
            if (device.ProducerHeartbeatTime > 0)
            {
                CanMsg msg = new CanMsg();
                // The heartbeat COB-ID is 0x700 + NodeID (0x705 for node 5), with the current
                // state as the only byte.
                ushort COB_Id = (ushort)(device.NodeID + 0x700);
                msg.ID = COB_Id;
                msg.MsgLen = 1;
                msg.MsgType = MsgTypes.MSGTYPE_STANDARD;
                msg.Data[0] = (byte)device.State;
                SendCanDataToDriver(msg);
            }
            else
            {
                // A producer time set to 0 stops the timer on its next tick.
                if (ProducerHeartbeatTimer != null)
                {
                    ProducerHeartbeatTimer.Stop();
                }
            }
        }

        private void ConsumerHeartbeatTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The timer that fired is found by identity, and its position is also the position in
            // ConsumerHeartbeatEntries.
            for (int i = 0; i < ConsumerHeartbeatTimers.Count; i++)
            {
                if (ConsumerHeartbeatTimers[i] != null)
                {
                    if (ConsumerHeartbeatTimers[i].Equals(sender))
                    {
                        ConsumerHeartbeatAlarm(this, (byte)i);
                        return;
                    }
                }
            }
        }

        private void ConsumerHeartbeatAlarm(CanOpenDev device, uint id)
        {
            // The watched node ID is bits 16-23 of the entry. That node is marked Disconnected,
            // and HeartbeatError_Callback receives its ID.
            var heartbeatEntryNodeId = (byte)((device.ConsumerHeartbeatEntries[(int)id] & 0xFF0000) >> 16);
            device.ConsumerHeartbeatTimers[(int)id].Stop();
            device.NMTTable[heartbeatEntryNodeId] = NodeState.Disconnected;
            if (HeartbeatError_Callback != null)
            {
                HeartbeatError_Callback(device, new DevInfoArgs() { dev = device, NodeID = heartbeatEntryNodeId });
            }
        }

        /// <summary>
        /// Registered on 0x1017 sub-index 0. After a write it stops heartbeats, copies the new time
        /// and restarts, so the consumer timers also restart from their full interval. Returns 0.
        /// </summary>
        private UInt32 OnHeartbeatProducerUpdate(CanOpenDev device, ushort index, byte subindex)
        {
            HeartbeatStop(device);
            device.ProducerHeartbeatTime = Convert.ToUInt32(device.ObjectDictionary[index].SubEntry[subindex].Value);
            HeartbeatInit(device);
            return 0;
        }

        /// <summary>
        /// Registered on 0x100C and 0x100D sub-index 0. Stops guarding and restarts it with the
        /// current GuardTime and LifeTimeFactor fields.
        /// </summary>
        private UInt32 OnNodeGuardUpdate(CanOpenDev device, ushort index, byte subindex)
        {
            NodeguardStop(device);
            NodeguardInit(device);
            return 0;
        }

        /// <summary>
        /// Registers OnNodeGuardUpdate. Only when both GuardTime and LifeTimeFactor are non-zero
        /// does it start the auto-reset guard timer and load each tracked node's counter with
        /// LifeTimeFactor.
        /// </summary>
        private void NodeguardInit(CanOpenDev device)
        {
            if (device.ObjectDictionary.ContainsKey(0x100C))
            {
                var subEntry = device.ObjectDictionary[0x100C].SubEntry;
                if (subEntry.Count >= 1)
                {
                    subEntry[0].Callbacks.Add(OnNodeGuardUpdate);
                }
            }
            if (device.ObjectDictionary.ContainsKey(0x100D))
            {
                var subEntry = device.ObjectDictionary[0x100D].SubEntry;
                if (subEntry.Count >= 1)
                {
                    subEntry[0].Callbacks.Add(OnNodeGuardUpdate);
                }
            }

            // Guarding stays off unless both values are set, though the callbacks above are still
            // registered.
            if (device.GuardTime > 0 && device.LifeTimeFactor > 0)
            {
                if (device.GuardTimeTimer == null)
                { device.GuardTimeTimer = new Timer(); device.GuardTimeTimer.Elapsed += GuardTimeTimer_Elapsed; }
                device.GuardTimeTimer.Interval = device.GuardTime;
                device.GuardTimeTimer.AutoReset = true;
                device.GuardTimeTimer.Start();

                // Only nodes with a known state, other than this node, are guarded.
                for (byte i = 0; i < NMT_MAX_NODE_ID; i++)
                {
                    if (device.NMTTable[i] != NodeState.Unknown_state && i != device.NodeID)
                    {
                        device.nodeGuardStatus[i] = device.LifeTimeFactor;
                    }
                }
            }
        }

        private void GuardTimeTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            GuardTimeAlarm(this, 0);
        }

        /// <summary>
        /// Runs every GuardTime ms. For each tracked node, a counter at 0 raises
        /// NodeGuardError_Callback and marks the node Disconnected; then the counter drops by one
        /// and an RTR poll goes out. With LifeTimeFactor 3 and no replies, the counter goes 3, 2,
        /// 1, 0 over three ticks and the fourth tick reports the error.
        /// </summary>
        private void GuardTimeAlarm(CanOpenDev device, uint id)
        {
            if (device.GuardTime > 0)
            {
                for (byte i = 0; i < NMT_MAX_NODE_ID; i++)
                {
                    if (device.NMTTable[i] != NodeState.Unknown_state && i != device.NodeID)
                    {
                        if (device.nodeGuardStatus[i] <= 0)
                        {
                            if (device.NodeGuardError_Callback != null)
                            {
                                device.NodeGuardError_Callback(device, new DevInfoArgs() { dev = device, NodeID = i });
                            }
                            device.NMTTable[i] = NodeState.Disconnected;
                        }
                        device.nodeGuardStatus[i]--;
                        // The poll goes out on every tick, also to nodes already marked
                        // Disconnected, since they stay tracked.
                        MasterSendNMTnodeguard(device, i);
                    }
                }
            }
            else
            {
                // A GuardTime of 0 stops the timer on its next tick.
                device.GuardTimeTimer.Stop();
            }
        }

        /// <summary>
        /// Stops consumer and producer timers without discarding them, so HeartbeatInit can reuse
        /// them.
        /// </summary>
        private void HeartbeatStop(CanOpenDev device)
        {
            for (byte i = 0; i < device.ConsumerHeartbeatCount; i++)
            {
                if (device.ConsumerHeartbeatTimers[i] != null)
                {
                    device.ConsumerHeartbeatTimers[i].Stop();
                }
            }
            if (device.ProducerHeartbeatTimer != null)
            {
                device.ProducerHeartbeatTimer.Stop();
            }
        }

        private void NodeguardStop(CanOpenDev device)
        {
            if (device.GuardTimeTimer != null)
            {
                device.GuardTimeTimer.Stop();
            }
        }

        private void LifeGuardStop(CanOpenDev device)
        {
            /* Heartbeat stop and nodeguard stop  */
            HeartbeatStop(device);
            NodeguardStop(device);
        }

        /// <summary>
        /// Handles both directions on 0x700 + ID. An RTR addressed to this node gets the state
        /// reply with alternating bit 7. Any other frame is a heartbeat, boot-up or guard reply
        /// from a remote node; it updates NMTTable and restarts that node's consumer heartbeat
        /// timers.
        /// </summary>
        private void ProceedNODE_GUARD(CanOpenDev device, CanMsg canMsg) //When we are a slave and get a NG message
        {
            byte nodeId = (byte)(canMsg.ID & 0x7F);
            if (canMsg.MsgType == MsgTypes.MSGTYPE_RTR) //ToSlave
            {
                if (nodeId == device.NodeID)
                {
                    CanMsg msg = new CanMsg();
                    ushort Cob_Id = (ushort)(device.NodeID + 0x700);
                    msg.ID = Cob_Id;
                    msg.MsgLen = 1;
                    msg.MsgType = MsgTypes.MSGTYPE_STANDARD;
                    // The first reply carries the plain state; toggle then makes every second
                    // reply set bit 7 (state | 0x80).
                    msg.Data[0] = (byte)device.State;
                    if (device.toggle)
                    {
                        msg.Data[0] |= 0x80;
                        device.toggle = false;
                    }
                    else
                    {
                        device.toggle = true;
                    }

                    SendCanDataToDriver(msg);
                }
            }
            else   //ToMaster Master checking the other nodes
            {
                // Bit 7 is the toggle, so only the low 7 bits are the state.
                NodeState nodeState = (NodeState)(canMsg.Data[0] & 0x7F);
                // Any frame from the node reloads its guard counter.
                device.nodeGuardStatus[nodeId] = device.LifeTimeFactor;
                // PostSlaveStateChanged_Callback fires only on a change, and before NMTTable is
                // updated, so a handler still reads the old state from the table.
                if (device.NMTTable[nodeId] != nodeState)
                {
                    if (PostSlaveStateChanged_Callback != null)
                    {
                        PostSlaveStateChanged_Callback(device, new DevInfoArgs() { NodeID = nodeId, dev = device, newNodeState = nodeState });
                    }
                    device.NMTTable[nodeId] = nodeState;
                }
                // Fires for every frame that reports Initialisation, not only on a change.
                if (device.NMTTable[nodeId] == NodeState.Initialisation)
                {
                    if (PostSlaveBootup_Callback != null)
                    {
                        PostSlaveBootup_Callback(device, new DevInfoArgs() { NodeID = nodeId, dev = device });
                    }
                }
                // Each consumer entry watching this node gets its one-shot timer restarted from
                // the full time.
                if (device.NMTTable[nodeId] != NodeState.Unknown_state)
                {
                    for (byte i = 0; i < device.ConsumerHeartbeatCount; i++)
                    {
                        byte hbNodeId = (byte)((device.ConsumerHeartbeatEntries[i] & 0xFF0000) >> 16);
                        if (nodeId == hbNodeId)
                        {
                            ulong time = device.ConsumerHeartbeatEntries[i] & 0xFFFF;
                            if (device.ConsumerHeartbeatTimers[i] == null)
                            {
                                device.ConsumerHeartbeatTimers[i] = new Timer();
                                device.ConsumerHeartbeatTimers[i].Elapsed += ConsumerHeartbeatTimer_Elapsed;
                            }
                            // Stop before changing Interval and starting again, so the wait starts
                            // over from this frame.
                            device.ConsumerHeartbeatTimers[i].Stop();
                            device.ConsumerHeartbeatTimers[i].Interval = time;
                            device.ConsumerHeartbeatTimers[i].AutoReset = false;
                            device.ConsumerHeartbeatTimers[i].Start();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns Unknown_state for an ID outside NMTTable instead of throwing.
        /// </summary>
        private NodeState getNodeState(CanOpenDev device, byte nodeId)
        {
            NodeState nodeState = NodeState.Unknown_state;
            if (device.NMTTable.Length > nodeId)
            {
                nodeState = device.NMTTable[nodeId];
            }
            return nodeState;
        }

        /// <summary>
        /// Process a received LSS message and sends corresponding response
        /// </summary>
        /// <param name="device"></param>
        /// <param name="canMsg"></param>
        /// <returns></returns>
        protected virtual byte ProceedLSS(CanOpenDev device, CanMsg canMsg)
        {
            // Byte 0 is the LSS command. Handled commands return 0; commands without a case return
            // 0xFF.
            var LSS_CS = (LSSCommandSpecifiers)canMsg.Data[0];
            switch (LSS_CS)
            {
                case LSSCommandSpecifiers.GoGlobal:
                    // This service switches the LSS mode of all LSS slaves.
                    var selectedMode = canMsg.Data[1];
                    // Leaving configuration for waiting applies a staged node ID that differs from
                    // the current one through SetNodeId, then reinitialises the node. SetNodeId
                    // ignores 0 and values above 127, but the reinitialisation still runs.
                    if (selectedMode != TransferLss.Mode)
                    {
                        if (selectedMode == LssMode.Configuration)
                            TransferLss.Mode = LssMode.Configuration;
                        else if (selectedMode == LssMode.Waiting)
                        {
                            if (TransferLss.NodeID != device.NodeID)
                            {
                                SetNodeId(device, TransferLss.NodeID);
                                SetState(device, NodeState.Initialisation); /* reinit */
                            }
                            TransferLss.Mode = LssMode.Waiting;
                        }
                    }
                    break;

                case LSSCommandSpecifiers.SetNodeID:
                    byte errorCode = 0;
                    byte id = canMsg.Data[1];

                    // Set node ID is answered only in configuration mode. An ID above 127 is
                    // answered with error 1, and the previously staged ID is kept.
                    if (TransferLss.Mode == LssMode.Configuration)
                    {
                        // Check if Node ID out of range
                        if (id > 127)
                            errorCode = 1;
                        else
                            TransferLss.NodeID = id;
                        // The reply echoes the command with the error code in byte 1.
                        SendSlaveLSSMessage(device, LSS_CS, errorCode, 0);
                    }

                    break;

                case LSSCommandSpecifiers.GetNodeID:
                    if (TransferLss.Mode == LssMode.Configuration)
                        SendSlaveLSSMessage(device, LSS_CS, device.NodeID, 0);
                    break;

                case LSSCommandSpecifiers.StoreConfiguration:
                    if (TransferLss.Mode == LssMode.Configuration)
                        SendSlaveLSSMessage(device, LSS_CS, 0, 0);
                    break;

                case LSSCommandSpecifiers.VendorID:
                case LSSCommandSpecifiers.ProductCode:
                case LSSCommandSpecifiers.SoftwareVersion:
                case LSSCommandSpecifiers.SerialNumber:
                    // Identity commands are matched only while not in configuration mode.
                    if (TransferLss.Mode != LssMode.Configuration)
                    {
                        // Bytes 1-4 are the identity value, read by BitConverter in host byte
                        // order.
                        var iIdentity = BitConverter.ToUInt32(canMsg.Data, 1);
                        // The 0x1018 sub-index is the command value minus 0x3F. The >= 0 test
                        // below rejects commands below 0x3F.
                        var identitySubIndex = (byte)LSS_CS - 0x3F;
                        //Identity
                        if (device.ObjectDictionary.ContainsKey(0x1018) && identitySubIndex >= 0
                            && device.ObjectDictionary[0x1018].SubEntry.Count > identitySubIndex)
                        {
                            // The stored Value is unboxed as uint, so the identity sub-entries
                            // must hold a boxed uint. A match sets bit 0 for vendor, bit 1 for
                            // product, bit 2 for software and bit 3 for serial.
                            if ((uint)device.ObjectDictionary[0x1018].SubEntry[identitySubIndex].Value == iIdentity)
                            {
                                TransferLss.AddresSelectionMatch |= (byte)(1 << (LSS_CS == LSSCommandSpecifiers.VendorID ? 0 : (LSS_CS == LSSCommandSpecifiers.ProductCode ? 1 : (LSS_CS == LSSCommandSpecifiers.SoftwareVersion ? 2 : 3))));
                                // All four bits (0x0F) switch this node into configuration mode
                                // and send the selective-switch reply. Any mismatch clears all
                                // collected bits.
                                if (TransferLss.AddresSelectionMatch == 0x0F)
                                {
                                    TransferLss.AddresSelectionMatch = 0;
                                    TransferLss.NodeID = device.NodeID;
                                    TransferLss.Mode = LssMode.Configuration;

                                    // The staged ID starts as the current one, so a switch back to
                                    // waiting without a new ID changes nothing.
                                    SendSlaveLSSMessage(device, LSSCommandSpecifiers.SwitchModeSelectiveResponse);
                                }
                            }
                            else
                            {
                                TransferLss.AddresSelectionMatch = 0;
                            }
                        }
                    }
                    break;

                default:
                    return 0xFF;
            }

            return 0;
        }

        /// <summary>
        /// Builds an 8-byte LSS reply on ID 0x7E4. Returns 0xFF when LSS is off or the command has
        /// no reply format; otherwise 1 if the driver queued the frame and 0 if not.
        /// </summary>
        private byte SendSlaveLSSMessage(CanOpenDev device, LSSCommandSpecifiers command, uint data1 = 0, byte data2 = 0)
        {
            CanMsg msg = new CanMsg();

            // Replies are refused while csLSS is false, in Initialisation and before Init.
            if (!device.ComState.csLSS)
                return 0xFF;

            msg.Data[0] = (byte)command;
            msg.MsgLen = 0x08;
            msg.ID = 0x7E4;

            switch (command)
            {
                case LSSCommandSpecifiers.GetNodeID:
                    msg.Data[1] = (byte)data1;
                    break;

                case LSSCommandSpecifiers.SetNodeID:
                case LSSCommandSpecifiers.SetBitTiming:
                case LSSCommandSpecifiers.StoreConfiguration:
                    msg.Data[1] = (byte)data1;
                    msg.Data[2] = data2;
                    break;

                case LSSCommandSpecifiers.VendorID:
                case LSSCommandSpecifiers.ProductCode:
                case LSSCommandSpecifiers.SoftwareVersion:
                case LSSCommandSpecifiers.SerialNumber:
                    // The 32-bit value is written little-endian in bytes 1-4.
                    msg.Data[1] = (byte)((data1 >> 0) & 0xFF);
                    msg.Data[2] = (byte)(((data1) >> 8) & 0xFF);
                    msg.Data[3] = (byte)(((data1) >> 16) & 0xFF);
                    msg.Data[4] = (byte)((data1 >> 24) & 0xFF);
                    break;

                case LSSCommandSpecifiers.SwitchModeSelectiveResponse:
                case LSSCommandSpecifiers.IdentifySalve:
                case LSSCommandSpecifiers.IdentifyNonConfiguredSlave:
                    break;

                default:
                    return 0xFF;
            }

            return Convert.ToByte(SendCanDataToDriver(msg));
        }

        /// <summary>
        /// Sends a zero-length RTR to 0x700 | nodeId to poll that node's state. Returns 1 when the
        /// frame is queued.
        /// </summary>
        public byte MasterSendNMTnodeguard(CanOpenDev device, byte nodeId)
        {
            CanMsg canMsg = new CanMsg();
            ushort Cob_Id = (ushort)((nodeId) | 0x700);
            canMsg.ID = Cob_Id;
            canMsg.MsgType = MsgTypes.MSGTYPE_RTR;
            canMsg.MsgLen = 0;
            if (SendCanDataToDriver(canMsg))
            { return 1; }
            return 0;
        }

        /// <summary>
        /// NMT frame on ID 0: byte 0 is the command and byte 1 the target node, with 0 addressing
        /// every node. Returns 1 when the frame is queued.
        /// </summary>
        public byte MasterSendNMTstateChange(CanOpenDev device, byte Node_ID, byte cs)
        {
            CanMsg canMsg = new CanMsg();
            canMsg.ID = 0x00;
            canMsg.MsgType = MsgTypes.MSGTYPE_STANDARD;
            canMsg.MsgLen = 2;
            canMsg.Data[0] = cs;
            canMsg.Data[1] = Node_ID;
            if (SendCanDataToDriver(canMsg))
            { return 1; }
            return 0;
        }

        /// <summary>
        /// Proceed NMT state change
        /// </summary>
        /// <param name="device"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        protected virtual void ProceedNMTstateChange(CanOpenDev device, CanMsg msg)
        {
            // NMT commands are honoured only in Pre_operational, Operational or Stopped; in
            // Initialisation or Unknown_state they are ignored.
            if (device.State == NodeState.Pre_operational || device.State == NodeState.Operational || device.State == NodeState.Stopped)
            {
                byte nodeCommand = msg.Data[0]; // Type of command
                byte nodeId = msg.Data[1]; // addresses slave node
                // Node 0 addresses every node.
                if (nodeId == 0 || nodeId == device.NodeID)   // Or all nodes
                {
                    switch (nodeCommand)  // Execute command
                    {
                        // Start is accepted from Pre_operational or Stopped, Stop from
                        // Pre_operational or Operational, and Enter Pre-operational from
                        // Operational or Stopped.
                        case NMT_Start_Node: // Start
                            if (device.State == NodeState.Pre_operational || device.State == NodeState.Stopped)
                                SetState(device, NodeState.Operational);
                            break;

                        case NMT_Stop_Node: // Stop
                            if (device.State == NodeState.Pre_operational ||
                                device.State == NodeState.Operational)
                                SetState(device, NodeState.Stopped);
                            break;
                        case NMT_Enter_PreOperational: // Enter Pre-operational
                            if (device.State == NodeState.Operational || device.State == NodeState.Stopped)
                                SetState(device, NodeState.Pre_operational);
                            break;
                        case NMT_Reset_Node: // Enter Reset state
                            if (device.NMT_Slave_Node_Reset_Callback != null)
                            {
                                device.NMT_Slave_Node_Reset_Callback(this, new DevInfoArgs() { dev = device });
                            }
                            // Initialisation drops every service and cascades back to
                            // Pre_operational, which sends a new boot-up frame.
                            SetState(device, NodeState.Initialisation);
                            break;
                        case NMT_Reset_Comunication: // Enter Reset Communication state
                            // The ID is saved before the callback and written back afterwards.
                            // SetNodeId then rewrites COB-IDs that still follow the default
                            // pattern for that ID.
                            byte old_node_id = device.NodeID;
                            if (device.NMT_Slave_Communications_Reset_Callback != null)
                            {
                                device.NMT_Slave_Communications_Reset_Callback(this, new DevInfoArgs() { dev = device });
                            }
                            device.NodeID = old_node_id;
                            SetNodeId(device, old_node_id);
                            SetState(device, NodeState.Initialisation);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Boot-up is a one-byte 0 on 0x700 | NodeID, sent through Driver.SendMsg directly, so
        /// BlockCommunication does not stop it.
        /// </summary>
        private bool SlaveSendBootUp(CanOpenDev device)
        {
            CanMsg canMsg = new CanMsg();
            ushort Cob_Id = (ushort)(0x700 | device.NodeID);
            canMsg.ID = Cob_Id;
            canMsg.MsgType = MsgTypes.MSGTYPE_STANDARD;
            canMsg.MsgLen = 1;
            canMsg.Data[0] = 0x00;
            return Driver.SendMsg(canMsg);
        }

        /// <summary>
        /// Reads a sub-entry into DestData. ExpectedSize comes in as the caller's capacity and goes
        /// out as the object size, or as the needed size on SDOABT_OUT_OF_MEMORY. A checkAccess
        /// above 0 enforces read permission. A missing index reports OD_NO_SUCH_SUBINDEX, the same
        /// as a missing sub-index.
        /// </summary>
        private AbortCodes GetODEntry(CanOpenDev device, ushort wIndex, byte bSubindex, ref byte[] DestData,
           ref uint ExpectedSize, ref ODType DataType, byte checkAccess, byte endianize)
        {
            if (!device.ObjectDictionary.ContainsKey(wIndex))
            { return AbortCodes.OD_NO_SUCH_SUBINDEX; }
            if (device.ObjectDictionary[wIndex].SubEntry.Count <= bSubindex)
            { return AbortCodes.OD_NO_SUCH_SUBINDEX; }
            if ((checkAccess > 0) && !device.ObjectDictionary[wIndex].SubEntry[bSubindex].Attribute.HasFlag(ODAttribute.ReadPermission))
            { return AbortCodes.OD_READ_NOT_ALLOWED; }
            // SizeInBytes is compared with the capacity first. BuildPDO asking 2 bytes, for a
            // 16-bit mapping of a uint32 object, gets SDOABT_OUT_OF_MEMORY with ExpectedSize 4.
            if (device.ObjectDictionary[wIndex].SubEntry[bSubindex].SizeInBytes > ExpectedSize)
            {
                ExpectedSize = device.ObjectDictionary[wIndex].SubEntry[bSubindex].SizeInBytes;
                return AbortCodes.SDOABT_OUT_OF_MEMORY;
            }
            // DataType is set before conversion, so it is reported even when a later step fails.
            DataType = device.ObjectDictionary[wIndex].SubEntry[bSubindex].Type;
            uint objectByteSize = device.ObjectDictionary[wIndex].SubEntry[bSubindex].SizeInBytes;
            var currentSubEntry = device.ObjectDictionary[wIndex].SubEntry[bSubindex]; //just for readability!
            var byteValues = new byte[0];
            // Each cast unboxes Value, so Value must hold exactly the CLR type for Type (a boxed
            // UInt32 for uint32, and so on). Any other boxed type throws, and the catch reports
            // OD_NO_SUCH_OBJECT. BitConverter produces host byte order.
            try
            {
                switch (DataType)
                {
                    case ODType.boolean:
                        byteValues = BitConverter.GetBytes((Boolean)currentSubEntry.Value);
                        break;

                    case ODType.int8:
                        // int8 and uint8 are widened to 16 bits, so two bytes are copied into
                        // DestData while ExpectedSize still returns 1.
                        byteValues = BitConverter.GetBytes((Int16)(sbyte)currentSubEntry.Value);
                        break;

                    case ODType.int16:
                        byteValues = BitConverter.GetBytes((Int16)currentSubEntry.Value);
                        break;

                    case ODType.int32:
                        byteValues = BitConverter.GetBytes((Int32)currentSubEntry.Value);
                        break;

                    case ODType.uint8:
                        byteValues = BitConverter.GetBytes((Int16)(byte)currentSubEntry.Value);
                        break;

                    case ODType.uint16:
                        byteValues = BitConverter.GetBytes((UInt16)currentSubEntry.Value);
                        break;

                    case ODType.uint32:
                        byteValues = BitConverter.GetBytes((UInt32)currentSubEntry.Value);
                        break;

                    case ODType.uint64:
                        byteValues = BitConverter.GetBytes((UInt64)currentSubEntry.Value);
                        break;

                    case ODType.real32:
                        byteValues = BitConverter.GetBytes((float)currentSubEntry.Value);
                        break;

                    case ODType.visible_string:
                        byteValues = ((string)currentSubEntry.Value).Select(a => (byte)a).ToArray();
                        // Each char is cut to one byte and the size becomes the string length. The
                        // 8-byte SizeInBytes test above has already passed, so the DestData length
                        // check below is what bounds long strings.
                        ExpectedSize = objectByteSize = (uint)((string)currentSubEntry.Value).Length;
                        break;

                    case ODType.octet_string:
                       // Octet and unicode strings must already be stored as byte arrays.
                       byteValues = (byte[])currentSubEntry.Value;
                        break;

                    case ODType.unicode_string:
                        byteValues = (byte[])currentSubEntry.Value;
                        break;
                    case ODType.time_of_day:
                    case ODType.time_difference:
                    case ODType.domain:
                    case ODType.int24:
                        // These types have no conversion here and read as OD_NO_SUCH_OBJECT.
                        return AbortCodes.OD_NO_SUCH_OBJECT;
                    case ODType.real64:
                        byteValues = BitConverter.GetBytes((double)currentSubEntry.Value);
                        break;
                    case ODType.int40:
                    case ODType.int48:
                    case ODType.int56:
                        return AbortCodes.OD_NO_SUCH_OBJECT;
                    case ODType.int64:
                        byteValues = BitConverter.GetBytes((Int64)currentSubEntry.Value);
                        break;
                    case ODType.uint24:
                    case ODType.uint40:
                    case ODType.uint48:
                    case ODType.uint56:
                        return AbortCodes.OD_NO_SUCH_OBJECT;
                    case ODType.identity:
                    default:
                        return AbortCodes.OD_NO_SUCH_OBJECT;
                }
            }
            catch (Exception)
            {
                return AbortCodes.OD_NO_SUCH_OBJECT;
            }
            // The copy must fit DestData; otherwise the needed length is returned with
            // SDOABT_OUT_OF_MEMORY.
            if (byteValues.Length > DestData.Length)
            {
                ExpectedSize = (uint)byteValues.Length;
                return AbortCodes.SDOABT_OUT_OF_MEMORY;
            }
            for (var i = 0; i < byteValues.Length; i++)
            {
                DestData[i] = byteValues[i];
            }
            ExpectedSize = objectByteSize;
            return AbortCodes.OD_SUCCESSFUL;
        }
        private AbortCodes SetODEntry(CanOpenDev device, ushort index, byte subindex, byte[] data, uint ByteSize, bool CheckAccess)
        {
            if (device.ObjectDictionary.ContainsKey(index) && device.ObjectDictionary[index].SubEntry.Count > subindex)
            {
                var entry = device.ObjectDictionary[index].SubEntry[subindex];
                if (CheckAccess && !entry.Attribute.HasFlag(ODAttribute.WritePermission))
                {
                    return AbortCodes.OD_WRITE_NOT_ALLOWED;
                }
                if (entry != null)
                {
                    if (entry.SizeInBytes >= ByteSize || entry.Type == ODType.visible_string ||
                        entry.Type == ODType.unicode_string || entry.Type == ODType.octet_string)
                    {
                        switch (entry.Type)
                        {
                            case ODType.boolean:
                                entry.Value = BitConverter.ToBoolean(data, 0);
                                break;

                            case ODType.int8:
                                entry.Value = (sbyte)data[0];
                                break;

                            case ODType.int16:
                                entry.Value = BitConverter.ToInt16(data, 0);
                                break;

                            case ODType.int32:
                                entry.Value = BitConverter.ToInt32(data, 0);
                                break;

                            case ODType.uint8:
                                entry.Value = data[0];
                                break;

                            case ODType.uint16:
                                entry.Value = BitConverter.ToUInt16(data, 0);
                                break;

                            case ODType.uint32:
                                entry.Value = BitConverter.ToUInt32(data, 0);
                                break;

                            case ODType.real32:
                                entry.Value = BitConverter.ToSingle(data, 0);
                                break;

                            case ODType.visible_string:
                                entry.Value = Encoding.UTF8.GetString(data.TakeWhile(a => a != 0x00).ToArray());
                                break;
                            case ODType.octet_string:
                            case ODType.unicode_string:
                            case ODType.time_of_day:
                            case ODType.time_difference:
                            case ODType.domain:
                            case ODType.int24:
                            case ODType.real64:
                            case ODType.int40:
                            case ODType.int48:
                            case ODType.int56:
                                return AbortCodes.OD_VALUE_RANGE_EXCEEDED;
                            case ODType.int64:
                                entry.Value = BitConverter.ToInt64(data, 0);
                                break;
                            case ODType.uint24:
                            case ODType.uint40:
                            case ODType.uint48:
                            case ODType.uint56:
                                return AbortCodes.OD_VALUE_RANGE_EXCEEDED;
                            case ODType.uint64:
                                entry.Value = BitConverter.ToUInt64(data, 0);
                                break;
                            case ODType.pdo_communication_parameter:
                            case ODType.pdo_mapping:
                            case ODType.sdo_parameter:
                            case ODType.identity:
                                return AbortCodes.OD_VALUE_RANGE_EXCEEDED;
                            default:
                                return AbortCodes.OD_VALUE_RANGE_EXCEEDED;
                        }
                        if (entry.Callbacks != null)
                        {
                            foreach (var func in entry.Callbacks)
                            {
                                func(device, index, subindex);
                            }
                        }
                        if (entry.Attribute.HasFlag(ODAttribute.SaveInConfig))
                        {
                            if (StoreODSubIndex_Callback != null)
                            {
                                StoreODSubIndex_Callback(device, new DevInfoArgs() { dev = device });
                            }
                        }
                        return AbortCodes.OD_SUCCESSFUL;
                    }
                }
            }
            return AbortCodes.OD_NO_SUCH_SUBINDEX;
        }

        public bool ChangeParameter(string name, object newValue)
        {
            var currentSubEntry = ObjectDictionary.Select(a => a.Value).SelectMany(b => b.SubEntry).FirstOrDefault(c => c.Name == name);
            if (currentSubEntry != null)
            {
                var possibleValue = ConvertToType(newValue.ToString(), currentSubEntry.Type);
                if (possibleValue != null)
                {
                    currentSubEntry.Value = possibleValue;
                   
                }
                else
                {
                    return false;
                }
            }
            return true;
        }
        public bool ChangeParameter(ushort index, byte subindex, object newValue)
        {
            if (ObjectDictionary.ContainsKey(index) && ObjectDictionary[index].SubEntry.Count > subindex)
            {
                ObjectDictionary[index].SubEntry[subindex].Value = newValue;
                return true;
            }
            return false;
        }

        public object ConvertToType(string value, ODType type)
        {
            try
            {
                switch (type)
                {
                    case ODType.boolean:
                        return value == "1" ? true : false;

                    case ODType.int8:
                        if (value.Contains("0x"))
                        {
                            return Convert.ToSByte(value.Replace("0x", ""), 16);
                        }
                        return Convert.ToSByte(value);

                    case ODType.int16:
                        if (value.Contains("0x"))
                        {
                            return Convert.ToInt16(value.Replace("0x", ""), 16);
                        }
                        return Convert.ToInt16(value);

                    case ODType.int32:
                        if (value.Contains("0x"))
                        {
                            return Convert.ToInt32(value.Replace("0x", ""), 16);
                        }
                        return Convert.ToInt32(value);

                    case ODType.uint8:
                        if (value.Contains("0x"))
                        {
                            return Convert.ToByte(value.Replace("0x", ""), 16);
                        }
                        return Convert.ToByte(value);

                    case ODType.uint16:
                        if (value.Contains("0x"))
                        {
                            return Convert.ToUInt16(value.Replace("0x", ""), 16);
                        }
                        return Convert.ToUInt16(value);

                    case ODType.uint32:
                        if (value.Contains("0x"))
                        {
                            return Convert.ToUInt32(value.Replace("0x", ""), 16);
                        }
                        return Convert.ToUInt32(value);

                    case ODType.real32:
                        return Convert.ToSingle(value);
                    case ODType.uint64:
                        if (value.Contains("0x"))
                        {
                            return Convert.ToUInt64(value.Replace("0x", ""), 16);
                        }
                        return Convert.ToUInt64(value);

                    case ODType.visible_string:
                    case ODType.unicode_string:
                    case ODType.time_of_day:
                    case ODType.time_difference:
                    case ODType.domain:
                    case ODType.int24:
                    case ODType.real64:
                    case ODType.int40:
                    case ODType.int48:
                    case ODType.int56:
                    case ODType.int64:
                    case ODType.uint24:
                    case ODType.uint40:
                    case ODType.uint48:
                    case ODType.uint56:
                    case ODType.pdo_communication_parameter:
                    case ODType.pdo_mapping:
                    case ODType.sdo_parameter:
                    case ODType.identity:
                    default:
                        return value;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion Life guarding and error control configuration functions (CiA 301)

        #region PDO message handling functions (CiA 301)

        private enum TransmissionType { TRANS_SYNC_ACYCLIC = 0x00, TRANS_SYNC_MIN = 0x01, TRANS_SYNC_MAX = 0xF0, TRANS_RTR_SYNC = 0xFC, TRANS_RTR = 0xFD, TRANS_EVENT_SPECIFIC = 0xFE, TRANS_EVENT_PROFILE = 0xFF, NOT_SPECIFIED = 0x100 }
        private enum StateMachine { CheckCobId = 1, ProcessPDO = 2, /* check if pdo should be processed. This depends on transmission type*/ CheckTransmissionType = 3, SendPDO = 4, GoToNextPDO = 5, GetMappedObjectNumber = 6 }

        private byte SendPDOevent(CanOpenDev device, bool isSyncEvent)
        {
            byte pdoNum = 0;
            TransmissionType transType = TransmissionType.NOT_SPECIFIED;
            StateMachine state = StateMachine.ProcessPDO;
            //we can only send on an 'event' when we are operational and sdo is set to operational
            if (device.ComState.csPDO != 1)
            {
                return 0;
            }

            //go to correct OD entry
            ushort PDO_Entry = device.quickIndexFirst.PDO_TRS;
            ushort PDO_Map = device.quickIndexFirst.PDO_TRS_MAP;
            ushort PDO_loop_end_condition = device.quickIndexLast.PDO_TRS;
            if (PDO_Entry > 0) //0 would indicate we havent initialized the quick indexes yet!
            {
                CanMsg pdoMSG = new CanMsg();
                while (PDO_Entry <= PDO_loop_end_condition)
                {
                    switch (state)
                    {
                        case StateMachine.ProcessPDO:
                            if (device.ObjectDictionary[PDO_Entry].SubEntry.Count > 1
                                && (Convert.ToUInt32(device.ObjectDictionary[PDO_Entry].SubEntry[1].Value) & 0x80000000) > 0) //PDO disabled!
                            {
                                state = StateMachine.GoToNextPDO; //skip to next pdo message!
                                break;
                            }
                            transType = (TransmissionType)Enum.Parse(typeof(TransmissionType), device.ObjectDictionary[PDO_Entry].SubEntry[2].Value.ToString());
                            //check if we can send
                            if (isSyncEvent && (transType >= TransmissionType.TRANS_SYNC_MIN && transType <= TransmissionType.TRANS_SYNC_MAX) && PDOStatusList.Count > pdoNum)
                            {
                                var pdoStat = PDOStatusList[pdoNum];
                                var putemp = (byte)(pdoStat.transmit_type_parameter + 1);
                                pdoStat.transmit_type_parameter = putemp;
                                if (putemp == ((byte)transType))
                                {
                                    device.PDOStatusList[pdoNum].transmit_type_parameter = 0;
                                    if (BuildPDO(device, pdoNum, pdoMSG) > 0)
                                    {
                                        state = StateMachine.GoToNextPDO; //message cannot be processed so we cannot send it
                                        break;
                                    }
                                    state = StateMachine.SendPDO; //we can send 
                                    break;
                                }
                            }
                            //check if we're a RTR message to be sent out on a sync!
                            if (isSyncEvent && transType == TransmissionType.TRANS_RTR_SYNC)
                            {
                                if (BuildPDO(device, pdoNum, device.PDOStatusList[pdoNum].last_message) > 0)
                                {
                                    device.PDOStatusList[pdoNum].transmit_type_parameter &= unchecked((byte)~PDO_RTR_SYNC_READY);
                                }
                                else
                                {
                                    device.PDOStatusList[pdoNum].transmit_type_parameter |= PDO_RTR_SYNC_READY;
                                }
                                state = StateMachine.GoToNextPDO; //RTR sync messages cannot be sent inside this function = is handled by the ProceedPDO function.
                            }
                            else
                            {
                                //if we're an event trigger pdo or if we aren't a synchrone trigger pdo we can send the pdo event
                                if ((isSyncEvent && (transType == TransmissionType.TRANS_SYNC_ACYCLIC)) ||
                                    (!isSyncEvent
                                    && ((transType == TransmissionType.TRANS_EVENT_PROFILE)
                                    || (transType == TransmissionType.TRANS_EVENT_SPECIFIC))
                                    && ((device.PDOStatusList[pdoNum].transmit_type_parameter & PDO_RTR_SYNC_READY) <= 0)))
                                {
                                    SendOnePDOevent(device, pdoNum);
                                }
                                state = StateMachine.GoToNextPDO;
                            }
                            break;
                        case StateMachine.SendPDO:
                            //pdo message is ready to be send
                            SendPdo(device, pdoNum, pdoMSG);
                            state = StateMachine.GoToNextPDO;
                            break;
                        case StateMachine.GoToNextPDO:
                            //selecting next pdo message
                            pdoNum++;
                            PDO_Entry++;
                            PDO_Map++;
                            state = StateMachine.ProcessPDO;
                            break;
                        default:
                            return 0xff;
                    }
                }
            }
            return 0;
        }

        private byte BuildPDO(CanOpenDev device, byte numPdo, CanMsg pdoMSG)
        {
            var PDO_communicationPar_SubIndex = (ushort)(device.quickIndexFirst.PDO_TRS + numPdo);
            var PDO_mappingPar_SubIndex = (ushort)(device.quickIndexFirst.PDO_TRS_MAP + numPdo);
            byte bMapIndex = 0;
            uint offset = 0;
            byte mappedObjectNum = Convert.ToByte(device.ObjectDictionary[PDO_mappingPar_SubIndex].SubEntry[0].Value); //number of mapped objects
            pdoMSG.ID = Convert.ToUInt32(device.ObjectDictionary[PDO_communicationPar_SubIndex].SubEntry[1].Value) & 0x7ff;
            pdoMSG.MsgType = MsgTypes.MSGTYPE_STANDARD;
            do
            {
                ODType dataType = 0;
                var dataPayload = new byte[8];

                var mappedObject = Convert.ToUInt32(device.ObjectDictionary[PDO_mappingPar_SubIndex].SubEntry[bMapIndex + 1].Value);
                var mappedObjectIndex = (ushort)(mappedObject >> 16); //seperate main index/subindex
                var mappedObjectLength = mappedObject & 0xff;   //length in bits, rounded up to full bytes
                var mappedObjectSubIndex = (byte)((mappedObject >> 8) & 0xff);
                if (mappedObjectLength > 0 && (offset + mappedObjectLength) <= 64)
                { /* copy data. */
                    var byteLength = 1 + (((mappedObjectLength - 1) >> 3) & 0xff);
                    if (GetODEntry(device, mappedObjectIndex, mappedObjectSubIndex, ref dataPayload, ref byteLength, ref dataType, 0, 0) != 0) // Copy source data and return if there was an error
                    {
                        //something went wrong
                        return 0xFF;
                    }

                    CopyBits((byte)mappedObjectLength, dataPayload, 0, 0, 0, pdoMSG.Data, (byte)(offset >> 3), (byte)(offset % 8), 0);/* copy data to PDO (dest may not be 8 bits aligned !) */
                    offset += (byte)mappedObjectLength;
                }
                bMapIndex++;
            } while (bMapIndex < mappedObjectNum);
            pdoMSG.MsgLen = (byte)(1 + ((offset - 1) >> 3));

            return 0;
        }

        private byte SendOnePDOevent(CanOpenDev device, byte pdoNum)
        {
            if (device.ComState.csSDO == 0 || (device.PDOStatusList[pdoNum].transmit_type_parameter & PDO_RTR_SYNC_READY) > 0)
            {
                return 0;
            }

            ushort PDO_Entry = (ushort)(device.quickIndexFirst.PDO_TRS + pdoNum);

            CanMsg pdoMSG = new CanMsg();
            if (BuildPDO(device, pdoNum, pdoMSG) > 0)
            {
                return 0;
            }
            if (device.PDOStatusList[pdoNum].last_message.ID == pdoMSG.ID &&
                device.PDOStatusList[pdoNum].last_message.MsgLen == pdoMSG.MsgLen &&
                device.PDOStatusList[pdoNum].last_message.Data.SequenceEqual(pdoMSG.Data))
            { //no need to resend the same message again
                return 0;
            }

            ulong Event_Timer = Convert.ToUInt16(device.ObjectDictionary[PDO_Entry].SubEntry[5].Value);
            ulong InhibitTime = Convert.ToUInt16(device.ObjectDictionary[PDO_Entry].SubEntry[3].Value);
            //reset event timer
            if (Event_Timer > 0)
            {
                //setup event timer
                if (device.PDOStatusList[pdoNum].event_timer == null)
                {
                    device.PDOStatusList[pdoNum].event_timer = new Timer();
                    device.PDOStatusList[pdoNum].event_timer.Elapsed += PDOEvent_timer_Elapsed;
                }
                device.PDOStatusList[pdoNum].event_timer.AutoReset = false;
                device.PDOStatusList[pdoNum].event_timer.Interval = Event_Timer;
                device.PDOStatusList[pdoNum].event_timer.Start();
            }
            //setup inhibit timer
            if (InhibitTime > 0)
            {
                if (device.PDOStatusList[pdoNum].inhibit_timer == null)
                {
                    device.PDOStatusList[pdoNum].inhibit_timer = new Timer();
                    device.PDOStatusList[pdoNum].inhibit_timer.Elapsed += PDOInhibit_timer_Elapsed;
                }
                device.PDOStatusList[pdoNum].inhibit_timer.AutoReset = false;
                device.PDOStatusList[pdoNum].inhibit_timer.Interval = InhibitTime / 10.0;
                device.PDOStatusList[pdoNum].inhibit_timer.Start();
                device.PDOStatusList[pdoNum].transmit_type_parameter |= PDO_INHIBITED;
            }
            //send message
            SendPdo(device, pdoNum, pdoMSG);
            return 1;
        }

        private void PDOInhibit_timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            for (int i = 0; i < PDOStatusList.Count; i++)
            {
                if (PDOStatusList[i].inhibit_timer != null)
                {
                    if (PDOStatusList[i].inhibit_timer.Equals(sender))
                    {
                        PDOInhibitTimerAlarm(this, (uint)i);
                        return;
                    }
                }
            }
        }

        private void PDOEvent_timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            for (int i = 0; i < PDOStatusList.Count; i++)
            {
                if (PDOStatusList[i].event_timer != null)
                {
                    if (PDOStatusList[i].event_timer.Equals(sender))
                    {
                        PDOEventTimerAlarm(this, (uint)i);
                        return;
                    }
                }
            }
        }
        private void SendPdo(CanOpenDev device, uint pdoNum, CanMsg pdoMSG)
        {
            device.PDOStatusList.ElementAt((int)pdoNum).last_message = MsgDeepCopy(pdoMSG);
            SendCanDataToDriver(pdoMSG);
        }

        private static CanMsg MsgDeepCopy(CanMsg sourceMsg)
        {
            var newMsg = new CanMsg();
            sourceMsg.Data.CopyTo(newMsg.Data, 0);
            newMsg.ID = sourceMsg.ID; newMsg.MsgLen = sourceMsg.MsgLen; newMsg.MsgType = sourceMsg.MsgType;
            return newMsg;
        }

        //Copy Bits (NbBits) of Source starting at Source bit index SrcBitIndex to Dest starting at Dest bit index
        private void CopyBits(byte NbBits,                               // Number of bits to copy
                                            byte[] SrcByteArray,                           // Source byte
                                            byte SrcByteIndex,
                                            byte SrcBitIndex,                      // Source bit index
                                            byte SrcBigEndian,                     // Source endianness big=1 little=0
                                            byte[] DestByteArray,          // Destination byte
                                            byte DestByteIndex,
                                            byte DestBitIndex,                     // Destination bit index
                                            byte DestBigEndian)                    // Destination endianness big=1 little=0
        { //we need to go byte by byte, otherwise sending won't happen correctly
            while (NbBits > 0)
            {
                sbyte shift = (sbyte)(DestBitIndex - SrcBitIndex); /* compute shift (< 0 shift right else left) */
                byte srcShiftedByte;
                if (shift > 0)
                {
                    srcShiftedByte = (byte)(SrcByteArray[SrcByteIndex] << shift);
                }
                else
                {
                    srcShiftedByte = (byte)(SrcByteArray[SrcByteIndex] >> (-shift));
                }
                //!!! 8 bits alignement not verify yet , no big endian */
                var destSize = (byte)(8 - DestBitIndex); /* src size always lesser than dst bitsize */
                if (SrcBitIndex > DestBitIndex)
                {
                    destSize = (byte)(8 - SrcBitIndex);
                }
                byte partialSize = (destSize > NbBits) ? NbBits : destSize; /* size copied. may be partial */
                byte srcMask = (byte)((0xFF << (DestBitIndex + partialSize)) | (0xFF >> (8 - DestBitIndex)));
                byte mask = (byte)(srcShiftedByte & ~srcMask); /* mask source */
                DestByteArray[DestByteIndex] &= srcMask; /* clear dest */
                DestByteArray[DestByteIndex] |= mask; /* set dest */
                if ((SrcBitIndex = (byte)(SrcBitIndex + partialSize)) > 7) /* compute src next bit index/byte */
                {
                    SrcBitIndex = 0;
                    SrcByteIndex = (byte)(SrcByteIndex + (SrcBigEndian > 0 ? -1 : 1));
                }
                if ((DestBitIndex = (byte)(DestBitIndex + partialSize)) > 7) /* compute dest next bit index/byte */
                {
                    DestBitIndex = 0;
                    DestByteIndex = (byte)(DestByteIndex + (DestBigEndian > 0 ? -1 : 1));
                }
                NbBits -= partialSize;
            }
        }

        private void PDOInit(CanOpenDev device)
        {

            ushort TPDO_communicationPar_Subindex = 0x1800;
            ushort PDO_Entry = device.quickIndexFirst.PDO_TRS;
            ushort PDO_loop_condition_end = device.quickIndexLast.PDO_TRS;
            if (PDO_Entry > 0)
            {
                for (; PDO_Entry <= PDO_loop_condition_end; PDO_Entry++)
                {
                    if (device.ObjectDictionary.ContainsKey(TPDO_communicationPar_Subindex))
                    {
                        var subEntry = device.ObjectDictionary[TPDO_communicationPar_Subindex].SubEntry;
                        if (subEntry.Count > 5)
                        {
                            subEntry[2].Callbacks.Add(TPDO_Communication_Parameter_Callback);
                            subEntry[3].Callbacks.Add(TPDO_Communication_Parameter_Callback);
                            subEntry[5].Callbacks.Add(TPDO_Communication_Parameter_Callback);
                        }
                    }
                    TPDO_communicationPar_Subindex++;
                }
            }
            SendPDOevent(device, false); //on PDO initialisation send a first event!
        }

        private UInt32 TPDO_Communication_Parameter_Callback(CanOpenDev device, ushort OD_entry, byte bSubindex)
        {
            if (device.ComState.csPDO == 1)
            {
                if ((bSubindex == 2) || (bSubindex == 3) || (bSubindex == 5))
                {
                    //get index to PDO queues
                    ushort PDO_Entry = device.quickIndexFirst.PDO_TRS;
                    byte idx = (byte)(OD_entry - PDO_Entry);
                    //reset event and inhibit timer
                    if (device.PDOStatusList[idx].event_timer != null)
                    {
                        device.PDOStatusList[idx].event_timer.Stop();
                    }
                    if (device.PDOStatusList[idx].inhibit_timer != null)
                    {
                        device.PDOStatusList[idx].inhibit_timer.Stop();
                    }
                    device.PDOStatusList[idx].transmit_type_parameter = 0;

                    PDOEventTimerAlarm(device, idx);
                }
            }
            return 0;
        }

        private void PDOEventTimerAlarm(CanOpenDev device, uint pdoNum)
        {
            device.PDOStatusList[(int)pdoNum].last_message.ID = 0x00; //make last message invalid so that we can resend even the last message
            SendOnePDOevent(device, (byte)pdoNum);
        }

        private void PDOInhibitTimerAlarm(CanOpenDev device, uint pdoNum)
        {
            device.PDOStatusList[(int)pdoNum].transmit_type_parameter &= unchecked((byte)~PDO_INHIBITED);
            SendOnePDOevent(device, (byte)pdoNum);
        }

        /// <summary>
        /// Handle process and tx on pdo message
        /// </summary>
        /// <param name="canMsg"></param>
        /// <param name="device"></param>
        /// <returns></returns>
        protected virtual byte ProceedPDO(CanOpenDev device, CanMsg canMsg)
        {
            ushort PDO_Entry;
            byte nbOfMappedObjects = 0;
            uint DataCopied = 0;
            byte Transmission_Type = 0;
            byte current_bit = 0;
            StateMachine state = StateMachine.CheckCobId;
            var pdoNum = 0;
            ushort PDO_Entry_end;
            if (canMsg.MsgType != MsgTypes.MSGTYPE_RTR)
            {
                //go to correct PDO mapping index to find mapping of the objects that need to be set with this message!
                PDO_Entry = device.quickIndexFirst.PDO_RCV;
                PDO_Entry_end = device.quickIndexLast.PDO_RCV;
                if (PDO_Entry > 0)
                {
                    while (PDO_Entry <= PDO_Entry_end)
                    {
                        switch (state)
                        {
                            case StateMachine.CheckCobId:
                                {
                                    if (Convert.ToUInt32(device.ObjectDictionary[PDO_Entry].SubEntry[1].Value) == canMsg.ID)
                                    {
                                        state = StateMachine.GetMappedObjectNumber;
                                    }
                                    else
                                    {
                                        pdoNum++;
                                        PDO_Entry++;
                                        state = StateMachine.CheckCobId;
                                    }
                                    break;
                                }
                            case StateMachine.GetMappedObjectNumber:
                                {
                                    //get start index of PDO receive mapping
                                    PDO_Entry = device.quickIndexFirst.PDO_RCV_MAP;
                                    PDO_Entry_end = device.quickIndexLast.PDO_RCV_MAP;
                                    //Get nbOfMappedObjects from sub index 0 of PDO mapping
                                    nbOfMappedObjects = Convert.ToByte(device.ObjectDictionary[(ushort)(PDO_Entry + pdoNum)].SubEntry[0].Value);
                                    current_bit = 0;
                                    while (current_bit < nbOfMappedObjects)
                                    {
                                        var data = new byte[8];
                                        var mappedObject = Convert.ToUInt32(
                                            device.ObjectDictionary[(ushort)(PDO_Entry + pdoNum)].SubEntry[current_bit + 1].Value);
                                        if (mappedObject == 0) //Padding objects exist!
                                        {
                                            return 0xFF;
                                        }
                                        var dataLength = (byte)(mappedObject & 0xFF); //length in bits, rounded up to full bytes
                                        if (dataLength > 0 && (DataCopied + dataLength) <= (Math.Min(canMsg.MsgLen, canMsg.Data.Length) << 3))
                                        {
                                            // Locate data and copy in data buffer, according to data type and size
                                            CopyBits(dataLength, canMsg.Data, (byte)(DataCopied >> 3), (byte)(DataCopied % 8), 0, data, 0,
                                                                 0, 0);/* copy data from CAN message (dest may not be 8 bits aligned !) */
                                            uint len = (uint)(1 + (((dataLength - 1) >> 3) & 0xff));
                                            if (SetODEntry(device, (ushort)(mappedObject >> 16), (byte)((mappedObject >> 8) & 0x0f), data, len, false) != 0)
                                            {
                                                return 0xFF;
                                            }
                                            DataCopied += dataLength;
                                        }
                                        current_bit++;
                                    }
                                    //setup RX Event timer!
                                    if (device.RxPDO_EventTimers.Count > pdoNum)
                                    {
                                        var EventTime = Convert.ToUInt16(device.ObjectDictionary[(ushort)(device.quickIndexFirst.PDO_RCV + pdoNum)].SubEntry[5].Value);
                                        if (EventTime > 0)
                                        {
                                            if (device.RxPDO_EventTimers[pdoNum] == null)
                                            {
                                                device.RxPDO_EventTimers[pdoNum] = new Timer();
                                                device.RxPDO_EventTimers[pdoNum].Elapsed += RxPDO_EventTimers_Elapsed;
                                            }
                                            device.RxPDO_EventTimers[pdoNum].Interval = EventTime;
                                            device.RxPDO_EventTimers[pdoNum].AutoReset = false;
                                            device.RxPDO_EventTimers[pdoNum].Start();
                                        }
                                    }
                                    return 0;
                                }
                        }
                    }
                }
            }
            else if (canMsg.MsgType == MsgTypes.MSGTYPE_RTR)
            {
                state = StateMachine.CheckCobId;
                //get minimum TPDO entry index
                PDO_Entry = device.quickIndexFirst.PDO_TRS;
                PDO_Entry_end = device.quickIndexLast.PDO_TRS;
                if (PDO_Entry > 0)
                {
                    while (PDO_Entry <= PDO_Entry_end)
                    {
                        switch (state)
                        {
                            case StateMachine.CheckCobId:
                                if (Convert.ToUInt16(device.ObjectDictionary[PDO_Entry].SubEntry[1].Value) == canMsg.ID)
                                {
                                    state = StateMachine.CheckTransmissionType;
                                }
                                else
                                {
                                    PDO_Entry += 0x01;
                                    pdoNum++;
                                    state = StateMachine.CheckCobId;
                                }
                                break;

                            case StateMachine.CheckTransmissionType:
                                Transmission_Type = Convert.ToByte(device.ObjectDictionary[PDO_Entry].SubEntry[2].Value);
                                switch (Transmission_Type)
                                {
                                    case (Byte)TransmissionType.TRANS_RTR:
                                        state = StateMachine.SendPDO;
                                        break;

                                    case (Byte)TransmissionType.TRANS_RTR_SYNC:
                                        if ((device.PDOStatusList[pdoNum].transmit_type_parameter & PDO_RTR_SYNC_READY) > 0)
                                        {
                                            SendCanDataToDriver(device.PDOStatusList[pdoNum].last_message);
                                            return 0;
                                        }
                                        else
                                        {
                                            state = StateMachine.SendPDO;
                                        }
                                        break;
                                    case (Byte)TransmissionType.TRANS_EVENT_SPECIFIC:
                                    case (Byte)TransmissionType.TRANS_EVENT_PROFILE:
                                        {
                                            if (device.PDOStatusList[pdoNum].event_timer != null)
                                            {
                                                device.PDOStatusList[pdoNum].event_timer.Stop();
                                            }
                                            if (device.PDOStatusList[pdoNum].inhibit_timer != null)
                                            {
                                                device.PDOStatusList[pdoNum].inhibit_timer.Stop();
                                            }
                                            device.PDOStatusList[pdoNum].transmit_type_parameter &= unchecked((byte)~(PDO_RTR_SYNC_READY | PDO_INHIBITED));
                                            PDOEventTimerAlarm(device, (uint)pdoNum);
                                            return 0;
                                        }
                                    default:
                                        return 0xFF;
                                }
                                break;

                            case StateMachine.SendPDO:
                                CanMsg canQ = new CanMsg();
                                if (BuildPDO(device, (byte)pdoNum, canQ) > 0)
                                {
                                    return 0xFF;
                                }
                                SendCanDataToDriver(canQ);
                                return 0;
                        }
                    }
                }
            }
            return 0;
        }

        private void RxPDO_EventTimers_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (RxPDO_EventTimers_Callback != null)
            {
                RxPDO_EventTimers_Callback(this, new DevInfoArgs() { dev = this, NodeID = 0 });
            }
        }

        private void PDOStop(CanOpenDev device)
        {
            byte pdoNum = 0;

            ushort PDO_Entry = device.quickIndexFirst.PDO_TRS;
            ushort PDO_loop_end_condition = device.quickIndexLast.PDO_TRS;
            if (PDO_Entry > 0)
            {
                for (; PDO_Entry <= PDO_loop_end_condition; PDO_Entry++)
                {
                    //Cancel all timers
                    if (device.PDOStatusList[pdoNum].event_timer != null)
                    {
                        device.PDOStatusList[pdoNum].event_timer.Stop();
                    }
                    if (device.PDOStatusList[pdoNum].inhibit_timer != null)
                    {
                        device.PDOStatusList[pdoNum].inhibit_timer.Stop();
                    }
                    device.PDOStatusList[pdoNum].transmit_type_parameter = 0;
                    device.PDOStatusList[pdoNum].last_message.ID = 0x00;
                    pdoNum++;
                }
            }
        }

        #endregion PDO message handling functions (CiA 301)

        #region SDO server and client implementation (CiA 301)

        private void resetSDO(CanOpenDev device)
        {
            var nbLines = SDO_MAX_SIMULTANEOUS_TRANSFERS;
            byte line = 0;
            while (nbLines-- > 0)
            {
                if (line >= SDO_MAX_SIMULTANEOUS_TRANSFERS)
                {
                    return;
                }
                resetSDOline(device, line);
                line++;
            }
            return;
        }

        private void resetSDOline(CanOpenDev device, byte line)
        {
            initSDOline(device, line, 0, 0, 0, SDOStatus.SDO_RESET);
            for (UInt32 i = 0; i < SDO_MAX_LENGTH_TRANSFER; i++)
            {
                device.transfers[line].data[i] = 0;
            }
            device.transfers[line].whoami = 0;
            device.transfers[line].abortCode = AbortCodes.OD_SUCCESSFUL;
        }

        private byte initSDOline(CanOpenDev device, byte line, byte CliServNbr, UInt16 index, byte subIndex, SDOStatus state)
        {
            if (state == SDOStatus.SDO_DOWNLOAD_IN_PROGRESS || state == SDOStatus.SDO_UPLOAD_IN_PROGRESS ||
                state == SDOStatus.SDO_BLOCK_DOWNLOAD_IN_PROGRESS || state == SDOStatus.SDO_BLOCK_UPLOAD_IN_PROGRESS)
            {
                StartSDO_TIMER(device, line);
            }
            else
            {
                StopSDO_TIMER(device, line);
            }

            if (device.transfers.Count <= line)
            {
                device.transfers.Insert(line, new TransferSDO());
            }

            device.transfers[line].CliServNbr = CliServNbr;
            device.transfers[line].index = index;
            device.transfers[line].subIndex = subIndex;
            device.transfers[line].state = state;
            device.transfers[line].toggle = 0;
            device.transfers[line].count = 0;
            device.transfers[line].offset = 0;
            device.transfers[line].peerCRCsupport = 0;
            device.transfers[line].blksize = 0;
            device.transfers[line].ackseq = 0;
            device.transfers[line].objsize = 0;
            device.transfers[line].lastblockoffset = 0;
            device.transfers[line].seqno = 0;
            device.transfers[line].endfield = 0;
            device.transfers[line].rxstep = RXStep.RXSTEP_INIT;
            device.transfers[line].dataType = 0;
            return 0;
        }

        private void sdoTransferTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            for (var i = 0; i < transfers.Count; i++)
            {
                if (transfers[i].timer != null)
                {
                    if (transfers[i].timer.Equals(sender))
                    {
                        SDOTimeoutAlarm(this, (uint)i);
                        return;
                    }
                }
            }
        }
        #region sdotask


        private void SDOTimeoutAlarm(CanOpenDev device, uint id)
        {
            ushort SDO_Entry = device.quickIndexFirst.SDO_CLT;
            if (SDO_Entry == 0 || SDO_Entry + device.transfers[(int)id].CliServNbr > device.quickIndexLast.SDO_CLT)
            { return; }
            var txnodeId = (byte)Convert.ToUInt32(device.ObjectDictionary[(ushort)(SDO_Entry + device.transfers[(int)id].CliServNbr)].SubEntry[3].Value);
            if (device.transfers[(int)id].timer != null)
            {
                device.transfers[(int)id].timer.Stop();
            }
            device.transfers[(int)id].state = SDOStatus.SDO_ABORTED_INTERNAL;
            sendSDOabort(device, device.transfers[(int)id].whoami, device.transfers[(int)id].CliServNbr, device.transfers[(int)id].index, device.transfers[(int)id].subIndex, AbortCodes.SDOABT_TIMED_OUT);
            device.transfers[(int)id].abortCode = AbortCodes.SDOABT_TIMED_OUT;
            if (device.transfers[(int)id].Callback != null)
            {
                device.transfers[(int)id].Callback(device, txnodeId);
            }
            if (device.transfers[(int)id].abortCode == AbortCodes.SDOABT_TIMED_OUT)
            {
                resetSDOline(device, (byte)id);
            }
        }
        #endregion sdotask
        private byte sendSDOabort(CanOpenDev device, byte whoami, byte CliServNbr, UInt16 index, byte subIndex, AbortCodes abortCode)
        {
            byte[] data = new byte[8];
            data[0] = (byte)0x80;
            data[1] = (byte)(index & 0xff);
            data[2] = (byte)((index >> 8) & 0xff);
            data[3] = subIndex;
            data[4] = (byte)((UInt32)(abortCode) & 0xff);
            data[5] = (byte)(((UInt32)(abortCode) >> 8) & 0xff);
            data[6] = (byte)(((UInt32)(abortCode) >> 16) & 0xff);
            data[7] = (byte)(((UInt32)(abortCode) >> 24) & 0xff);

            return sendSDO(device, whoami, CliServNbr, data);
        }

        private byte sendSDO(CanOpenDev device, byte whoami, byte CliServNbr, byte[] Data)
        {
            ushort SDO_Entry;
            CanMsg canMsg = new CanMsg();
            if ((device.State != NodeState.Operational) && (device.State != NodeState.Pre_operational))
            { return 0xFF; }
            if (whoami == SDO_SERVER)
            {
                SDO_Entry = device.quickIndexFirst.SDO_SVR;
                if (SDO_Entry == 0 || SDO_Entry + CliServNbr > device.quickIndexLast.SDO_SVR)
                { return 0xFF; }
                canMsg.ID = (ushort)Convert.ToUInt32(device.ObjectDictionary[(ushort)(SDO_Entry + CliServNbr)].SubEntry[2].Value);
            }
            else
            {
                SDO_Entry = device.quickIndexFirst.SDO_CLT;
                if (SDO_Entry == 0 || SDO_Entry + CliServNbr > device.quickIndexLast.SDO_CLT)
                { return 0xFF; }
                canMsg.ID = (ushort)Convert.ToUInt32(device.ObjectDictionary[(ushort)(SDO_Entry + CliServNbr)].SubEntry[1].Value);
            }
            canMsg.MsgType = MsgTypes.MSGTYPE_STANDARD;
            canMsg.MsgLen = 8;
            for (byte i = 0; i < 8; i++)
            {
                canMsg.Data[i] = Data[i];
            }

            if (SendCanDataToDriver(canMsg))
            {
                return 0;
            }
            return 0xFF;
        }

        /// <summary>
        /// handles SDO server or client
        /// </summary>
        /// <param name="canMsg"></param>
        /// <param name="device"></param>
        /// <returns></returns>
        protected virtual byte ProceedSDO(CanOpenDev device, CanMsg canMsg)
        {
            byte whoami = SDO_UNKNOWN;
            byte CliServNbr = 0;
            byte line = 0;
            byte nodeId = 0;
            byte res = 0xFF;
            AbortCodes abortCode;
            byte[] dataTab = new byte[8];
            UInt16 index = 0;
            byte subIndex = 0;
            byte dest = 0;
            uint nbBytes = 0;
            byte bs = 0;
            byte sc = 0;
            var SDO_Entry = device.quickIndexFirst.SDO_SVR;
            whoami = SDO_UNKNOWN;
            ushort SDO_Entry_end = device.quickIndexLast.SDO_SVR;
            byte LoopSDO = 0;
            if (SDO_Entry > 0)
            {
                for (; SDO_Entry <= SDO_Entry_end; SDO_Entry++)
                {
                    if (device.ObjectDictionary[SDO_Entry].SubEntry.Count <= 1)
                    {
                        return 0xFF;
                    }
                    if (Convert.ToUInt32(device.ObjectDictionary[SDO_Entry].SubEntry[1].Value) == canMsg.ID)
                    {
                        whoami = SDO_SERVER;
                        CliServNbr = LoopSDO;
                        break;
                    }
                    LoopSDO++;
                }
            }
            if (whoami == SDO_UNKNOWN)
            {
                SDO_Entry = device.quickIndexFirst.SDO_CLT;
                SDO_Entry_end = device.quickIndexLast.SDO_CLT;
                LoopSDO = 0;
                if (SDO_Entry > 0)
                {
                    for (; SDO_Entry <= SDO_Entry_end; SDO_Entry++)
                    {
                        if (device.ObjectDictionary[SDO_Entry].SubEntry.Count <= 3)
                        {
                            return 0xFF;
                        }
                        if (Convert.ToUInt32(device.ObjectDictionary[SDO_Entry].SubEntry[2].Value) == canMsg.ID)
                        {
                            whoami = SDO_CLIENT;
                            CliServNbr = LoopSDO;
                            nodeId = Convert.ToByte(device.ObjectDictionary[SDO_Entry].SubEntry[3].Value);
                            break;
                        }
                        LoopSDO++;
                    }
                }
            }
            //not managed
            if (whoami == SDO_UNKNOWN)
                return 0xFF;
            //error if msg len  != 8
            if (canMsg.MsgLen != 8)
            {
                failedSDO(device, CliServNbr, whoami, 0, 0, AbortCodes.SDOABT_GENERAL_ERROR);
                return 0xFF;
            }
            //search for context    
            res = getSDOlineOnUse(device, CliServNbr, whoami, ref line);
            dest = 0xFF;
            //block transfer in progress
            if ((((whoami == 1) && (device.transfers[line].state == SDOStatus.SDO_BLOCK_DOWNLOAD_IN_PROGRESS))
                 || ((whoami == 2) && (device.transfers[line].state == SDOStatus.SDO_BLOCK_UPLOAD_IN_PROGRESS)))
                && (res == 0))
            {
                if (canMsg.Data[0] == 0x80)
                {
                    dest = 4;
                }
                else
                {
                    dest = 6;
                }
            }
            if (dest == 0xFF)
            {
                dest = GetSDOcs(canMsg.Data[0]);
            }
            // ReSharper disable once SwitchStatementMissingSomeCases
            switch (dest)
            {
                /* Download segment response*/
                case 0:
                    if (whoami == SDO_SERVER)
                    {
                        if (res == 0)
                        {
                            res = (byte)(device.transfers[line].state != SDOStatus.SDO_DOWNLOAD_IN_PROGRESS ? 1 : 0);
                        }
                        if (res != 0)
                        {
                            //error
                            failedSDO(device, CliServNbr, whoami, 0, 0, AbortCodes.SDOABT_LOCAL_CTRL_ERROR);
                            //transfer in progress but no context!
                            return 0xFF;
                        }
                        //reinitialize sdo SDO_TIMER
                        RestartSDO_TIMER(device, line);
                        index = device.transfers[line].index;
                        subIndex = device.transfers[line].subIndex;
                        if (device.transfers[line].toggle != GetSDOt(canMsg.Data[0]))
                        {
                            failedSDO(device, CliServNbr, whoami, index, subIndex, AbortCodes.SDOABT_TOGGLE_NOT_ALTERNED);
                            return 0xFF;
                        }
                        //	copy data to current line
                        nbBytes = (uint)(7 - GetSDOn3(canMsg.Data[0]));
                        res = SDOtoLine(device, line, nbBytes, canMsg.Data, 1);
                        if (res != 0)
                        {
                            failedSDO(device, CliServNbr, whoami, index, subIndex, AbortCodes.SDOABT_GENERAL_ERROR);
                            return 0xFF;
                        }
                        dataTab[0] = (Byte)(0x20 | (device.transfers[line].toggle << 4));
                        for (var i = 1u; i < 8; i++)
                        {
                            dataTab[i] = (Byte)0x00;
                        }
                        sendSDO(device, whoami, CliServNbr, dataTab);
                        device.transfers[line].toggle = (Byte)(~(device.transfers[line].toggle & 0x01) & 0x01); //toggle bit
                        if (GetSDOc(canMsg.Data[0]) > 0) //End of transfer
                        {
                            abortCode = SDOlineToObjdict(device, line);
                            if (abortCode != AbortCodes.OD_SUCCESSFUL)
                            {
                                failedSDO(device, CliServNbr, whoami, index, subIndex, abortCode);
                                return 0xFF;
                            }
                            resetSDOline(device, line);
                        }
                    }
                    else
                    {
                        if (res == 0)
                        {
                            res = (byte)(device.transfers[line].state != SDOStatus.SDO_UPLOAD_IN_PROGRESS ? 1 : 0);
                        }
                        if (res != 0)
                        {
                            //error
                            failedSDO(device, CliServNbr, whoami, 0, 0, AbortCodes.SDOABT_LOCAL_CTRL_ERROR);
                            //transfer in progress but no context!
                            return 0xFF;
                        }
                        //reinitialize sdo SDO_TIMER
                        RestartSDO_TIMER(device, line);
                        index = device.transfers[line].index;
                        subIndex = device.transfers[line].subIndex;
                        if (device.transfers[line].toggle != GetSDOt(canMsg.Data[0]))
                        {
                            failedSDO(device, CliServNbr, whoami, index, subIndex, AbortCodes.SDOABT_TOGGLE_NOT_ALTERNED);
                            return 0xFF;
                        }
                        nbBytes = (uint)(7 - GetSDOn3(canMsg.Data[0]));
                        //copy data to current line
                        res = SDOtoLine(device, line, nbBytes, canMsg.Data, 1);
                        if (res != 0)
                        {
                            failedSDO(device, CliServNbr, whoami, index, subIndex, AbortCodes.SDOABT_GENERAL_ERROR);
                            return 0xFF;
                        }
                        device.transfers[line].toggle = (Byte)(~(device.transfers[line].toggle & 0x01) & 0x01); //toggle bit
                        if (GetSDOc(canMsg.Data[0]) > 0)    //End of transfer
                        {
                            StopSDO_TIMER(device, line);
                            device.transfers[line].state = SDOStatus.SDO_FINISHED;
                            if (device.transfers[line].Callback != null)
                            {
                                device.transfers[line].Callback(device, nodeId);
                            }
                        }
                        else  //Continue the transfer: send another SDO
                        {
                            dataTab[0] = (Byte)(0x60 | (device.transfers[line].toggle << 4));
                            for (var i = 1; i < 8; i++)
                            {
                                dataTab[i] = (Byte)0x00;
                            }
                            sendSDO(device, whoami, CliServNbr, dataTab);
                        }
                    }
                    break;

                /* INITIATE Downloads response */
                case 1:
                    if (whoami == SDO_SERVER)
                    {
                        index = GetSDOindex(canMsg.Data[1], canMsg.Data[2]);
                        subIndex = GetSDOsubIndex(canMsg.Data[3]);
                        //INITIATE
                        if (res == 0)
                        {
                            failedSDO(device, CliServNbr, whoami, index, subIndex, AbortCodes.SDOABT_LOCAL_CTRL_ERROR);
                            return 0xFF;
                        }
                        res = getSDOfreeLine(device, whoami, ref line);
                        if (res != 0)
                        {
                            failedSDO(device, CliServNbr, whoami, index, subIndex, AbortCodes.SDOABT_LOCAL_CTRL_ERROR);
                            return 0xFF;
                        }
                        initSDOline(device, line, CliServNbr, index, subIndex, SDOStatus.SDO_DOWNLOAD_IN_PROGRESS);
                        if (GetSDOe(canMsg.Data[0]) > 0) //expedited transfer
                        {
                            nbBytes = (uint)(4 - GetSDOn2(canMsg.Data[0]));
                            device.transfers[line].count = nbBytes;

                            res = SDOtoLine(device, line, nbBytes, canMsg.Data, 4);
                            if (res != 0)
                            {
                                failedSDO(device, CliServNbr, whoami, index, subIndex, AbortCodes.SDOABT_GENERAL_ERROR);
                                return 0xFF;
                            }
                            abortCode = SDOlineToObjdict(device, line);
                            if (abortCode != AbortCodes.OD_SUCCESSFUL)
                            {
                                failedSDO(device, CliServNbr, whoami, index, subIndex, abortCode);
                                return 0xFF;
                            }
                            //response
                            resetSDOline(device, line);
                        }
                        else if (GetSDOs(canMsg.Data[0]) > 0) //size provided in data
                        {
                            nbBytes = canMsg.Data[4] + (((uint)canMsg.Data[5]) << 8) + (((uint)canMsg.Data[6]) << 16) + (((uint)canMsg.Data[7]) << 24);
                            res = setSDOlineRestBytes(device, line, nbBytes);
                            if (res != 0)
                            {
                                failedSDO(device, CliServNbr, whoami, index, subIndex, AbortCodes.SDOABT_GENERAL_ERROR);
                                return 0xFF;
                            }
                        }
                        //INITIATE download response
                        dataTab[0] = 0x60;
                        dataTab[1] = (Byte)(index & 0xff);
                        dataTab[2] = (Byte)((index >> 8) & 0xff);
                        dataTab[3] = subIndex;
                        for (var i = 4; i < 8; i++)
                        {
                            dataTab[i] = (Byte)0x00;
                        }
                        sendSDO(device, whoami, CliServNbr, dataTab);
                    }
                    else
                    {
                        if (res == 0)
                        {
                            res = (byte)(device.transfers[line].state != SDOStatus.SDO_DOWNLOAD_IN_PROGRESS ? 1 : 0);
                        }
                        if (res != 0)
                        {
                            //error
                            failedSDO(device, CliServNbr, whoami, 0, 0, AbortCodes.SDOABT_LOCAL_CTRL_ERROR);
                            //transfer in progress but no context!
                            return 0xFF;
                        }
                        //reinitialize sdo SDO_TIMER
                        RestartSDO_TIMER(device, line);
                        index = device.transfers[line].index;
                        subIndex = device.transfers[line].subIndex;
                        if (device.transfers[line].toggle != GetSDOt(canMsg.Data[0]))
                        {
                            failedSDO(device, CliServNbr, whoami, index, subIndex, AbortCodes.SDOABT_TOGGLE_NOT_ALTERNED);
                            return 0xFF;
                        }
                        getSDOlineRestBytes(device, line, out var restBytes);
                        if (restBytes == 0)
                        {
                            StopSDO_TIMER(device, line);
                            device.transfers[line].state = SDOStatus.SDO_FINISHED;
                            if (device.transfers[line].Callback != null)
                            {
                                device.transfers[line].Callback(device, nodeId);
                            }
                            return 0;
                        }
                        if (restBytes > 7)
                        {
                            device.transfers[line].toggle = (byte)(~(device.transfers[line].toggle & 0x01) & 0x01);
                            dataTab[0] = (byte)(device.transfers[line].toggle << 4);
                            res = lineToSDO(device, line, 7, dataTab, 1);
                            if (res != 0)
                            {
                                failedSDO(device, CliServNbr, whoami, index, subIndex, AbortCodes.SDOABT_GENERAL_ERROR);
                                return 0xFF;
                            }
                        }
                        else
                        {
                            device.transfers[line].toggle = (byte)(~(device.transfers[line].toggle & 0x01) & 0x01);
                            dataTab[0] = (byte)((device.transfers[line].toggle << 4) | ((7 - restBytes) << 1) | 0x01);
                            res = lineToSDO(device, line, restBytes, dataTab, 1);
                            if (res != 0)
                            {
                                failedSDO(device, CliServNbr, whoami, index, subIndex, AbortCodes.SDOABT_GENERAL_ERROR);
                                return 0xFF;
                            }
                            for (var i = restBytes + 1; i < 8; i++)
                            {
                                dataTab[i] = (byte)0x00;
                            }
                        }
                        sendSDO(device, whoami, CliServNbr, dataTab);
                    }
                    break;
                /* INITIATE Uploads response */
                case 2:
                    if (whoami == SDO_SERVER)
                    { //process upload request
                        index = GetSDOindex(canMsg.Data[1], canMsg.Data[2]);
                        subIndex = GetSDOsubIndex(canMsg.Data[3]);
                        //INITIATE
                        if (res == 0)
                        {
                            failedSDO(device, CliServNbr, whoami, index, subIndex, AbortCodes.SDOABT_LOCAL_CTRL_ERROR);
                            return 0xFF;
                        }
                        res = getSDOfreeLine(device, whoami, ref line);
                        if (res != 0)
                        {
                            failedSDO(device, CliServNbr, whoami, index, subIndex, AbortCodes.SDOABT_LOCAL_CTRL_ERROR);
                            return 0xFF;
                        }
                        initSDOline(device, line, CliServNbr, index, subIndex, SDOStatus.SDO_UPLOAD_IN_PROGRESS);
                        //get object to be read
                        abortCode = objdictToSDOline(device, line);
                        if (abortCode != AbortCodes.OD_SUCCESSFUL)
                        {
                            failedSDO(device, CliServNbr, whoami, index, subIndex, abortCode);
                            return 0xFF;
                        }
                        getSDOlineRestBytes(device, line, out nbBytes);
                        if (nbBytes > 4) //Segmented transfer
                        {
                            dataTab[0] = 0x41;
                            dataTab[1] = (Byte)(index & 0xff);
                            dataTab[2] = (Byte)((index >> 8) & 0xff);
                            dataTab[3] = subIndex;
                            dataTab[4] = (Byte)(nbBytes & 0xff);
                            dataTab[5] = (Byte)((nbBytes >> 8) & 0xff);
                            dataTab[6] = (Byte)((nbBytes >> 16) & 0xff);
                            dataTab[7] = (Byte)((nbBytes >> 24) & 0xff);
                            sendSDO(device, whoami, CliServNbr, dataTab);
                        }
                        else //expedited tranfer
                        {
                            dataTab[0] = (Byte)(0x40 | ((4 - nbBytes) << 2) | 0x03);
                            dataTab[1] = (Byte)(index & 0xff);
                            dataTab[2] = (Byte)((index >> 8) & 0xff);
                            dataTab[3] = subIndex;
                            res = lineToSDO(device, line, nbBytes, dataTab, 4);
                            if (res != 0)
                            {
                                failedSDO(device, CliServNbr, whoami, index, subIndex, AbortCodes.SDOABT_GENERAL_ERROR);
                                return 0xFF;
                            }
                            for (var i = 4 + nbBytes; i < 8; i++)
                            {
                                dataTab[i] = (Byte)0x00;
                            }
                            sendSDO(device, whoami, CliServNbr, dataTab);
                            resetSDOline(device, line);
                        }
                    }
                    else
                    { //proceed upload response
                        if (res == 0)
                        {
                            res = (byte)(device.transfers[line].state != SDOStatus.SDO_UPLOAD_IN_PROGRESS ? 1 : 0);
                        }
                        if (res != 0)
                        {
                            //error
                            failedSDO(device, CliServNbr, whoami, 0, 0, AbortCodes.SDOABT_LOCAL_CTRL_ERROR);
                            //transfer in progress but no context!
                            return 0xFF;
                        }
                        //reinitialize sdo SDO_TIMER
                        RestartSDO_TIMER(device, line);

                        index = device.transfers[line].index;
                        subIndex = device.transfers[line].subIndex;
                        //expedited tranfer
                        if (GetSDOe(canMsg.Data[0]) > 0)
                        {
                            nbBytes = (uint)(4 - GetSDOn2(canMsg.Data[0]));
                            res = SDOtoLine(device, line, nbBytes, canMsg.Data, 4);
                            if (res != 0)
                            {
                                failedSDO(device, CliServNbr, whoami, index, subIndex, AbortCodes.SDOABT_GENERAL_ERROR);
                                return 0xFF;
                            }
                            StopSDO_TIMER(device, line);
                            device.transfers[line].count = nbBytes;
                            device.transfers[line].state = SDOStatus.SDO_FINISHED;
                            if (device.transfers[line].Callback != null)
                            {
                                device.transfers[line].Callback(device, nodeId);
                            }
                            return 0;
                        }
                        //segmented transfer
                        if (GetSDOs(canMsg.Data[0]) > 0) /* size provided in data */
                        {
                            nbBytes = canMsg.Data[4] + (((uint)canMsg.Data[5]) << 8) + (((uint)canMsg.Data[6]) << 16) + (((uint)canMsg.Data[7]) << 24);
                            res = setSDOlineRestBytes(device, line, nbBytes);
                            if (res != 0)
                            {
                                failedSDO(device, CliServNbr, whoami, index, subIndex, AbortCodes.SDOABT_GENERAL_ERROR);
                                return 0xFF;
                            }
                        }
                        //send upload response msg
                        dataTab[0] = 0x60;
                        for (var i = 1; i < 8; i++)
                        {
                            dataTab[i] = (Byte)0x00;
                        }
                        sendSDO(device, whoami, CliServNbr, dataTab);
                    }
                    break;
                /* Upload segment response */
                case 3:
                    if (whoami == SDO_SERVER)
                    { //we are in a upload segment response
                        if (res == 0)
                        {
                            res = (byte)(device.transfers[line].state != SDOStatus.SDO_UPLOAD_IN_PROGRESS ? 1 : 0);
                        }
                        if (res != 0)
                        {
                            //error
                            failedSDO(device, CliServNbr, whoami, 0, 0, AbortCodes.SDOABT_LOCAL_CTRL_ERROR);
                            //transfer in progress but no context!
                            return 0xFF;
                        }
                        //reinitialize sdo SDO_TIMER
                        RestartSDO_TIMER(device, line);

                        index = device.transfers[line].index;
                        subIndex = device.transfers[line].subIndex;
                        //check toggle bit
                        if (device.transfers[line].toggle != GetSDOt(canMsg.Data[0]))
                        {
                            failedSDO(device, CliServNbr, whoami, index, subIndex, AbortCodes.SDOABT_TOGGLE_NOT_ALTERNED);
                            return 0xFF;
                        }
                        getSDOlineRestBytes(device, line, out nbBytes);
                        if (nbBytes > 7)
                        {
                            dataTab[0] = (Byte)(device.transfers[line].toggle << 4);
                            res = lineToSDO(device, line, 7, dataTab, 1);
                            if (res != 0)
                            {
                                failedSDO(device, CliServNbr, whoami, index, subIndex, AbortCodes.SDOABT_GENERAL_ERROR);
                                return 0xFF;
                            }
                            device.transfers[line].toggle = (Byte)(~(device.transfers[line].toggle & 0x01) & 0x01);
                            sendSDO(device, whoami, CliServNbr, dataTab);
                        }
                        else
                        {
                            dataTab[0] = (Byte)((device.transfers[line].toggle << 4) | ((7 - nbBytes) << 1) | 0x01);
                            res = lineToSDO(device, line, nbBytes, dataTab, 1);
                            if (res != 0)
                            {
                                failedSDO(device, CliServNbr, whoami, index, subIndex, AbortCodes.SDOABT_GENERAL_ERROR);
                                return 0xFF;
                            }
                            for (var i = nbBytes + 1; i < 8; i++)
                            {
                                dataTab[i] = (Byte)0x00;
                            }
                            sendSDO(device, whoami, CliServNbr, dataTab);
                            resetSDOline(device, line);
                        }
                    }
                    else
                    {
                        if (res == 0)
                        {
                            res = (byte)(device.transfers[line].state != SDOStatus.SDO_DOWNLOAD_IN_PROGRESS ? 1 : 0);
                        }
                        if (res != 0)
                        {
                            //error
                            failedSDO(device, CliServNbr, whoami, 0, 0, AbortCodes.SDOABT_LOCAL_CTRL_ERROR);
                            //transfer in progress but no context!
                            return 0xFF;
                        }

                        //reinitialize sdo SDO_TIMER
                        RestartSDO_TIMER(device, line);

                        index = device.transfers[line].index;
                        subIndex = device.transfers[line].subIndex;
                        getSDOlineRestBytes(device, line, out nbBytes);
                        if (nbBytes == 0)
                        {
                            StopSDO_TIMER(device, line);
                            device.transfers[line].state = SDOStatus.SDO_FINISHED;
                            if (device.transfers[line].Callback != null)
                            {
                                device.transfers[line].Callback(device, nodeId);
                            }
                            return 0;
                        }
                        if (nbBytes > 7)
                        {
                            dataTab[0] = (Byte)(device.transfers[line].toggle << 4);
                            res = lineToSDO(device, line, 7, dataTab, 1);
                            if (res != 0)
                            {
                                failedSDO(device, CliServNbr, whoami, index, subIndex, AbortCodes.SDOABT_GENERAL_ERROR);
                                return 0xFF;
                            }
                        }
                        else
                        {
                            dataTab[0] = (Byte)((device.transfers[line].toggle << 4) | ((7 - nbBytes) << 1) | 0x01);
                            res = lineToSDO(device, line, nbBytes, dataTab, 1);
                            if (res != 0)
                            {
                                failedSDO(device, CliServNbr, whoami, index, subIndex, AbortCodes.SDOABT_GENERAL_ERROR);
                                return 0xFF;
                            }
                            for (var i = nbBytes + 1; i < 8; i++)
                            {
                                dataTab[i] = (Byte)0x00;
                            }
                        }
                        sendSDO(device, whoami, CliServNbr, dataTab);
                    }
                    break;
                /* Abort transfer */
                case 4:
                    {
                        abortCode = (AbortCodes)(canMsg.Data[4] | (canMsg.Data[5] << 8) | (canMsg.Data[6] << 16) | (canMsg.Data[7] << 24));
                        if (whoami == SDO_SERVER)
                        {
                            if (res == 0)
                            {
                                resetSDOline(device, line);
                            }
                        }
                        else
                        {
                            if (res == 0)
                            {
                                StopSDO_TIMER(device, line);
                                device.transfers[line].state = SDOStatus.SDO_ABORTED_RCV;
                                device.transfers[line].abortCode = abortCode;
                                if (device.transfers[line].Callback != null)
                                {
                                    device.transfers[line].Callback(device, nodeId);
                                }
                            }
                        }
                        break;
                    }
                /* Block Up and Down load */
                case 5:
                    bs = GetSDOblockSC(canMsg.Data[0]);

                    if (whoami == SDO_SERVER)
                    {
                        if (bs == SDO_BCS_INITIATE_UPLOAD_REQUEST) //!< Client command - Initiate block upload
                        {
                            index = GetSDOindex(canMsg.Data[1], canMsg.Data[2]);
                            subIndex = GetSDOsubIndex(canMsg.Data[3]);
                            if (res == 0)
                            {
                                failedSDO(device, CliServNbr, whoami, index, subIndex, AbortCodes.SDOABT_LOCAL_CTRL_ERROR);
                                return 0xFF;
                            }
                            res = getSDOfreeLine(device, whoami, ref line);
                            if (res != 0)
                            {
                                failedSDO(device, CliServNbr, whoami, index, subIndex, AbortCodes.SDOABT_LOCAL_CTRL_ERROR);
                                return 0xFF;
                            }

                            initSDOline(device, line, CliServNbr, index, subIndex,
                                        SDOStatus.SDO_BLOCK_UPLOAD_IN_PROGRESS);
                            device.transfers[line].peerCRCsupport = (Byte)((canMsg.Data[0] >> 2) & 1);
                            device.transfers[line].blksize = canMsg.Data[4];

                            abortCode = objdictToSDOline(device, line);

                            if ((int)abortCode != 0)
                            {
                                failedSDO(device, CliServNbr, whoami, index, subIndex, abortCode);
                                return 0xFF;
                            }

                            getSDOlineRestBytes(device, line, out nbBytes);

                            device.transfers[line].objsize = nbBytes;

                            dataTab[0] = 0xC2;       //we could maybe want to use the CRC at some point

                            dataTab[1] = (byte)(index & 0xff);
                            dataTab[2] = (byte)((index >> 8) & 0xff);
                            dataTab[3] = subIndex;
                            dataTab[4] = (byte)(nbBytes & 0xff);
                            dataTab[5] = (byte)((nbBytes >> 8) & 0xff);
                            dataTab[6] = (byte)((nbBytes >> 16) & 0xff);
                            dataTab[7] = (byte)((nbBytes >> 24) & 0xff);

                            sendSDO(device, whoami, CliServNbr, dataTab);
                        }
                        else if (bs == SDO_BCS_END_UPLOAD_REQUEST) //!<Client command - End block up
                        {
                            if (res == 0)
                            {
                                res = (byte)(device.transfers[line].state != SDOStatus.SDO_BLOCK_UPLOAD_IN_PROGRESS ? 1 : 0);
                            }
                            if (res != 0)
                            {
                                failedSDO(device, CliServNbr, whoami, 0, 0, AbortCodes.SDOABT_LOCAL_CTRL_ERROR);
                                return 0xFF;
                            }
                            resetSDOline(device, line);
                        }
                        else if (bs == SDO_BCS_START_UPLOAD || bs == SDO_BCS_UPLOAD_RESPONSE) //!< Client command - Start upload || Client command - Sub-block up
                        {
                            if (res == 0)
                            {
                                res = (byte)(device.transfers[line].state != SDOStatus.SDO_BLOCK_UPLOAD_IN_PROGRESS ? 1 : 0);
                            }
                            if (res != 0)
                            {
                                failedSDO(device, CliServNbr, whoami, 0, 0, AbortCodes.SDOABT_LOCAL_CTRL_ERROR);
                                return 0xFF;
                            }

                            RestartSDO_TIMER(device, line);

                            index = device.transfers[line].index;
                            subIndex = device.transfers[line].subIndex;

                            if (bs == SDO_BCS_UPLOAD_RESPONSE)
                            {
                                device.transfers[line].blksize = canMsg.Data[2];

                                var segnore = (byte)(canMsg.Data[1] & 0x7F);

                                getSDOlineRestBytes(device, line, out nbBytes);

                                if ((nbBytes == 0) && (segnore == device.transfers[line].seqno))
                                {
                                    dataTab[0] = (byte)(0xc0 | (device.transfers[line].endfield << 2) | 0x01);

                                    for (var i = 1; i < 8; i++)
                                    {
                                        dataTab[i] = (Byte)0x00;
                                    }

                                    sendSDO(device, whoami, CliServNbr, dataTab);
                                    break;
                                }
                                device.transfers[line].offset = (uint)(device.transfers[line].lastblockoffset + (7 * segnore));

                                if (device.transfers[line].offset > device.transfers[line].count)
                                {
                                    failedSDO(device, CliServNbr, whoami, 0, 0, AbortCodes.SDOABT_LOCAL_CTRL_ERROR);
                                    return 0xFF;
                                }
                            }

                            device.transfers[line].lastblockoffset = (byte)device.transfers[line].offset;

                            for (var segno = 1;
                                 segno <= device.transfers[line].blksize;
                                 segno++)
                            {
                                device.transfers[line].seqno = (byte)segno;

                                getSDOlineRestBytes(device, line, out nbBytes);

                                if (nbBytes > 7)
                                {
                                    dataTab[0] = (byte)segno;

                                    res = lineToSDO(device, line, 7, dataTab, 1);

                                    if (res != 0)
                                    {
                                        failedSDO(device, CliServNbr, whoami, index, subIndex,
                                                  AbortCodes.SDOABT_GENERAL_ERROR);
                                        return 0xFF;
                                    }

                                    sendSDO(device, whoami, CliServNbr, dataTab);
                                }
                                else
                                {
                                    dataTab[0] = (byte)(0x80 | segno);
                                    res = lineToSDO(device, line, nbBytes, dataTab, 1);
                                    if (res != 0)
                                    {
                                        failedSDO(device, CliServNbr, whoami, index, subIndex,
                                                  AbortCodes.SDOABT_GENERAL_ERROR);
                                        return 0xFF;
                                    }

                                    for (var i = nbBytes + 1; i < 8; i++)
                                    {
                                        dataTab[i] = (Byte)0x00;
                                    }
                                    sendSDO(device, whoami, CliServNbr, dataTab);
                                    device.transfers[line].endfield = (Byte)(7 - nbBytes);
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        if ((bs == SDO_BSS_INITIATE_DOWNLOAD_RESPONSE) || (bs == SDO_BSS_DOWNLOAD_RESPONSE))
                        {
                            if (res == 0)
                            {
                                res = (byte)(device.transfers[line].state != SDOStatus.SDO_BLOCK_DOWNLOAD_IN_PROGRESS ? 1 : 0);
                            }
                            if (res != 0)
                            {
                                failedSDO(device, CliServNbr, whoami, 0, 0, AbortCodes.SDOABT_LOCAL_CTRL_ERROR);
                                return 0xFF;
                            }

                            RestartSDO_TIMER(device, line);
                            if (bs == SDO_BSS_INITIATE_DOWNLOAD_RESPONSE)
                            {
                                index = device.transfers[line].index;
                                subIndex = device.transfers[line].subIndex;

                                device.transfers[line].peerCRCsupport = (Byte)((canMsg.Data[0] >> 2) & 1);
                                device.transfers[line].blksize = canMsg.Data[4];
                            }
                            else
                            {
                                device.transfers[line].blksize = canMsg.Data[2];

                                var segnore = (byte)(canMsg.Data[1] & 0x7F);

                                getSDOlineRestBytes(device, line, out nbBytes);

                                if ((nbBytes == 0) && (segnore == device.transfers[line].seqno))
                                {
                                    dataTab[0] = (Byte)(0xc0 | (device.transfers[line].endfield << 2) | 0x01);

                                    for (var i = 1; i < 8; i++)
                                    {
                                        dataTab[i] = (Byte)0x00;
                                    }

                                    sendSDO(device, whoami, CliServNbr, dataTab);
                                    break;
                                }
                                device.transfers[line].offset = (uint)(device.transfers[line].lastblockoffset + (7 * segnore)); //Last segment input

                                if (device.transfers[line].offset > device.transfers[line].count)
                                {
                                    failedSDO(device, CliServNbr, whoami, 0, 0, AbortCodes.SDOABT_LOCAL_CTRL_ERROR);
                                    return 0xFF;
                                }
                            }

                            device.transfers[line].lastblockoffset = (byte)device.transfers[line].offset;

                            for (var segno = 1;
                                 segno <= device.transfers[line].blksize;
                                 segno++)
                            {
                                device.transfers[line].seqno = (byte)segno;

                                getSDOlineRestBytes(device, line, out nbBytes);

                                if (nbBytes > 7)
                                {
                                    dataTab[0] = (byte)segno;

                                    res = lineToSDO(device, line, 7, dataTab, 1);

                                    if (res != 0)
                                    {
                                        failedSDO(device, CliServNbr, whoami, index, subIndex,
                                                  AbortCodes.SDOABT_GENERAL_ERROR);
                                        return 0xFF;
                                    }

                                    sendSDO(device, whoami, CliServNbr, dataTab);
                                }
                                else
                                {
                                    dataTab[0] = (byte)(0x80 | segno);
                                    res = lineToSDO(device, line, nbBytes, dataTab, 1);
                                    if (res != 0)
                                    {
                                        failedSDO(device, CliServNbr, whoami, index, subIndex,
                                                  AbortCodes.SDOABT_GENERAL_ERROR);
                                        return 0xFF;
                                    }

                                    for (var i = nbBytes + 1; i < 8; i++)
                                    {
                                        dataTab[i] = (Byte)0x00;
                                    }
                                    sendSDO(device, whoami, CliServNbr, dataTab);
                                    device.transfers[line].endfield = (Byte)(7 - nbBytes);
                                    break;
                                }
                            }
                        }
                        else if (bs == SDO_BSS_END_DOWNLOAD_RESPONSE) //!< Server response - End block download
                        {
                            StopSDO_TIMER(device, line);
                            device.transfers[line].state = SDOStatus.SDO_FINISHED;
                            if (device.transfers[line].Callback != null)
                            {
                                device.transfers[line].Callback(device, nodeId);
                            }
                            return 0;
                        }
                        else
                        {
                            failedSDO(device, CliServNbr, whoami, 0, 0, AbortCodes.SDOABT_LOCAL_CTRL_ERROR);
                            return 0xFF;
                        }
                    }
                    break;
                /* Block Down and Up Load */
                case 6:
                    
                    if (whoami == SDO_SERVER)
                    {
                        if (res != 0)
                        { // create a new download context
                            bs = (byte)(canMsg.Data[0] & 1);
                            if (bs != 0)
                            {
                                failedSDO(device, CliServNbr, whoami, 0, 0, AbortCodes.SDOABT_LOCAL_CTRL_ERROR);
                                return 0xFF;
                            }
                            index = GetSDOindex(canMsg.Data[1], canMsg.Data[2]);
                            subIndex = GetSDOsubIndex(canMsg.Data[3]);
                            res = getSDOfreeLine(device, whoami, ref line);
                            if (res != 0)
                            {
                                failedSDO(device, CliServNbr, whoami, index, subIndex, AbortCodes.SDOABT_LOCAL_CTRL_ERROR);
                                return 0xFF;
                            }
                            initSDOline(device, line, CliServNbr, index, subIndex, SDOStatus.SDO_BLOCK_DOWNLOAD_IN_PROGRESS);

                            device.transfers[line].rxstep = RXStep.RXSTEP_STARTED;

                            device.transfers[line].peerCRCsupport = (Byte)((canMsg.Data[0] >> 2) & 1);

                            if ((canMsg.Data[0] & 0x02) > 0)
                            {
                                device.transfers[line].objsize = canMsg.Data[4] + (canMsg.Data[5] * 256u) + (canMsg.Data[6] * 256u * 256u) + (canMsg.Data[7] * 256u * 256u * 256u);
                            }
                            dataTab[0] = 0xA0; //we do not use the CRC code
                            dataTab[1] = (Byte)index;
                            dataTab[2] = (Byte)(index >> 8);
                            dataTab[3] = subIndex;
                            dataTab[4] = SDO_BLOCK_SIZE;
                            dataTab[5] = dataTab[6] = dataTab[7] = 0x00;
                            sendSDO(device, whoami, CliServNbr, dataTab);
                        }
                        else
                        {
                            if (device.transfers[line].rxstep == RXStep.RXSTEP_STARTED)
                            {
                                RestartSDO_TIMER(device, line);
                                var seqno = (byte)(canMsg.Data[0] & 0x7f);

                                if ((canMsg.Data[0] & 0x80) > 0)
                                {

                                    if (seqno == (device.transfers[line].seqno + 1))
                                    {
                                        device.transfers[line].rxstep = RXStep.RXSTEP_END;
                                        device.transfers[line].seqno = seqno;
                                        for (var i = 0; i < 8; i++)
                                        {
                                            device.transfers[line].tmpData[i] = canMsg.Data[i];
                                        }
                                    }

                                    dataTab[0] = 0xA2;
                                    dataTab[1] = device.transfers[line].seqno;
                                    dataTab[2] = SDO_BLOCK_SIZE;
                                    dataTab[3] = dataTab[4] = dataTab[5] = dataTab[6] = dataTab[7] = 0x00;
                                    sendSDO(device, whoami, CliServNbr, dataTab);
                                    device.transfers[line].seqno = 0;
                                }
                                else
                                {



                                    if (seqno == (device.transfers[line].seqno + 1))
                                    {
                                        device.transfers[line].seqno = seqno;

                                        res = SDOtoLine(device, line, 7, canMsg.Data, 1);
                                        if (res != 0)
                                        {
                                            failedSDO(device, CliServNbr, whoami, device.transfers[line].index, device.transfers[line].subIndex, AbortCodes.SDOABT_GENERAL_ERROR);
                                            return 0xFF;
                                        }

                                    }

                                    if (seqno == SDO_BLOCK_SIZE)
                                    {
                                        dataTab[0] = 0xA2;
                                        dataTab[1] = device.transfers[line].seqno;
                                        dataTab[2] = SDO_BLOCK_SIZE;
                                        dataTab[3] = dataTab[4] = dataTab[5] = dataTab[6] = dataTab[7] = 0x00;
                                        sendSDO(device, whoami, CliServNbr, dataTab);
                                        device.transfers[line].seqno = 0;
                                    }
                                }
                            }
                            else if (device.transfers[line].rxstep == RXStep.RXSTEP_END)
                            {
                                if ((canMsg.Data[0] & 0x01) != 0x01)
                                {
                                    failedSDO(device, CliServNbr, whoami, 0, 0, AbortCodes.SDOABT_LOCAL_CTRL_ERROR);
                                    return 0xFF;
                                }

                                RestartSDO_TIMER(device, line);

                                sc = (byte)((canMsg.Data[0] >> 2) & 7);
                                res = SDOtoLine(device, line, (uint)(7 - sc), device.transfers[line].tmpData, 1);
                                if (res != 0)
                                {
                                    failedSDO(device, CliServNbr, whoami, device.transfers[line].index, device.transfers[line].subIndex, AbortCodes.SDOABT_GENERAL_ERROR);
                                    return 0xFF;
                                }
                                if ((device.transfers[line].objsize > 0) && (device.transfers[line].objsize != device.transfers[line].offset))
                                {
                                    failedSDO(device, CliServNbr, whoami, device.transfers[line].index, device.transfers[line].subIndex, AbortCodes.SDOABT_LOCAL_CTRL_ERROR);
                                    return 0xFF;
                                }
                                dataTab[0] = 0xA1;
                                for (var i = 1; i < 8; i++)
                                {
                                    dataTab[i] = (Byte)0x00;
                                }
                                sendSDO(device, whoami, CliServNbr, dataTab);

                                abortCode = SDOlineToObjdict(device, line);
                                if (abortCode != AbortCodes.OD_SUCCESSFUL)
                                {
                                    failedSDO(device, CliServNbr, whoami, device.transfers[line].index, device.transfers[line].subIndex, abortCode);
                                    return 0xFF;
                                }
                                else
                                {
                                    resetSDOline(device, line);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (res != 0)
                        {
                            failedSDO(device, CliServNbr, whoami, 0, 0, AbortCodes.SDOABT_LOCAL_CTRL_ERROR);
                            return 0xFF;
                        }

                        RestartSDO_TIMER(device, line);
                        if (device.transfers[line].rxstep == RXStep.RXSTEP_INIT)
                        {
                            if ((canMsg.Data[0] & 0x01) == 0x00)
                            {
                                device.transfers[line].rxstep = RXStep.RXSTEP_STARTED;
                                device.transfers[line].peerCRCsupport = (Byte)((canMsg.Data[0] >> 2) & 1);

                                if ((canMsg.Data[0] & 0x02) > 0)
                                {
                                    device.transfers[line].objsize = canMsg.Data[4] + (canMsg.Data[5] * 256u) + (canMsg.Data[6] * 256u * 256u) + (canMsg.Data[7] * 256u * 256u * 256u);
                                }
                                dataTab[0] = 0xA3;
                                for (var i = 1; i < 8; i++)
                                {
                                    dataTab[i] = (Byte)0x00;
                                }
                                sendSDO(device, whoami, CliServNbr, dataTab);
                            }
                        }
                        else if (device.transfers[line].rxstep == RXStep.RXSTEP_STARTED)
                        {
                            var segNo = (byte)(canMsg.Data[0] & 0x7F);
                            if ((canMsg.Data[0] & 0x80) > 0)
                            {
                                if (segNo == (device.transfers[line].seqno + 1))
                                {
                                    device.transfers[line].rxstep = RXStep.RXSTEP_END;
                                    device.transfers[line].seqno = segNo;
                                    for (var i = 0; i < 8; i++)
                                    {
                                        device.transfers[line].tmpData[i] = canMsg.Data[i];
                                    }
                                }

                                dataTab[0] = 0xA2;
                                dataTab[1] = device.transfers[line].seqno;
                                dataTab[2] = SDO_BLOCK_SIZE;
                                dataTab[3] = dataTab[4] = dataTab[5] = dataTab[6] = dataTab[7] = 0x00;
                                sendSDO(device, whoami, CliServNbr, dataTab);
                                device.transfers[line].seqno = 0;
                            }
                            else
                            {
                                if (segNo == (device.transfers[line].seqno + 1))
                                {
                                    device.transfers[line].seqno = segNo;

                                    res = SDOtoLine(device, line, 7, canMsg.Data, 1);
                                    if (res != 0)
                                    {
                                        failedSDO(device, CliServNbr, whoami, device.transfers[line].index, device.transfers[line].subIndex, AbortCodes.SDOABT_GENERAL_ERROR);
                                        return 0xFF;
                                    }
                                }

                                if (segNo == SDO_BLOCK_SIZE)
                                {
                                    dataTab[0] = 0xA2;
                                    dataTab[1] = device.transfers[line].seqno;
                                    dataTab[2] = SDO_BLOCK_SIZE;
                                    dataTab[3] = dataTab[4] = dataTab[5] = dataTab[6] = dataTab[7] = 0x00;
                                    sendSDO(device, whoami, CliServNbr, dataTab);
                                    device.transfers[line].seqno = 0;
                                }
                            }
                        }
                        else if (device.transfers[line].rxstep == RXStep.RXSTEP_END)
                        {
                            if ((canMsg.Data[0] & 0x01) != 0x01)
                            {
                                failedSDO(device, CliServNbr, whoami, 0, 0, AbortCodes.SDOABT_LOCAL_CTRL_ERROR);
                                return 0xFF;
                            }
                            sc = (byte)((canMsg.Data[0] >> 2) & 7);
                            res = SDOtoLine(device, line, (uint)(7 - sc), device.transfers[line].tmpData, 1);
                            if (res != 0)
                            {
                                failedSDO(device, CliServNbr, whoami, device.transfers[line].index, device.transfers[line].subIndex, AbortCodes.SDOABT_GENERAL_ERROR);
                                return 0xFF;
                            }

                            if ((device.transfers[line].objsize > 0) && (device.transfers[line].objsize != device.transfers[line].offset))
                            {
                                failedSDO(device, CliServNbr, whoami, device.transfers[line].index, device.transfers[line].subIndex, AbortCodes.SDOABT_LOCAL_CTRL_ERROR);
                                return 0xFF;
                            }
                            dataTab[0] = 0xA1;
                            for (var i = 1; i < 8; i++)
                            {
                                dataTab[i] = (Byte)0x00;
                            }
                            sendSDO(device, whoami, CliServNbr, dataTab);
                            StopSDO_TIMER(device, line);
                            device.transfers[line].state = SDOStatus.SDO_FINISHED;
                            if (device.transfers[line].Callback != null)
                            {
                                device.transfers[line].Callback(device, nodeId);
                            }
                        }
                    }

                    break;

                /* Abort Connection */
                default:
                    return 0xFF;
            }
            return 0;
        }

        private byte failedSDO(CanOpenDev device, byte CliServNbr, byte whoami, UInt16 index, byte subIndex, AbortCodes abortCode)
        {
            byte line = 0;
            byte res = getSDOlineOnUse(device, CliServNbr, whoami, ref line);
            if (res == 0 && whoami == SDO_SERVER)
            {
                resetSDOline(device, line);
            }
            if ((res == 0) && (whoami == SDO_CLIENT))
            {
                StopSDO_TIMER(device, line);
                device.transfers[line].state = SDOStatus.SDO_ABORTED_INTERNAL;
                device.transfers[line].abortCode = abortCode;
            }

            if (sendSDOabort(device, whoami, CliServNbr, index, subIndex, abortCode) != 0)
            {
                return 0xFF;
            }

            return 0;
        }

        /// <summary>
        /// Gets SDO line to be used 
        /// </summary>
        /// <param name="device"></param>
        /// <param name="CliServNbr"></param>
        /// <param name="whoami"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        private byte getSDOlineOnUse(CanOpenDev device, byte CliServNbr, byte whoami, ref byte line)
        {
            for (var i = 0; i < transfers.Count; i++)
            {
                //consider line in use only if state not reset, not abort and with right CliServNbr and whoami
                if (transfers[i].state != SDOStatus.SDO_RESET && transfers[i].state != SDOStatus.SDO_ABORTED_INTERNAL && transfers[i].CliServNbr == CliServNbr && device.transfers[i].whoami == whoami)
                {
                    line = (byte)i;
                    return 0;
                }
            }

            return 0xFF;
        }

        /// <summary>
        /// Search for free SDO line
        /// </summary>
        /// <param name="device"></param>
        /// <param name="whoami"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        private byte getSDOfreeLine(CanOpenDev device, byte whoami, ref byte line)
        {
            for (var i = 0; i < transfers.Count; i++)
            {
                // search for a reset state
                if (transfers[i].state == SDOStatus.SDO_RESET)
                {
                    line = (byte)i;
                    transfers[i].whoami = whoami;
                    return 0;
                }
            }
            return 0xFF;
        }

        /// <summary>
        /// Get rest bytes left to transmit for current SDO build in line
        /// </summary>
        /// <param name="device"></param>
        /// <param name="line"></param>
        /// <param name="nbBytes"></param>
        /// <returns></returns>
        private byte getSDOlineRestBytes(CanOpenDev device, byte line, out uint nbBytes)
        {
            if (device.transfers[line].count == 0)
            {
                nbBytes = 0;
            }
            else
            {
                nbBytes = (device.transfers[line].count - device.transfers[line].offset);
            }
            return 0;
        }

        /// <summary>
        /// Build a PDO/Response with value from the line buffer.
        /// </summary>
        /// <param name="device"></param>
        /// <param name="line"></param>
        /// <param name="nbBytes"></param>
        /// <param name="data"></param>
        /// <param name="byteIndex"></param>
        /// <returns></returns>
        private byte lineToSDO(CanOpenDev device, byte line, uint nbBytes, byte[] data, int byteIndex)
        {
            if ((device.transfers[line].offset + nbBytes) > SDO_MAX_LENGTH_TRANSFER)
            {
                return 0xFF;  //wrong value
            }
            if ((device.transfers[line].offset + nbBytes) > device.transfers[line].count)
            {
                return 0xFF;  //wrong value
            }
            uint offset = device.transfers[line].offset;
            for (var i = 0; i < nbBytes; i++)
            {
                data[i + byteIndex] = device.transfers[line].data[offset + i];
            }

            device.transfers[line].offset += nbBytes;
            return 0;
        }

        /// <summary>
        /// Set reste SDO bytes for linetransfer
        /// </summary>
        /// <param name="device"></param>
        /// <param name="line"></param>
        /// <param name="nbBytes"></param>
        /// <returns></returns>
        private byte setSDOlineRestBytes(CanOpenDev device, byte line, uint nbBytes)
        {
            if (nbBytes > SDO_MAX_LENGTH_TRANSFER)
            { return 0xff; }
            device.transfers[line].count = nbBytes;
            return 0;
        }

        #region SDO Message (CiA301)

        private void RestartSDO_TIMER(CanOpenDev device, int line)
        {
            if (device.transfers[line].timer != null)
            {
                StopSDO_TIMER(device, line);
                StartSDO_TIMER(device, line);
            }
        }

        private void StopSDO_TIMER(CanOpenDev device, int line)
        {
            if (device.transfers.Count > line)
            {
                if (device.transfers[line]?.timer != null)
                {
                    device.transfers[line].timer.Stop();
                }
            }
        }

        private void StartSDO_TIMER(CanOpenDev device, int line)
        {
            if (device.transfers[line]?.timer != null)
            {
                device.transfers[line].timer.Stop();
            }
            else
            {
                device.transfers[line].timer = new Timer();
                device.transfers[line].timer.Elapsed += sdoTransferTimer_Elapsed;
            }
            device.transfers[line].timer.Interval = SDO_TIMEOUT_MS;
            device.transfers[line].timer.AutoReset = false;
            device.transfers[line].timer.Start();
        }

        #endregion SDO Message (CiA301)

        private AbortCodes objdictToSDOline(CanOpenDev device, byte line)
        {
            uint len = SDO_MAX_LENGTH_TRANSFER;
            ODType DataType = 0;
            var abortCode = GetODEntry(device, device.transfers[line].index, device.transfers[line].subIndex,
                                                         ref device.transfers[line].data, ref len, ref DataType, 1, 0);
            if ((int)abortCode != 0)
            {
                return abortCode;
            }
            device.transfers[line].count = len;
            device.transfers[line].offset = 0;
            return AbortCodes.OD_SUCCESSFUL;
        }

        protected byte GetSDOcs(byte val)
        {
            return (byte)(val >> 5);
        }
        protected byte GetSDOn2(byte val)
        {
            return (byte)((val >> 2) & 0x3);
        }

        private byte GetSDOn3(byte val)
        {
            return (byte)((val >> 1) & 0x7);
        }

        private byte GetSDOe(byte val)
        {
            return (byte)((val >> 1) & 1);
        }

        private byte GetSDOs(byte val)
        {
            return (byte)(val & 0x01);
        }
        private byte GetSDOc(byte val)
        {
            return (byte)(val & 0x01);
        }
        private byte GetSDOt(byte val)
        {
            return (byte)((val >> 4) & 0x01);
        }
        protected ushort GetSDOindex(byte lowByte, byte highByte)
        {
            return (ushort)((highByte << 8) | lowByte);
        }
        protected byte GetSDOsubIndex(byte val)
        {
            return val;
        }
        private byte GetSDOblockSC(byte val)
        {
            return (byte)(val & 0x03);
        }
        private byte SDOtoLine(CanOpenDev device, byte line, uint nbBytes, byte[] data, byte byteIndex)
        {
            if ((device.transfers[line].offset + nbBytes) > SDO_MAX_LENGTH_TRANSFER)
            {
                return 0xFF;  //wrong value
            }
            var offset = device.transfers[line].offset;
            for (var i = 0; i < nbBytes; i++)
            {
                device.transfers[line].data[offset + i] = data[i + byteIndex];
            }

            device.transfers[line].offset += nbBytes;
            return 0;
        }
        private AbortCodes SDOlineToObjdict(CanOpenDev device, byte line)
        {
            if (device.transfers[line].count == 0)
            {
                device.transfers[line].count = device.transfers[line].offset;
            }
            var len = device.transfers[line].count;
            var abortCode = SetODEntry(device, device.transfers[line].index, device.transfers[line].subIndex,
                                                         device.transfers[line].data, len, false);
            if ((int)abortCode != 0)
            {
                return abortCode;
            }
            return AbortCodes.OD_SUCCESSFUL;
        }

        private byte writeNetworkDictCallback(CanOpenDev device, byte nodeId, UInt16 index, byte subIndex, UInt32 count, byte dataType, byte[] data, Action<CanOpenDev, byte> Callback, byte endianize, bool useBlockMode)
        {
            byte line = 0;
            byte CliServNbr;

            UInt32 i;
            byte j;
            byte state;

            byte[] dataTab = new byte[8];
            CliServNbr = GetSDOClientFromNodeId(device, nodeId);
            if (CliServNbr >= 0xFE)
                return CliServNbr;

            if (getSDOlineOnUse(device, CliServNbr, 2, ref line) == 0)      // Line already in use
                return 0xFF;
            if (getSDOfreeLine(device, 2, ref line) != 0)               // No line free
                return 0xFF;

            if (useBlockMode)
            {
                initSDOline(device, line, CliServNbr, index, subIndex, SDOStatus.SDO_BLOCK_DOWNLOAD_IN_PROGRESS);
                device.transfers[line].objsize = count;
            }
            else
            {
                initSDOline(device, line, CliServNbr, index, subIndex, SDOStatus.SDO_DOWNLOAD_IN_PROGRESS);
            }
            device.transfers[line].count = count;
            device.transfers[line].dataType = dataType;
            for (i = 0; i < count; i++)
            {
                // Fill data and copy it to line
                device.transfers[line].data[i] = data[i];
            }

            if (useBlockMode)
            {
                dataTab[0] = 0xC2;
                for (j = 0; j < 4; j++)
                {
                    dataTab[j + 4] = (Byte)(count >> (j * 8));
                }
            }
            else if (count <= 4)
            {
                dataTab[0] = (Byte)(0x20 | ((4 - count) << 2) | 0x03);
                for (j = 4; j < 8; j++)
                {
                    dataTab[j] = device.transfers[line].data[j - 4];
                }
                device.transfers[line].offset = count;
            }
            else // Segmented Transfer
            {
                dataTab[0] = 0x21;
                for (j = 0; j < 4; j++)
                {
                    dataTab[j + 4] = (Byte)(count >> (j * 8));
                }
            }
            dataTab[1] = (Byte)(index & 0xff);
            dataTab[2] = (Byte)((index >> 8) & 0xff);
            dataTab[3] = subIndex;

            device.transfers[line].Callback = Callback;
            state = sendSDO(device, SDO_CLIENT, CliServNbr, dataTab);
            if (state != 0)
            {
                resetSDOline(device, line);
                return 0xFF;
            }

            return 0;
        }

        // Function to obtain SDO number from Node ID
        private byte GetSDOClientFromNodeId(CanOpenDev device, byte nodeId)
        {
            byte found = 0;
            byte CliServNbr;
            ushort SDO_Entry = device.quickIndexFirst.SDO_CLT;
            var SDO_Entry_end = device.quickIndexLast.SDO_CLT;
            if (SDO_Entry == 0) return 0xFF;
            CliServNbr = 0;
            while (SDO_Entry <= SDO_Entry_end)
            {
                if (device.ObjectDictionary[SDO_Entry].SubEntry.Count <= 3)
                {
                    return 0xff;
                }
                if (Convert.ToByte(device.ObjectDictionary[SDO_Entry].SubEntry[3].Value) == nodeId)
                {
                    found = 1;
                    break;
                }
                SDO_Entry++;
                CliServNbr++;
            }
            if (found == 0)
                return 0xFE; // SDO number not found
            return CliServNbr;
        }

        public byte readNetworkDictCallback(CanOpenDev device, byte nodeId, UInt16 index, byte subIndex, byte dataType, Action<CanOpenDev, byte> Callback, bool useBlockMode)
        {
            byte line = 0;
            byte CliServNbr;
            byte j;
            byte state;
            byte[] dataTab = new byte[8];
            CliServNbr = GetSDOClientFromNodeId(device, nodeId);
            if (CliServNbr >= 0xFE)
                return CliServNbr;

            if (getSDOlineOnUse(device, CliServNbr, 2, ref line) == 0)      // Line already in use
                return 0xFF;
            if (getSDOfreeLine(device, 2, ref line) != 0)               // No line free
                return 0xFF;

            if (useBlockMode) //Block upload
            {
                initSDOline(device, line, CliServNbr, index, subIndex, SDOStatus.SDO_BLOCK_UPLOAD_IN_PROGRESS);
                device.transfers[line].dataType = dataType;

                dataTab[0] = 0xA0;       //we could maybe want to use the CRC at some point
                dataTab[1] = (byte)(index & 0xff);
                dataTab[2] = (byte)((index >> 8) & 0xff);
                dataTab[3] = subIndex;
                dataTab[4] = SDO_BLOCK_SIZE;
                for (j = 5; j < 8; j++)
                { dataTab[j] = 0x00; }
            }
            else //expedited upload
            {
                initSDOline(device, line, CliServNbr, index, subIndex, SDOStatus.SDO_UPLOAD_IN_PROGRESS);
                device.transfers[line].dataType = dataType;
                dataTab[0] = 0x40;
                dataTab[1] = (byte)(index & 0xff);
                dataTab[2] = (byte)((index >> 8) & 0xff);
                dataTab[3] = subIndex;
                for (j = 4; j < 8; j++)
                { dataTab[j] = 0x00; }
            }
            device.transfers[line].Callback = Callback;
            state = sendSDO(device, SDO_CLIENT, CliServNbr, dataTab);


            if (state != 0)
            {
                resetSDOline(device, line);
                return 0xFF;
            }
            return 0;
        }

        public byte readNetworkDictWithValueCallback(CanOpenDev device, byte nodeId, UInt16 index, byte subIndex, byte dataType, Action<object> Callback, bool useBlockMode)
        {
            sdoReadResCallback = Callback;
            sdoReadDataType = dataType;
            return readNetworkDictCallback(device, nodeId, index, subIndex, dataType, CheckReadSDO, useBlockMode);
        }

        public byte writeNetworkDictWithValueCallback(CanOpenDev device, byte nodeId, UInt16 index, byte subIndex, UInt32 count, byte dataType, byte[] data, Action<object> Callback, byte endianize, bool useBlockMode)
        {
            sdoWriteResCallback = Callback;
            return writeNetworkDictCallback(device, nodeId, index, subIndex, count, dataType, data, CheckWriteSDO, endianize, useBlockMode);
        }

        public byte writeNetworkDict(CanOpenDev device, byte nodeId, UInt16 index, byte subIndex, UInt32 count, byte dataType, byte[] data, Action<CanOpenDev, byte> Callback, byte endianize, bool useBlockMode)
        {
            byte line = 0;
            byte CliServNbr = 0;
            UInt32 i;
            byte j;
            byte state;
            byte[] dataTab = new byte[8];
            CliServNbr = GetSDOClientFromNodeId(device, nodeId);
            if (CliServNbr >= 0xFE)
                return CliServNbr;

            if (getSDOlineOnUse(device, CliServNbr, 2, ref line) == 0)
            {
                return 0xFF;
            }
            if (getSDOfreeLine(device, 2, ref line) != 0)
            {
                return 0xFF;
            }
            if (useBlockMode)
            {
                initSDOline(device, line, CliServNbr, index, subIndex, SDOStatus.SDO_BLOCK_DOWNLOAD_IN_PROGRESS);
                device.transfers[line].objsize = count;
            }
            else
            {
                initSDOline(device, line, CliServNbr, index, subIndex, SDOStatus.SDO_DOWNLOAD_IN_PROGRESS);
            }
            device.transfers[line].count = count;
            device.transfers[line].dataType = dataType;
            for (i = 0; i < count; i++)
            {
                device.transfers[line].data[i] = data[i];
            }

            if (useBlockMode)
            {
                dataTab[0] = 0xC2;
                for (j = 0; j < 4; j++)
                {
                    dataTab[j + 4] = (Byte)(count >> (j * 8));
                }
            }
            else
            {
                if (count <= 4)
                {
                    dataTab[0] = (Byte)(0x20 | ((4 - count) << 2) | 0x03);
                    for (j = 4; j < 8; j++)
                    {
                        dataTab[j] = device.transfers[line].data[j - 4];
                    }

                    device.transfers[line].offset = count;
                }
                else // Segmented Transfer
                {
                    dataTab[0] = 0x21;
                    for (j = 0; j < 4; j++)
                    {
                        dataTab[j + 4] = (Byte)(count >> (j * 8));
                    }
                }
            }
            dataTab[1] = (Byte)(index & 0xff);
            dataTab[2] = (Byte)((index >> 8) & 0xff);
            dataTab[3] = subIndex;

            device.transfers[line].Callback = Callback;
            state = sendSDO(device, SDO_CLIENT, CliServNbr, dataTab);
            if (state != 0)
            {
                resetSDOline(device, line);
                return 0xFF;
            }
            return 0;
        }

        private void CheckReadSDO(CanOpenDev device, byte nodeid)
        {
            object ret = null;
            var abortCode = AbortCodes.OD_SUCCESSFUL; /* Set abortCode to OK */
            byte[] data = new byte[64]; /* Maximum data length is 32 bytes for client SDO */
            var size = (uint)data.Length;
            if (getReadResultNetworkDict(device, nodeid, data, ref size, ref abortCode) != SDOStatus.SDO_FINISHED)
            {
                ret = $"Result : Failed in getting information for slave {nodeid:X2}, AbortCode :{abortCode:X8}";
            }
            else
            {
                switch ((ODType)sdoReadDataType)
                {
                    case ODType.boolean:
                        ret = BitConverter.ToBoolean(data, 0);
                        break;
                    case ODType.int8:
                        ret = (sbyte)data[0];
                        break;
                    case ODType.int16:
                        ret = BitConverter.ToInt16(data, 0);
                        break;
                    case ODType.int32:
                        ret = BitConverter.ToInt32(data, 0);
                        break;
                    case ODType.uint8:
                        ret = data[0];
                        break;
                    case ODType.uint16:
                        ret = BitConverter.ToUInt16(data, 0);
                        break;
                    case ODType.uint32:
                        ret = BitConverter.ToUInt32(data, 0);
                        break;
                    case ODType.real32:
                        ret = BitConverter.ToSingle(data, 0);
                        break;
                    case ODType.visible_string:
                        ret = Encoding.UTF8.GetString(data.TakeWhile(a => a != 0x00).ToArray());
                        break;
                    case ODType.int64:
                        ret = BitConverter.ToInt64(data, 0);
                        break;
                    case ODType.uint64:
                        ret = BitConverter.ToUInt64(data, 0);
                        break;
                    case ODType.real64:
                        ret = BitConverter.ToDouble(data, 0);
                        break;
                    default:
                        ret = BitConverter.ToString(data.ToArray(), 0, (int)size);
                        break;
                }
            }
            CloseSDOtransfer(device, nodeid, 2);
            if (sdoReadResCallback != null)
            {
                sdoReadResCallback(ret);
            }
        }
        private void CheckWriteSDO(CanOpenDev device, byte nodeid)
        {
            var abortCode = AbortCodes.OD_SUCCESSFUL;
            var ret = "";
            if (getWriteResultNetworkDict(device, nodeid, ref abortCode) != SDOStatus.SDO_FINISHED)
            {
                ret = $"Result : Failed in getting information for slave: {nodeid:X}, AbortCode: {abortCode:X}";
            }
            else
            {
                ret = $"SDO Wrtie: Send data OK";
            }
            CloseSDOtransfer(device, nodeid, 2);
            if (sdoWriteResCallback != null)
            {
                sdoWriteResCallback(ret);
            }
        }

        private SDOStatus getReadResultNetworkDict(CanOpenDev device, byte nodeId, byte[] data, ref uint size, ref AbortCodes abortCode)
        {
            uint i;
            byte line = 0;

            abortCode = AbortCodes.OD_SUCCESSFUL;
            byte CliServNbr = GetSDOClientFromNodeId(device, nodeId);
            if (CliServNbr >= 0xFE)
            {
                size = 0;
                return SDOStatus.SDO_ABORTED_INTERNAL;
            }


            if (getSDOlineOnUse(device, CliServNbr, 2, ref line) != 0)
            {
                size = 0;
                return SDOStatus.SDO_ABORTED_INTERNAL;
            }

            if (device.transfers[line].state != SDOStatus.SDO_FINISHED)
            {
                if ((device.transfers[line].state == SDOStatus.SDO_ABORTED_RCV) || (device.transfers[line].state == SDOStatus.SDO_ABORTED_INTERNAL))
                {
                    abortCode = device.transfers[line].abortCode;
                    size = 0;
                }
                return device.transfers[line].state;
            }
            if (device.transfers[line].count == 0)
            {
                device.transfers[line].count = device.transfers[line].offset;
            }
            if (size < device.transfers[line].count)
            {
                size = 0;
                return SDOStatus.SDO_PROVIDED_BUFFER_TOO_SMALL;
            }
            size = device.transfers[line].count;
            for (i = 0; i < size; i++)
            {
                data[i] = device.transfers[line].data[i];
            }
            resetSDOline(device, line);
            return SDOStatus.SDO_FINISHED;
        }

        private SDOStatus getWriteResultNetworkDict(CanOpenDev device, byte nodeId, ref AbortCodes abortCode)
        {
            byte line = 0;

            abortCode = AbortCodes.OD_SUCCESSFUL;
            byte CliServNbr = GetSDOClientFromNodeId(device, nodeId);
            if (CliServNbr >= 0xFE)
            {
                return SDOStatus.SDO_ABORTED_INTERNAL;
            }
            if (getSDOlineOnUse(device, CliServNbr, 2, ref line) != 0)
            {
                return SDOStatus.SDO_ABORTED_INTERNAL;
            }

            abortCode = device.transfers[line].abortCode;

            if (device.transfers[line].state != SDOStatus.SDO_FINISHED)
            {
                return device.transfers[line].state;
            }
            resetSDOline(device,line);
            return SDOStatus.SDO_FINISHED;
        }

        private byte CloseSDOtransfer(CanOpenDev device, byte nodeId, byte whoami)
        {
            byte line = 0;
            var cliServNbr = GetSDOClientFromNodeId(device, nodeId);
            if (cliServNbr >= 0xFE)
            {
                return 0x85;
            }
            if (GetSDOlineToClose(device, cliServNbr, whoami, ref line) != 0)
            {
                return 0xFF;
            }
            resetSDOline(device, line);
            return 0;
        }

        private byte GetSDOlineToClose(CanOpenDev device, byte CliServNbr, byte whoami, ref byte line)
        {
            for (byte i = 0; i < transfers.Count; i++)
            {
                // search for line already in use
                if (transfers[i].state != SDOStatus.SDO_RESET)
                    if ((transfers[i].CliServNbr == CliServNbr) && (device.transfers[i].whoami == whoami))
                    {
                        line = i;
                        return 0;
                    }
            }
            return 0xFF;
        }
        #endregion // SDO server and client implementation (CiA 301)

        #region Event Initialisation and node state

        protected byte SetState(CanOpenDev device, NodeState newState)
        {
            if (newState != device.State)
            {
                switch (newState)
                {
                    case NodeState.Initialisation:
                        {
                            CommunicationState newCommunicationState = new CommunicationState()
                            {
                                csBoot_Up = 1,
                                csSDO = 0,
                                csEmergency = 0,
                                csSYNC = 0,
                                csLifeGuard = 0,
                                csPDO = 0,
                                csLSS = false
                            };

                            device.State = NodeState.Initialisation;

                            SwitchCommunicationState(device, newCommunicationState);

                            if (Initialisation_Callback != null)
                            { Initialisation_Callback(this, new DevInfoArgs() { dev = device }); }

                            //If we are done with initialisation we jump automatically to pre operational state
                            SetState(device, NodeState.Pre_operational);
                        }
                        break;
                    case NodeState.Pre_operational:
                        {
                            CommunicationState newCommunicationState = new CommunicationState()
                            {
                                csBoot_Up = 0,
                                csSDO = 1,
                                csEmergency = 1,
                                csSYNC = 1,
                                csLifeGuard = 1,
                                csPDO = 0,
                                csLSS = true
                            };
                            device.State = NodeState.Pre_operational;
                            SwitchCommunicationState(device, newCommunicationState);
                            if (PreOperational_Callback != null)
                            {
                                PreOperational_Callback(this, new DevInfoArgs() { dev = device });
                            }
                            if (!device.iam_a_slave) // if master, reset all slaves and go to operational state
                            {
                                MasterSendNMTstateChange(device, 0, NMT_Reset_Node); //Reset node
                                SetState(device, NodeState.Operational);
                            }
                            break;
                        }
                    case NodeState.Operational:
                        {
                            if (device.State == NodeState.Unknown_state)
                            {
                                return 0xFF;
                            }
                            CommunicationState newCommunicationState = new CommunicationState()
                            {
                                csBoot_Up = 0,
                                csSDO = 1,
                                csEmergency = 1,
                                csSYNC = 1,
                                csLifeGuard = 1,
                                csPDO = 1,
                                csLSS = true
                            };
                            device.State = NodeState.Operational;
                            SwitchCommunicationState(device, newCommunicationState);
                            if (Operational_Callback != null)
                            {
                                Operational_Callback(this, new DevInfoArgs() { dev = device });
                            }
                            break;
                        }
                    case NodeState.Stopped:
                        {
                            if (device.State == NodeState.Unknown_state)
                            {
                                return 0xFF;
                            }
                            CommunicationState newCommunicationState = new CommunicationState()
                            {
                                csBoot_Up = 0,
                                csSDO = 0,
                                csEmergency = 0,
                                csSYNC = 0,
                                csLifeGuard = 1,
                                csPDO = 0,
                                csLSS = true
                            };
                            device.State = NodeState.Stopped;
                            SwitchCommunicationState(device, newCommunicationState);
                            if (Stopped_Callback != null)
                            {
                                Stopped_Callback(this, new DevInfoArgs() { dev = device });
                            }
                            break;
                        }
                    default:
                        return 0xFF;
                }
            }
            return (byte)device.State;
        }

        protected void SwitchCommunicationState(CanOpenDev device, CommunicationState newCommunicationState)
        {
            if (device.ComState.csSDO != newCommunicationState.csSDO)
            {
                device.ComState.csSDO = newCommunicationState.csSDO;
                if (newCommunicationState.csSDO != 1)
                {
                    resetSDO(device);
                }
            }
            if (device.ComState.csSYNC != newCommunicationState.csSYNC)
            {
                device.ComState.csSYNC = newCommunicationState.csSYNC;
                if (newCommunicationState.csSYNC == 1)
                {
                    startSYNC(device);
                }
                else
                {
                    stopSYNC(device);
                }
            }
            if (device.ComState.csLifeGuard != newCommunicationState.csLifeGuard)
            {
                device.ComState.csLifeGuard = newCommunicationState.csLifeGuard;
                if (newCommunicationState.csLifeGuard == 1)
                {
                    LifeGuardInit(device);
                }
                else
                {
                    LifeGuardStop(device);
                }
            }
            if (device.ComState.csEmergency != newCommunicationState.csEmergency)
            {
                device.ComState.csEmergency = newCommunicationState.csEmergency;
                if (newCommunicationState.csEmergency == 1)
                {
                    emergencyInit(device);
                }
                else
                {
                    emergencyStop(device);
                }
            }
            if (device.ComState.csPDO != newCommunicationState.csPDO)
            {
                device.ComState.csPDO = newCommunicationState.csPDO;
                if (newCommunicationState.csPDO == 1)
                {
                    PDOInit(device);
                }
                else
                {
                    PDOStop(device);
                }
            }
            if (device.ComState.csBoot_Up != newCommunicationState.csBoot_Up)
            {
                device.ComState.csBoot_Up = newCommunicationState.csBoot_Up;
                if (newCommunicationState.csBoot_Up != 1)
                {
                    SlaveSendBootUp(device);
                }
            }
            device.ComState.csLSS = newCommunicationState.csLSS;
        }

        #endregion Event Initialisation and node state

        #region CanDispatchh

        private void CanDispatch(CanOpenDev device, CanMsg msg)
        {
            // Process command
            var cobId = (ushort)msg.ID;
            switch (cobId >> 7)
            {
                case SYNC: //SYNC or EMCY
                    {
                        if (cobId == 0x80)
                        {
                            if (device.ComState.csSYNC == 1)
                            {
                                ProceedSYNC(device);
                            }
                        }
                        else
                        {
                            if (device.ComState.csEmergency == 1)
                            {
                                ProceedEMCY(device, msg);
                            }
                        }
                        break;
                    }
                case PDO1tx:
                case PDO1rx:
                case PDO2tx:
                case PDO2rx:
                case PDO3tx:
                case PDO3rx:
                case PDO4tx:
                case PDO4rx:
                    {
                        if (device.ComState.csPDO == 1)
                        {
                            ProceedPDO(device, msg);
                        }
                        break;
                    }
                case SDOtx:
                case SDOrx:
                    {
                        if (device.ComState.csSDO == 1)
                        {
                            ProceedSDO(device, msg);
                        }
                        break;
                    }
                case NODE_GUARD:
                    {
                        if (device.ComState.csLifeGuard == 1)
                        {
                            ProceedNODE_GUARD(device, msg);
                        }
                        break;
                    }
                case NMT:
                    {
                        if (device.iam_a_slave)
                        {
                            ProceedNMTstateChange(device, msg);
                        }
                        break;
                    }
                case LSS:
                    {
                        if (device.ComState.csLSS)
                        {
                            ProceedLSS(device, msg);
                        }
                        break;
                    }
                default:
                    return;
            }
        }

        #endregion CanDispatchh

        #region SET NODEID

        public static readonly uint[] transmitCobIds = { 0x180, 0x280, 0x380, 0x480 };
        public static readonly uint[] receiveCobIds = { 0x200, 0x300, 0x400, 0x500 };

        protected void SetNodeId(CanOpenDev device, byte nodeId)
        {
            ushort SDO_Entry = device.quickIndexFirst.SDO_SVR;
            if ((nodeId <= 0) || (nodeId > 127))
                return;
            if (SDO_Entry > 0)
            {
                //this could break if both nodeId's are the same!
                if ((Convert.ToUInt32(device.ObjectDictionary[SDO_Entry].SubEntry[1].Value) == (0x600 + device.NodeID))
                    || (device.NodeID == 0xFF))
                {
                    device.ObjectDictionary[SDO_Entry].SubEntry[1].Value = (uint)0x600 + nodeId;
                }
                if ((Convert.ToUInt32(device.ObjectDictionary[SDO_Entry].SubEntry[2].Value) == (0x580 + device.NodeID)) ||
                    (device.NodeID == 0xFF))
                {
                    device.ObjectDictionary[SDO_Entry].SubEntry[2].Value = (uint)0x580 + nodeId;
                }
            }

            //PDO receive pdo
            byte i = 0;
            ushort PDO_Entry = device.quickIndexFirst.PDO_RCV;
            var PDO_Entry_end = device.quickIndexLast.PDO_RCV;
            if (PDO_Entry > 0)
            {
                for (; (PDO_Entry <= PDO_Entry_end) && (i < 4); i++, PDO_Entry++)
                {
                    if ((Convert.ToUInt32(device.ObjectDictionary[PDO_Entry].SubEntry[1].Value)
                        == (receiveCobIds[i] + device.NodeID)) || (device.NodeID == 0xFF))
                    {
                        device.ObjectDictionary[PDO_Entry].SubEntry[1].Value = receiveCobIds[i] + nodeId;
                    }
                }
            }

            //PDO transmit pdo
            i = 0;
            PDO_Entry = device.quickIndexFirst.PDO_TRS;
            PDO_Entry_end = device.quickIndexLast.PDO_TRS;
            if (PDO_Entry > 0)
            {
                for (; (PDO_Entry <= PDO_Entry_end) && (i < 4); i++, PDO_Entry++)
                {
                    if ((Convert.ToUInt32(device.ObjectDictionary[PDO_Entry].SubEntry[1].Value)
                            == (transmitCobIds[i] + device.NodeID)) || (device.NodeID == 0xFF))
                    {
                        device.ObjectDictionary[PDO_Entry].SubEntry[1].Value = transmitCobIds[i] + nodeId;
                    }
                }
            }


            //emergency
            if (((device.error_cobid == device.NodeID + 0x80) || (device.NodeID == 0xFF)))
            {
                device.error_cobid = nodeId + (uint)0x80;
            }

            device.NodeID = nodeId;
            NodeIdChanged_Callback?.Invoke(nodeId);
        }

        #endregion SET NODEID

        #region SYNC Messages (CiA 301)

        private byte ProceedSYNC(CanOpenDev device)
        {
            if (device.PostSync_Callback != null)
            { PostSync_Callback(this, new DevInfoArgs() { dev = device }); }

            if (device.ComState.csSDO != 1)
            {
                return 0;
            }
            var sendResult = SendPDOevent(device, true);
            if (device.PostTPDO_Callback != null)
            {
                device.PostTPDO_Callback(this, new DevInfoArgs() { dev = device });
            }
            return sendResult;
        }

        private void startSYNC(CanOpenDev device)
        {
            if (device.syncTimer != null)
            { stopSYNC(device); }

            //subscribe to updates of OD entry
            if (device.ObjectDictionary.ContainsKey(0x1005))
            {
                var subEntry = device.ObjectDictionary[0x1005].SubEntry;
                if (subEntry.Count >= 1)
                {
                    subEntry[0].Callbacks.Add(OnCOB_ID_SyncUpdate);
                }
            }
            if (device.ObjectDictionary.ContainsKey(0x1006))
            {
                var subEntry = device.ObjectDictionary[0x1006].SubEntry;
                if (subEntry.Count >= 1)
                {
                    subEntry[0].Callbacks.Add(OnCOB_ID_SyncUpdate);
                }
            }

            if ((device.COB_ID_Sync & 0x40000000) > 0 && device.Sync_Cycle_Period > 0)
            {
                if (device.syncTimer == null)
                {
                    device.syncTimer = new Timer();
                    //on each elapsed trigger send sync
                    device.syncTimer.Elapsed += syncTimer_Elapsed;
                }
                device.syncTimer.AutoReset = true;
                device.syncTimer.Interval = device.Sync_Cycle_Period;
                device.syncTimer.Start();
            }
        }

        private void syncTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            sendSYNC(this);
        }

        private byte sendSYNC(CanOpenDev device)
        {

            var sendResult = sendSYNCMessage(device);
            ProceedSYNC(device);
            return sendResult;
        }

        private byte sendSYNCMessage(CanOpenDev device)
        {
            CanMsg canMsg = new CanMsg();
            canMsg.ID = device.COB_ID_Sync & 0x7FF;

            canMsg.MsgType = MsgTypes.MSGTYPE_STANDARD;
            canMsg.MsgLen = 0;
            if (SendCanDataToDriver(canMsg))
            {
                return 1;
            }

            return 0;
        }

        private void stopSYNC(CanOpenDev device)
        {
            //unsubscribe from updates of OD entry
            if (device.ObjectDictionary.ContainsKey(0x1005))
            {
                var subEntry = device.ObjectDictionary[0x1005].SubEntry;
                if (subEntry.Count >= 1)
                {
                    subEntry[0].Callbacks.Clear();
                }
            }
            if (device.ObjectDictionary.ContainsKey(0x1006))
            {
                var subEntry = device.ObjectDictionary[0x1006].SubEntry;
                if (subEntry.Count >= 1)
                {
                    subEntry[0].Callbacks.Clear();
                }
            }

            if (device.syncTimer != null)
            {
                device.syncTimer.Stop();
            }
        }

        private UInt32 OnCOB_ID_SyncUpdate(CanOpenDev device, ushort index, byte subindex)
        {
            if (index == 0x1005)
            {
                device.COB_ID_Sync = Convert.ToUInt32(device.ObjectDictionary[index].SubEntry[subindex].Value);
            }
            else
            {
                device.Sync_Cycle_Period = Convert.ToUInt32(device.ObjectDictionary[index].SubEntry[subindex].Value);
            }
            device.syncTimer?.Stop();
            if ((device.COB_ID_Sync & 0x40000000) > 0 && device.Sync_Cycle_Period > 0)
            {
                if (device.syncTimer == null)
                {
                    device.syncTimer = new Timer();
                    //on each elapsed trigger send sync
                    device.syncTimer.Elapsed += syncTimer_Elapsed;
                }
                device.syncTimer.AutoReset = true;
                device.syncTimer.Interval = device.Sync_Cycle_Period;
                device.syncTimer.Start();
            }
            return 0;
        }


        #endregion SYNC Messages (CiA 301)

        #region Types

        public class DevInfoArgs : EventArgs
        {
            public CanOpenDev dev;
            public byte NodeID;
            public NodeState newNodeState;
            public ushort errorCode;
            public byte errorReg;
        }

        public class LssTransfer
        {
            public byte Mode;
            public byte NodeID;
            public byte AddresSelectionMatch;
        }

        public class ODEntry : ODSubEntry
        {
            public List<ODSubEntry> SubEntry = new List<ODSubEntry>();
        }

        public class ODSubEntry
        {
            public byte ObjectType;
            public uint Index;
            public string Name;
            public ODType Type;
            public ODAttribute Attribute;
            public object Value;

            public byte SizeInBytes
            {
                get
                {
                    switch (Type)
                    {
                        case ODType.boolean:
                        case ODType.int8:
                        case ODType.uint8:
                            return 1;
                        case ODType.int16:
                        case ODType.uint16:
                            return 2;
                        case ODType.int24:
                        case ODType.uint24:
                            return 3;
                        case ODType.int32:
                        case ODType.uint32:
                        case ODType.real32:
                            return 4;
                        case ODType.int40:
                        case ODType.uint40:
                            return 5;
                        case ODType.int48:
                        case ODType.uint48:
                            return 6;
                        case ODType.int56:
                        case ODType.uint56:
                            return 7;
                        case ODType.real64:
                        case ODType.int64:
                        case ODType.uint64:
                            return 8;
                        case ODType.visible_string:
                        case ODType.octet_string:
                        case ODType.unicode_string:
                        case ODType.time_of_day:
                        case ODType.time_difference:
                        case ODType.domain:
                        case ODType.pdo_communication_parameter:
                        case ODType.pdo_mapping:
                        case ODType.sdo_parameter:
                        case ODType.identity:
                            return 8;
                        default:
                            return 1;
                    }
                }
            }

            public List<Func<CanOpenDev, ushort, byte, uint>> Callbacks = new List<Func<CanOpenDev, ushort, byte, uint>>();
        }

        private class PDOStatus
        {
            public byte transmit_type_parameter;
            public Timer event_timer;
            public Timer inhibit_timer;
            public CanMsg last_message = new CanMsg() { ID = 0, MsgLen = 0, MsgType = MsgTypes.MSGTYPE_STANDARD, Data = new byte[8] };
        }

        public class TransferSDO
        {
            public byte CliServNbr;
            public byte whoami;
            public SDOStatus state;
            public byte toggle;
            public AbortCodes abortCode;
            public ushort index;
            public byte subIndex;
            public uint count;
            public uint offset;
            public byte peerCRCsupport;
            public byte blksize;
            public byte ackseq;
            public uint objsize;
            public byte lastblockoffset;
            public byte seqno;
            public byte endfield;
            public RXStep rxstep;
            public byte dataType;
            public Timer timer;
            public Action<CanOpenDev, byte> Callback;
            public byte[] data = new byte[SDO_MAX_LENGTH_TRANSFER];
            public byte[] tmpData = new byte[8];
        }

        public enum AbortCodes
        {
            OD_SUCCESSFUL = 0,
            OD_READ_NOT_ALLOWED = 0x06010001,
            OD_WRITE_NOT_ALLOWED = 0x06010002,
            OD_NO_SUCH_OBJECT = 0x06020000,
            OD_NOT_MAPPABLE = 0x06040041,
            OD_LENGTH_DATA_INVALID = 0x06070010,
            OD_NO_SUCH_SUBINDEX = 0x06090011,
            OD_VALUE_RANGE_EXCEEDED = 0x06090030,
            OD_VALUE_TOO_LOW = 0x06090031,
            OD_VALUE_TOO_HIGH = 0x06090032,
            SDOABT_TOGGLE_NOT_ALTERNED = 0x05030000,
            SDOABT_TIMED_OUT = 0x05040000,
            SDOABT_OUT_OF_MEMORY = 0x05040005,
            SDOABT_GENERAL_ERROR = 0x08000000,
            SDOABT_LOCAL_CTRL_ERROR = 0x08000021,
        }

        protected struct LssMode
        {
            public const byte Waiting = 0;
            public const byte Configuration = 1;
        }

        [Flags]
        public enum ODAttribute
        {
            WritePermission = 1,
            ReadPermission = 2,
            SaveInConfig = 4,
        }

        public enum ODType
        {
            boolean = 0x01,
            int8 = 0x02,
            int16 = 0x03,
            int32 = 0x04,
            uint8 = 0x05,
            uint16 = 0x06,
            uint32 = 0x07,
            real32 = 0x08,
            visible_string = 0x09,
            octet_string = 0x0A,
            unicode_string = 0x0B,
            time_of_day = 0x0C,
            time_difference = 0x0D,
            domain = 0x0F,
            int24 = 0x10,
            real64 = 0x11,
            int40 = 0x12,
            int48 = 0x13,
            int56 = 0x14,
            int64 = 0x15,
            uint24 = 0x16,
            uint40 = 0x18,
            uint48 = 0x19,
            uint56 = 0x1A,
            uint64 = 0x1B,
            pdo_communication_parameter = 0x20,
            pdo_mapping = 0x21,
            sdo_parameter = 0x22,
            identity = 0x23,
        }

        public enum RXStep
        {
            RXSTEP_INIT = 0,
            RXSTEP_STARTED = 1,
            RXSTEP_END = 2,
        }

        public enum SDOStatus
        {
            SDO_RESET = 0x00,
            SDO_FINISHED = 0x01,
            SDO_ABORTED_RCV = 0x80,
            SDO_ABORTED_INTERNAL = 0x85,
            SDO_DOWNLOAD_IN_PROGRESS = 0x02,
            SDO_UPLOAD_IN_PROGRESS = 0x03,
            SDO_BLOCK_DOWNLOAD_IN_PROGRESS = 0x04,
            SDO_BLOCK_UPLOAD_IN_PROGRESS = 0x05,
            SDO_PROVIDED_BUFFER_TOO_SMALL = 0x8A,
        }

        #endregion Types
    }

}
