namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// Event args
	/// </summary>
	public class MisMatchVersionEventArgs
	{
		private byte m_applicationVersion = 0;
		private string m_cellarPath = string.Empty;
		private byte m_cellarVersion = 0;

		/// <summary>
		/// The path is stored as given, so a null argument replaces the empty default.
		/// </summary>
		internal MisMatchVersionEventArgs(byte applicationVersion, byte cellarVersion, string cellarPath)
		{
			this.m_applicationVersion = applicationVersion;
			this.m_cellarVersion = cellarVersion;
			this.m_cellarPath = cellarPath;
		}

		/// <summary>
		/// Get the application version
		/// </summary>
		public byte ApplicationVersion
		{
			get{return m_applicationVersion;}
		}

		/// <summary>
		/// Get the cellar version
		/// </summary>
		public byte CellarVersion
		{
			get{return m_cellarVersion;}
		}

		/// <summary>
		/// Get the cellar path
		/// </summary>
		public string CellarPath
		{
			get{return m_cellarPath;}
		}

		/// <summary>
		/// True if the cellar version is higther than application version
		/// </summary>
		public bool IsHighter
		{
			// Both flags are false when the versions match, so at most one of IsHighter and
			// IsSmaller is true. Versions compare as bytes, 0 to 255.
			get{return m_cellarVersion > m_applicationVersion;}
		}

		/// <summary>
		/// True if the cellar version is smaller than application version
		/// </summary>
		public bool IsSmaller
		{
			get{return m_cellarVersion < m_applicationVersion;}
		}
	}
}
