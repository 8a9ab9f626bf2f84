/*
 * Pairs a generation number with descriptive text, defining equality and hashing on the number
 * alone.
 */
using System;

namespace telvedor {
    public class ClsUsedGeneration {
        public int Gen;
        public string Info;

        public override bool Equals(object obj) {
            return this.Equals(obj as ClsUsedGeneration);
        }

        public bool Equals(ClsUsedGeneration other) {
            if (object.ReferenceEquals(other, null)) {
                return false;
            }

            // Optimization for a common success case.
            if (object.ReferenceEquals(this, other)) {
                return true;
            }

            // Info is ignored, so {Gen=3, Info="a"} equals {Gen=3, Info="b"}.
            return Gen.Equals(other.Gen);
        }

        public static bool operator ==(ClsUsedGeneration generation1, ClsUsedGeneration generation2) {
            // The casts to object keep this check from recursing into this operator; Object.Equals
            // is true only when both are null.
            if (((object)generation1) == null || ((object)generation2) == null)
                return Object.Equals(generation1, generation2);

            return generation1.Equals(generation2);
        }

        public static bool operator !=(ClsUsedGeneration generation1, ClsUsedGeneration generation2) {
            return !(generation1 == generation2);
        }

        public override int GetHashCode() {
            // Uses only Gen, matching Equals, so equal instances share a hash code.
            return Gen.GetHashCode();
        }

        public override string ToString() {
            return string.Format("{0} - {1}", Gen, Info);
        }
    }
}
