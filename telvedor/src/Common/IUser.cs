/*
 * Describes the current user's name, role checks and per-SDO view rights.
 */
namespace telvedor.Common
{
    public interface IUser {
        string Name { get; }
        bool IsAdmin { get; }
        bool IsMember { get; }
        bool IsUser(string name);

        bool CanViewSdo(string sdoindex);
        bool CanViewSdo(int sdoindex);
    }
}
