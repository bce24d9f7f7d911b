// Stand-in for the modal host's view of the modal announcement layers: it keeps what it is told.
using System.Collections.Generic;
using Ace.Announcements.Widget;

namespace Ace.Announcements.Modals.Widget
{
    public class ModalAnnouncementsWidgetPresenter : IModalAnnouncementsWidgetPresenter
    {
        public AnnouncementLayer[] Layers { get; private set; }
        public List<string> ShownLayers { get; } = new List<string>();
        public List<string> LayersShownWithHiddenContent { get; } = new List<string>();
        public List<string> HiddenLayers { get; } = new List<string>();
        public List<string> ContentShown { get; } = new List<string>();
        public List<string> ContentHidden { get; } = new List<string>();
        public bool? BackgroundTapEnabled { get; private set; }

        /// <summary>The layer shown last.</summary>
        public string CurrentlyMaskedLayer { get; private set; }

        public void CreateLayers(AnnouncementLayer[] layers)
        {
            Layers = layers;
        }

        public void ShowLayer(string layerName)
        {
            ShownLayers.Add(layerName);
            CurrentlyMaskedLayer = layerName;
        }

        public void ShowLayerWithHiddenContent(string layerName)
        {
            LayersShownWithHiddenContent.Add(layerName);
            CurrentlyMaskedLayer = layerName;
        }

        public void HideLayer(string layerName)
        {
            HiddenLayers.Add(layerName);
        }

        public void SetBackgroundTap(bool backgroundTapEnabled)
        {
            BackgroundTapEnabled = backgroundTapEnabled;
        }

        public void ShowContent(string layerName)
        {
            ContentShown.Add(layerName);
        }

        public void HideContent(string layerName)
        {
            ContentHidden.Add(layerName);
        }
    }
}
