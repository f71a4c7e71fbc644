// Stand-in for FluorineFx's FluorineFx.TypeHelper: only _Init, which has nothing to set up here.
namespace FluorineFx
{
    public static class TypeHelper
    {
        public static void _Init()
        {
        }
    }
}
