/*
 * A target translation text that also carries a pixel size.
 */
namespace telvedor.Tc5.Models
{
    public interface IDestTranslationText : ITranslationText
    {
        int PixelSize { get; set; }
    }
}
