/*
 * Hands out ids 1, 2, 3 and so on, one per NextId call.
 */
using FENBENOR;

namespace DiscoDave {
    public class IdSource {
        int _id;

        public IdSource() {
        }
        public int NextId() {
            return ++_id;
        }
    }
}
