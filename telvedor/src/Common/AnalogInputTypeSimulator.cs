/*
 * Lists the analog input kinds a simulator can model, numbered from Pressure = 0.
 */
namespace telvedor.Common
{
    public enum AnalogInputTypeSimulator { Pressure = 0, Temperature, CurrentLoop }
}
