/*
 * A module that also reports its expansion type and settings presence.
 */
using System;

namespace telvedor.PF.Modules
{
    public interface IExpansion : IModule
    {
        Boolean ContainsModuleSettingsData { get; }
        telvedor.Ixnera.eExpansions ModuleType { get; }
    }
}
