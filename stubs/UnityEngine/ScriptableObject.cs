// Stand-in for UnityEngine.ScriptableObject: a data asset made with CreateInstance.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(System.Type type)
        {
            // This method makes the object with its constructor, non-public ones included, and
            // sets its name, but calls no Awake or OnEnable itself. Unity's CreateInstance calls
            // both on the new object.
            var o = (ScriptableObject)System.Activator.CreateInstance(type, true);
            o.name = "";
            return o;
        }
    }
}
