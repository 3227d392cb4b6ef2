/*
 * Holds one static, reassignable AnimationDetails instance built from the "sit" clip name for
 * coach animation.
 */
using UnityEngine;
using LibTRANSVERSE.Classes;

namespace LibCONSTANTES.Matchs
{
    public class Coachs_CONSTANTES
    {
        #region SPRITESHEET
		public static AnimationDetails AttendreSansBallon = new AnimationDetails("sit", 60, 0);
        #endregion
    }
}
