/*
 * Merge modes; Alpha and MULTIPLY are aliases sharing the values of Over and Multiply.
 */
namespace LibTRANSVERSE.Classes
{
    public enum ColorMergeType
    {
        Over,
        Multiply,
        Alpha = Over,
        MULTIPLY = Multiply,
        TintColor,
        Overlay
    }
}
