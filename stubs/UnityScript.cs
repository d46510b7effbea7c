// Stand-in for the UnityScript runtime's array extension that MusicBox calls.
namespace UnityScript.Lang
{
    public static class Extensions
    {
        public static int get_length(System.Array a) => a.Length;
    }
}
