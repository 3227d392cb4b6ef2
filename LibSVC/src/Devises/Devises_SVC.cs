/*
 * Converts amounts between euros and the currency chosen for the current game, whose rate,
 * abbreviation and name are read from Options_Memoire.Params.DevisePartie. Stored amounts are in
 * euros: ConvertirSommeDansMonnaieCourante is used for display, and ConvertirDevisePourLaBDD
 * undoes it.
 */
using LibCONSTANTES.Devises;
using LibTRANSVERSE.Classes;
using System;

namespace LibSVC.Devises
{
    public class Devises_SVC
    {
        #region méthodes

        /// <summary>
        /// Convertit la somme dans la monnaie courante
        /// </summary>
        /// <param name="somme"></param>
        /// <returns></returns>
        public static double ConvertirSommeDansMonnaieCourante(double somme, int precision = 0)
        {
            // Multiplies by the rate for one euro and rounds to precision decimals, whole units by
            // default. For example, 100 at a rate of 1.1 gives 110.
            double somme_devise = System.Math.Round(somme * LibMEMOIRE.Options.Options_Memoire.Params.DevisePartie.ValeurPourUnEuro, precision);
            return somme_devise;
        }

        public static double ConvertirDevisePourLaBDD(double somme)
        {
            // Converting 1 with 10 decimals gives the rate itself, kept nearly unrounded. Dividing
            // by it turns a displayed amount back into euros, so 110 / 1.1 = 100.
            double somme_euro = ConvertirSommeDansMonnaieCourante(1,10);
            somme /= somme_euro;
            return somme;
        }

        public static double ConvertirEnEurosDepuisUSDollars(double somme_en_usd)
        {
            return Devises_CONSTANTES.ConvertirEnEurosDepuisUSDollars(somme_en_usd);
        }

        public static string GetAbreviationDevise()
        {
            return LibMEMOIRE.Options.Options_Memoire.Params.DevisePartie.AbreviationDevise;
        }

        public static string GetNomDevise()
        {
            return LibMEMOIRE.Options.Options_Memoire.Params.DevisePartie.NomDevise;
        }

        #endregion
    }
}
