/*
 * Passes a screen to Atlas for dependency injection through its Inject call.
 */
using Atlas;

namespace DiscoDave {

  public static class IOC {
    public static void InjectDependeciesInto<T>(T screen) where T : class, FENBENOR.IScreen {
      screen.Inject();
    }
  }
}
