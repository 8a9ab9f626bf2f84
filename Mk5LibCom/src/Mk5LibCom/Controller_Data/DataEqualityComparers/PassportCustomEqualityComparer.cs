/*
 * Two equality comparers for Mk5Passport that each compare only a subset of fields: database
 * edition and revision, or the app, OS, web app and memory map numbers. Each hash code is built
 * from exactly the fields its Equals compares, so passports judged equal always hash equal, as
 * hashed collections and LINQ Distinct require.
 */
using System.Collections.Generic;
using obritia.be.Mk5LibCom;

namespace Mk5LibCom.Controller_Data.DataEqualityComparers
{
    public class PassportDabaseComparer : IEqualityComparer<Mk5Passport>
    {
        public bool Equals(Mk5Passport x, Mk5Passport y)
        {
            // Both arguments are dereferenced directly, so a null passport throws
            // NullReferenceException.
            if (x.DbEdition != y.DbEdition) return false;
            if (x.DbRevision != y.DbRevision) return false;
            return true;
        }

        public int GetHashCode(Mk5Passport passport)
        {
            int hashCode = 17; 
            // Multiply-and-add combining; overflow wraps silently in the default unchecked
            // context, which only changes the hash value.
            hashCode = hashCode * 23 + passport.DbEdition.GetHashCode();
            hashCode = hashCode * 23 + passport.DbRevision.GetHashCode();
            // GetHashCode on an int returns the int itself, so this is simply the combined value.
            return hashCode.GetHashCode();
        }
    }

    public class PassportDownloadCombinationComparer : IEqualityComparer<Mk5Passport>
    {
        public bool Equals(Mk5Passport x, Mk5Passport y)
        {
            if (x.Appnumber != y.Appnumber) return false;
            if (x.Osnumber != y.Osnumber) return false;
            if (x.Webappnumber != y.Webappnumber) return false;
            if (x.Memorymapcode != y.Memorymapcode) return false;
            return true;
        }

        public int GetHashCode(Mk5Passport passport)
        {
            int hashCode = 17;
            hashCode = hashCode * 23 + passport.Appnumber.GetHashCode();
            hashCode = hashCode * 23 + passport.Osnumber.GetHashCode();
            hashCode = hashCode * 23 + passport.Webappnumber.GetHashCode();
            hashCode = hashCode * 23 + passport.Memorymapcode.GetHashCode();
            return hashCode.GetHashCode();
        }
    }
}
