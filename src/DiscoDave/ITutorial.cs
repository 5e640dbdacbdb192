/*
 * One-method contract that takes each TutorialEvent through Consume and returns nothing.
 */
namespace DiscoDave {
    public interface ITutorial {
        void Consume(TutorialEvent evnt);
    }
}
