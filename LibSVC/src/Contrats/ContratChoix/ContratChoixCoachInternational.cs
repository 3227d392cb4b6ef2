/*
 * Scores a national team's offer to a coach with the same shared pairs as the club version but
 * fewer components: staying with the team, contract length, nationality and renown.
 */
using LibMETIER.Contrats;
namespace LibSVC.Contrats.ContratChoix
{
    public class ContratChoixCoachInternational : ContratChoixCoach
    {
        public ContratChoixCoachInternational(ContratCoach _mc) : base(_mc) { 
        
            CalculPointContrat();
        }

        protected override void CalculPointContrat()
        {
            calcul = 0;
            if (coach != null && coach.EquipeId == contrat.Id_equipe)
            {
                calcul += 200;
                _interetPourLeContratTotal += 200;
                _interetPourLeContratValeur += 200;
            }

            calcul += Duree();
            
            calcul += Salaire();

            calcul += Pays();

            calcul += RenomeeEquipe();
        }

        private double Pays()
        {

            double valeur = 0;
            // Unlike the club version, the total grows only on a match, so a foreign coach does
            // not lower the team percentage.
            if (coach != null && equipe.PaysId == coach.NationaliteId)
            {
                valeur = 200;
                _interetPourEquipeTotal += 200;
                _interetPourEquipeValeur += 200;
            }
            return valeur;
        }

        private int Duree()
        {
            int retour = 0;
            if (contrat.Duree > 22)
            {
                retour = 70;
            }
            if (contrat.Duree > 34)
            {
                retour = 120;
            }
            // A third step here: above 46 scores 160, the fixed maximum; e.g. 40 gives 120 of 160.
            if (contrat.Duree > 46)
            {
                retour = 160;
            }
            _interetPourLeContratTotal += 160;
            _interetPourLeContratValeur += retour;
            return retour;
        }

        /// <summary>
        /// Adds nothing to either pair, so the offered salary has no effect on the score.
        /// </summary>
        private int Salaire()
        {
            return 0;
        }

        private double RenomeeEquipe()
        {
            double valeur = 0;
            if (coach == null)
                valeur = 0;
            else if (Equipe.Renomee + 5 >= coach.Renomee)
            {
                valeur = 200;
            }
            else
            {
                // Softer than the club table; e.g. a coach renown of 70 against a team renown of
                // 50 gives a gap of 20 and 75 points.
                double ecart = coach.Renomee - equipe.Renomee;
                if (ecart < 10)
                    valeur = 150;
                else if (ecart < 20)
                    valeur = 125;
                else if (ecart < 30)
                    valeur = 75;
                else if (ecart < 40)
                    valeur = 50;
                else valeur = 25;
            }
            _interetPourEquipeTotal += 200;
            _interetPourEquipeValeur += valeur;
            return valeur;
        }

       
    }
}
