/*
 * Names the categories of tabs, from hardware to week timers.
 */
namespace telvedor
{
    public enum TabCategory
    {
        Hardware,
        GeneralSettings,
        SpecialAlarms,
        Counters,
        InternalData,
        ServicePlans,
        WeekTimers
    }
}
