/*
 * Immutable holder for an AnimationDetails, a float speed and a Position, exposed as Item1 to
 * Item3 in constructor order.
 */
namespace LibTRANSVERSE.Classes
{
    public class AnimationToDisplay
    {
        public AnimationDetails Item1 { get; }
        public float Item2 { get; }
        public Position Item3 { get; }

        public AnimationToDisplay(AnimationDetails anim, float speed, Position positionLooked)
        {
            this.Item1 = anim;
            this.Item2 = speed;
            this.Item3 = positionLooked;
        }
    }
}
