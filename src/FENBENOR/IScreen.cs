/*
 * Callbacks ScreenStack invokes as a screen is pushed, popped, covered or uncovered, plus a
 * separate Init.
 */
namespace FENBENOR {
    public interface IScreen {
        void Init();
        void AddedToStack(ScreenParams paramz);
        void RemovedFromStack();
        void BecameVisible();
        void BecameHidden();
    }
}
