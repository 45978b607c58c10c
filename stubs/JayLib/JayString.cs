// Stand-in for the JayLib library (not served by any registry): string helpers.
namespace JayLib.JayString
{
    public static class JayStringExtensions
    {
        /// <summary>
        /// The text right-aligned in a field of width, padded on the left with pad.
        /// </summary>
        public static string RightJustified(this string text, int width, char pad)
        {
            return text.PadLeft(width, pad);
        }
    }
}
