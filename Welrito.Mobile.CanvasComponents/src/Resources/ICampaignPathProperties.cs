/*
 * Supplies the font size for campaign path edge labels.
 */
namespace Welrito.Mobile.CanvasComponents.Resources {
    public interface ICampaignPathProperties {
        public float CampaignPathEdgeLabelFontSize { get; }
    }
}
