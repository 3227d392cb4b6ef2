/*
 * Immutable holder for an animation name and two frame counts, exposed as Item1, Item2 and Item3
 * in constructor order.
 */
namespace LibTRANSVERSE.Classes
{
    public class AnimationDetails
    {
        public string Item1 { get; }
        public int Item2 { get; }
        public int Item3 { get; }

        public AnimationDetails(string animName, int frames1, int frames2)
        {
            this.Item1 = animName;
            this.Item2 = frames1;
            this.Item3 = frames2;
        }
    }
}
