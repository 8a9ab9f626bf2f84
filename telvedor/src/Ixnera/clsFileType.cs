/*
 * Checks and writes Windows file associations under HKEY_CLASSES_ROOT. Both register methods map
 * ".ext" to a ProgID named ext.Mk5 and give it a description, an Open verb whose command passes
 * the document path as %1, and a DefaultIcon. RegisterDc5 points the command and icon at the
 * running executable; RegisterFileType uses the given paths.
 */
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace telvedor.Ixnera {
    public static class clsFileType {

        /// <summary>
        /// True when a key for "." plus FileType exists under HKEY_CLASSES_ROOT; its contents are
        /// not checked.
        /// </summary>
        public static bool FileTypeExists(string FileType) {
            RegistryKey Key = Registry.ClassesRoot.OpenSubKey("." + FileType);
            if (Key == null) return false;
            return true;
        }

        public static void RegisterDc5(string FileType, string Description) {
            // Registration only happens when the running executable path contains "ixnera", in any
            // letter case, so other hosts of this library leave the registry untouched.
            if (!Application.ExecutablePath.ToLowerInvariant().Contains("ixnera")) return;

            RegistryKey baseKey;
            RegistryKey openMethod;
            RegistryKey shell;
            RegistryKey FileKey;

            baseKey = Registry.ClassesRoot;
            baseKey.CreateSubKey("." + FileType).SetValue("", FileType + ".Mk5");

            FileKey = baseKey.CreateSubKey(FileType + ".Mk5");
            FileKey.SetValue("", Description);

            shell = FileKey.CreateSubKey("shell");
            openMethod = shell.CreateSubKey("Open");
            openMethod.SetValue("", "&Open Document");
            RegistryKey sk = openMethod.CreateSubKey("command");
            // The executable path and the document argument are quoted so that paths containing
            // spaces stay whole when the shell runs this command.
            sk.SetValue("", "\"" + Application.ExecutablePath + "\" \"%1\"");
            RegistryKey iconKey = FileKey.CreateSubKey("DefaultIcon");
            // ",0" selects the first icon resource of the executable.
            iconKey.SetValue("", Application.ExecutablePath + ",0");
        }

        public static void RegisterFileType(string FileType, string Description, string _PathOpenWithApp, string _IconPath) {
            RegistryKey baseKey;
            RegistryKey openMethod;
            RegistryKey shell;
            RegistryKey FileKey;

            baseKey = Microsoft.Win32.Registry.ClassesRoot;
            baseKey.CreateSubKey("." + FileType).SetValue("", FileType + ".Mk5");

            FileKey = baseKey.CreateSubKey(FileType + ".Mk5");
            FileKey.SetValue("", Description);

            shell = FileKey.CreateSubKey("shell");
            openMethod = shell.CreateSubKey("Open");
            openMethod.SetValue("", "&Open Document");
            RegistryKey sk = openMethod.CreateSubKey("command");
            // Same quoting as RegisterDc5; _IconPath is stored unchanged, so any icon index must
            // already be part of it.
            sk.SetValue("", "\"" + _PathOpenWithApp + "\" \"%1\"");
            RegistryKey iconKey = FileKey.CreateSubKey("DefaultIcon");
            iconKey.SetValue("", _IconPath);
        }
    }
}
