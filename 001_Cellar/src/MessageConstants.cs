/*
 * Header byte values that identify message kinds in the sync protocol. Uploads send
 * PUT_NEXT_OBJECT and expect SYS_UID replies. Full downloads and image downloads each pair a
 * next-object header with an end-of-transfer header.
 */
namespace MibeTo.Mobile.Framework
{
	public class MessageConstants
	{
		public const byte END_OF_TRANS               = 0x0A;   // 10
		public const byte ALL_NEXT_OBJECT            = 0x08;   // 8

		public const byte PUT_NEXT_OBJECT            = 0x0C;   // 12

		public const byte SYS_UID                    = 0x0D;   // 13
		public const byte END_PUT_TRANS              = 0x0E;   // 14

		public const byte COMPLETE_SYNC_NEXT_OBJECT  = 0x16;   // 22
		public const byte COMPLETE_END_OF_TRANS      = 0x15;   // 21

		public const byte COMPLETE_IMAGE_SYNC_NEXT_OBJECT  = 0x2A;   // 42
		public const byte COMPLETE_IMAGE_END_OF_TRANS      = 0x29;   // 41

		public const byte UPDATE_NEXT_OBJECT  = 0x20;   // 32
		public const byte UPDATE_END_OF_TRANS = 0x1F;   // 31
	}
}
