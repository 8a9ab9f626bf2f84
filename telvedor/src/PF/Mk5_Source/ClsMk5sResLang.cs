/*
 * Builds, for one language, the ordered lists of device texts and web texts to be downloaded, and
 * answers lookups into them afterwards. The constructor resolves the language through ResMem.Tc5,
 * or uses the special "XX" code. AssembleTexts then fills the Texts list, the parallel Map of
 * definition/text pairs and the WebTexts list. Each text is taken from Text_Core first, with the
 * English text of its Data_Core definition as the fallback. GetText, GetTexts, GetTextDef,
 * GetRealDownloadedOTI and SetHelpText all read Map, which stays empty until AssembleTexts has
 * run. So they only find anything after a successful assembly.
 */
using telvedor.Ixnera;
using telvedor.sql;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace telvedor.PF.Mk5_Source
{
    /// <summary>
    /// Use this class when the type of the ResLang is singleton or it's a specific language for testing
    /// </summary>
    public class ClsMk5sResLang : aClsResLang
    {
        /// <summary>
        /// Shared resource store; every lookup here goes through its Tc5 and Dc5 members, which the
        /// error messages call Text_Core and Data_Core.
        /// </summary>
        private ClsMk5sResMem ResMem;

        public override ClsLanguage Language { get; protected set; }
        public override string RealLanguageName { get; protected set; }

        /// <summary>
        /// The LANG text with Seq 1 is only checked for existence, never returned; the first of
        /// font sizes 0 to 4 that has it ends the search.
        /// </summary>
        public override string WebLocal
        {
            get
            {
                if (Language.Code == "EN")
                {
                    return "English";
                }
                else
                {
                    // byte 0..4 covers five font sizes; the loop stops at the first hit.
                    for (byte i = 0; i <= 4; i++)
                    {
                        if (ResMem.Tc5.Texts(eTextType.Mk5s).SoftGetText("LANG", 1, Language.Code, i) != null)
                        {
                            return "text (" + Language.Name + ")";
                        }
                    }
                    // Reached only when none of the five font sizes has the LANG 1 text for this
                    // language.
                    throw new Exception("Text not in Text_Core: " + Language.Code + "_LANG_1");
                }
            }
        }

        /// <summary>
        /// Kept index-aligned with Texts: entry i holds the definition and the string written at
        /// Texts[i]. AppDef positions that no definition filled stay null, so every reader must
        /// skip null entries.
        /// </summary>
        private List<Tuple<ClsMk5sTextDef, string>> Map = new List<Tuple<ClsMk5sTextDef, string>>();

        /// <summary>
        /// Any code but "XX" must resolve to a LANG item in Mk5sTexts, otherwise construction
        /// throws; "XX" skips all lookups.
        /// </summary>
        public ClsMk5sResLang(string _LangCode, bool _IsTestLanguage, ClsMk5sResMem _ResMem)
        {
            ResMem = _ResMem;
            IsTestLanguage = _IsTestLanguage;

            if (_LangCode != "XX")
            {
                Language = ResMem.Tc5.Languages[_LangCode];
                // The item's Text becomes RealLanguageName; a null Text is rejected just below.
                var A = ResMem.Tc5.Mk5sTexts.SoftGetOneItem("LANG", _LangCode).Text;
                if (A != null)
                {
                    RealLanguageName = A;
                }
                else
                {
                    throw new Exception("Could not find Mk5s language code " + _LangCode);
                }
            }
            else // the language is a language-Lang
            {
                Language = ClsLanguage.GetLangLang();
                RealLanguageName = "LangLang";
            }
        }

        /// <summary>
        /// Returns false as soon as one required text cannot be resolved, after showing a message
        /// box. Texts, Map and WebTexts may then be partly filled. brandName only selects
        /// replacement texts; with no brand found, B stays null and the original type/seq are used.
        /// </summary>
        public override bool AssembleTexts(string brandName)
        {
            ClsBrand B = ResMem.Dc5.Brands[brandName];
            ClsTexts<ClsText> TT = ResMem.Tc5.Texts(eTextType.Mk5s);
            ClsMk5sTextDefList TList = ResMem.Dc5.Mk5sTexts;

            // Below format 18 nothing is rebuilt and the method fails.
            if (ResMem.Dc5.Dc5_Format >= 18)
            {
                // Both lists are recreated on each call, so assembling twice does not append to
                // the earlier result.
                Texts = new List<string>();
                Map = new List<Tuple<ClsMk5sTextDef, string>>();

                // I moeten eerst de AppDef_Texts verzekeren dat de Texts list hoog genoeg is. Dan komen de normale in deze lijst, en moeten op de juiste plek komen!!!

                foreach (var RT in ResMem.Texts)
                {
                    // First pass: pads Texts and Map with nulls until every AppDef definition's
                    // BasicTextOTI is a valid index, so the second pass can write to that index
                    // directly. Example: if the largest BasicTextOTI is 5, both lists grow to 6
                    // entries (0..5), and texts of other blocks are appended from index 6 on.
                    if (RT.Key == eTextResBlock.AppDefTexts)
                    {
                        foreach (var TextInfo in RT.Value)
                        {
                            // A missing definition is skipped here and reported by the second
                            // pass.
                            ClsMk5sTextDef TxtDef = TList[TextInfo.TextType, TextInfo.Seq, TextInfo.FontSize];
                            if (TxtDef != null) // text exists in Data_Core!
                                while (TxtDef.BasicTextOTI >= Texts.Count)
                                {
                                    Texts.Add(null);
                                    Map.Add(null);
                                }
                        }
                    }
                }

                // Second pass over the blocks in ResMem.Texts order: AppDef texts go to their
                // fixed BasicTextOTI slot, all others are appended. The download position of a
                // non-AppDef text therefore depends on the enumeration order of blocks and
                // entries.
                foreach (var RT in ResMem.Texts)
                {
                    foreach (var TextInfo in RT.Value)
                    {
                        ClsMk5sTextDef TxtDef = TList[TextInfo.TextType, TextInfo.Seq, TextInfo.FontSize];
                        if (TxtDef != null) // text exists in Data_Core!
                        {
                            // Should we use another text?
                            ClsTextReplacer TR = B != null ? B.SpecificMk5sTexts.GetReplaceText(TxtDef.Type, TxtDef.Seq) : null;
                            // Search same text in Text_Core
                            string Txt = TT.SoftGetText(TR == null ? TxtDef.Type : TR.DestType, TR == null ? TxtDef.Seq : TR.DestSeq, Language.Code, TxtDef.FontSize);
                            // With a brand replacement, Text_Core is searched under
                            // DestType/DestSeq but with the original font size. Map still records
                            // the original definition. A null or empty result counts as missing.
                            if (!string.IsNullOrEmpty(Txt))
                            {
                                if (RT.Key == eTextResBlock.AppDefTexts)
                                {
                                    Texts[TxtDef.BasicTextOTI] = Txt;
                                    Map[TxtDef.BasicTextOTI] = new Tuple<ClsMk5sTextDef, string>(TxtDef, Txt);
                                }
                                else
                                {
                                    Texts.Add(Txt);
                                    Map.Add(new Tuple<ClsMk5sTextDef, string>(TxtDef, Txt));
                                }
                            }
                            else
                            {
                                // Fallback to the definition's English text; only when that is
                                // also empty does the whole assembly stop.
                                if (string.IsNullOrEmpty(TxtDef.English))
                                {
                                    MessageBox.Show("Text not found in Text_Core, nor in Data_Core: " + Language.Code + "_" + TextInfo.TextType + "_" + TextInfo.Seq + "_" + TextInfo.FontSize, "Fatal Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return false;
                                }
                                else
                                {
                                    if (RT.Key == eTextResBlock.AppDefTexts)
                                    {
                                        Texts[TxtDef.BasicTextOTI] = TxtDef.English;
                                        Map[TxtDef.BasicTextOTI] = new Tuple<ClsMk5sTextDef, string> (TxtDef,TxtDef.English) ;
                                    }
                                    else
                                    {
                                        Texts.Add(TxtDef.English);
                                        Map.Add(new Tuple<ClsMk5sTextDef, string>(TxtDef, TxtDef.English));
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A text listed in ResMem.Texts with no definition for its type, seq
                            // and font size aborts assembly.
                            MessageBox.Show("Text not found in Data_Core: " + Language.Code + "_" + TextInfo.TextType + "_" + TextInfo.Seq + "_" + TextInfo.FontSize, "Fatal Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show("At least Data Core Format 18 is needed to download Mk5s resources. Installed Data Core Format: " + ResMem.Dc5.Dc5_Format, "Data Core Format Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // ADD WEB TEXTS
            WebTexts = new List<string>();

            // Each web app text becomes one "key$$text" string. MSTATE types, including those of
            // the form "MSTATE@…", get the key "MSTATE_{Seq}$$", e.g. Seq 3 gives "MSTATE_3$$";
            // the full type is still used for the lookups.
            foreach (var T in ResMem.WebAppTexts)
            {
                string T1;

                string RealTxt = null;

                if ((T.TextType == "MSTATE") || (T.TextType.StartsWith("MSTATE@")))
                {
                    T1 = String.Format("MSTATE_{0}$$", T.Seq);
                    // The first font size from 0 to 4 with a Text_Core text wins.
                    for (byte i = 0; i <= 4; i++)
                    {
                        RealTxt = TT.SoftGetText(T.TextType, T.Seq, Language.Code, i);
                        if (RealTxt != null)
                            break;
                    }
                    // Otherwise the English text of the first font size with a Data_Core
                    // definition is used; with neither, assembly fails.
                    if (RealTxt == null)
                    {
                        ClsMk5sTextDef TxtDef = null;
                        for (byte i = 0; i <= 4; i++)
                        {
                            TxtDef = TList[T.TextType, T.Seq, i];
                            if (TxtDef != null)
                                break;
                        }
                        if (TxtDef == null)
                        {
                            MessageBox.Show("Error: Web App Text not in Text_Core, nor in Data_Core: " + Language.Code + "_" + T.TextType + "_" + T.Seq, "Solve", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        RealTxt = TxtDef.English;
                    }
                }
                else
                {
                    // Non-MSTATE key is type and seq, e.g. type "ABC" with Seq 7 gives "ABC_7$$".
                    T1 = T.TextType + "_" + T.Seq + "$$";
                    ClsTextReplacer TR = B != null ? B.SpecificWebTexts.GetReplaceText(T.TextType, T.Seq) : null;
                    // Web texts are looked up per language, under the brand's replacement type/seq
                    // when one exists.
                    ClsWebText WebTxt = TR == null ? ResMem.Tc5.WebTexts[Language.Code, T.TextType, T.Seq] : ResMem.Tc5.WebTexts[Language.Code, TR.DestType, TR.DestSeq];
                    if (WebTxt == null)
                    {
                        // This indexer takes Seq before TextType, the reverse of the WebTexts
                        // lookup above.
                        ClsWebTextDef WebTxtDef = ResMem.Dc5.WebTexts[T.Seq, T.TextType];
                        if (WebTxtDef == null)
                        {
                            MessageBox.Show("Error: Web Text not in Text_Core, nor in Data_Core: " + Language.Code + "_" + T.TextType + "_" + T.Seq, "Solve", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            // Unlike the other missing-text cases, this does not abort: the entry
                            // is still added, holding only its key.
                            RealTxt = "";
                        }
                        else
                        {
                            MessageBox.Show("Error: Web Text not in Text_Core, so using the standard text from DataCore (language: "+Language.Code+"). \n\n\t"+WebTxtDef.Text+" \n\nWebview might not work as expected.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            RealTxt = WebTxtDef.Text;
                        }
                    }
                    else
                    {
                        RealTxt = WebTxt.Text;
                    }
                }
                T1 += RealTxt;
                // remove hard coded web text linebreaks
                T1 = T1.Replace('\n', ' ');
                WebTexts.Add(T1.TrimEnd(new char[] { ' ' }));
            }

            // MPL Texts (no separate WebTexts needed, are generic)
            foreach (var T in ResMem.WebMplTexts)
            {
                // we ge wel apparte texts voor de open en closed state, daarnaast gebruiken wel de standaard RES-Lang teksten en niet de die in de WebTexts

                string T1 = String.Format("MPL_{0}", T.Seq);
                // Builds "MPL_{Seq}", then "_" plus the open-state text if OpenSeq is not 0, then
                // "_" plus the closed-state text if ClosedSeq is not 0, then "$$" and the main
                // text. Example: Seq 4 with both states set gives "MPL_4_<open>_<closed>$$<text>".
                if (T.OpenSeq != 0)
                {
                    // With ImAController set, the DIGSN state text comes from
                    // ResMem.GetTextFromResLang. Otherwise it is searched in Text_Core, then in
                    // Data_Core, over font sizes 0..4.
                    if (ResMem.ImAController)
                    {
                        T1 = T1 + "_" + ResMem.GetTextFromResLang(eTextTypes.DIGSN.ToString(), Language.Code, T.OpenSeq, false, false);
                    }
                    else
                    {
                        string OTxt = null;
                        for (byte i = 0; i <= 4; i++)
                        {
                            OTxt = TT.SoftGetText(eTextTypes.DIGSN.ToString(), T.OpenSeq, Language.Code, i);
                            if (OTxt != null)
                                break;
                        }
                        if (OTxt == null)
                        {
                            ClsMk5sTextDef TxtDef = null;
                            for (byte i = 0; i <= 4; i++)
                            {
                                TxtDef = TList[eTextTypes.DIGSN.ToString(), T.OpenSeq, i];
                                if (TxtDef != null)
                                    break;
                            }
                            if (TxtDef == null)
                            {
                                MessageBox.Show("Web DIGSN Text 'Open' not in Text_Core, nor in Data_Core!\n" + Language.Code + "_DIGSN_" + T.OpenSeq);
                                // A missing open-state text aborts the whole assembly.
                                return false;
                            }
                            OTxt = TxtDef.English;
                        }
                        T1 = T1 + "_" + OTxt;
                    }
                }
                if (T.ClosedSeq != 0)
                {
                    if (ResMem.ImAController)
                    {
                        T1 = T1 + "_" + ResMem.GetTextFromResLang(eTextTypes.DIGSN.ToString(), Language.Code, T.ClosedSeq, false, false);
                    }
                    else
                    {
                        string CTxt = null;
                        for (byte i = 0; i <= 4; i++)
                        {
                            CTxt = TT.SoftGetText(eTextTypes.DIGSN.ToString(), T.ClosedSeq, Language.Code, i);
                            if (CTxt != null)
                                break;
                        }
                        if (CTxt == null)
                        {
                            ClsMk5sTextDef TxtDef = null;
                            for (byte i = 0; i <= 4; i++)
                            {
                                TxtDef = TList[eTextTypes.DIGSN.ToString(), T.ClosedSeq, i];
                                if (TxtDef != null)
                                    break;
                            }
                            if (TxtDef == null)
                            {
                                MessageBox.Show("Web DIGSN Text 'Closed' not in Text_Core, nor in Data_Core!\n" + Language.Code + "_DIGSN_" + T.ClosedSeq);
                                // A missing closed-state text aborts the whole assembly, like the
                                // open-state case.
                                return false;
                            }
                            CTxt = TxtDef.English;
                        }
                        T1 = T1 + "_" + CTxt;
                    }
                }
                if (ResMem.ImAController)
                {
                    T1 = T1 + "$$" + ResMem.GetTextFromResLang(T.TextType, Language.Code, T.Seq, true, false);
                }
                else
                {
                    // For the moment, keep this the same
                    string RealTxt = null;
                    for (byte i = 0; i <= 4; i++)
                    {
                        RealTxt = TT.SoftGetText(T.TextType, T.Seq, Language.Code, i);
                        if (RealTxt != null)
                            break;
                    }
                    if (RealTxt == null)
                    {
                        ClsMk5sTextDef TxtDef = null;
                        for (byte i = 0; i <= 4; i++)
                        {
                            TxtDef = TList[T.TextType, T.Seq, i];
                            if (TxtDef != null)
                                break;
                        }
                        if (TxtDef == null)
                        {
                            // A missing main MPL text only warns; continue skips this entry, so no
                            // WebTexts line is added for it.
                            MessageBox.Show($"Web MPL Text not in Text_Core, nor in Data_Core!\n{Language.Code}_{T.TextType}_{T.Seq}", "Missing Text", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            continue;
                        }
                        RealTxt = TxtDef.English;
                    }
                    T1 = T1 + "$$" + RealTxt;
                }
                // remove WindowsLineBreak, is redundant for web
                T1 = T1.Replace('\n', ' ');
                // Same cleanup as for web app texts: newlines become spaces and trailing spaces
                // are trimmed.
                WebTexts.Add(T1.TrimEnd(new char[] { ' ' }));
            }

            // Reached only when every device text and every required web text was resolved.
            return true;
        }

        /// <summary>
        /// Walks Map in download order, skipping null placeholders, and collects every text whose
        /// definition has the given type. The block test depends only on type. So for a type that
        /// falls into the AppDefTexts block, the result is empty unless searchAppDef is set.
        /// Example: Seq 12 with text "Pump" and includeSeqInName gives "[12] Pump".
        /// </summary>
        public override List<string> GetTexts(string type, bool searchAppDef, bool includeSeqInName)
        {
            List<string> Output = new List<string>();
            foreach (Tuple<ClsMk5sTextDef, string> T in Map)
            {
                if (T != null)
                {
                    if ((aClsTextResources.GetTextResBlock(type) != eTextResBlock.AppDefTexts) || searchAppDef)
                    {
                        // In the new text scheme, don't return DIGSN Texts
                        if ((aClsTextResources.GetTextResBlock(type) == eTextResBlock.AppDefTexts))
                        {
                            if (type == eTextTypes.DIGSN.ToString())
                                continue;
                        }

                        if (T.Item1.Type == type)
                            Output.Add((includeSeqInName ? "[" + T.Item1.Seq + "] " : "") + T.Item2);
                    }
                }
            }
            return Output;
        }

        /// <summary>
        /// Returns the first Map entry matching type and seq, ignoring font size, so if several
        /// font sizes exist the lowest download index wins. Returns null when nothing matches or
        /// when an AppDef type is asked for without searchAppDef.
        /// </summary>
        public override string GetText(string type, int seq, bool searchAppDef, bool includeSeqInName)
        {
            foreach (var T in Map)
            {
                if (T != null)
                {
                    if ((aClsTextResources.GetTextResBlock(type) != eTextResBlock.AppDefTexts) || searchAppDef)
                    {
                        // In the new text scheme, don't return DIGSN Texts
                        if ((aClsTextResources.GetTextResBlock(type) == eTextResBlock.AppDefTexts))
                        {
                            if (type == eTextTypes.DIGSN.ToString())
                                continue;
                        }

                        if ((T.Item1.Type == type) && (T.Item1.Seq == seq))
                        {
                            return (includeSeqInName ? "[" + T.Item1.Seq + "] " : "") + T.Item2;
                        }
                    }
                }
            }

            // Not found
            return null;
        }

        /// <summary>
        /// A null or empty helpText changes nothing.
        /// </summary>
        public void SetHelpText(string helpText, string langCode)
        {
            if (string.IsNullOrEmpty(helpText))
                return;

            // Only the HELP text with Seq 1 and font size 0 is targeted; with no such entry in Map
            // the index is -1. Whatever the index, a false result from SetText becomes an
            // exception.
            int HelpOTI = GetRealDownloadedOTI("HELP", 1, 0);
            if (!SetText(helpText, HelpOTI))
                throw new Exception("HELP text is not defined in the assembled text list!");
        }

        /// <summary>
        /// An index out of Map's range makes ElementAt throw, and a null placeholder makes Item1
        /// throw. Both are caught, so either case returns null.
        /// </summary>
        public ClsMk5sTextDef GetTextDef(int RealDownloadedOTI)
        {
            try
            {
                var TextDef = Map.ElementAt(RealDownloadedOTI).Item1;
                return TextDef;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Index in Map, and so the download position, of the entry matching type, seq and font
        /// size exactly; -1 when none matches. Null placeholders never match.
        /// </summary>
        public int GetRealDownloadedOTI(string type, int seq, int fontSize)
        {
            return Map.FindIndex(x => x != null && x.Item1.Type == type && x.Item1.Seq == seq && x.Item1.FontSize == fontSize);
        }
    }
}
