/*
 * Builds the info text shown for a visual parameter.
 */
using telvedor.PF.Handlers;
using System;

namespace telvedor.PF.Handlers
{
    public interface ISdoHandler{
        String GetInfoText(ClsVisPar visualparameter);
    }
}
