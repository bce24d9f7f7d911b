using Ace.Announcements.Decorators;
using Ace.Announcements.Widget;
using Ace.Core.Lifetime;

namespace Ace.Announcements.Modals.Widget
{
    /// <summary>
    /// What one announcement layer holds: the shown announcement, its decorator and its widget's
    /// lifetime manager. Dispose empties the slot so that the layer can be reused.
    /// </summary>
    public class AnnouncementLayerSlot
    {
        private ModalAnnouncement announcement;

        public AnnouncementLayerSlot(AnnouncementLayer layer)
        {
            this.Layer = layer;
        }

        public AnnouncementLayer Layer { get; }

        public ILifetimeManager WidgetLifetimeManager { get; set; }

        public AbstractAnnouncementDecorator Decorator { get; set; }

        public ModalAnnouncement GetAnnouncement()
        {
            return this.announcement;
        }

        public void SetAnnouncement(ModalAnnouncement announcement)
        {
            this.announcement = announcement;
        }

        public void Dispose()
        {
            this.Decorator?.Dispose();
            this.Decorator = null;
            this.announcement = null;
        }
    }
}
