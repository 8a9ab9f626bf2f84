/*
 * Access levels with their two Never and Online sub-properties, all numbered from 0.
 */
namespace telvedor.Ixnera
{
    public enum eAccessLevel {Novice=0, Expert=1, Never=2, Online=3}
    public enum eAccessPropNever { Really_Never=0, Accessible_in_PFM=1}
    public enum eAccessPropOnline { Must_be_stopped=0, Run_Allowed=1}
}
