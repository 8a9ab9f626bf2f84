/*
 * Moves translation texts between a translation database and an XML file shaped by
 * XmlTranslationModel, in both directions. ReadXmlTextData deserializes a file.
 * ImportXmlDataAsDataBase builds a new database from that file, while ImportXmlData lets the user
 * pick a file and overwrites the translated text of matching entries in an existing database.
 * ExportXmlData goes the other way: it pairs each destination text with its source text through
 * FetchXmlTexts and serializes the result. Both directions match entries on Seq, TextType and
 * FontSize, and the TranslationType string written on export is the one the import switch reads
 * back.
 */
using telvedor.Tc5;
using telvedor.Tc5.Models.Xml;
using telvedor.sql;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using telvedor.Tc5.Models;
using telvedor.Tc5.Models.DestText;
using telvedor.Tc5.Models.SourceText;

namespace telvedor.Helpers
{
    /// <summary>
    /// Every member is static, so the class keeps no data between calls.
    /// </summary>
    public class ClsXmlHelper
    {
        /// <summary>
        /// OpenFileDialog filter in the "description|pattern" form, offering only .xml files.
        /// </summary>
        private const string XmlFilterString = "XML file (*.xml)|*.xml";
        /// <summary>
        /// Mk5String, Mk5sString and WebString are the TranslationType values ImportXmlData
        /// accepts. They equal the enum member names that ExportXmlData writes through ToString, so
        /// an exported file imports back into the same list.
        /// </summary>
        private const string Mk5String = "Mk5";
        private const string Mk5sString = "Mk5s";
        private const string WebString = "Web";

        /// <summary>
        /// Reads from the given XML file and creates a data base based on the info from the file.
        /// </summary>
        /// <param name="fileName"> path to the XML file. </param>
        /// <returns> a data base containing the source and translated texts of the XML. </returns>
        /// <include file='XMLDocumentation.xml' path='extra_documentation/Methods/Method[@name="ImportXmlDataAsDataBase"]/*' />
        public static ClsTransLationDataBase ImportXmlDataAsDataBase(string fileName)
        {
            // Deserialization errors reach the caller here, because this method shows no message
            // box of its own.
            XmlTranslationModel xmlDataModel = ReadXmlTextData(fileName);
            LanguageInfoModel infoModel = xmlDataModel.Info;
            // The new database gets an empty name and a new table, and its list of source
            // languages holds only the file's one source language.
            ClsTransLationDataBase dataBase = new ClsTransLationDataBase(string.Empty, telvedor.sql.SqlTableAction.CreateNewTable)
            {
                TjInfo = {LangCode = infoModel.TranslatedLanguage, SourceLangCodes = new [] {infoModel.SourceLanguage}}
            };
            // Each XML entry becomes a source text and a destination text that share Seq, TextType
            // and FontSize, so FetchXmlTexts can join them again later. All entries go into the
            // Mk5s lists whatever TranslationType the file names.
            foreach (TextXmlModel textXmlModel in xmlDataModel.Datas)
            {
                // Only the source side keeps the Info description, and only the destination side
                // keeps MaxPixels, as PixelSize.
                dataBase.SourceMk5sTexts.Add(new ClsTjSourceMk5sText
                {
                    Seq = textXmlModel.Id,
                    Text = textXmlModel.SourceString,
                    TextType = textXmlModel.Category,
                    FontSize = textXmlModel.FontSize,
                    Description = textXmlModel.Info,
                    LangCode = xmlDataModel.Info.SourceLanguage
                });
                dataBase.DestMk5sTexts.Add(new ClsTjDestMk5sText
                {
                    Seq = textXmlModel.Id,
                    Text = textXmlModel.TranslatedString,
                    TextType = textXmlModel.Category,
                    FontSize = textXmlModel.FontSize,
                    PixelSize = textXmlModel.MaxPixels,
                    LangCode = xmlDataModel.Info.TranslatedLanguage
                });
            }
            return dataBase;
        }

        /// <summary>
        /// Imports the data from the given translation xml file into the given data base. The source texts must be equal. If the source texts are not equal it won't work.
        /// </summary>
        /// <param name="dataBase"> where the texts will be saved. </param>
        public static void ImportXmlData(ClsTransLationDataBase dataBase)
        {
            // The using block disposes the busy form, and the finally below closes it even when
            // the user cancels the dialog or an exception is caught.
            using (FrmBusy fBusy = new FrmBusy())
            {
                try
                {
                    using (OpenFileDialog openFileDialog = new OpenFileDialog
                    {
                        SupportMultiDottedExtensions = false, Filter = XmlFilterString
                    })
                    {
                        // Cancelling returns early and leaves the database untouched.
                        if (openFileDialog.ShowDialog() != DialogResult.OK)
                        {
                            return;
                        }
                        fBusy.Show();
                        fBusy.Text = "Reading XML";
                        XmlTranslationModel xmlDataModel = ReadXmlTextData(openFileDialog.FileName);
                        LanguageInfoModel infoModel = xmlDataModel.Info;
                        //Check if the source languages and translation languages correspond
                        if (!string.Equals(infoModel.TranslatedLanguage, dataBase.TjInfo.LangCode) ||
                            !string.Equals(infoModel.SourceLanguage, dataBase.TjInfo.SourceLangCodes[0]))
                        {
                            // Both languages must match exactly under ordinal comparison, and only
                            // the first source language code is checked. The first catch shows
                            // this NotSupportedException as its own message.
                            throw new NotSupportedException("Invalid language, please make sure the source language is " + dataBase.TjInfo.SourceLangCodes[0] +" and translated langugae is " + dataBase.TjInfo.LangCode );
                        }

                        IEnumerable<IDestTranslationText> translationTexts;
                        // TranslationType picks which destination list gets updated. Any other
                        // value, including null, falls to the default branch and cancels the
                        // import.
                        switch (infoModel.TranslationType)
                        {
                            case Mk5sString:
                                translationTexts = dataBase.DestMk5sTexts;
                                break;
                            case WebString:
                                translationTexts = dataBase.DestWebTexts;
                                break;
                            case Mk5String:
                                translationTexts = dataBase.DestTexts;
                                break;
                            default:
                                throw new NotSupportedException("Invalid text type");
                        }
                        // The key is Seq, TextType and FontSize written one after another with no
                        // separator. For example, Seq 12, TextType 3 and FontSize 8 give "1238".
                        // If two texts share a key, ToDictionary throws ArgumentException, which
                        // the general catch reports.
                        Dictionary<string, IDestTranslationText> dictionaryTranslationTexts = translationTexts.ToDictionary(t => $"{t.Seq}{t.TextType}{t.FontSize}", t => t);
                        fBusy.Text = "Interpreting...";
                        foreach (TextXmlModel textXmlModel in xmlDataModel.Datas)
                        {
                            // XML entries with no matching key are skipped. The import never adds
                            // texts; it only overwrites the Text of objects already in the
                            // database's list.
                            if (dictionaryTranslationTexts.TryGetValue(
                                $"{textXmlModel.Id}{textXmlModel.Category}{textXmlModel.FontSize}",
                                out IDestTranslationText translationText))
                            {
                                translationText.Text = textXmlModel.TranslatedStringCdata.Value;
                                fBusy.Text = translationText.ToString();
                                // DoEvents lets the busy form repaint its caption while this loop
                                // runs on the UI thread.
                                Application.DoEvents();
                            }
                        }
                    }
                }
                catch (NotSupportedException notSupportedException)
                {
                    // A NotSupportedException already carries a message meant for the user, so it
                    // is shown without a prefix.
                    MessageBox.Show(notSupportedException.Message);
                }
                catch (Exception exception)
                {
                    // Any other error, such as unreadable XML or duplicate keys, is shown with a
                    // generic prefix and is not rethrown.
                    MessageBox.Show("An error occurred while importing the data. " + exception.Message);
                }
                finally
                {
                    fBusy.Close();
                }
            }
        }

        private static IEnumerable<TextXmlModel> FetchXmlTexts(IEnumerable<IDestTranslationText> destTranslationTexts, IEnumerable<ISourceTranslationText> sourceTranslationTexts)
        {
            // Inner join on the tuple (Seq, TextType, FontSize). A destination text with no
            // matching source text is left out, and so is a source text with no matching
            // destination text. Duplicate keys yield one entry per matching pair. The query is
            // lazy and only runs when ExportXmlData calls ToList.
            return destTranslationTexts.Join(sourceTranslationTexts, dt => (dt.Seq, dt.TextType, dt.FontSize), st => (st.Seq, st.TextType, st.FontSize), (dt, st) => new TextXmlModel
                {
                    Translatable = true, 
                    Id = dt.Seq, Category = dt.TextType, MaxPixels = dt.PixelSize,
                    FontSize = dt.FontSize, SourceString = st.Text, TranslatedString = dt.Text,
                    Info = st.Description
                });
        }

        /// <summary>
        /// Exports the given data base into a xml file.
        /// </summary>
        /// <param name="dataBase"> that will be exported. </param>
        /// <param name="translationTextType"> type of data that will be exported. </param>
        /// <param name="fileName"> directory where the data will be written to. </param>
        /// <param name="missingTextsOnly">if true, the XML will contain the sourceText in the dest texts which the translation has not been added yet; if false all the saved dest texts will be displayed.</param>
        /// <include file='XMLDocumentation.xml' path='extra_documentation/Methods/Method[@name="ExportXmlData"]/*' />
        public static void ExportXmlData(ClsTransLationDataBase dataBase, TranslationTextType translationTextType, string fileName, bool missingTextsOnly = false)
        {
            try
            {
                IEnumerable<TextXmlModel> textXmlModels;
                switch (translationTextType)
                {
                    case TranslationTextType.Mk5s:
                        textXmlModels = FetchXmlTexts(dataBase.DestMk5sTexts, dataBase.SourceMk5sTexts);
                        break;
                    case TranslationTextType.Web:
                        textXmlModels = FetchXmlTexts(dataBase.DestWebTexts, dataBase.SourceWebTexts);
                        break;
                    case TranslationTextType.Mk5:
                        textXmlModels = FetchXmlTexts(dataBase.DestTexts, dataBase.SourceTexts);
                        break;
                    default:
                        // Any enum value other than the three handled ones lands here, and the
                        // NotSupportedException catch reports it.
                        throw new NotSupportedException("Invalid translation text type.");
                }

                // Only entries whose translation is null or empty are kept, and their
                // TranslatedString is filled with the source string. For example, a text with
                // source "Start" and no translation is exported with "Start" on both sides.
                if (missingTextsOnly)
                {
                    textXmlModels =
                        textXmlModels.Where(t => string.IsNullOrEmpty(t.TranslatedString)).Select(t =>
                            new TextXmlModel
                            {
                                Translatable = true,
                                Id = t.Id,
                                Category = t.Category,
                                MaxPixels = t.MaxPixels,
                                FontSize = t.FontSize,
                                SourceString = t.SourceString,
                                TranslatedString = t.SourceString,
                                Info = t.Info
                            });
                }

                // ToList runs the join before the output file is opened, so a failure there leaves
                // any existing file as it was. First throws if the database has no source language
                // code, and the general catch reports that.
                XmlTranslationModel xmlTranslationModel = new XmlTranslationModel
                {
                    Info = new LanguageInfoModel
                    {
                        SourceLanguage = dataBase.TjInfo.SourceLangCodes.First(), 
                        TranslatedLanguage = dataBase.TjInfo.LangCode, 
                        TranslationType = translationTextType.ToString()
                    },
                    Datas = textXmlModels.ToList()
                };
                // StreamWriter creates the file, or overwrites it if it already exists.
                using (System.IO.StreamWriter w = new System.IO.StreamWriter(fileName))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(XmlTranslationModel));
                    serializer.Serialize(w, xmlTranslationModel);
                }
            }
            catch (NotSupportedException notSupportedException)
            {
                MessageBox.Show(notSupportedException.Message);
            }
            catch (Exception exception)
            {
                MessageBox.Show("An error occurred while exporting the data. " + exception.Message);
            }
        }

        /// <summary>
        /// Both import paths use this method. The reader is closed when deserialization ends,
        /// whether it succeeds or throws.
        /// </summary>
        private static XmlTranslationModel ReadXmlTextData(string xmlFilePath)
        {
            using (System.IO.StreamReader r = new System.IO.StreamReader(xmlFilePath))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(XmlTranslationModel));
                return (XmlTranslationModel)serializer.Deserialize(r);
            }
        }
    }
}
