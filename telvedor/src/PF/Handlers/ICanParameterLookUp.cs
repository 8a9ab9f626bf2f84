/*
 * Looks up the name, unit, scale and remark of a CAN parameter by SDO index.
 */
namespace telvedor.PF.Handlers
{
    public interface ICanParameterLookUp
    {
        string GetName(int sdoIndex);
        string GetUnit(int sdoIndex);
        string GetScale(int sdoIndex);
        string GetRemark(int sdoIndex);
    }
}
