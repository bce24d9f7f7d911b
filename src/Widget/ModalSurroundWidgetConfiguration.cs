/*
 * Builds the settings for a modal surround widget from its customisation model and the action
 * properties. Action properties, when they carry the matching StringTable keys, override the
 * model's title, view name and dismiss-button flag and supply the modal key. The constructor sets
 * the mediator and presenter type names. OnInitialise leaves every property at its default when no
 * customisation model is present.
 */
using Ace.Announcements.Visibility;
using Ace.Library.Build.CompilerServices.Attributes;
using Ace.Resources;
using Ace.Widgets.Configuration;

namespace Ace.Announcements.Modals.Widget
{
    [RegisterType("39lOWt")]
    public class ModalSurroundWidgetConfiguration : WidgetConfiguration
    {
        //WidgetConfiguration Variables
        protected override string WidgetName => StringTable.GetString31();

        //ViewParams and Model
        private const string _PROPERTY_NAME = "ModalSurroundWidget";

        /// <summary>
        /// Variant type and name, and both hide flags, come only from the customisation model, with
        /// no action property override.
        /// </summary>
        public string WidgetVariantType { get; private set; }

        public string WidgetVariantName { get; private set; }


        //Decoration and Announcement
        public string ModalKey { get; private set; }
        public string Title { get; private set; }
        public string ViewName { get; private set; }
        public bool ShowDismissButton { get; private set; }
        public bool HideTitleBar { get; private set; }
        public bool HideTitle { get; private set; }

        /// <summary>
        /// The only property with a public setter, and it is not filled from the model or the
        /// action properties; the surround mediator reads it on every visibility check.
        /// </summary>
        public IVisibilityInformationProvider AnnouncementVisibilityProvider { get; set; }

        //Constructor and Overrides
        public ModalSurroundWidgetConfiguration(string parentName) : base(parentName)
        {
            this.mediatorType = StringTable.GetString08();
            this.presenterType = StringTable.GetString32();
        }

        protected override void OnInitialise()
        {
            // Direct cast, so a customisation model of another type throws InvalidCastException
            // instead of reaching the null check.
            ModalSurroundWidgetCustomisationModel model = (ModalSurroundWidgetCustomisationModel) this.CustomisationModel;
            if (model == null)
            {
                return;
            }
            this.WidgetVariantType = model.WidgetVariantType;
            this.WidgetVariantName = model.WidgetVariantName;
            this.HideTitleBar = model.HideTitleBar;
            this.HideTitle = model.HideTitle;
            this.Title = GetTitle(model);
            this.ShowDismissButton = ShouldShowDismissButton(model);
            this.ViewName = GetViewName(model);
            this.ModalKey = GetModalKey();
        }


        /// <summary>
        /// Null when the action properties lack the key; the surround mediator sends this value
        /// with its notifications and compares dismiss requests against it.
        /// </summary>
        private string GetModalKey()
        {
            if (!this.ActionProperties.ContainsKey(StringTable.GetString33()))
            {
                return null;
            }
            return (string) this.ActionProperties[StringTable.GetString33()];
        }

        private bool ShouldShowDismissButton(ModalSurroundWidgetCustomisationModel model)
        {
            if (!this.ActionProperties.ContainsKey(StringTable.GetString34()))
            {
                return model.ShowDismissButton;
            }
            // Unboxing cast, so a stored value that is not a bool throws InvalidCastException
            // rather than falling back to the model.
            return (bool) this.ActionProperties[StringTable.GetString34()];
        }

        private string GetViewName(ModalSurroundWidgetCustomisationModel model)
        {
            if (!this.ActionProperties.ContainsKey(StringTable.GetString35()))
            {
                return model.ViewName;
            }
            return (string) this.ActionProperties[StringTable.GetString35()];
        }

        private string GetTitle(ModalSurroundWidgetCustomisationModel model)
        {
            if (!this.ActionProperties.ContainsKey(StringTable.GetString36()))
            {
                return model.Title;
            }
            return (string) this.ActionProperties[StringTable.GetString36()];
        }
    }
}
