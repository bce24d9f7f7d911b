using Ace.Widgets.Configuration;

namespace Ace.Announcements.Modals.Widget
{
    /// <summary>
    /// Names the announcement pipeline whose priorities become the modal layers.
    /// </summary>
    public class ModalAnnouncementsWidgetConfiguration : WidgetConfiguration
    {
        public string PipelineType { get; private set; }

        public ModalAnnouncementsWidgetConfiguration(string parentName) : base(parentName)
        {
        }

        protected override void OnInitialise()
        {
            ModalAnnouncementsWidgetCustomisationModel model = (ModalAnnouncementsWidgetCustomisationModel) this.CustomisationModel;
            // With no customisation model, PipelineType stays null.
            if (model == null)
            {
                return;
            }
            this.PipelineType = model.PipelineType;
        }
    }
}
