using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using telvedor.Ixnera;
using telvedor.PF.Functions;
using telvedor.PF.Modules;

namespace telvedor.Common.CANModule
{
    /// <summary>
    /// Static helpers that move CAN module identity data between the configuration file and the
    /// service XML export.
    /// </summary>
    public static class CANModuleHelper
    {
        /// <summary>
        /// Get a list that contains all CAN io modules, with required data, from the XL5 file
        /// </summary>
        /// <param name="mk5Source"></param>
        /// <returns></returns>
        public static List<CANModule> GetCANModules(aClsMk5Source mk5Source)
        {
            List<CANModule> canModules = new List<CANModule>();
            if (mk5Source == null)
            {
                return new List<CANModule>();
            }

            // Only active CANIO, CANDrain and STCValve expansions are collected; inactive ones are
            // skipped even when they hold settings.
            foreach (ClsExpansion module in mk5Source?.Hardware?.Expansions?.Where(exp => (exp.ModuleType == eExpansions.CANIO || exp.ModuleType == eExpansions.CANDrain || exp.ModuleType == eExpansions.STCValve) && exp.IsActive))
            {
                // Only the first dataset of the first module settings function is read, so extra
                // datasets are ignored.
                var moduleSettings = module.Functions.Where(function => function is ClsFunctionModuleSettings).SelectMany(function => function.GetAllDatasets()).FirstOrDefault();

                if (moduleSettings != null)
                {
                    // Missing LSS fields fall back to 0, which later code treats as "no code
                    // assigned".
                    var canModule = new CANModule
                    {
                        ModuleID = module.OriginalSequenceNumber,
                        Type = module.ModuleType,
                        LSS = new LSSData()
                        {
                            ProductCode = Convert.ToUInt32(moduleSettings["LSS Product Code", false]?.Value ?? 0),
                            SerialNr = Convert.ToUInt32(moduleSettings["LSS Serial Nr", false]?.Value ?? 0),
                            RevisionNr = Convert.ToUInt32(moduleSettings["LSS Revision Nr", false]?.Value ?? 0),
                            VendorId = Convert.ToUInt32(moduleSettings["LSS Vendor Id", false]?.Value ?? 0)
                        },
                    };

                    // An STC valve has no I/O sensors, so it gets one sensor with ID 1 named after
                    // its settings dataset.
                    if (module.ModuleType == eExpansions.STCValve)
                    {
                        var sensor = new CANSensor
                        {
                            SensorID = 1,
                            Name = moduleSettings.Name,
                            Type = AnalogInputTypes.STCValve
                        };
                        canModule.Sensors.Add(sensor);
                    }
                    else
                    {
                        foreach (var io in module.IOs)
                        {
                            aClsBaseFunction input = null;
                            AnalogInputTypes inputType = AnalogInputTypes.NoUnit;
                            // Drain modules report digital inputs, while CANIO modules report
                            // analog CAN inputs whose unit comes from the dataset.
                            if (module.ModuleType == eExpansions.CANDrain)
                            {
                                if (io is ClsIoDI)
                                {
                                    input = io.GetAllBaseFunctions().FirstOrDefault(bf => bf is ClsBFDigIn);
                                    inputType = AnalogInputTypes.DigitalInput;
                                }
                            }
                            else
                            {
                                if (io is ClsIoCANIn)
                                {
                                    input = io.GetAllBaseFunctions().FirstOrDefault(bf => bf is aClsBFAI);
                                    if (input != null)
                                    {
                                        // The stored Int64 is narrowed to int and cast to the
                                        // enum, so a value with no named member still passes
                                        // through.
                                        inputType = (AnalogInputTypes)(int)input.Dataset["Input Type", true].Int64Value;
                                    }
                                }
                            }

                            if (input != null)
                            {
                                var sensor = new CANSensor
                                {
                                    SensorID = io.SequenceNumber,
                                    MPL = input.MPLNumber,
                                    Name = input.Name,
                                    Type = inputType
                                };
                                canModule.Sensors.Add(sensor);
                            }

                        }
                    }

                    // A module without any sensor is left out, so the result only holds modules
                    // that have something to show.
                    if (canModule.Sensors.Count > 0)
                    {
                        canModules.Add(canModule);
                    }
                }
            }
            return canModules;
        }

        /// <summary>
        /// Get a list that contains all CAN io modules from the service connect xml 
        /// </summary>
        /// <param name="xmlNode"></param>
        /// <returns></returns>
        public static List<CANModule> GetCANModules(XmlNode xmlNode)
        {
            // Null or empty XML gives an empty list instead of an error.
            if (xmlNode == null || string.IsNullOrEmpty(xmlNode.InnerXml))
            {
                return new List<CANModule>();
            }

            // The export wraps the list in a "CANModules" root element, and a null result falls
            // back to an empty list.
            return XMLSerializer.Deserialize<List<CANModule>>(xmlNode.InnerXml, new XmlRootAttribute("CANModules")) ?? new List<CANModule>();
        }

        /// <summary>
        /// Reset CAN IDs to 0
        /// This is done in order to be sure that values from service connect do not remain in the xl5.
        /// This is needed because we fill-in based on LSS data.
        /// </summary>
        /// <param name="mk5Source"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public static void ResetCANModuleIDs(aClsMk5Source mk5Source)
        {
            if (mk5Source == null)
            {
                throw new ArgumentNullException(nameof(mk5Source));
            }

            // Every active expansion except CANDevice is cleared, not only the CAN types that
            // GetCANModules collects.
            foreach (var moduleSettings in mk5Source.Hardware.Expansions.Where(exp => exp.IsActive && exp.ModuleType != eExpansions.CANDevice)
                                                                        .SelectMany(module => module.Functions.OfType<ClsFunctionModuleSettings>())
                                                                        .SelectMany(function => function.GetAllDatasets()))
            {
                // Datasets without a "CAN ID" field are left as they are, so the indexer is only
                // used where the field exists.
                if (moduleSettings.Contains("CAN ID"))
                {
                    moduleSettings["CAN ID", false].Value = 0;
                }
            }
        }

        /// <summary>
        /// Fill-in CAN IDs based on LSS found on Service connect side.
        /// For each CAN module in the family file, we find an CAN module on 
        /// service connect with the same module type and same LSS. We then fill-in 
        /// the CAN Id from service connect module in the family file.
        /// There can't be any duplicated LSS codes on site so we can match 
        /// </summary>
        /// <param name="canModulesServiceConnect">List of CAN modules found on Service connect</param>
        /// <param name="familyCANModules">List of CAN modules found on family file</param>
        public static void FillInCANModules(IEnumerable<CANModule> canModulesServiceConnect, IEnumerable<IExpansion> familyCANModules)
        {
            // Marks each service module as used once matched, so one service module never feeds
            // two family modules.
            var modulesCheck = new Dictionary<CANModule, bool>();
            foreach (var module in canModulesServiceConnect)
            {
                modulesCheck.Add(module, false);
            }

            foreach (var canModuleFamily in familyCANModules)
            {
                // We want STCValves to be set even if they are set to not used in our family file 
                if (canModuleFamily.ModuleType != eExpansions.STCValve || (canModuleFamily.ModuleType == eExpansions.STCValve && canModuleFamily.ContainsModuleSettingsData))
                {
                    if (canModuleFamily.ModuleType == eExpansions.STCValve || !canModuleFamily.IsEmpty)
                    {
                        // SingleOrDefault throws if a module has more than one settings function
                        // or dataset.
                        var familyCANModuleSettings = canModuleFamily.Functions.OfType<ClsFunctionModuleSettings>().SingleOrDefault();
                        if (familyCANModuleSettings != null)
                        {
                            var familyCANModuleSettingsCSIs = familyCANModuleSettings.GetAllDatasets().SingleOrDefault();
                            if (familyCANModuleSettingsCSIs != null)
                            {
                                // Matching is by type only, and LSS is not compared, so the
                                // pairing depends on the order of the family modules.
                                var matchingCANModuleFamilyModules = modulesCheck.Where(modInfo => canModuleFamily.HasExpansionsType(modInfo.Key.Type) && modInfo.Value == false);
                                if (matchingCANModuleFamilyModules.Any())
                                {
                                    // Each CAN module should appear only once on service connect. So technically we don't need to sort by module ID, but we do it anyway just in case
                                    var canModuleSC = matchingCANModuleFamilyModules.OrderBy(modInfo => modInfo.Key.ModuleID).FirstOrDefault().Key;

                                    // Codes are copied only when product, serial and vendor are
                                    // all non-zero, and revision 0 is allowed.
                                    if (canModuleSC != null && canModuleSC.LSS.ProductCode != 0 && canModuleSC.LSS.SerialNr != 0 && canModuleSC.LSS.VendorId != 0)
                                    {
                                        familyCANModuleSettingsCSIs["LSS Product Code", true].Value = canModuleSC.LSS.ProductCode;
                                        familyCANModuleSettingsCSIs["LSS Serial Nr", true].Value = canModuleSC.LSS.SerialNr;
                                        familyCANModuleSettingsCSIs["LSS Revision Nr", true].Value = canModuleSC.LSS.RevisionNr;
                                        familyCANModuleSettingsCSIs["LSS Vendor Id", true].Value = canModuleSC.LSS.VendorId;
                                    }

                                    // The module is marked used even when its codes were not
                                    // copied, so a zero-code service module still uses up a slot.
                                    modulesCheck[canModuleSC] = true;
                                }
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Lists display names of family modules whose LSS product code is still exactly 0.
        /// </summary>
        public static IEnumerable<string> GetEmptyModuleNames(IEnumerable<IExpansion> familyCANModules)
        {
            foreach (var canModuleFamily in familyCANModules)
            {
                var familyCANModuleSettings = canModuleFamily.Functions.OfType<ClsFunctionModuleSettings>().SingleOrDefault();
                if (familyCANModuleSettings == null)
                    continue;

                var familyCANModuleSettingsCSIs = familyCANModuleSettings.GetAllDatasets().SingleOrDefault();
                // A missing product code field gives null, which is not equal to 0, so that module
                // is skipped rather than listed.
                if (familyCANModuleSettingsCSIs == null || familyCANModuleSettingsCSIs["LSS Product Code", false]?.Int64Value != 0)
                    continue;

                // An STC valve is named by its module name, since it has no I/O sensor to name it
                // by.
                if (canModuleFamily.ModuleType == eExpansions.STCValve && canModuleFamily.ContainsModuleSettingsData)
                {
                    yield return canModuleFamily.Name;
                    continue;
                }

                if (canModuleFamily.IsEmpty) 
                    continue;

                // Other modules are named after the first base function of their first I/O.
                var firstSensor = canModuleFamily.IOs.FirstOrDefault()?.GetAllBaseFunctions().FirstOrDefault();
                if (firstSensor == null)
                    continue;

                yield return firstSensor.Name;
            }
        }
    }
}
