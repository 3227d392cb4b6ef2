/*
 * Captures one training observation for a player and one attribute (fatigue, form, potential, the
 * attribute score and its change, a staff bonus, hours, intensity, the coefficients used, a date
 * and a match flag) and writes it as a semicolon-separated text row. GetHeaders gives the header
 * row and ToString gives one data row, with the same 18 columns in the same order, so the header
 * followed by ToString rows forms a consistent table. Values are fixed at construction and the
 * class exposes no getters.
 */
using System;

namespace LibMETIER.Entrainements
{
    public class AnalyseEntrainement
    {
        /// <summary>
        /// Copies each argument into its field unchanged. No range check is made, so a row prints
        /// whatever the caller passes, including zero or negative hours.
        /// </summary>
        public AnalyseEntrainement(
            int idJoueur,
            int age,
            int idAttribut,
            float fatigue,
            float forme,
            double potentiel,
            double noteAttribut,
            double evolutionAttribut,
            double bonusStaffEntrainementAdjoint,
            int nombreHeures,
            byte intensite,
            float coefficientIntensite,
            double coefficientPotentiel,
            double coefficientFatigue,
            double coefficientForme,
            double coefficientTravailleur, 
            DateTime date, 
            bool matchs)
        {
            _idJoueur = idJoueur;
            _age = age;
            _idAttribut = idAttribut;
            _fatigue = fatigue;
            _forme = forme;
            _potentiel = potentiel;
            _noteAttribut = noteAttribut;
            _evolutionAttribut = evolutionAttribut;
            _bonusStaffEntrainementAdjoint = bonusStaffEntrainementAdjoint;
            _nombreHeures = nombreHeures;
            _intensite = intensite;
            _coefficientIntensite = coefficientIntensite;
            _coefficientPotentiel = coefficientPotentiel;
            _coefficientFatigue = coefficientFatigue;
            _coefficientForme = coefficientForme;
            _coefficientTravailleur = coefficientTravailleur;
            _date = date;
            _match = matchs;
        }

        /// <summary>
        /// Builds the row in GetHeaders column order, so a new field must go at the same position
        /// in both methods or every later column shifts. Integers and the byte intensity use
        /// default ToString. The date uses the current culture's short date pattern ("d"), and the
        /// final column prints the bool as True or False.
        /// </summary>
        public override string ToString()
        {

            return _idJoueur + ";" +
                   _age + ";" +
                   _idAttribut + "; " +
                   doubleToString(_fatigue) + "; " +
                   doubleToString(_forme) + ";" +
                   doubleToString(_potentiel) + ";" +
                   doubleToString(_noteAttribut) + "; " +
                   doubleToString(_evolutionAttribut) + ";" +
                   doubleToString(_bonusStaffEntrainementAdjoint) + ";" +
                   _nombreHeures + ";" +
                   _intensite + ";" +
                   doubleToString(_coefficientIntensite) + ";" +
                   doubleToString(_coefficientPotentiel) + ";" +
                   doubleToString(_coefficientFatigue) + ";" +
                   doubleToString(_coefficientForme) + ";" +
                   doubleToString(_coefficientTravailleur) + ";" +
                   _date.ToString("d") + ";" +
                   _match;
        }

        /// <summary>
        /// Formats with the current culture, then turns every comma into a dot, so a comma
        /// culture's 0,75 becomes 0.75. The float fields are widened to double before this and can
        /// print with more digits than the float was given.
        /// </summary>
        private static string doubleToString(double value)
        {
            return value.ToString().Replace(",", ".");
        }

        /// <summary>
        /// Column names in the same order as ToString; the final header names the column that
        /// ToString fills from the match flag.
        /// </summary>
        public static string GetHeaders()
        {
            return "idJoueur;" +
                "age;" +
                "idAttribut;" +
                "fatigue;" +
                "forme;" +
                "potentiel;" +
                "noteAttribut;" +
                "evolutionAttribut;" +
                "bonusStaffEntrainementAdjoint;" +
                "nombreHeures;" +
                "intensite;" +
                "coefficientIntensite;" +
                "coefficientPotentiel;" +
                "coefficientFatigue;" +
                "coefficientForme;" +
                "coefficientTravailleur;" +
                "date;" + 
                "ProgressionApresUnMatch";
        }

        /// <summary>
        /// Snapshot of the constructor arguments, read only by ToString.
        /// </summary>
        private int _idJoueur;
        private int _age;
        private int _idAttribut;
        private float _fatigue;
        private float _forme;
        private double _potentiel;
        private double _noteAttribut;
        private double _evolutionAttribut;
        private double _bonusStaffEntrainementAdjoint;
        private int _nombreHeures;
        private byte _intensite;
        private float _coefficientIntensite;
        private double _coefficientPotentiel;
        private double _coefficientFatigue;
        private double _coefficientForme;
        private double _coefficientTravailleur;
        private DateTime _date;
        private bool _match;
    }
}
