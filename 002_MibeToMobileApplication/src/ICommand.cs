/*
 * Minimal command contract made of one parameterless Execute method.
 */
namespace MibeTo.Mobile.Application
{
    public interface ICommand
    {
        void Execute();
    }
}
