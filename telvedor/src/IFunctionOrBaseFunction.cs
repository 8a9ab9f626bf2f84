/*
 * Members shared by functions and base functions: their text, path and feature options, plus
 * access to their datasets and dataset lines.
 */
using System.Collections.Generic;

namespace telvedor
{
    public interface IFunctionOrBaseFunction
    {
        bool FVLineIsDouble(ClsDsetFVLine _FvLine);
        bool FVLineIsConstraint(ClsDsetFVLine _FvLine, aClsFamily Family);
        string Text { get; set; }
        string Path { get; }
        List<string> FeatAndOptions { get; set; }
        void Remove(ClsSdo _Dset);
        ClsSdo[] GetAllDatasets();
        int SdoUpgrades { get; }
    }
}
