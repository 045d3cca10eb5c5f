/*
 * Hands out increasing numbers from one shared counter, starting at 1.
 */
namespace ReactiveUtility
{
    public static class InstanceDebugNumber
    {
        private static int _number;

        public static int GetNumber()
        {
            _number++;
            return _number;
        }
    }
}
