/*
 * Enables or disables every control of one exact type found anywhere beneath a given control,
 * leaving listed exclusions as they are. GetAllControls walks the child tree recursively, and
 * EnableControlsByType sets the Enabled flag on what it returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Main.Classes
{
    static class TabPageHelper
    {
        public static void EnableControlsByType(Control control, Boolean enable, Type controlType, List<Control> excludedControls)
        {
            foreach (Control c in GetAllControls(control, controlType))
            {
                // Contains uses Control's default equality, which compares references. Children of
                // an excluded control are still changed if they match the type.
                if (!excludedControls.Contains(c))
                {
                    c.Enabled = enable;
                }                
            }
        }

        public static void EnableControlsByType(Control control, Boolean enable, Type controlType)
        {
            EnableControlsByType(control, enable, controlType, new List<Control>());
        }

        public static IEnumerable<Control> GetAllControls(Control control, Type type)
        {
            var controls = control.Controls.Cast<Control>();

            // Compares types exactly, so subclasses of the given type are skipped. Deeper
            // descendants come before direct children, and the starting control itself is never
            // included.
            return controls.SelectMany(ctrl => GetAllControls(ctrl, type))
                                      .Concat(controls)
                                      .Where(c => c.GetType() == type);
        }
    }
}
