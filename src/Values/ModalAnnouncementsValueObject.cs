/*
 * Holds the string key that names the simple announcement type.
 */
namespace Ace.Announcements.Modals.Values
{
	public static class ModalAnnouncementsValueObject
	{
		public const string SIMPLE_ANNOUNCEMENT = "SIMPLE_ANNOUNCEMENT";
	}
}
