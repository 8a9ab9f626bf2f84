/*
 * Font sets, Basic = 0 and Extended = 1.
 */
namespace telvedor.sql
{
    public enum FontType { Basic, Extended }
}
