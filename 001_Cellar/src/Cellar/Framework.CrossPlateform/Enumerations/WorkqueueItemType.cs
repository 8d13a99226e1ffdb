namespace MibeTo.Mobile.Framework
{
    public enum WorkqueueItemType : byte
    {
        None,

        /// Add
        Add,

        /// Remove
        Remove
    }
}
