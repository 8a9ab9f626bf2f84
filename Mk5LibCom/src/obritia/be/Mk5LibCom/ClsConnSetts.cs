using System.Windows.Forms;

namespace obritia.be.Mk5LibCom
{
    /// <summary>
    /// A controller connection: the network card it is reached through and the controller's
    /// address (tNode: the controller's entry in a selection tree, if any).
    /// </summary>
    public class ClsConnSetts
    {
        public string CardName;
        public string CardIp;
        public string ControllerIp;
        public TreeNode tNode;
    }
}
