/*
 * Chooses which settings set BuildConfigChooser.Config returns.
 */
namespace DiscoDave {
    public enum BuildConfigType {
        Debug, Release
    }
}
