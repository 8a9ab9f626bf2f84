/*
 * A list of SPM additional-info entries tied to one index. UsedSPMAdditionalInfos returns a new
 * list of the entries whose Checked is true, in list order.
 */
using obritia.be.Mk5msg;
using telvedor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace obritia.be.Mk5LibCom
{
    public class ClsLogSPMAdditionalInfoList : List<ClsLogSPMAdditionalInfo>
    {
        public ushort Index { get; private set; }

        /// <summary>
        /// The list is rebuilt on every read, so changes to the returned list do not affect this
        /// one.
        /// </summary>
        public List<ClsLogSPMAdditionalInfo> UsedSPMAdditionalInfos => (from logInput in this where logInput.Checked == true select logInput).ToList();
        public ClsLogSPMAdditionalInfoList(ushort index)
        { 
            Index = index;
        }
    }
}
