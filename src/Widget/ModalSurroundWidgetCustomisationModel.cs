/*
 * Data shape for a modal surround widget's customisation, copied by
 * ModalSurroundWidgetConfiguration. ScriptName with PreserveCase keeps each field name's case in
 * script.
 */
namespace Ace.Announcements.Modals.Widget
{
    public class ModalSurroundWidgetCustomisationModel
    {
        [ScriptName(PreserveCase = true)]
        public string WidgetVariantType;
        [ScriptName(PreserveCase = true)]
        public string WidgetVariantName;
        [ScriptName(PreserveCase = true)]
        public string Title;
        [ScriptName(PreserveCase = true)]
        public string ViewName;
        [ScriptName(PreserveCase = true)]
        public bool HideTitleBar;
        [ScriptName(PreserveCase = true)]
        public bool ShowDismissButton;
        [ScriptName(PreserveCase = true)]
        public bool HideTitle;
    }
}
