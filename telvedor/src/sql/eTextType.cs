/*
 * Text type kinds; Unknown comes first, so it is the default value.
 */
namespace telvedor.sql
{
    public enum eTextType
    {
        Unknown,
        Mk5,
        Mk5s,
        Web,
    }
}
