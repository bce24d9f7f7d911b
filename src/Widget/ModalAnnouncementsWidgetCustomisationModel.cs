/*
 * Carries the pipeline name that the widget configuration copies into its PipelineType.
 */
namespace Ace.Announcements.Modals.Widget
{
    public class ModalAnnouncementsWidgetCustomisationModel
    {
        [ScriptName(PreserveCase = true)]
        public string PipelineType;
    }
}
