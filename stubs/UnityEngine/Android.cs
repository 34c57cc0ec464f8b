// Stand-in for the Android device's Java classes (no device here): each static call is printed.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected readonly string className;
        public AndroidJavaObject(string className) { this.className = className; }
        public override string ToString() => className;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
        public T GetStatic<T>(string field) where T : AndroidJavaObject => (T)new AndroidJavaObject(className + "." + field);
        public void CallStatic(string method, params object[] args)
            => System.Console.WriteLine($"android: {className}.{method}({string.Join(", ", args)})");
    }
}
