/*
 * Declares one test that says whether a given Wine matches.
 */
namespace MibeTo.Mobile.Framework
{
    public interface IFilter
    {
        bool Match(Wine w);
    }
}
