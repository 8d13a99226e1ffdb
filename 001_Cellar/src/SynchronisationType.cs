namespace MibeTo.Mobile.Framework
{
    /// <summary>
    /// Byte-backed. Complete is 0 and therefore the value of an unset field.
    /// </summary>
    public enum SynchronisationType : byte
    {   
        /// Complete synchronization
        Complete,

        /// Partial Update
        PartialUpdate,

        /// Complete Update
        CompleteUpdate,

        /// Images
        Image
    }

}
