// A stand-in for the Unity engine's Android bridge and, behind the activity's PayStart, the
// phone's store. There is no phone and no store here: the store answers unpaid, on the next frame,
// by calling the named method of the named GameObject with "1", as the phone's send-message
// would. Only a test's own call to AnswerPaid makes it answer "0" (paid).
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal static string answer = "1";

        public static void AnswerPaid()
        {
            answer = "0";
        }

        // PayStart(payCode, count, title, gameObjectName, method)
        public void Call(string methodName, params object[] args)
        {
            if (methodName != "PayStart") return;
            string target = (string)args[3], method = (string)args[4], result = answer;
            Player.messages.Enqueue(() =>
            {
                GameObject receiver = GameObject.Find(target);
                if (receiver != null)
                    foreach (Component part in receiver.components) Player.Call(part, method, result);
            });
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }

        // The activity (currentActivity) is the only static that the scripts read.
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new()
        {
            return new T();
        }
    }
}
