/*
 * Pairs a Wine with an integer Percent, both exposed read-only.
 */
namespace MibeTo.Mobile.Framework
{
    public interface IResult
    {
        Wine Wine { get; }
        int Percent { get; }
    }
}
