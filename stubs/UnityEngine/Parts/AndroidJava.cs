// Stand-in for the Unity engine's Android Java bridge (no device): calls give blank objects, the settings query a fixed device id.
namespace UnityEngine {
    /// <summary>
    /// Answers Java calls without a device: results are default values or new empty objects, except
    /// the android_id settings query, which returns a fixed string.
    /// </summary>
    public class AndroidJavaObject {
        const string DeviceId = "0123456789abcdef";
        readonly string _className;

        public AndroidJavaObject(string className, params object[] args) {
            _className = className;
        }

        public T GetStatic<T>(string fieldName) {
            return Blank<T>();
        }

        public T Call<T>(string methodName, params object[] args) {
            return Blank<T>();
        }

        public T CallStatic<T>(string methodName, params object[] args) {
            if (_className == "android.provider.Settings$Secure" && methodName == "getString" && args.Length > 1 && "android_id".Equals(args[1])) {
                return (T)(object)DeviceId;
            }
            return Blank<T>();
        }

        static T Blank<T>() {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("java.lang.Object") : default;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
