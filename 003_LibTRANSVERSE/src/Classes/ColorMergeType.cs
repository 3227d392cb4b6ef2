namespace LibTRANSVERSE.Classes
{
    public enum ColorMergeType
    {
        Over,
        Multiply
    }
}
