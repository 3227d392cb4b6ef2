/*
 * Records one completed action as the FondamentalBasket element it carried out.
 */
using System;
using LibTRANSVERSE.Classes;
using LibMETIER.Systemes.ElementsSystemes;

namespace LibMETIER.Matchs
{
    [Serializable]
    public class ActionRealisee
    {
        public FondamentalBasket ElementSysteme;
    }

}
