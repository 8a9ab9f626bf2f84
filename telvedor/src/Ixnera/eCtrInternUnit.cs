/*
 * Internal counter units, numbered 0 (s) through 8 (Percent_Day).
 */
namespace telvedor.Ixnera
{
    public enum eCtrInternUnit
    {
        s, Count, _1000_m3, Percent, OneTenth_kW, Currency, kWh, OneTenth_PerHour, Percent_Day
    }; 
}
