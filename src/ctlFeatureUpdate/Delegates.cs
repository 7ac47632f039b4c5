/*
 * Declares the handler signature for feature update events.
 */
namespace ctlFeatureUpdate {
    public delegate void FeatureUpdateEventHandler(object sender, FeatureUpdateEventArgs e);
}
