/*
 * Decides, for one Sdo index at a time, whether an upgrade from an old to a new Sdo goes ahead,
 * asking the user through FrmUpgradeSdo. The form can raise UpdateIgnoreSDO, which adds that index
 * to the mk5Source ignore list. When the flag is present, later checks for that index return
 * UpgradeIgnore without a dialog.
 */
using System;

namespace telvedor.PF.Mk5_Source.Upgrade_SDO
{
    #region AddIgnoreSDOEventArgs
    public class IgnoreSDOEventArgs : EventArgs
    {
        /// <summary>
        /// The index that the form asks to add to the ignore list.
        /// </summary>
        public UInt16 SDO;

        public IgnoreSDOEventArgs()
            : base ()
        {
        }
    }
    #endregion
    #region UpgradeSDOHandler
    public class UpgradeSDOHelper
    {
        aClsMk5Source mk5Source;
        ClsSdo oldSDO;
        ClsSdo newSDO;

        public UpgradeSDOHelper( aClsMk5Source mk5Src, ClsSdo oldSdo, ClsSdo newSdo) 
        {
            mk5Source = mk5Src;
            oldSDO = oldSdo;
            newSDO = newSdo;
        }

        /// <summary>
        /// Returns UpgradeSkip when checkCondition is false. It returns UpgradeIgnore when the flag
        /// is set and the index is on the ignore list. Otherwise it asks the user: OK gives
        /// Upgrade, and anything else gives UpgradeSkip.
        /// </summary>
        public UpgradeResult CheckSDOUpgrade(bool checkCondition, UInt16 index, string description)
        {
            UpgradeResult result = UpgradeResult.None;
            if(checkCondition)
            {
                // Short-circuit order matters here. Without the flag, mk5Source is never
                // dereferenced, so the dialog path also runs when mk5Source is null, a case that
                // AddIgnoreSDO guards against.
                if (!Core5Funcs.Mk5trukenDoosContains("Ik_haat_SDO_Upgrades") || !mk5Source.sdoIgnoreList.Contains(index))
                {
                    using (FrmUpgradeSdo frmUpdate = new FrmUpgradeSdo(description, oldSDO, newSDO, null, null))
                    {
                        // The handler is attached to a form that is disposed at the end of the
                        // using block, so the subscription lasts only for this dialog.
                        frmUpdate.UpdateIgnoreSDO += AddIgnoreSDO;
                        result = frmUpdate.ShowDialog() == System.Windows.Forms.DialogResult.OK ? UpgradeResult.Upgrade : UpgradeResult.UpgradeSkip;
                    }
                }
                else
                {
                    result = UpgradeResult.UpgradeIgnore;
                }
            }
            else
            {
                result = UpgradeResult.UpgradeSkip;
            }

            return result;
        }

        private void AddIgnoreSDO(object sender, IgnoreSDOEventArgs e)
        {
            if(mk5Source != null)
            {
                mk5Source.sdoIgnoreList.Add(e.SDO);
            }
        }
    }
    #endregion

}
