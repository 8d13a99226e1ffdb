namespace MibeTo.Mobile.Framework
{
    public enum ObjectState : byte
    {
        None,
        New,
        Update,
        Delete
    }
}
