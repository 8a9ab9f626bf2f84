/*
 * A list of feature values with a lookup by description or by code that returns the first match,
 * or null when nothing matches or the search kind is neither Description nor Val.
 */
using System.Collections.Generic;

namespace telvedor
{
    public class ClsFeatureValues : List<ClsFeatureValue>
    {
        public ClsFeatureValue this[string s, eSearchF e]
        {
            get
            {
                foreach (ClsFeatureValue item in this)
                {
                    if (e == eSearchF.Description && item.FVDescription == s)
                    {
                        return item;
                    }
                    if (e == eSearchF.Val && item.FV == s)
                    {
                        return item;
                    }
                }
                return null;
            }
        }
    }
}
