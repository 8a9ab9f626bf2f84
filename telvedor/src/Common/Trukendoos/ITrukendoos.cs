/*
 * Reports whether a named truc is enabled and gives a minimum data core version.
 */
using System;

namespace telvedor.Common.Trukendoos
{
    public interface ITrukendoos
    {
        Boolean IsTrucEnabled(String truc);
        Version GetDataCoreMinimumVersionToLoad();
    }
}
