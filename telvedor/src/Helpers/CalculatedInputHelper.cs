/*
 * Checks a base function's two calculated input references and reports each one that points to a
 * function whose parent IO sits at or after a given IO in sequence. The public method checks its
 * arguments first and then hands off to a separate iterator method. Because of this split, a null
 * base function or IO throws at call time rather than on the first enumeration. Each error is
 * yielded lazily as a readable message.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace telvedor.Helpers
{
    public static class CalculatedInputHelper
    {
        public static IEnumerable<string> GetRatioReferenceErrors(aClsBaseFunction baseFunction, IEnumerable<aClsBaseFunction> baseFunctions, aClsIo comparableIO)
        {
            if (baseFunction == null)
            {
                throw new ArgumentNullException(nameof(baseFunction));
            }
            if (comparableIO == null)
            {
                throw new ArgumentNullException(nameof(comparableIO));
            }
            return GetRatioReferenceErrorsIterator(baseFunction, baseFunctions, comparableIO);
        }

        private static IEnumerable<string> GetRatioReferenceErrorsIterator(aClsBaseFunction baseFunction, IEnumerable<aClsBaseFunction> baseFunctions, aClsIo comparableIO)
        {
            // Slots 1 and 2 are checked independently, so one base function can produce up to two
            // messages.
            for (int i = 1; i <= 2; i++)
            {
                var calculatedInputReferenceField = baseFunction.Dataset[$"Calculated Input Reference {i}", false];
                if (calculatedInputReferenceField != null)
                {
                    // The reference field stores an MPL number, and the first function with that
                    // number is taken; an unknown number yields nothing for this slot.
                    var calculatedInputReference = baseFunctions.FirstOrDefault(f => f.MPLNumber == calculatedInputReferenceField.Int64Value);
                    if (calculatedInputReference != null)
                    {
                        var paramSelectionField = baseFunction.Dataset[$"Parameter {i} Selection", false];
                        if (paramSelectionField != null)
                        {
                            var comparedWithIO = calculatedInputReference.Parent as aClsIo;
                            if (comparedWithIO != null)
                            {
                                // Only selection value 1 counts as a linked reference. For
                                // example, a referenced function on an IO with sequence 5 and a
                                // comparable IO with sequence 3 gives 5 >= 3, so an error is
                                // reported; equal sequence numbers are also rejected.
                                if (paramSelectionField.Int64Value == 1 && comparedWithIO.SequenceNumber >= comparableIO.SequenceNumber)
                                    yield return $"{baseFunction.Name} [{baseFunction.Parent.Text}] can't be positioned before {calculatedInputReference.Name} [{comparedWithIO.Text}] because it contains a linked reference to it";
                            }
                        }
                    }
                }
            }
        }
    }
}
