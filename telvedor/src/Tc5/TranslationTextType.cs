/*
 * Translation text kinds, with Default as value 0.
 */
namespace telvedor.Tc5
{
    public enum TranslationTextType
    {
        Default,
        Mk5,
        Web,
        Mk5s
    }
}
