namespace Ace.Announcements.Modals.Values
{
	/// <summary>
	/// Value objects for the Modal Announcement Priorities
	/// </summary>
	public static class ModalAnnouncementsPrioritiesValueObject
	{
		/// <summary>
		/// Priority names passed as strings, for example to OverridePriority.
		/// </summary>
		public const string Critical = "Critical";
		public const string Informational = "Informational";
		public const string Background = "Background";
	}
}
