/*
 * Generic contract whose parameterless Pick returns a value of type T.
 */
namespace FENBENOR {
    public interface IPicker<T> {
        T Pick();
    }
}
