/*
 * A list of features with a lookup by description or by code that returns the first match in list
 * order, or null.
 */
using System.Collections.Generic;

namespace telvedor
{
    public class ClsFeatureList : List<ClsFeature>
    {
        public ClsFeature this[string s, eSearchF e]
        {
            get
            {
                foreach (ClsFeature item in this)
                {
                    if (e == eSearchF.Description && item.Description == s)
                    {
                        return item;
                    }
                    // Any eSearchF other than Description or Val matches nothing.
                    if (e == eSearchF.Val && item.F == s)
                    {
                        return item;
                    }
                }
                return null;
            }
        }
    }
}
