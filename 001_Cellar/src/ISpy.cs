/*
 * Takes notice of an action on a BaseObject and reports which object types it covers.
 */
namespace MibeTo.Mobile.Framework
{
    public interface ISpy
    {
        void Notify(BaseObject source, ActionType action);
        bool Contains(ObjectType type);
    }
}
