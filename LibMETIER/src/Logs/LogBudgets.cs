/*
 * Holds one team's budget figures for a season and writes them as a semicolon-separated line whose
 * columns follow GetHeaders. No member changes the fields after construction. The constructor
 * copies the caller's objective list. ToString writes every field in header order, then each
 * objective's text followed by a "////" separator.
 */
using LibMETIER.Objectifs;
using System.Collections.Generic;
using System.Text;

namespace LibMETIER.Logs
{
    public class LogBudgets
    {
        private int _anneeDebut;
        private int _idEquipe;
        private byte _typeRecrutementEquipe;
        private double _budgetInitial;
        private double _budgetFinSaison;
        private double _coefficientNouveauBudget;
        private double _nouveauBudget;
        private double _satisfactionDirigeants;
        private double _satisfactionSupporters;
        private List<Objectif> _objectifs;

        /// <summary>
        /// annee_debut arrives as a short and is widened to int. The objectives are copied one by
        /// one into a new list, so adding or removing items in the caller's list later does not
        /// change this log. The same Objectif instances are kept, and a null list gives an empty
        /// one.
        /// </summary>
        public LogBudgets(short annee_debut, int idEquipe, byte type_recrutement_equipe, double budgetInitial, double budgetFinSaison, 
            double coefficientNouveauBudget, double nouveauBudget, double satisfactionDirigeants, double satisfactionSupporters, List<Objectif> objectifs)
        {
            _idEquipe = idEquipe;
            _anneeDebut = annee_debut;
            _typeRecrutementEquipe = type_recrutement_equipe;
            _budgetFinSaison = budgetFinSaison;
            _budgetInitial = budgetInitial;
            _nouveauBudget = nouveauBudget;
            _coefficientNouveauBudget = coefficientNouveauBudget;
            _satisfactionDirigeants = satisfactionDirigeants;
            _satisfactionSupporters = satisfactionSupporters;
            _objectifs = new List<Objectif>();
            if (objectifs != null)
            {
                for (int i = 0; i < objectifs.Count; i++)
                {
                    _objectifs.Add(objectifs[i]);
                }
            }
        }

        /// <summary>
        /// Column titles in the order ToString writes the values: YEAR comes after the two
        /// satisfaction values, and GOALS is last.
        /// </summary>
        public static string GetHeaders()
        {
            return "ID TEAM;RECRUITMENT TYPE;INITIAL BUDGET;END SEASON BUDGET;COEFFICIENT TO CALCULATE;NEW BUDGET;SATISFACTION DIRECTORS;SATISFACTION FANS;YEAR;GOALS";
        }

        public override string ToString()
        {
            StringBuilder t = new StringBuilder();
            t.Append(_idEquipe);
            t.Append(";");
            t.Append(_typeRecrutementEquipe);
            t.Append(";");
            // Doubles are appended with the current culture's formatting, so the decimal separator
            // depends on the machine's culture settings.
            t.Append(_budgetInitial);
            t.Append(";");
            t.Append(_budgetFinSaison);
            t.Append(";");
            t.Append(_coefficientNouveauBudget);
            t.Append(";");
            t.Append(_nouveauBudget);
            t.Append(";");
            t.Append(_satisfactionDirigeants);
            t.Append(";");
            t.Append(_satisfactionSupporters);
            t.Append(";");
            t.Append(_anneeDebut);
            t.Append(";");
            // Each objective is followed by "////", including the last. Objectives A and B give
            // "A////B////", and an empty list leaves the GOALS column empty after the final
            // semicolon.
            if (_objectifs != null)
            {
                for (int i = 0; i < _objectifs.Count; i++)
                {
                    t.Append(_objectifs[i].ToString());
                    t.Append("////");
                }
            }
            return t.ToString();
        }
    }
}
