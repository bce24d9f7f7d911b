// Stand-in for the modal host's view of the modal surround: it keeps what it is told.
namespace Ace.Announcements.Modals.Widget
{
    public class ModalSurroundWidgetPresenter : IModalSurroundWidgetPresenter
    {
        public string Container { get; private set; }
        public string ViewName { get; private set; }
        public string Title { get; private set; }
        public bool TitleHidden { get; private set; }
        public bool TitleBarHidden { get; private set; }
        public bool DismissButtonEnabled { get; private set; }

        public void HideTitleBar()
        {
            TitleBarHidden = true;
        }

        public void SetTitle(string title)
        {
            Title = title;
        }

        public void CreateContainer(string containerKey)
        {
            Container = containerKey;
        }

        public void EnableDismissButton()
        {
            DismissButtonEnabled = true;
        }

        public void SetViewName(string viewName)
        {
            ViewName = viewName;
        }

        public void HideTitle()
        {
            TitleHidden = true;
        }
    }
}
