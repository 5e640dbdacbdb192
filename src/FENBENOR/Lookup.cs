/*
 * Generic pair of an Exists flag and a Data value of type T, with no behaviour.
 */
namespace FENBENOR {
    public struct Lookup<T> {
        public bool Exists { get; set; }
        public T Data { get; set; }
    }
}
