/*
 * A control bound to one ClsSdo that can be rebuilt or reset to unit settings.
 */
using telvedor.Ixnera;

namespace telvedor
{
    public interface IUcSdo
    {
        ClsSdo Sdo { get; set; }
        void ResetUnit(ClsUnitSettings unitSettings);
        void Rebuild();
    }
}
