/*
 * SDO display control that fills each row's info cell, column 5 (widened to 220), with text from
 * an injected SDO handler. It passes null resource memory and a null free CSI list to its base.
 */
using telvedor.Ixnera;
using telvedor.PF.Handlers;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using System.Collections.Generic;

namespace telvedor.PF.Dc5_Objects
{
    public class UcSdoObjCustomInfo : UcSdoObj
    {
        private ISdoHandler sdoHandler;

        public UcSdoObjCustomInfo(ClsSdo sdo, ClsUnitSettings unitSettings, ISdoHandler sdoHandler)
            : base(sdo, unitSettings, (aClsResMem)null, (List<ClsFreeCSI>)null)
        {
            this.sdoHandler = sdoHandler;
            this.Column(5).Width = 220;
        }

        protected override void SetInfoText(int row, ClsVisPar visualparameter)
        {
            // The leading space keeps the handler's text off the cell's left edge.
            Cell(row, 5).Text = $" {sdoHandler.GetInfoText(visualparameter)}";
        }
    }
}
