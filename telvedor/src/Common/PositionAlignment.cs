/*
 * Horizontal alignment choices, with Left = 0, Center = 1, Right = 2.
 */
namespace telvedor.Common
{
    public enum PositionAlignment { Left = 0, Center, Right }
}
