/*
 * Declares handling and producing of Message objects, plus setup and teardown.
 */
namespace MibeTo.Mobile.Framework
{
    public interface ISocketListener
    {
        bool HandleMessage(Message msg);

        Message SendMessage();

        void Initialize();

        void UnInitialize();
    }
}
