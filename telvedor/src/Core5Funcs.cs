/*
 * Static helpers for a WinForms program. They place pop-up forms under a text box or grid cell,
 * run UI updates on the control's own thread, read XML attributes with defaults, pull numbers out
 * of text, read integers from streams and split command lines. They also read a settings text file
 * under the user's application data folder, build and check six-month licence codes from MD5
 * hashes, register shell context-menu commands in the registry, and delete old temp files on a
 * background thread. Small classes follow for comparing bytes, streams and boxed bools, parsing
 * enums, and turning bit masks into names or a grid image. The static helpers keep no shared
 * state; CheckSixMonthLicence depends on GetSixMonthLicence and IsSame.Bytes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using FlexCell;
using Path = System.IO.Path;
using std = System.Windows.Forms;
using System.Data.SQLite;
using System.Threading;
using System.Security.Cryptography;
using telvedor.Common.Constants;
using Microsoft.Win32;
using Microsoft.VisualBasic.FileIO;
using System.Linq;

namespace telvedor
{
    static public class Core5Funcs
    {
        /// <summary>
        /// Puts the form's top-left corner one pixel left of and one pixel above the text box's
        /// bottom-left corner, so their borders overlap. The left edge is pulled back when the form
        /// would run past the virtual screen width.
        /// </summary>
        static public void SetposFromTextbox(TextBox textBox, Form form)
        {
            form.Left = Math.Min(SystemInformation.VirtualScreen.Width - form.Width, textBox.PointToScreen(new Point(0, 0)).X - 1);
            form.Top = textBox.PointToScreen(new Point(0, textBox.Height)).Y - 1;
        }

        /// <summary>
        /// Opens the form under the grid's active cell, or above the cell when it would not fit
        /// below. The form is widened to at least the cell width plus one pixel.
        /// </summary>
        static public void SetposFromGridsActiveCell(Grid grid, Form form)
        {
            form.Left = Math.Min(SystemInformation.VirtualScreen.Width - form.Width, grid.PointToScreen(grid.ActiveCell.Bounds.Location).X - 1);
            // Screen Y of the cell's bottom edge minus one, so the form's top border overlaps the
            // cell's bottom border.
            int y = grid.PointToScreen(grid.ActiveCell.Bounds.Location).Y + grid.ActiveCell.Bounds.Height - 1;
            
            // When the form would reach past the bottom of the virtual screen, its bottom edge is
            // aligned with the cell's top edge instead.
            if (y + form.Height > SystemInformation.VirtualScreen.Height)
            {
                form.Top = grid.PointToScreen(grid.ActiveCell.Bounds.Location).Y - form.Height;
            }
            else
            {
                form.Top = y;
            }
            form.Width = Math.Max(form.Width, grid.ActiveCell.Bounds.Width + 1);
        }


        /// <summary>
        /// Sets the progress bar value on the bar's UI thread through a synchronous Invoke, then
        /// pumps messages so the change is painted. A null bar is ignored. A bar without a handle
        /// is skipped, because Invoke needs a window handle.
        /// </summary>
        static public void SetPBarValThreadsafe(ProgressBar pBar, int Value)
        {
            if (pBar != null)
            {
                if (pBar.IsHandleCreated)
                    pBar.Invoke(
                            (MethodInvoker)(() => pBar.Value = Value)
                        );

                std.Application.DoEvents();
            }
        }


            /// <summary>
            /// Retries the delete up to 20 times, 100 ms apart, so a file briefly held open by
            /// another process gets about two seconds to be released. Any exception counts as a
            /// failed attempt. The method returns false only when all 20 attempts threw.
            /// </summary>
            static public bool DeleteFile(string _FileName)
            {
                for (int _loop = 0; _loop < 20; _loop++)
                {
                    try
                    {
                        File.Delete(_FileName);
                        return true;
                    }
                    catch (Exception)
                    {
                        Thread.Sleep(100);
                    }
                }

                return false;

            }

            /// <summary>
            /// Invoke a method on a calling thread that is different from the thread that created the control.</summary>
            /// 
            /// <param name="c">  The control to perform the Invoke from.</param>
            /// <param name="del">The method to invoke.</param>
            static public void SafeInvoke(Control c, MethodInvoker del)
            {
                // Invoke is synchronous, so the delegate has finished before this method returns
                // on either path.
                if (c.InvokeRequired)
                {
                    c.Invoke(del);
                }
                else
                    del();
            }

            /// <summary>
            /// Maps any index to one of twelve fixed colours, cycling with the remainder. For
            /// example, 13 gives index 1, DarkGreen. Nr must be zero or more, because a negative
            /// remainder would be an invalid array index.
            /// </summary>
            static public Color GetDarkcolor(int Nr)
            {
                Color[] c = new Color[] {Color.Navy, Color.DarkGreen, Color.DarkGoldenrod, Color.Brown, Color.DarkViolet, Color.Violet, Color.Blue,
                                     Color.DarkSlateGray, Color.Black, Color.Red, Color.Salmon, Color.DarkOrange  };

                return c[Nr % c.Length];
            }

            static public void BlinkControl(Control c, int _NTimes, Color _BgColor, Color _ForeColor)
            {
                // The loop runs on a new thread so the caller is not held up. Each blink is sent
                // to the UI thread with Invoke, and the colour changes, DoEvents repaints and
                // sleeps run there. One blink lasts about 100 ms on, then 100 ms off before the
                // next. Any exception, such as one from a disposed control, ends the blinking
                // silently.
                new Thread(() =>
                {
                    try
                    {
                        // The starting colours are saved once, before the first blink, and put
                        // back after every flash.
                        Color OriginalBack = c.BackColor;
                        Color OriginalFore = c.ForeColor;
                        for (int i = 0; i < _NTimes; i++)
                        {
                            // The lambda reads the shared loop variable i. This gives the current
                            // value because Invoke waits for the delegate to finish before the
                            // loop moves on. The pause after the last blink is skipped.
                            c.Invoke(new MethodInvoker(() => { c.BackColor = _BgColor; c.ForeColor = _ForeColor; System.Windows.Forms.Application.DoEvents(); Thread.Sleep(100); c.BackColor = OriginalBack; c.ForeColor = OriginalFore; Application.DoEvents(); if (i < _NTimes - 1) Thread.Sleep(100); }));
                        }
                    }
                    catch { }
                }).Start();
            }

            /// <summary>
            /// Same as the Control overload, but a ToolStripItem has no Invoke of its own, so a
            /// control on the same UI thread does the marshalling. Here the "on" phase lasts 200
            /// ms.
            /// </summary>
            static public void BlinkControl(ToolStripItem c, Control ControlforInvoking, int _NTimes, Color _BgColor, Color _ForeColor)
            {
                new Thread(() =>
                {
                    try
                    {
                        Color Bg1 = c.BackColor;
                        Color Fg1 = c.ForeColor;

                        for (int i = 0; i < _NTimes; i++)
                        {
                            ControlforInvoking.Invoke(new MethodInvoker(() => { c.BackColor = _BgColor; c.ForeColor = _ForeColor; Application.DoEvents(); Thread.Sleep(200); c.BackColor = Bg1; c.ForeColor = Fg1; Application.DoEvents(); if (i < _NTimes - 1) Thread.Sleep(100); }));
                        }
                        c.BackColor = Bg1;
                        c.ForeColor = Fg1;
                        Application.DoEvents();
                    }
                    catch { }
                }).Start();
            }

            /// <summary>
            /// Returns the named attribute's text, or an empty string when the attribute is absent.
            /// </summary>
            static public string getAttValue(XmlNode node, string AttName)
            {
                XmlAttribute att = node.Attributes[AttName];
                if (att == null) return "";
                else return att.Value;
            }

            /// <summary>
            /// Returns 0 both when the attribute is absent and when its text is not a valid int,
            /// because TryParse leaves value at 0 on failure.
            /// </summary>
            static public int getAttValueInt(XmlNode node, string AttName)
            {
                XmlAttribute att = node.Attributes[AttName];
                if (att == null) return 0;
                else
                {
                    int value;
                    int.TryParse(att.Value, out value);
                    return value;
                }
            }


            /// <summary>
            /// Accepts only text that bool.TryParse understands, such as "true" or "False" in any
            /// case. A missing attribute or other text such as "1" gives false.
            /// </summary>
            static public bool getAttValueBool(this XmlNode node, string AttName)
            {
                XmlAttribute att = node.Attributes[AttName];
                if (att == null) return false;
                else
                {
                    bool B;
                    if (bool.TryParse(att.Value, out B))
                        return B;
                    else
                        return false;
                }
            }
            /// <summary>
            /// Chainable extension form: it returns the same node so several attributes can be
            /// added in one expression. The attribute is created by Doc, so Doc must be the
            /// document that owns node. XmlAttributeCollection.Append replaces an existing
            /// attribute with the same name.
            /// </summary>
            static public XmlNode AppendAtt(this XmlNode node, XmlDocument Doc, string attName, string attValue)
            {
                XmlAttribute Att = Doc.CreateAttribute(attName);
                Att.Value = attValue;
                node.Attributes.Append(Att);
                return node;
            }

            /// <summary>
            /// Same as the extension overload but returns nothing and takes the document first.
            /// </summary>
            static public void AppendAtt(XmlDocument Doc, XmlNode node, string attName, string attValue)
            {
                XmlAttribute Att = Doc.CreateAttribute(attName);
                Att.Value = attValue;
                node.Attributes.Append(Att);
            }

            /// <summary>
            /// True when every number found in source also appears somewhere in dest, in any order.
            /// Counts are not compared, so source "1 1" matches dest "1". A source with no numbers
            /// always passes.
            /// </summary>
            static public bool IsNumberTranslationRight(string source, string dest)
            {
                List<int> ints1 = GetNrsFromString(dest);
                foreach (int i in GetNrsFromString(source))
                    if (!ints1.Contains(i))
                        return false;

                return true;
            }

            /// <summary>
            /// Scans left to right and grows each candidate as long as every longer prefix still
            /// parses as an int. Because "-" or "+" alone does not parse, signs are never included.
            /// A run of digits too large for an int is split: "12345678901" gives 1234567890 and
            /// then 1. "a12b3" gives 12 and 3.
            /// </summary>
            static public List<int> GetNrsFromString(string s)
            {
                List<int> ints = new List<int>();
                for(int  i = 0; i < s.Length; i++)
                {
                    int intValue;
                    int L = 0;
                    
                    // The prefix starting at i grows one character at a time. L ends as the
                    // longest prefix length for which every shorter prefix also parsed.
                    while ( ((i + (L+1)) <= s.Length) && (   int.TryParse(s.Substring(i, L+1), out intValue)) )
                    { 
                        L++;
                    }
                    if (L > 0)
                    {
                        ints.Add(Convert.ToInt32(s.Substring(i, L)));
                        // Skips past the digits just consumed; the for loop's own increment moves
                        // one more position.
                        i += (L - 1);
                    }
                }

                return ints;
            }
            /// <summary>
            /// Half-open range check: Min 10 and Length 5 accept 10 through 14.
            /// </summary>
            static public bool IsInRange(int Actual, int Min, int Length)
            {
                return Actual >= Min && Actual < (Min + Length);
            }

            #region "read int"
            /// <summary>
            /// Builds the value from the next 2 bytes in the order BitConverter expects, which is
            /// low byte first on little-endian machines. At end of stream ReadByte returns -1, and
            /// the byte cast turns that into 0xFF.
            /// </summary>
            static public short ReadInt16(Stream _stream)
            {
                byte[] bytes = new byte[2];
                bytes[0] = (byte)_stream.ReadByte();
                bytes[1] = (byte)_stream.ReadByte();

                return BitConverter.ToInt16(bytes, 0);
            }
            /// <summary>
            /// Same layout as ReadInt16, read as unsigned.
            /// </summary>
            static public UInt16 ReadUInt16(Stream _stream)
            {
                byte[] bytes = new byte[2];
                bytes[0] = (byte)_stream.ReadByte();
                bytes[1] = (byte)_stream.ReadByte();

                return BitConverter.ToUInt16(bytes, 0);
            }
            /// <summary>
            /// Reads the next 4 bytes in BitConverter order; the end-of-stream behaviour is the
            /// same as in ReadInt16.
            /// </summary>
            static public int ReadInt32(Stream _stream)
            {
                byte[] bytes = new byte[4];
                bytes[0] = (byte)_stream.ReadByte();
                bytes[1] = (byte)_stream.ReadByte();
                bytes[2] = (byte)_stream.ReadByte();
                bytes[3] = (byte)_stream.ReadByte();

                return BitConverter.ToInt32(bytes, 0);
            }
            /// <summary>
            /// Reads the next 8 bytes in BitConverter order; the end-of-stream behaviour is the
            /// same as in ReadInt16.
            /// </summary>
            static public long ReadInt64(Stream _stream)
            {
                byte[] bytes = new byte[8];
                bytes[0] = (byte)_stream.ReadByte();
                bytes[1] = (byte)_stream.ReadByte();
                bytes[2] = (byte)_stream.ReadByte();
                bytes[3] = (byte)_stream.ReadByte();
                bytes[4] = (byte)_stream.ReadByte();
                bytes[5] = (byte)_stream.ReadByte();
                bytes[6] = (byte)_stream.ReadByte();
                bytes[7] = (byte)_stream.ReadByte();

                return BitConverter.ToInt64(bytes, 0);
            }
            #endregion "read int"

            /// <summary>
            /// Full path of the settings text file in the Mk5 folder under the user's roaming
            /// application data folder. Both readers below use it.
            /// </summary>
            static public string TrukendoosPath
            {
                get
                {
                    return System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\Mk5\\Trukendoos.txt";
                }
            }
            /// <summary>
            /// Reports whether any line of the file, after trimming spaces, tabs, commas,
            /// semicolons and the line feed, equals _trukske, ignoring case. Lines are split on
            /// carriage return, so CRLF files leave a leading line feed that the trim removes.
            /// _trukske itself is not trimmed. A missing file gives false.
            /// </summary>
            static public bool Mk5trukenDoosContains(string _trukske)
            {
                if (File.Exists(TrukendoosPath))
                {
                    foreach (string s in File.ReadAllText(TrukendoosPath).Split('\x0d'))
                    {
                        if (s.ToLowerInvariant().Trim(' ', '\t', ',', ';', '\x0a') == _trukske.ToLowerInvariant()) return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Finds the first line that starts with "LoadVersions" and splits it on '_'. When
            /// there are exactly two parts, the second becomes version; for example
            /// "LoadVersions_2" yields "2". A line with no '_' or with more than one is skipped,
            /// and the search goes on to later lines.
            /// </summary>
            static public bool Mk5trukenDoosLoadVersions(out string version)
            {
                version = string.Empty;
                if (File.Exists(TrukendoosPath))
                {
                    foreach (string s in File.ReadAllText(TrukendoosPath).Split('\x0d'))
                    {
                        if (s.Trim('\x0a').StartsWith("LoadVersions"))
                        {
                            string[] ss = s.Split('_');
                            if (ss.Length == 2)
                            {
                                version = ss[1];
                                return true;
                            }
                        }
                    }
                }
                return false;
            }

            /// <summary>
            /// Returns null unless the key argument equals a fixed string. Otherwise it hashes four
            /// bytes with MD5: the year's high byte, its low byte, the month and the product code.
            /// The first 6 bytes of the 16-byte hash form the licence code.
            /// </summary>
            static public byte[] GetSixMonthLicence(ushort ExpiresYear, byte ExpiresMonth, byte ProdCode, string _hehehe)
            {
                if (_hehehe != "[&a&0| @'-#$l") return null;

                MD5 md5 = MD5.Create();
                byte[] bytes = md5.ComputeHash(new byte[] { (byte)(ExpiresYear / 256), (byte)(ExpiresYear % 256), ExpiresMonth, ProdCode });

                byte[] bytes2 = new byte[6];
                Buffer.BlockCopy(bytes, 0, bytes2, 0, bytes2.Length);

                return bytes2;
            }
            /// <summary>
            /// Accepts the licence if it matches the code for the reference month or any of the 5
            /// months before it. ExpiresInXMonths is 6 minus the number of months stepped back. For
            /// example, a code made for two months before the reference month gives 4.
            /// </summary>
            static public bool CheckSixMonthLicence(byte ProdCode, byte[] _Licence, out int ExpiresInXMonths)
            {
                // The reference time is the latest of the current time and the access, write and
                // creation times of every file in the user's temp folder and, when it exists, in
                // Paths.DefaultObriTiaPath. A later file timestamp moves the reference month
                // forward.
                long RandomTime = (DateTime.Now).Ticks;



                foreach (string LiXaFi in Directory.GetFiles(SpecialDirectories.Temp))
                {
                    RandomTime = Math.Max( RandomTime, File.GetLastAccessTime(LiXaFi).Ticks);
                    RandomTime = Math.Max( RandomTime, File.GetLastWriteTime(LiXaFi).Ticks);
                    RandomTime = Math.Max( RandomTime, File.GetCreationTime(LiXaFi).Ticks);
                }
                if (Directory.Exists(Paths.DefaultObriTiaPath))
                {
                    foreach (string LiXaFi in Directory.GetFiles(Paths.DefaultObriTiaPath))
                    {
                        RandomTime = Math.Max(RandomTime, File.GetLastAccessTime(LiXaFi).Ticks);
                        RandomTime = Math.Max(RandomTime, File.GetLastWriteTime(LiXaFi).Ticks);
                        RandomTime = Math.Max(RandomTime, File.GetCreationTime(LiXaFi).Ticks);
                    }
                }

                // _year, _month and j all share the ushort type of this declaration, so _month is
                // a ushort even though it starts from a byte cast.
                for (ushort _year = (ushort)(new DateTime(RandomTime).Year), _month = (byte)(new DateTime(RandomTime).Month), j = 0; j < 6; j++)
                {
                    if (IsSame.Bytes(_Licence, GetSixMonthLicence(_year, (byte)_month, ProdCode, "[&a&0| @'-#$l")))
                    {
                        ExpiresInXMonths = 6 - j;
                        return true;
                    }
                    // Steps back one calendar month and wraps to month 12 of the previous year.
                    // For example, year Y month 1 becomes year Y-1 month 12.
                    _month--;
					if (_month < 1)
					{
						_month = 12;
						_year--;
					}
                }
                ExpiresInXMonths = 0;
                return false;
            }

            /// <summary>
            /// Reads the extension key's default value to get the file type name, then writes under
            /// that type's key. shell\MenuName\command gets MenuCommand as its default value, and
            /// shell\MenuName gets MenuDescription, the text shown in the menu. The result is true
            /// once the command key has been created, whether or not the description was written.
            /// Writing under HKEY_CLASSES_ROOT needs registry write access, and registry exceptions
            /// are not caught here.
            /// </summary>
            static public bool AddContextMenuItem(string Extension, string MenuName, string MenuDescription, string MenuCommand)
            {
                bool success = false;
                RegistryKey key = Registry.ClassesRoot.OpenSubKey(Extension);
                if (key != null)
                {
                    string value = Convert.ToString(key.GetValue(""));
                    key.Close();
                    if (value != null && value.Length > 0)
                    {
                        key = Registry.ClassesRoot.OpenSubKey(value, true);
                        if (key != null)
                        {
                            string subPath = @"shell\" + MenuName + @"\command";
                            // CreateSubKey creates both levels, shell\MenuName and command, so the
                            // OpenSubKey below can find the MenuName key.
                            RegistryKey key1 = key.CreateSubKey(subPath);
                            if (key1 != null)
                            {
                                key1.SetValue("", MenuCommand);
                                key1.Close();
                                key1=key.OpenSubKey("shell\\"+ MenuName, true);
                                if (key1 != null)
                                { 
                                    key1.SetValue("",MenuDescription);
                                    key1.Close();
                                }
                                success = true;
                            }
                            key.Close();
                        }
                    }
                }
                return success;
            }


            /// <summary>
            /// Starts the cleanup on a new thread and returns at once.
            /// </summary>
            static public void CleanUpTempFolder()
            {
                Thread t = new Thread(new ParameterizedThreadStart(CleanUpTempFolder));
                t.Start();
            }
            /// <summary>
            /// Deletes every file, in all subfolders of Cte.TempPath, whose last write time is more
            /// than 9 days ago. Folders are left in place. A file that cannot be deleted is
            /// skipped. Any other failure, such as the folder not existing, ends the cleanup
            /// without an error.
            /// </summary>
            static private void CleanUpTempFolder(object o)
            {

                try { 
                    foreach (string s in Directory.GetFiles(Cte.TempPath, "*", System.IO.SearchOption.AllDirectories))
                    {
                        FileInfo fi = new FileInfo(s);
                        DateTime dt = DateTime.Now.AddDays(-9);
                        if (fi.LastWriteTime < dt)
                        {
                            try
                            {
                                fi.Delete();
                            }
                            catch (IOException)
                            {
                            }
                            catch (System.Security.SecurityException)
                            {
                            }
                            catch (UnauthorizedAccessException)
                            {
                            }
                        }
                    }
                }
                catch
                {

                }
            }


            /// <summary>
            /// Walks from toCheck up through its base types, including toCheck itself, and compares
            /// each one's generic type definition with generic. For example, for class Foo :
            /// List&lt;int&gt;, checking against List&lt;&gt; first tests Foo, then
            /// List&lt;int&gt;, whose definition List&lt;&gt; matches. The walk stops at object.
            /// </summary>
            public static bool IsSubclassOfRawGeneric(this Type toCheck, Type generic)
            {
                while (toCheck != typeof(object))
                {
                    var cur = toCheck.IsGenericType ? toCheck.GetGenericTypeDefinition() : toCheck;
                    if (generic == cur)
                    {
                        return true;
                    }
                    toCheck = toCheck.BaseType;
                }
                return false;
            }


            /// <summary>
            /// Compares the enum value's name with s, ignoring case through invariant upper-casing.
            /// A combined flags value is named like "A, B", so s must match that whole text.
            /// </summary>
            public static bool CaseInsensitiveCompare(this Enum e, string s)
            {
                return e.ToString().ToUpperInvariant() == s.ToUpperInvariant();
            }
            /// <summary>
            /// Counts SecondsSince forward from midnight of the epoch day; 86400 gives midnight of
            /// the following day. The result's Kind is Unspecified, not Utc.
            /// </summary>
            public static DateTime DateTimeFromSS(uint SecondsSince)
            {
                //https://en.wikipedia.org/wiki/Unix_time
                    return  new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(SecondsSince);
            }


            #region Parsing code regarding the command line arguments

            /// <summary>
            /// Splits a command-line string into individual arguments. Replacement for 'CommandLineToArgvW' function.
            /// </summary>
            /// <param name="commandLine">The command-line string to split.</param>
            /// <returns>A sequence of individual command-line arguments.</returns>
            /// <exception cref="ArgumentNullException"><c>commandLine</c> is a null reference.</exception>
            /// <exception cref="ArgumentException">Illegal character in file path.</exception>
            public static IEnumerable<string> SplitCommandLineIntoArguments(this string commandLine)
            {
                // Calls the two-argument overload with hash-comment removal turned on, so a # at
                // the start of an argument ends the list.
                return SplitCommandLineIntoArguments(commandLine, true);
            }

            /// <summary>
            /// Splits a command-line string into individual arguments.
            /// </summary>
            /// <remarks>
            /// Parsing rules below are same as in 'CommandLineToArgvW' function:
            /// - Arguments are delimited by white space, which is either a space or a tab.
            /// - A string surrounded by double quotation marks is interpreted as a single argument, 
            ///   without regard to white space contained within. A quoted string can be embedded in an argument.
            /// - A double quotation mark preceded by a backslash (\") is interpreted as a literal double quotation mark.
            /// - Backslashes are interpreted literally, unless they immediately precede a double quotation mark.
            /// - If backslashes immediately precede a double quotation mark, 
            ///   every pair of backslashes is interpreted as a literal backslash.  
            ///   If the number of backslashes is odd, the last backslash escapes the next double quotation mark
            ///   as described in the rule above.
            /// </remarks> 
            /// <param name="commandLine">The command-line string to split.</param>
            /// <returns>A sequence of individual command-line arguments.</returns>
            /// <exception cref="ArgumentNullException"><c>commandLine</c> is a null reference.</exception>
            /// <exception cref="ArgumentException">Illegal character in file path.</exception>
            public static IEnumerable<string> SplitCommandLineIntoArguments(string commandLine, bool removeHashComments)
            {
                char? illegalChar;
                // Discards the reported illegal character.
                return SplitCommandLineIntoArguments(commandLine, removeHashComments, out illegalChar);
            }

            /// <summary>
            /// Splits a command-line string into individual arguments.
            /// </summary>
            /// <remarks>
            /// Parsing rules below are same as in 'CommandLineToArgvW' function:
            /// - Arguments are delimited by white space, which is either a space or a tab.
            /// - A string surrounded by double quotation marks is interpreted as a single argument, 
            ///   without regard to white space contained within. A quoted string can be embedded in an argument.
            /// - A double quotation mark preceded by a backslash (\") is interpreted as a literal double quotation mark.
            /// - Backslashes are interpreted literally, unless they immediately precede a double quotation mark.
            /// - If backslashes immediately precede a double quotation mark, 
            ///   every pair of backslashes is interpreted as a literal backslash.  
            ///   If the number of backslashes is odd, the last backslash escapes the next double quotation mark
            ///   as described in the rule above.
            /// </remarks> 
            /// <param name="commandLine">The command-line string to split.</param>
            /// <param name="illegalChar">Illegal character in file path</param>
            /// <returns>A sequence of individual command-line arguments.</returns>
            /// <exception cref="ArgumentNullException"><c>commandLine</c> is a null reference.</exception>
            public static IEnumerable<string> SplitCommandLineIntoArguments(string commandLine, bool removeHashComments, out char? illegalChar)
            {
                // Each pass of the outer loop skips whitespace and reads one argument into sb.
                // Outside quotes any char.IsWhiteSpace character, newlines included, ends an
                // argument. An odd quote count means the reader is inside quotes, and there
                // whitespace is kept.
                System.Text.StringBuilder sb = new System.Text.StringBuilder(commandLine.Length);
                List<string> splitArgs = new List<string>();
                illegalChar = null;
                for (int index = 0; index < commandLine.Length; index++)
                {
                    while (index < commandLine.Length && char.IsWhiteSpace(commandLine[index]))
                    {
                        index++;
                    }
                    // A # ends parsing only where an argument would begin; a # inside an argument
                    // is kept.
                    if (index == commandLine.Length || (commandLine[index] == '#' && removeHashComments))
                    {
                        break;
                    }

                    int quotes = 0;
                    sb.Length = 0;
                    while (index < commandLine.Length && (!char.IsWhiteSpace(commandLine[index]) || quotes % 2 != 0))
                    {
                        char c = commandLine[index];
                        if (c == '\"')
                        {
                            /* append and treat as both opening quote and closing quote 
                             * when not followed by another quote (dealt with in next iteration) */
                            sb.Append(c);
                            quotes++;
                            index++;
                        }
                        else if (c == '\\')
                        {
                            // The whole run of backslashes is copied as is. When a quote follows,
                            // an even count makes it a real quote that toggles quoting, and an odd
                            // count makes it a literal quote. Either way the quote character
                            // itself goes into sb. For example, \" keeps quotes unchanged, while
                            // \\" counts as a quote.
                            int pos = 0;
                            do
                            {
                                sb.Append(commandLine[index]);
                                index++;
                                pos++;
                            } while (index < commandLine.Length && commandLine[index] == '\\');
                            if (index < commandLine.Length && commandLine[index] == '\"')
                            {
                                if (pos % 2 == 0)
                                {
                                    quotes++;
                                }
                                sb.Append('\"');
                                index++;
                            }
                        }
                        else
                        {
                            // Control characters 1 to 31 and '|' are dropped from the argument,
                            // and only the first one found is reported through illegalChar. Inside
                            // quotes a tab is such a control character and is dropped too.
                            if ((c >= 1 && c <= 31) || c == '|')
                            {
                                if (!illegalChar.HasValue)
                                {
                                    illegalChar = c;
                                }
                            }
                            else
                            {
                                sb.Append(c);
                            }

                            index++;
                        }
                    }
                    // Quote marks stay in the argument, except that a pair wrapping the whole
                    // argument is stripped. "a b" becomes a b, while a"b c"d keeps its quotes. An
                    // empty "" becomes empty and is not added.
                    if (quotes == 2 && sb[0] == '\"' && sb[sb.Length - 1] == '\"')
                    {
                        sb.Remove(0, 1);
                        sb.Remove(sb.Length - 1, 1);
                    }
                    if (sb.Length > 0)
                        splitArgs.Add(sb.ToString());
                }
                return splitArgs;
            }
            #endregion Parsing code regarding the command line arguments

            /// <summary>
            /// Trailing dots are removed and empty parts become "0". The list is padded to at least
            /// two parts and cut to at most four, then parsed. "5..3." gives 5.0.3, "7" gives 7.0,
            /// and "1.2.3.4.5" gives 1.2.3.4. Text that still fails to parse, such as "abc", gives
            /// 0.0.
            /// </summary>
            public static Version CreateVersion(string versionString)
            {
                versionString = versionString.TrimEnd('.');
                List<string> parts = versionString.Split('.').Select(v => string.IsNullOrWhiteSpace(v) ? "0" : v).ToList();
                while (parts.Count < 2)
                {
                    parts.Add("0");
                }
                while (parts.Count > 4)
                {
                    parts.RemoveAt(parts.Count - 1);
                }
                Version version;
                if (Version.TryParse(string.Join(".", parts), out version))
                    return version;
                return new Version();
            }
        }

    public class IsSame
    {
        /// <summary>
        /// Two nulls count as equal and one null as different. Otherwise the arrays must have the
        /// same length and the same bytes in order.
        /// </summary>
        static public bool Bytes(byte[] a, byte[] b)
        {
            if ((a == null && b != null) || (a != null && b == null)) return false;
            if (a == null && b == null) return true;
            
            if (a.Length != b.Length) return false;
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Both streams must support Length and Position. Both are rewound to the start and read
        /// byte by byte, so afterwards their positions sit just after the first difference or at
        /// the end.
        /// </summary>
        static public bool Stream(System.IO.Stream Strm1, System.IO.Stream Strm2)
        {
            if (Strm1 == null && Strm2 == null) return true;
            if (Strm1 == null || Strm2 == null) return false;
            
            if (Strm1.Length != Strm2.Length) return false;
            Strm1.Position = Strm2.Position = 0;
            for (int i = 0; i < Strm1.Length; i++)
            {
                if (Strm1.ReadByte() != Strm2.ReadByte())
                    return false;
            }
            return true;
        }
        /// <summary>
        /// True only when o is a boxed bool equal to b; null or any other type gives false.
        /// </summary>
        static public bool Value(object o, bool b)
        {
            return (o is bool) && ((bool)o == b);
        }
    }

    public class Core5Exception : Exception
    {
        public Core5Exception(string message) : base(message) { }
    }

    public static class EnumParser<T>
    {
        /// <summary>
        /// Case-sensitive Enum.Parse into T. It throws ArgumentException for an unknown name, or
        /// when T is not an enum type, because the generic parameter has no constraint.
        /// </summary>
        public static T Parse(string s)
        {
            return (T)Enum.Parse(typeof(T), s);
        }
    }

    /// <summary>
    /// Keeps one name per bit position, in the order given to the constructor. Set bits in a value
    /// are translated into those names, either as text or as a grid image.
    /// </summary>
    public class ClsBitDecoder
    {
        private const int VertSpacing = 15;
        private const int HorzSpacing = 32;
        private List<string> Bits = new List<string>();
        public ClsBitDecoder(params string[] Params) 
        {
            Bits.AddRange(Params);
        }
        /// <summary>
        /// Tests the lowest bit and then halves the value, so the 8 bits are visited from least to
        /// most significant. Set bit i maps to name i+Offset, and names are joined with no
        /// separator added here. For example, Value 5 with Offset 8 gives name 8 followed by name
        /// 10. A set bit with no name adds the placeholder text instead.
        /// </summary>
        public string ToString(byte Value, int Offset)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < 8; i++)
            {
                if ((Value % 2) > 0)
                {
                    if (i + Offset >= Bits.Count)
                    {
                        sb.Append("\n### Empty ###");

                    }
                    else
                    {
                        sb.Append(Bits[i + Offset]);
                    }
                }
                
                Value = Convert.ToByte(Value / 2);
            }
            return sb.ToString();
        }

        public string ToString(uint Value)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            int Offset = 0;
            // BitConverter gives the low byte first on little-endian machines, so with offsets 0,
            // 8, 16 and 24 bit n of Value maps to name n.
            foreach (byte b in BitConverter.GetBytes(Value))
            {
                sb.Append(ToString(b, Offset));
                Offset += 8;
            }

            return sb.ToString();
        }

        /// <summary>
        /// Draws one 32-pixel-wide column per int, starting at x=150 after a label area. The value
        /// is written in the header row, and the cell for each named bit is filled light green when
        /// the bit is set. For example, 3 ints and 10 names make a 247 by 166 pixel image.
        /// </summary>
        public Image ToImage(int[] _Bit32Array)
        {


            Image TheImage = new Bitmap(151 + (HorzSpacing * _Bit32Array.Length), ((Bits.Count + 1) * VertSpacing) + 1);
            Graphics gfx = Graphics.FromImage(TheImage);
            Font NormalFont = new Font("Arial", 9);
            int Left = 150;

            foreach (int _bit32 in _Bit32Array)
            {

                int i = 0;
                foreach (byte b in BitConverter.GetBytes(_bit32))
                {
                    byte Value = b;
                    for (int j = 0; j < 8; j++)
                    {
                        // Only as many bits as there are names get cells; higher bits are not
                        // drawn.
                        if (i >= Bits.Count) break;

                        Rectangle r = new Rectangle(Left, (i + 1) * VertSpacing, HorzSpacing, VertSpacing);

                        if ((Value % 2) > 0) gfx.FillRectangle(Brushes.LightGreen, r);

                        gfx.DrawRectangle(Pens.Black, r);
                        Value = Convert.ToByte(Value / 2);
                        i++;
                    }
                }
                gfx.DrawRectangle(Pens.Black, Left, 0, HorzSpacing, TheImage.Height);
                // The text is centred on Left + 16, the middle of the 32-pixel column.
                gfx.DrawString(_bit32.ToString(), NormalFont, Brushes.Black, Left + 16, 0, new StringFormat() { Alignment = StringAlignment.Center});
                Left += HorzSpacing;
            }

            int Offset = 0;
            foreach (string s in Bits)
            {

                // Each name is right-aligned to end at x=147, just left of the first column, on
                // its bit's row.
                gfx.DrawString(s, NormalFont, Brushes.Black, 147, (Offset + 1) * VertSpacing, new StringFormat() { Alignment = StringAlignment.Far});
                gfx.DrawRectangle(Pens.Black, 0, (Offset + 1) * VertSpacing, Left, (Offset + 2) * VertSpacing);
                Offset++;

            }

            return TheImage;

        }
    }

}
