/*
 * Byte-backed work-queue action: None (0), Add (1) or Remove (2). Every later name aliases Add or
 * Remove.
 */
namespace MibeTo.Mobile.Framework
{
    public enum WorkqueueItemType : byte
    {
        None,

        /// Add
        Add,

        /// Remove
        Remove,

        // Noms utilisés par le code
        Added = Add,
        ADDED = Add,
        Append = Add,
        DigitalCreate = Add,
        Etch = Add,
        /// <summary>
        /// Update equals Add (1), so a switch cannot list both as cases; Restock and the names
        /// after Update equal Remove (2).
        /// </summary>
        Update = Add,
        Deleted = Remove,
        REMOVED = Remove,
        Delete = Remove,
        DigitalDelete = Remove,
        Restock = Remove
    }
}
