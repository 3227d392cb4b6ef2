/*
 * Scores a youth-player contract offer from the player's side: the team's standing, known
 * teammates, past stints, stated interest, nationality and the offer's promise, status and role.
 * The constructor runs the whole evaluation once. It keeps two running scores at the same time:
 * the raw point sum in calcul, and value/maximum pairs for the team and for the contract.
 * InteretGlobal turns those pairs into a 0–100 ratio. EvalEquipe, EvalManifestationsInterets and
 * EvalPays each catch and log their own exceptions, so a failure partway through keeps the points
 * already added and skips the rest of that step.
 */
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Humains.Affinites;
using LibMETIER.Joueurs;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Contrats;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LibSVC.Contrats.ContratChoix
{
    public class ContratChoixJoueurJeune : ContratChoixJoueur
    {
        private ContratJoueurEspoir contrat;
        public ContratChoixJoueurJeune(ContratJoueurEspoir mc)
            : base(mc)
        {
            // Must be assigned before CalculPointContrat, because evalPromesse, evalStatut and
            // evalResponsabilité read the promise, status and role from this field.
            contrat = mc;
            CalculPointContrat();
        }
                
        protected override void CalculPointContrat()
        {
            //Interet pour le projet sportif
            EvalEquipe();
            //évaluation des manifestations d'intérêts
            EvalManifestationsInterets();
            EvalPays();
            EvalRole();

        }

        private void EvalManifestationsInterets()
        {
            try
            {
                // Only the first interest entry for this team counts. Its value is tripled and
                // added to both the maximum and the value, so a positive interest raises the ratio
                // and a negative one lowers it.
                JoueurInteret uneEquipe = joueur.Mental.ListeInterets.Where(u => u.IdEquipe == equipe.IdEquipe).FirstOrDefault();
                if (uneEquipe != null)
                {
                    this._interetPourEquipeTotal += 3 * uneEquipe.ValeurInteret;
                    this._interetPourEquipeValeur += 3 * uneEquipe.ValeurInteret;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("EvalManifestationsInterets"));
            }
        }

        private void EvalPays()
        {
            try
            {
                // The second nationality counts only when it is set above zero. The 40-point
                // maximum is added whether or not the nationality matches, so a player with no
                // link to the team's country loses ratio here.
                if (joueur.EtatCivil.Nationalite == equipe.PaysId || (joueur.EtatCivil.Nationalite_bis > 0 && joueur.EtatCivil.Nationalite_bis == equipe.PaysId))
                {
                    calcul += 40;
                    this._interetPourEquipeValeur += 40;
                }
                this._interetPourEquipeTotal += 40;

                //Cas des joueurs français dans un club non français
                if (joueur.EtatCivil.Nationalite == 2)
                {
                    // The lookup runs only for a positive championship id. The 200-point penalty
                    // goes to the value alone, not to calcul or the maximum, so it pulls
                    // InteretGlobal down without changing the raw score.
                    if (((EquipeClub)this.equipe).ChampionnatId > 0 && Competitions_SVC.RechercherCompetitionParId(((EquipeClub)this.equipe).ChampionnatId).ChampionnatPays != 2)
                    {
                        this._interetPourEquipeValeur -= 200;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("EvalPays"));
            }
        }

        private void EvalRole()
        {
            //Est ce que ces probablement applicable pour un joueur élite

            int tmpInteret = 0;
            // Each of the three parts is capped at 50 and also adds to the contract value/maximum
            // pair on its own. Only their sum is added to calcul.
            tmpInteret += evalPromesse();
            tmpInteret += evalStatut();
            tmpInteret += evalResponsabilité();
            tmpInteret = tmpInteret > 150 ? 150 : tmpInteret;
            calcul += tmpInteret;
        }

        private int evalResponsabilité()
        {
            int tmpEval = 0;
            // Rank one to three scores 50, rank four 40 and rank five 20. Argent and any other
            // value score 0. Each call adds a 50-point maximum to the contract tally.
            switch (contrat.Responsabilite)
            {
                case (int)enumResponsabiliteJoueurEspoir.Argent://actuellement pas concerné car pas de remplacement possible
                    tmpEval += 0; break;
                case (int)enumResponsabiliteJoueurEspoir.NumeroUn:
                case (int)enumResponsabiliteJoueurEspoir.NumeroDeux:
                case (int)enumResponsabiliteJoueurEspoir.NumeroTrois: tmpEval += 50; break;
                case (int)enumResponsabiliteJoueurEspoir.NumeroQuatre: tmpEval += 40; break;
                case (int)enumResponsabiliteJoueurEspoir.NumeroCinq: tmpEval += 20; break;
            }

            tmpEval = tmpEval > 50 ? 50 : tmpEval;

            //Analyse des éléments pour le contrat
            _interetPourLeContratTotal += 50;
            _interetPourLeContratValeur += tmpEval;

            return tmpEval;
        }

        private int evalPromesse()
        {
            int tmpEval = 0;
            // Example: a player aged 22 offered Jeunes1A2Saisons scores 40, while the same offer
            // at age 24 scores 10. Values not listed score 0.
            switch (contrat.Promesse)
            {
                case (int)enumContratPromesseJoueurEspoir.Cadre:
                case (int)enumContratPromesseJoueurEspoir.Eclosion: tmpEval += 50; break;
                case (int)enumContratPromesseJoueurEspoir.Progression: tmpEval += 40; break;
                case (int)enumContratPromesseJoueurEspoir.Confirmation: tmpEval += 30; break;
                case (int)enumContratPromesseJoueurEspoir.Numero1Jeune: tmpEval += 20; break;
                case (int)enumContratPromesseJoueurEspoir.Jeunes1A2Saisons: if (joueur.EtatCivil.Age <= 23) { tmpEval += 40; } else { tmpEval += 10; }; break;
                case (int)enumContratPromesseJoueurEspoir.Rien: tmpEval += 0; break;
            }
            tmpEval = tmpEval > 50 ? 50 : tmpEval;

            //Analyse des éléments pour le contrat
            _interetPourLeContratTotal += 50;
            _interetPourLeContratValeur += tmpEval;

            return tmpEval;
        }

        private int evalStatut()
        {
            int tmpEval = 0;

            // The four listed statuses score the full 50. MoinsDeTrenteMinutes gives 35 up to age
            // 23 and 20 after that. Any other status gets 20.
            if (contrat.Statut == (int)enumStatutJoueurEspoir.BonSupplement
                || contrat.Statut == (int)enumStatutJoueurEspoir.Liste
                || contrat.Statut == (int)enumStatutJoueurEspoir.Pro
                || contrat.Statut == (int)enumStatutJoueurEspoir.Stagiaire)
            {
                tmpEval += 50;
            }
            else if (contrat.Statut == (int)enumStatutJoueurEspoir.MoinsDeTrenteMinutes)
            {
                if (joueur.EtatCivil.Age <= 23)
                    tmpEval += 35;
                else
                    tmpEval += 20;
            }
            else
            {
                tmpEval += 20;
            }
            tmpEval = tmpEval > 50 ? 50 : tmpEval;

            //Analyse des éléments pour le contrat
            _interetPourLeContratTotal += 50;
            _interetPourLeContratValeur += tmpEval;

            return tmpEval;
        }

        protected void EvalEquipe()
        {
            try
            {
                // If the team is not an EquipeClub, this cast throws. The catch below then logs
                // it, and none of the later steps in this method run.
                if (((EquipeClub)this.equipe).ChampionnatId > 0)
                {
                    calcul += reputationChampionnat();
                }
                calcul += reputationEquipe();
                calcul += EcartParRapportAMaCote();

                //Bonus sur les coéquipiers connus
                calcul += FutursCoequipiers();

                //Bonus sur l'appartenance à la catégorie Jeune 
                if (((EquipeClub)this.equipe).CategorieAgeCalendrier == (int)enumCategorieAge.Espoir)
                {
                    // Youth-calendar teams add the same 100 to calcul, the value and the maximum,
                    // which lifts the ratio toward 100.
                    calcul += 100;
                    this._interetPourEquipeTotal += 100;
                    this._interetPourEquipeValeur += 100;
                }

                calcul += ancienneEquipe();

                if (joueur.EtatCivil.Nationalite == (int)enumPays.France)
                {
                    if (((EquipeClub)this.equipe).ChampionnatId != (int)enumCompetition.LIGUE1)
                    {
                        this._interetPourEquipeTotal += 0;
                        // The −500 hits the value and calcul but leaves the maximum unchanged, so
                        // it can drive InteretGlobal to 0.
                        this._interetPourEquipeValeur += -500;
                        calcul += -500;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("EvalEquipe"));
            }
        }

        private double EcartParRapportAMaCote()
        {
            double tmpCalcul = 0;
            double tmpCoteDuJoueur = Joueurs_SVC.CalculerCoteDuJoueurGlobale(joueur, equipe.PaysId);
            double tmpEcart = tmpCoteDuJoueur - (this.Equipe is EquipeClub ? ((EquipeClub)Equipe).RenomeeNationale : this.equipe.Renomee);

            // Example: a player rated 80 against a team renown of 70 gives a gap of 10, so 60 − 12
            // = 48. A larger gap lowers the score, and the result is then clamped to 0–120.
            tmpCalcul = -1.2 * tmpEcart + 60;
            if (tmpCalcul < 0)
            {
                tmpCalcul = 0;
            }
            else if (tmpCalcul > 120)
            {
                tmpCalcul = 120;
            }

            // dans le cas des petites cotes, on affinne l'écart
            if (tmpCoteDuJoueur < 50 && tmpCalcul < 30)
            {
                // Example: a rating of 40 with a clamped score of 24 is recomputed as 37.143 −
                // 27.428 ≈ 9.7.
                tmpCalcul = (-0.6857 * tmpCoteDuJoueur) + 37.143;
            }

            int baseCalcul = 60;
            // The maximum grows by at least 60, so scores at or below 60 lower the ratio.
            this._interetPourEquipeTotal += tmpCalcul > baseCalcul ? tmpCalcul : baseCalcul;

            // The part above 60 is counted twice, with the bonus capped at 35. For example, 80
            // becomes 100 and 96 becomes 131.
            if (tmpCalcul > baseCalcul + 35)
            {
                tmpCalcul += 35;
            }
            else if (tmpCalcul > baseCalcul)
            {
                tmpCalcul += (tmpCalcul - baseCalcul);
            }

            //minorité en compensation
            if (tmpCalcul < 0)
                tmpCalcul = 0;

            this._interetPourEquipeValeur += tmpCalcul;
            return tmpCalcul;

        }

        private double FutursCoequipiers()
        {
            // Only liked players (affinity of 70 or more) who are in this team's roster count, at
            // 40 each. A liked coach of the team adds 65. Example: two such teammates plus the
            // coach gives 145.
            List<Affinite> coequipieres = joueur.EtatDuJoueur.ListeDAffinites.Where(u => u.ValeurAffinite >= 70 && u.TypePersonneAimee == (int)enumAffinitePersonne.Joueur && equipe.ListeJoueurs.Contains(u.IdPersonneAimee)).ToList();
            double tmpCalcul = 40 * coequipieres.Count;
            if (equipe.CoachId > 0 && joueur.EtatDuJoueur.ListeDAffinites.Where(u => u.ValeurAffinite >= 70 && u.TypePersonneAimee == (int)enumAffinitePersonne.Coach && u.IdPersonneAimee == equipe.CoachId).FirstOrDefault() != null)
            {
                tmpCalcul += 65;
            }

            // The same amount goes to the maximum and the value, so this bonus raises the ratio
            // and never lowers it.
            this._interetPourEquipeTotal += tmpCalcul;
            this._interetPourEquipeValeur += tmpCalcul;

            return tmpCalcul;
        }

        private int ancienneEquipe()
        {
            int tmpEval = 0;
            int duree = 0;
            List<ContratJoueur> lesContrats = LibDAO.Contrats.Contrats_DAO.RechercherToutesLesAnciensContratsJoueur(joueur.EtatCivil.IdJoueur, 50);
            for (int i = 0; i < lesContrats.Count; i++)
            {
                // Adds up the durations of past contracts with this same team. The current
                // contract is added below when it is with this team too.
                if (lesContrats[i].Id_equipe == this.Equipe.IdEquipe)
                    duree += lesContrats[i].Duree;

            }
            if (contratEnCours != null && contratEnCours.Id_equipe == Equipe.IdEquipe)
            {
                duree += contratEnCours.Duree;
                tmpEval += 15;
            }

            // Example: 20 past months plus a current 12-month contract give 47, from 32 for the
            // time past 24 plus 15 for the current contract. 15 + 40 would be 55 and is cut to 50.
            if (duree > 36)
                tmpEval += 40;
            else if (duree > 24)
                tmpEval += 32;
            else if (duree > 15)
                tmpEval += 20;

            tmpEval = tmpEval > 50 ? 50 : tmpEval;

            this._interetPourEquipeTotal += 50;
            this._interetPourEquipeValeur += tmpEval;

            return tmpEval;


        }

        private int niveauEquipe()
        {
            return 0;

        }

        private int reputationChampionnat()
        {
            // Integer arithmetic: a championship reputation of 80 gives 25 × 80 / 100 = 20.
            // Anything above 100 is capped at 25.
            int tmpCalcul = 25 * CompetitionsClubs_SVC.RechercherCompetitionParId(((EquipeClub)this.equipe).ChampionnatId).Reputation / 100;
            tmpCalcul = tmpCalcul > 25 ? 25 : tmpCalcul;

            this._interetPourEquipeTotal += 25;
            this._interetPourEquipeValeur += tmpCalcul;
            return tmpCalcul;

        }

        private int reputationEquipe()
        {
            double reputation = this.Equipe is EquipeClub ? ((EquipeClub)Equipe).RenomeeNationale : this.equipe.Renomee;
            // A fifth-degree polynomial of the team's renown, rounded by Convert.ToInt32. Example:
            // renown 20 gives about 4.09, which becomes 4. The result is then clamped to 0–50.
            int tmpCalcul = Convert.ToInt32(-0.00000005 * Math.Pow(reputation, 5) + 0.00001 * Math.Pow(reputation, 4) - 0.0012 * Math.Pow(reputation, 3) + 0.0384 * Math.Pow(reputation, 2) - 0.1677 * reputation + 0.2483);
            tmpCalcul = tmpCalcul > 50 ? 50 : tmpCalcul;

            if (tmpCalcul < 0) tmpCalcul = 0;

            float coeffRenomme = 1;

            // The player's interest in renown, from 1 to 5, scales the value and the maximum from
            // 0.6 to 1.4. Other values keep 1. calcul still gets the unscaled score.
            switch (joueur.Mental.InteretPourRenommeeEquipe)
            {
                case 1: coeffRenomme = 0.6f; break;
                case 2: coeffRenomme = 0.8f; break;
                case 3: coeffRenomme = 1f; break;
                case 4: coeffRenomme = 1.2f; break;
                case 5: coeffRenomme = 1.4f; break;
            }

            this._interetPourEquipeTotal += 50 * coeffRenomme;
            this._interetPourEquipeValeur += tmpCalcul * coeffRenomme;

            return tmpCalcul;

        }

        public override double InteretGlobal
        {
            get
            {
                double tmpInteret = 0;
                // Gives 0 when both maximums are zero, which avoids a division by zero. Example:
                // values adding up to 300 out of maximums of 400 give 75. Negative totals from
                // penalties are clamped to 0, and totals above 100 to 100.
                if (this._interetPourLeContratTotal != 0 || this._interetPourEquipeTotal != 0)
                    tmpInteret = 100 * (_interetPourEquipeValeur + _interetPourLeContratValeur) / (_interetPourEquipeTotal + _interetPourLeContratTotal);
                if (tmpInteret > 100)
                    tmpInteret = 100;
                else if (tmpInteret < 0)
                    tmpInteret = 0;

                return tmpInteret;
            }
        }
    }
}
