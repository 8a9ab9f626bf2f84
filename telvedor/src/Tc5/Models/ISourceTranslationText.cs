/*
 * A source translation text that also carries a description.
 */
using System;

namespace telvedor.Tc5.Models
{
    public interface ISourceTranslationText : ITranslationText
    {
        String Description { get; set; }
    }
}
