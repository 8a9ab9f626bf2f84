/*
 * Describes a link keyed by its MPL number; equality and hashing compare MPL only.
 */
namespace telvedor;

public class MPLLink
{
    public ushort MPL { get; set; }
    public string Name { get; set; }
    public string LinkType { get; set; }

    public override int GetHashCode()
    {
        // Equal MPLs give equal hashes.
        return MPL;
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as MPLLink);
    }

    public bool Equals(MPLLink obj)
    {
        return obj != null && obj.MPL == MPL;
    }
}
