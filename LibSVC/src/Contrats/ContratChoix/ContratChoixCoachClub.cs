/*
 * Scores a club's offer to a coach. Staying with the same team, cup and league bonuses, contract
 * length and salary feed the contract percentage. Payroll size, renown and shared nationality feed
 * the team percentage. Each helper adds its points to calcul and to its numerator and total pair,
 * so the percentages are complete only once every helper has run.
 */
using System;
using LibMETIER.Contrats;
using LibMETIER.Equipes.Clubs;
namespace LibSVC.Contrats.ContratChoix
{
    public class ContratChoixCoachClub : ContratChoixCoach
    {
        public ContratChoixCoachClub(ContratCoach _mc)
            : base(_mc)
        {
            
            CalculPointContrat();
        }

        protected override void CalculPointContrat()
        {
            calcul = 0;
            int pays = Pays();
            // A coach already at this team gets 400 on both sides of the contract pair, which
            // pushes that ratio toward 100.
            if (coach != null && coach.EquipeId == contrat.Id_equipe)
            {
                calcul += 400;
                _interetPourLeContratTotal += 400;
                _interetPourLeContratValeur += 400;
            }
            calcul += Primechampionnat();
            calcul += Primecoupe();
            calcul += Duree();
            calcul += BudgetEquipe();
            calcul += Salaire();
            calcul += RenomeeEquipe();
            // The nationality match is 0 or 1, so this adds 0 or 60 against a fixed team total of
            // 60.
            calcul += pays * 60;
            _interetPourEquipeValeur += (pays * 60);
            _interetPourEquipeTotal += 60;
        }

        private double RenomeeEquipe()
        {
            double valeur = 0;
            // Full 200 when team renown is at most 5 below the coach's; the score then drops in
            // steps of 10 of gap. Without a coach the score is 0.
            if (coach == null)
            {
                valeur = 0;
            }
            else if (Equipe.Renomee + 5 >= coach.Renomee)
            {
                valeur = 200;
            }
            else
            {
                double ecart = coach.Renomee - equipe.Renomee;
                if (ecart < 10)
                    valeur = 150;
                else if (ecart < 20)
                    valeur = 100;
                else if (ecart < 30)
                    valeur = 50;
                else if (ecart < 40)
                    valeur = 25;
                else valeur = 5;
            }
            _interetPourEquipeTotal += 200;
            _interetPourEquipeValeur += valeur;
            return valeur;
        }

        private int Pays()
        {

            if (coach != null && equipe.PaysId == coach.NationaliteId)
            {
                return 1;
            }
            return 0;
        }

        private int Primecoupe()
        {
            // Each 10,000 of bonus is worth 14 points; e.g. 30000 gives 3 * 14 = 42. Value and
            // total rise by the same amount, so a bonus can only raise the ratio.
            float prime = ((ContratCoachClub)contrat).Victoire_coupe/10000;
            int retour =  Convert.ToInt32(Math.Round(prime, 0))*14;
            _interetPourLeContratTotal += retour;
            _interetPourLeContratValeur += retour;
            return retour;
        }

        private int Primechampionnat()
        {
            float prime = ((ContratCoachClub)contrat).Victoire_championnat/10000;
            int retour =  Convert.ToInt32(Math.Round(prime, 0))*14;
            _interetPourLeContratTotal += retour;
            _interetPourLeContratValeur += retour;
            return retour;
        }

        private int Duree()
        {
            int retour = 0;
            // Above 22 scores 70 and above 34 scores 120, against a fixed maximum of 120; e.g. 30
            // gives 70 of 120.
            if (contrat.Duree > 22)
            {
                retour = 70;
            }
            if (contrat.Duree > 34)
            {
                retour = 120;
            }
            
            _interetPourLeContratTotal += 120;
            _interetPourLeContratValeur += retour;
            return retour;
        }

        private int BudgetEquipe()
        {
            int retour = 0;
            try
            {
                // A non-club team, or any exception while reading the payroll, leaves 0 of the 45
                // maximum.
                if (equipe is EquipeClub)
                {
                    long masseSalariale = ((EquipeClub)equipe).MasseSalariale;
                    // The last threshold passed wins; e.g. a payroll of 2,200,000 scores 20, and
                    // the step above 4,000,000 jumps to 45.
                    if (masseSalariale > 1000000)
                    {
                        retour = 10;
                    }
                    if (masseSalariale > 1500000)
                    {
                        retour = 15;
                    }
                    if (masseSalariale > 2000000)
                    {
                        retour = 20;
                    }
                    if (masseSalariale > 2500000)
                    {
                        retour = 25;
                    }
                    if (masseSalariale > 3000000)
                    {
                        retour = 30;
                    }
                    if (masseSalariale > 3500000)
                    {
                        retour = 35;
                    }
                    if (masseSalariale > 4000000)
                    {
                        retour = 45;
                    }
                }
            }
            catch { }
            _interetPourEquipeTotal += 45;
            _interetPourEquipeValeur += retour;
            return retour;
        }

        private int Salaire()
        {
            int retour = 0;
            if (coach != null)
            {
                double coveau = coach.Valeur;
                coveau = coveau * Coeff_temporel;
                // dif is the offered salary minus the coach's value scaled by Coeff_temporel.
                double dif = contrat.Salaire - coveau;
                // For moderate gaps the polynomial stays close to 0.1 * dif + 101.7. A salary
                // equal to the scaled value gives about 102, and one about 1,420 below it falls
                // under -40 and sets refusal code 2.
                double valeur = -0.00000000000000000000951698236 * dif * dif * dif - 0.000000000000119661332318 * dif * dif + 0.100000925552 * dif + 101.714703958;
                retour = (int)Math.Round(valeur, 0);
                if (valeur < -40)
                {
                    Refus = 2;
                }
            }
            // The total grows by 150, or by the score itself when that is higher, so a generous
            // salary counts as full marks; a negative score lowers the contract numerator.
            _interetPourLeContratTotal += retour > 150 ? retour : 150;
            _interetPourLeContratValeur += retour;
            return retour;
        }
    }
}
