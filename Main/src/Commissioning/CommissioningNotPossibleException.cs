/*
 * Signals failed commissioning edits, such as unknown fields or unsatisfied relations.
 */
using System;

namespace Main.Commissioning
{
	public class CommissioningNotPossibleException : Exception
	{
		public CommissioningNotPossibleException(string message) : base(message) { }
	}
}
