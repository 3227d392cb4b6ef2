/*
 * Holds the inputs and outcome of one shot analysis and writes them as one semicolon-separated row
 * whose columns match GetHeaders, with decimal points turned into commas.
 */
using System;

namespace LibMETIER.Matchs.Joue
{
    public class AnalyseResultatMatch
    {
        private double _note;
        private double _noteInitiale;
        private String _typeTir;
        private double _fatigue;
        private double _influence_fatigue;
        private double _agressivite;
        private double _influenceAgressivite;
        private double _enervement;
        private double _coefEnervement;
        private Byte type_defense;
        private Boolean _reussite;

        private Byte rang_equipe;
        private double pourcentage_debut;
        private double pourcentage_fin;
        /// <summary>
        /// Arguments map one to one onto fields, but not in column order. For example,
        /// note_initiale is the last parameter yet is written as the fourth column, and type_def
        /// comes after reussite yet is written second.
        /// </summary>
        public AnalyseResultatMatch(byte rang_equipe, double note, String type_tir, double fatigue, double influence_fatigue, double agressivite, double influence_agressivite, double enervement, double coeff_enervement, Boolean reussite, Byte type_def, double pourcentage_debut, double pourcentage_final, double note_initiale)
        {
            this.rang_equipe = rang_equipe;
            this._note = note;
            this.type_defense = type_def;
            this._typeTir = type_tir;
            this._fatigue = fatigue;
            this._influence_fatigue = influence_fatigue;
            this._agressivite = agressivite;
            this._influenceAgressivite = influence_agressivite;
            this._reussite = reussite;
            this.pourcentage_debut = pourcentage_debut;
            this.pourcentage_fin = pourcentage_final;
            this._noteInitiale = note_initiale;
            this._enervement = enervement; 
            this._coefEnervement = coeff_enervement;
        }

        public override string ToString()
        {
            // Writes 14 values in the GetHeaders order; some separators carry a trailing space.
            // The team rank, defense type, shot type and success flag are written without
            // conversion.
            return rang_equipe + ";" + type_defense + "; " + _typeTir + "; " + doubleToString(_noteInitiale) + ";" +doubleToString(_note)+";"+ doubleToString(_fatigue) + "; " + doubleToString(_influence_fatigue) + ";" + doubleToString(_agressivite) + ";" + doubleToString(_influenceAgressivite) + "; " + doubleToString(_enervement) + ";" + doubleToString(_coefEnervement) + "; " + doubleToString(pourcentage_debut) + ";" + doubleToString(pourcentage_fin) + ";" + _reussite;
        }

        private static String doubleToString(double value)
        {
            // Uses the current culture's ToString and then swaps every dot for a comma, so under a
            // dot culture 0.75 becomes "0,75" and the decimal never collides with the semicolon
            // separator.
            return value.ToString().Replace(".", ",");
        }
        public static String GetHeaders()
        {
            // Header row of the same 14 columns, in the same order as ToString.
            return "rang_equipe ; type_defense ;  _typeTir ;  _noteInitiale ; _note ; _fatigue ;  _influence_fatigue ; _agressivite ; _influenceAgressivite ; enervement; coeff_enervement;pourcentage_debut ; pourcentage_fin ;_reussite";
        }

    }
}
