/*
 * Keeps the state of one solution: the chosen model and generation, the answers given per feature,
 * analog input units and test settings. SatisfiesMe checks the stored answers against
 * feature-value lines. The GetSdoTestSettings overloads build a new test-settings Sdo from the
 * source's hardware and fill it from the stored test time, language and test analog units.
 * SetAnswers must run before AddAnswer, GetAnswer or SatisfiesMe, since they use the dictionary it
 * stores, and SetTestLanguage must run before FillInTestSettings reads the language ID.
 */
using System;
using System.Collections.Generic;
using telvedor.sql;
using telvedor.PF.Mk5_Source;

namespace telvedor
{
    public class ClsSolution
    {
        private string m_Model;
        private int m_Generation;

        public string SerialNumber = "";
        private Dictionary<string, string> m_Answers;
        public List<string> DLangs = new List<string>();
        private ClsSdo m_AnalUnits;
        private ClsSdo m_AnalUnitsTest;
        public Guid DGuid;
        internal ClsLanguage TestLanguage;
        private UInt16 TestTime;
        public string HelpText;
        public bool xSkipXs5Files;
        public bool xSkipTexts;

        internal ClsSdo AnalUnits
        {
            get
            {
                return m_AnalUnits;
            }
        }

        public int DatabaseEdition { get; private set; }

        public int DatabaseRevision { get; private set; }

        /// <summary>
        /// Edition and revision can only be changed together through this method, because both
        /// setters are private.
        /// </summary>
        public void SetDatabaseVersion(int dbEdition, int dbRevision)
        {
            this.DatabaseEdition = dbEdition;
            this.DatabaseRevision = dbRevision;
        }

        public void Setmodel(string _Model, int _Generation)
        {
            m_Model = _Model;
            m_Generation = _Generation;
        }

        internal ClsModel GetModel(aClsFamily _Mk5Src)
        {
            return _Mk5Src.Models[m_Model, m_Generation];
        }

        internal ClsModel GetBaseInfluenceModel(aClsFamily _Mk5Source)
        {
            ClsModel Model = GetModel(_Mk5Source);
            // Only one level is followed: the base model's own BaseInfluModel is not looked at.
            if (Model.BaseInfluModel != null) Model = Model.BaseInfluModel;
            return Model;
        }

        public void SetAnswers(Dictionary<string, string> _Answers)
        {
            // The dictionary is kept by reference, so later AddAnswer calls also change the
            // caller's dictionary.
            m_Answers = _Answers;
        }

        internal void AddAnswer(string _F, string _Val)
        {
            // Dictionary.Add throws when the feature already has an answer.
            m_Answers.Add(_F, _Val);
        }

        internal string GetAnswer(string _Feature)
        {
            if (!m_Answers.ContainsKey(_Feature)) return null;
            else return m_Answers[_Feature];
        }

        internal Dictionary<string, string> GetAnswers()
        {
            return m_Answers;
        }

        internal bool SatisfiesMe(List<string> _FeatAndOptions, ClsDsetFVLines _FVLines)
        {
            // Position i in _FeatAndOptions pairs with column i of each line. A line matches when
            // every answered feature equals its column, and unanswered features match anything.
            // For example, with features [A,B] and only A=1 answered, line (1,2) matches and line
            // (2,2) does not. The first matching line returns true.
            foreach (ClsDsetFVLine FVLine in _FVLines.Lines)
            {
                bool matches = true;
                for (int i = 0; i < _FeatAndOptions.Count; i++)
                {
                    string Answer = GetAnswer(_FeatAndOptions[i]);
                    if (Answer != null &&
                        FVLine[i].FV != Answer)
                    {
                        matches = false;
                        break;
                    }
                }
                if (matches) return true;
            }
            // No lines at all means no constraint, so the answers count as satisfied.
            if (_FVLines.Lines.Count == 0) return true;
            return false;
        }

        public void SetAnalUnits(ClsSdoAnaInputUnit _AnalogUnits)
        {
            m_AnalUnits = _AnalogUnits;
        }

        public void SetAnalUnitsTest(ClsSdoAnaInputUnit _AnalogUnits)
        {
            m_AnalUnitsTest = _AnalogUnits;
        }

        public void SetTestLanguage(ClsLanguage _Language)
        {
            TestLanguage = _Language;
        }
        public void SetTestTime(ushort _TestTime)
        {
            TestTime = _TestTime;
        }

        internal ClsSdo GetSdoTestSettings(aClsMk5Source _Mk5Src, ClsTexts<ClsText> Texts)
        {
            ClsSdo SdoTestSett = _Mk5Src.App.Hardware.GetTestSettings().CreateNewSdo(0, _Mk5Src, null, null, Texts);
            // A null from CreateNewSdo is passed on unchanged, and filling is skipped.
            if (SdoTestSett == null) return null;
            FillInTestSettings(SdoTestSett);
            return SdoTestSett;
        }

        internal ClsSdo GetSdoTestSettings(aClsMk5Source _Mk5Src, aClsResMem ResMem, List<ClsFreeCSI> FreeCSIs)
        {
            ClsSdo SdoTestSett = _Mk5Src.App.Hardware.GetTestSettings().CreateNewSdo(0, _Mk5Src, null, null, ResMem, FreeCSIs);
            if (SdoTestSett == null) return null;
            FillInTestSettings(SdoTestSett);
            return SdoTestSett;
        }

        public void FillInTestSettings(ClsSdo SdoTestSett)
        {
            SdoTestSett[@"Special Test Time", true].Value = TestTime;
            SdoTestSett[@"Test Language ID", true].Value = TestLanguage.ID;

            if (m_AnalUnitsTest != null)
            {
                // Only fields that are not FieldEmpty and whose key already exists in the target
                // Sdo are copied. The target's other fields keep the values the new Sdo was
                // created with.
                foreach (KeyValuePair<string, aClsField> KV in m_AnalUnitsTest.GetFields())
                {
                    if (KV.Value is FieldEmpty) continue;
                    if (!SdoTestSett.GetFields().ContainsKey(KV.Key)) continue;

                    SdoTestSett[KV.Key, true].Value = KV.Value.Value;
                }
            }
        }

    }
}
