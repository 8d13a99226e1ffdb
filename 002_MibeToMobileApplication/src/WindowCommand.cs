namespace MibeTo.Mobile.Application
{
    /// <summary>
    /// Command for a specific window
    /// </summary>
    public class WindowCommand
    {
        /// <summary>
        /// Minimum size for uid
        /// </summary>
        private const byte MIN_UID_SIZE = 16;

        /// <summary>
        /// Id of command
        /// </summary>
        private byte m_uid = 0;

        /// <summary>
        /// Command type
        /// </summary>
        private WindowCommandType m_type = WindowCommandType.None;

        /// <summary>
        /// Creates a new WindowCommand
        /// </summary>
        /// <param name="id">Command id (>=16)</param>
        /// <param name="type">Command type</param>
        public WindowCommand(byte id, WindowCommandType type)
        {
            // Ids below 16 are rejected, so a constructed command always has an id in 16..255, and
            // the zero default of m_uid is never seen by callers.
            if (id < MIN_UID_SIZE)
                throw new MibeToException("Impossible d'attribuer un id < 16");
            // Both fields are assigned only here, so the id and type stay fixed for the object's
            // lifetime.
            m_uid = id;
            m_type = type;
        }

        /// <summary>
        /// Gets the id (read-only)
        /// </summary>
        public byte Uid
        {
            get
            {
                return m_uid;
            }
        }

        /// <summary>
        /// Gets the type (read-only)
        /// </summary>
        public WindowCommandType CommandType
        {
            get
            {
                return m_type;
            }
        }
    }
}
