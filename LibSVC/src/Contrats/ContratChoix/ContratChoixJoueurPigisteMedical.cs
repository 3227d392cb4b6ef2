/*
 * Scores an offer for a player through salary, role, team and calendar-month evaluations in that
 * order, adding to score and interest fields shared with the base class. When team interest is
 * below 50, it records a refusal reason carrying a computed loss. The constructor loads the player
 * and team by id before scoring.
 */
using LibMEMOIRE.Partie;
using LibMETIER.Contrats;
using LibMETIER.Contrats.RaisonsRefus;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using System;

namespace LibSVC.Contrats.ContratChoix
{
    public class ContratChoixJoueurPigisteMedical : ContratChoixJoueurSimple
    {
        /// <summary>
        /// Le contrat.
        /// </summary>
        private ContratJoueurPigisteMedical contrat;
        public ContratChoixJoueurPigisteMedical(ContratJoueurPigisteMedical mc)
            : base(mc, false)
        {
            contrat = mc;

            joueur = Joueurs_SVC.RechercherJoueurParId(mc.Id_joueur);
            Equipe = EquipesClubs_SVC.RechercherEquipeParId(mc.Id_equipe);

            CalculPointContrat();
        }

        /// <summary>
        /// Calcul du facteur de négociation pour le contrat.
        /// </summary>
        protected override void CalculPointContrat()
        {
            EvalSalaire();
            EvalRole();
            EvalEquipe();
            EvalCoefficientTemporel();

            if (InteretPourEquipe < 50)
            {
                // Loss shrinks as interest rises: interest 40 gives -120 + 200 = 80, and interest
                // 0 gives 200.
                byte perte = Convert.ToByte(-3 * (InteretPourEquipe) + 200);
                _raisonsRefus.Add(new RaisonRefusPasInteresseParLEquipe(perte));
            }
        }

        private void EvalCoefficientTemporel()
        {
            // Later in the year gives a larger bonus to the score and both interest totals. July
            // and August add nothing, September–October add 50, November–December add 75, and
            // January–June add 100 (March gives 100).
            if (Partie_Memoire.DateActuelle.Month == 7 || Partie_Memoire.DateActuelle.Month == 8)
            {
                calcul += 0;
            }
            else if (Partie_Memoire.DateActuelle.Month == 9 || Partie_Memoire.DateActuelle.Month == 10)
            {
                calcul += 50;
                _interetPourLeContratTotal += 50;
                _interetPourLeContratValeur += 50;
            }
            else if (Partie_Memoire.DateActuelle.Month == 11 || Partie_Memoire.DateActuelle.Month == 12)
            {
                calcul += 75;
                _interetPourLeContratTotal += 75;
                _interetPourLeContratValeur += 75;
            }
            else if (Partie_Memoire.DateActuelle.Month < 7)
            {
                calcul += 100;
                _interetPourLeContratTotal += 100;
                _interetPourLeContratValeur += 100;
            }
        }
    }
}
