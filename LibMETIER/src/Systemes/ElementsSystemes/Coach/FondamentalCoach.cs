/*
 * Base class for coach elements; it makes each one deletable by default and registers the
 * sitting-wait subtype for XML serialization.
 */
using System.Xml.Serialization;

namespace LibMETIER.Systemes.ElementsSystemes.Coach
{
    [XmlRootAttribute("FondamentalCoach", Namespace = "LibMETIER.Systemes.ElementsSystemes.Coach", IsNullable = false)]
    [XmlInclude(typeof(AttendreSansBallonCoachAssis))]
    public class FondamentalCoach : FondamentalBasket
    {
        public bool CanBeDeleted { get; set; }

        public FondamentalCoach()
        {
            CanBeDeleted = true;
        }
    }
}
