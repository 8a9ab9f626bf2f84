/*
 * Holds the family's invalid feature/option combinations and answers whether chosen values hit any
 * of them. IsInvalid tests one value line laid out by a caller's feature list. Check tests a
 * solution's answers, adding MODEL and GENERATION taken from its base influence model. ToXml
 * prunes each combination's unused lines before writing it, so serializing also changes the lines
 * held in memory.
 */
using System;
using System.Collections.Generic;
using System.Xml;


namespace telvedor
{
    public class ClsInvalidFOCombinations : List<ClsInvalidFOCombination>
    {
        private aClsFamily Mk5Source;

        internal ClsInvalidFOCombinations(aClsFamily _Mk5Source)
        {
            Mk5Source = _Mk5Source;
        }

        /// <summary>
        /// Each child node of &lt;InvalidFOCombinations&gt; becomes one combination; a root node
        /// with another name throws.
        /// </summary>
        internal ClsInvalidFOCombinations(aClsFamily _Mk5Source, XmlNode Node)
        {
            Mk5Source = _Mk5Source;
            if (Node.Name != "InvalidFOCombinations")
                throw new Exception("XMl error in ClsInvalidFOCombinations");
            foreach (XmlNode child in Node.ChildNodes)
                this.Add(new ClsInvalidFOCombination(_Mk5Source, child));
        }

        internal XmlNode ToXml(XmlDocument document)
        {
            XmlNode Node = document.CreateElement("InvalidFOCombinations");
            foreach (ClsInvalidFOCombination invFOCombination in this)
            {
                invFOCombination.RemoveRedundantLines();
                Node.AppendChild(invFOCombination.ToXml(document));
            }
            return Node;
        }

        /// <summary>
        /// A combination counts only when every one of its FOs is in features, so a combination
        /// with no FOs counts and returns true on its first line. For each line, feature i is
        /// compared with the combination column j of the same name. For example, features COLOR,
        /// MODEL against a MODEL-only line X5 compares _FVLine[1].FV with X5. The first fully
        /// matching line returns true.
        /// </summary>
        public bool IsInvalid(List<string> features, ClsDsetFVLine _FVLine)
        {
            foreach (ClsInvalidFOCombination combination in this)
            {
                bool AllPresent = true;
                if (combination.FeatAndOptions != null)
                foreach (string sFO in combination.FeatAndOptions)
                {
                    if (!(features.Contains(sFO)))
                    {
                        AllPresent = false;
                        break;
                    }
                }
                if (!AllPresent)
                    continue;

                foreach (ClsDsetFVLine fvLine in combination.FVsLines.Lines)
                {
                    bool AllSame = true;
                    for (int i = 0; i < features.Count && AllSame; i++)
                    {
                        if (combination.FeatAndOptions != null)
                        for (int j = 0; j < combination.FeatAndOptions.Count; j++)
                        {
                            if (features[i] == combination.FeatAndOptions[j])
                            if (_FVLine[i].FV != fvLine[j].FV)
                            {
                                AllSame = false;
                                // Leaves the column loop; the AllSame test in the outer loop
                                // condition then stops the feature loop as well.
                                break;
                            }
                        }
                    }
                    if (AllSame)
                        return true;
                }
            }

            return false;
        }

        public bool Check(ClsSolution Solution, out string _Error)
        {
            // Dictionary.Add throws if the solution's answers already hold a MODEL or GENERATION
            // key.
            Dictionary<string, string> Answers = new Dictionary<string, string>();
            foreach(string Fea in Solution.GetAnswers().Keys)
            {
                Answers.Add(Fea, Solution.GetAnswers()[Fea]);
            }
            Answers.Add("MODEL", Solution.GetBaseInfluenceModel(Mk5Source).ModelName);
            Answers.Add("GENERATION", Solution.GetBaseInfluenceModel(Mk5Source).Generation.ToString());

            foreach (ClsInvalidFOCombination combination in this)
            {
                foreach (ClsDsetFVLine fvLine in combination.FVsLines.Lines)
                {
                    bool MatchingAnswers = true;
                    bool SkipCombination = false;
                    if (combination.FeatAndOptions != null)
                            for (int i = 0; i < combination.FeatAndOptions.Count; i++)
                            {
                                // An FO without an answer skips the whole combination: the break
                                // after this loop leaves all of its lines, not just this one.
                                if (!Answers.ContainsKey(combination.FeatAndOptions[i]))
                                {
                                    SkipCombination = true;
                                    break;
                                }
                                string sFO = Answers[combination.FeatAndOptions[i]];
                                if (fvLine[i].FV != sFO)
                                {
                                    MatchingAnswers = false;
                                    break;
                                }
                            }

                    if (SkipCombination)
                        break;

                    if (MatchingAnswers)
                    {
                        _Error = combination.FeatAndOptions != null ?
                            "The following feature/option combination is invalid:\n" + fvLine.ToString(combination.FeatAndOptions) :
                            "There are no feature/option combinations";

                        ClsModel Model = Solution.GetModel(Mk5Source);
                        // When the solution's model is not itself a base influence model, the base
                        // model's name in the message is replaced by the model's own name.
                        if (_Error.Contains("MODEL") && Model != null && !(Model.BaseInfluence))
                        {
                            _Error = _Error.Replace(Model.BaseInfluModel.ModelName, Model.ModelName);
                        }
                        return false;
                    }
                }
            }

            _Error = "";
            return true;
        }

    }
}
