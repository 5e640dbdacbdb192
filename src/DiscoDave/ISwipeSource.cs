/*
 * Polled contract: each Update call returns a Swipe, which may carry no value.
 */
namespace DiscoDave {
    public interface ISwipeSource {
        Swipe Update();
    }
}
