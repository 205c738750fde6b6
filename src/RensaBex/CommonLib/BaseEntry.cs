namespace MIRIVO.Sys.Basic
{
    /// <summary>
    /// The base of a plug-in's entry class, which the background process creates.
    /// </summary>
    public abstract class BaseEntry
    {
    }
}
