/*
 * Holds shared record field sizes and the uid given to empty items.
 */
namespace MibeTo.Mobile.Framework
{
	public sealed class Constants
	{
		public const ushort	KEY_LENGTH			= 4;
		public const string EMPTY_UID			= "0000";
		public const ushort BASE_ITEM_NAME_LENGTH = 50;
	}
}
