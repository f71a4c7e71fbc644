// Stand-in for the ArabicSupport text fixer: returns the text unchanged; shaping Arabic letters
// belongs to the text renderer.
namespace ArabicSupport
{
    public static class ArabicFixer
    {
        public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
        {
            return str;
        }
    }
}
