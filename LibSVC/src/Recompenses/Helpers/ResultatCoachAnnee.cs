/*
 * Gathers one coach's season figures for one team and turns them into a single score. The
 * constructor counts wins and losses from the given match list and stores the payroll as passed.
 * It can also look up the team's conference, and it looks up the team average. CalculerCoeff must
 * be called afterwards, with the largest payroll and a position value, before CoeffCalcul holds
 * anything but 0. The score starts from the win/loss balance, adds bonuses for a smaller payroll
 * share and for a higher position value, then divides by the matches counted.
 */
using LibMETIER.Joueurs;
using System.Collections.Generic;
using LibMETIER.Tactiques;
using LibMETIER.Calendrier;
using System;
using LibMETIER.Competitions;
using LibMETIER.Classements;

namespace LibSVC.Recompenses.Helpers
{
    public class ResultatCoachAnnee
    {
        int _idCoach;
        int _idEquipe;
        int _nombreVictoires;
        int _nombreDefaites;
        double _masseSalariale;
        int _idConference;
        double _coeff = 0;
        double _moyenneJoueurs= 0;


        public ResultatCoachAnnee(int id_coach, int id_equipe, Classement classement, Competition competition, bool charger_conference, double masse_salariale, List<CalendrierMatch> _matchsCoachs)
        {
            _idCoach = id_coach;
            _idEquipe = id_equipe;
            // The first slot of the result is read as wins and the second as losses.
            int[] res = Calendriers.Calendrier_SVC.RechercherLesResultatsSurLesMatchs(id_equipe, _matchsCoachs);
            _nombreVictoires = res[0];
            _nombreDefaites = res[1];
            _masseSalariale = masse_salariale;            
            // When charger_conference is false, the conference id stays at its default of 0.
            if (charger_conference) _idConference = Competitions.Clubs.CompetitionsClubs_SVC.RechercherConferenceIdDepuisEquipeId(id_equipe);
            _moyenneJoueurs = Equipes.Equipes_SVC.RechercherMoyenneEquipe(id_equipe);
        }

        public void CalculerCoeff(double masse_salariale_max, int position_moyenne)
        {
            try
            {
                // Each loss costs a third of a win, so 10 wins and 6 losses give 8.
                _coeff = _nombreVictoires - (_nombreDefaites / 3.0);
                // A maximum payroll of zero or less counts as 100%, which earns no payroll bonus.
                double pourcentOrigine = masse_salariale_max > 0 ? MasseSalarialeEquipe / masse_salariale_max * 100.0 : 100.0;
                _coeff += this.GetCoeffEnFonctionDelaMasseSalariale(pourcentOrigine);
                _coeff += this.GetCoeffEnFonctionDelaMoyenne(position_moyenne);
               
                // With no matches the sum is left undivided. For example, 8 plus 2.2 (payroll at
                // 55%) plus 1.0 (position 6) gives 11.2, and over 16 matches that is 0.7.
                _coeff /= NombreMatchsCoach > 0 ? NombreMatchsCoach : 1;
                
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so _coeff may hold a partial sum.
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("CalculerCoeff"));
            }
            
        }

        /// <summary>
        /// Every threshold is exclusive, so a payroll share of exactly 50% falls to the next band
        /// and gets 2.7. The bonus goes from 0 above 90% up to 4.0 at 10% or less.
        /// </summary>
        private double GetCoeffEnFonctionDelaMasseSalariale(double pourcentage)
        {
            double coeff = 0;

            if(pourcentage >90.0)
            {
                coeff = 0;
            }
            else if (pourcentage > 80.0)
            {
                coeff = 0.4;
            }
            else if (pourcentage > 70.0)
            {
                coeff = 0.9;
            }
            else if (pourcentage > 60.0)
            {
                coeff = 1.6;
            }
            else if (pourcentage > 50.0)
            {
                coeff = 2.2;
            }
            else if (pourcentage > 40.0)
            {
                coeff = 2.7;
            }
            else if (pourcentage > 30.0)
            {
                coeff = 3.0;
            }
            else if (pourcentage > 20.0)
            {
                coeff = 3.2;
            }
            else if (pourcentage > 10.0)
            {
                coeff = 3.5;
            }
            else
            {
                coeff = 4.0;
            }

            return coeff;
           
        }

        /// <summary>
        /// Every bound is inclusive, so position 4 gets 0.4. The bonus goes from 0 at 2 or less up
        /// to 3.0 above 15.
        /// </summary>
        private double GetCoeffEnFonctionDelaMoyenne(int position_moyenne)
        {
            double coeff = 0;                 
            
            if (position_moyenne <= 2)
            {
                coeff = 0;
            }
            else if (position_moyenne <= 4)
            {
                coeff = 0.4;
            }
            else if (position_moyenne <= 8)
            {
                coeff = 1.0;
            }
            else if (position_moyenne <= 12)
            {
                coeff = 1.6;
            }
            else if (position_moyenne <= 15)
            {
                coeff = 2.2;
            }
            else
            {
                coeff = 3.0;
            }
            

            return coeff;
        }

        public double CoeffCalcul
        {
            get
            {
                return _coeff;
            }
        }

        public int IdCoach
        {
            get
            {
                return _idCoach;
            }
        }

        public int IdEquipe
        {
            get
            {
                return _idEquipe;
            }
        }

        public int IdConference
        {
            get
            {
                return _idConference;
            }
        }

        /// <summary>
        /// This sum of wins and losses is also the divisor in CalculerCoeff.
        /// </summary>
        public int NombreMatchsCoach
        {
            get
            {
                return _nombreDefaites + _nombreVictoires;
            }
        }
        /// <summary>
        /// This is the only property with a setter, and its value plays no part in the score.
        /// </summary>
        public double MoyenneJoueurs
        {
            get
            {
                return _moyenneJoueurs;
            }
            set
            {
                _moyenneJoueurs = value;
            }
        }
        public double MasseSalarialeEquipe
        {
            get
            {
                return _masseSalariale;
            }
        }

    }
}
