/*
 * Counter display units, numbered 0 (s) through 13 (Percent_Day) by declaration order.
 */
namespace telvedor.Ixnera {
    public enum eCtrDispUnit {
        s,

        min,

        Hours,

        Days,

        _1000_m3,

        Count,

        _x1000,

        Percent,

        kW,

        Currency,

        kWh,

        PerHour,

        hh_mm_ss,

        Percent_Day
    };
}
