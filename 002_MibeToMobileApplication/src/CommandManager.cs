using System;
using System.Collections;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// register and provides access to the external and internal commands
	/// </summary>
	public sealed class CommandManager
	{
		/// <summary>
		/// list of commands
		/// </summary>
		private Hashtable m_commandsList = new Hashtable();

		/// <summary>
		/// list of command just defined by user (not by the internals commands
		/// </summary>
		private ArrayList m_userDefinedCommands = new ArrayList();

		/// <summary>
		/// internal (and default constructor) for the CommandManager class.
		/// </summary>
		internal CommandManager()
		{
		}

		/// <summary>
		/// Register a un-internal command. After that, this command could be used with any module.
		/// </summary>
		/// <param name="commandName">the command name (ID).</param>
		/// <param name="command">An object which implements ICommand</param>
		/// <returns>true if registered with success, false else</returns>
		public bool Register(string commandName, ICommand command)
		{
			// Public registrations are always user-defined, so UnRegister can remove them later.
			return Register(commandName,command,false);
		}

		/// <summary>
		/// Register  a command
		/// </summary>
		/// <param name="commandName">Name (or id) of the command</param>
		/// <param name="command">the real instance of ICommand</param>
		/// <param name="isInternal">True if this command is internal, false else</param>
		/// <returns>True if registered</returns>
		internal bool Register(string commandName, ICommand command,bool isInternal)
		{
			bool result = false;

			// Duplicate names are rejected and false is returned. The first registered command
			// stays in place.
			if (! m_commandsList.ContainsKey(commandName))
			{
				// Only non-internal names go into the user list. UnRegister checks that list, so
				// internal commands can never be unregistered.
				if( ! isInternal) m_userDefinedCommands.Add(commandName);
				result = true;
				m_commandsList.Add(commandName,command);
			}

			return result;
		}

		/// <summary>
		/// UnRegister a registered command only if the command is not internal
		/// </summary>
		/// <param name="commandName">the id of the command</param>
		/// <returns>True if unregistered, false else</returns>
		public bool UnRegister(string commandName)
		{
			bool result = false;

			// Membership in the user list decides whether removal is allowed. An internal command
			// returns false even though it is registered.
			if( m_userDefinedCommands.Contains(commandName))
			{
				m_userDefinedCommands.Remove(commandName);
				if (m_commandsList.ContainsKey(commandName))
				{
					m_commandsList.Remove(commandName);
					result = true;
				}
			}

			return result;
		}

		/// <summary>
		/// Check if the command is user defined.
		/// </summary>
		/// <param name="commandName">the command name (ID)</param>
		/// <returns>true if the command is user defined, false else</returns>
		public bool IsUserDefined(string commandName)
		{
			return m_userDefinedCommands.Contains(commandName);
		}

		/// <summary>
		/// Provides acces to a command by its name, or null if the command is not registered.
		/// </summary>
		/// <param name="commandName">The name (id) of the command</param>
		/// <returns>the command.</returns>
		public ICommand this[string commandName] 
		{
			get 
			{
				// An unknown name gives null rather than an exception, so callers must check the
				// result.
				if (m_commandsList.ContainsKey(commandName))
				{
					return (ICommand)m_commandsList[commandName];
				}
				else return null;
			}
		}
	}
}
