/*
 * Exposes a read-only string key named ForeignKey to implementers.
 */
namespace MibeTo.Mobile.Framework
{
    public interface IIndexContainer
    {
        string ForeignKey { get; }
    }
}
