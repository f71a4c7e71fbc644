/*
 * Holds an optional category string and an optional context string, both fixed at construction.
 * Either may be null, which is also the value when the argument is left out.
 */
namespace ELVABEX.MVCS.Model
{
    public class OpenCardDeckVo
    {
        private readonly string _category;
        private readonly string _context;

        public OpenCardDeckVo(string category = null, string context = null)
        {
            _category = category;
            _context = context;
        }

        public string Category
        {
            get { return _category; }
        }

        public string Context
        {
            get { return _context; }
        }
    }
}
