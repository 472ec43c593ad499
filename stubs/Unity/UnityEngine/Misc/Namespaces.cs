// Stand-in for UnityEngine namespaces the game's `using` lines name but whose members it does not use (engine not available here).
namespace UnityEngine.U2D
{
    /// <summary>Stand-in for Unity's UnityEngine.U2D.SpriteAtlas (sprites by name, blank when missing).</summary>
    public class SpriteAtlas : Object
    {
        public int spriteCount => 0;
        public bool isVariant => false;
        public string tag => m_Name;
        public Sprite GetSprite(string name) => Sprite.Blank(name);
        public int GetSprites(Sprite[] sprites) => 0;
        public bool CanBindTo(Sprite sprite) => false;
    }
}

namespace UnityEngine.UIElements
{
    internal static class UIElementsNamespace { }
}

namespace UnityEngine.Experimental.Audio
{
    internal static class ExperimentalAudioNamespace { }
}

namespace UnityEngine.Assertions
{
    /// <summary>Stand-in for Unity's UnityEngine.Assertions.Assert: a failed check throws AssertionException.</summary>
    public static class Assert
    {
        public static bool raiseExceptions = true;

        private static void Fail(string message, string userMessage)
        {
            string text = string.IsNullOrEmpty(userMessage) ? message : userMessage + "\n" + message;
            if (raiseExceptions) throw new AssertionException(text, userMessage);
            Debug.LogAssertion(text);
        }

        public static void IsTrue(bool condition) { if (!condition) Fail("Value was False", null); }
        public static void IsTrue(bool condition, string message) { if (!condition) Fail("Value was False", message); }
        public static void IsFalse(bool condition) { if (condition) Fail("Value was True", null); }
        public static void IsFalse(bool condition, string message) { if (condition) Fail("Value was True", message); }
        public static void IsNull(object value) { if (!IsNullLike(value)) Fail("Value was not Null", null); }
        public static void IsNull(object value, string message) { if (!IsNullLike(value)) Fail("Value was not Null", message); }
        public static void IsNotNull(object value) { if (IsNullLike(value)) Fail("Value was Null", null); }
        public static void IsNotNull(object value, string message) { if (IsNullLike(value)) Fail("Value was Null", message); }
        public static void AreEqual<T>(T expected, T actual) { if (!Equals(expected, actual)) Fail("Values are not equal. Expected: " + expected + " == " + actual, null); }
        public static void AreEqual<T>(T expected, T actual, string message) { if (!Equals(expected, actual)) Fail("Values are not equal. Expected: " + expected + " == " + actual, message); }
        public static void AreNotEqual<T>(T expected, T actual) { if (Equals(expected, actual)) Fail("Values are equal. Expected: " + expected + " != " + actual, null); }
        public static void AreNotEqual<T>(T expected, T actual, string message) { if (Equals(expected, actual)) Fail("Values are equal. Expected: " + expected + " != " + actual, message); }

        private static bool IsNullLike(object value) => value == null || (value is Object o && o == null);
    }

    public class AssertionException : System.Exception
    {
        private readonly string m_UserMessage;
        public AssertionException(string message, string userMessage) : base(message) { m_UserMessage = userMessage; }
    }
}

namespace UnityEngine.Assertions.Must
{
    internal static class MustNamespace { }
}
