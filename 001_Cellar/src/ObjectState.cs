namespace MibeTo.Mobile.Framework
{
    public enum ObjectState : byte
    {
        None,
        New,
        Update,
        Delete,

        // Noms utilisés par le code
        Editing = Update,
        /// <summary>
        /// Editing shares Update's value 2. Mark, Borrowed and Empty take 4 to 6, after Delete at
        /// 3.
        /// </summary>
        Mark = 4,
        Borrowed = 5,
        Empty = 6
    }
}
