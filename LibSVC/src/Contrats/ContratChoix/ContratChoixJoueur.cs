/*
 * Base for player contract choices. The constructor loads the offered contract's player, the team
 * through the club service and the player's current contract from the DAO. etablirConcurence then
 * lists the teammates who compete for the positions the player can play.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibSVC.Joueurs;
using LibSVC.Equipes;
using LibTRANSVERSE.Helper;
using LibMETIER.Competitions;
using LibBDD;
using LibDAO.Contrats;
namespace LibSVC.Contrats.ContratChoix
{
    public class ContratChoixJoueur : ContratChoix
    {

        #region declaration
        protected Joueur joueur;
        protected ContratJoueur contratEnCours;
        private ContratJoueur contrat;
        /// <summary>
        /// listJoueurPoste1 holds teammates rated 100 at the player's main position, and
        /// listJoueurPoste2 those rated exactly 80 at his other positions; both are sorted best
        /// Moyenne first.
        /// </summary>
        protected List<Joueur> listJoueurPoste1;
        protected List<Joueur> listJoueurPoste2;
        protected double _valeurSalaire;
        protected double _totalSalaire;
        #endregion

        public ContratChoixJoueur(ContratJoueur mc)
        {
            listJoueurPoste1 = new List<Joueur>();
            listJoueurPoste2 = new List<Joueur>();
            contrat = mc;
            contratEnCours = Contrats_DAO.RechercherContratJoueurEnCours(mc.Id_joueur);
            joueur = Joueurs_SVC.RechercherJoueurParId(mc.Id_joueur);
            Equipe = EquipesClubs_SVC.RechercherEquipeParId(mc.Id_equipe);
        }

        protected void etablirConcurence()
        {
            try
            {
                List<int> listeMoniePosition = new List<int>();
                byte aptiPrincipale = joueur.Aptitudes.GetAptitudePrincipale();
                int[] tab = joueur.Aptitudes.Poste;
                // Index 0 of the position array is skipped; positions rated 80 or more count as
                // ones the player can play.
                for (int i = 1; i < tab.Length; ++i)
                {
                    if (tab[i] >= 80)
                    {
                        listeMoniePosition.Add(i);
                    }
                }
                int nombre = equipe.ListeJoueurs.Count;
                // The roster holds ids, each resolved to a player; the local joueur hides the
                // field inside this loop. A teammate is added once per matching position, so the
                // second list can hold duplicates.
                for (int i = 0; i < nombre; ++i)
                {
                    Joueur joueur = Joueurs_SVC.RechercherJoueurParId(equipe.ListeJoueurs[i]);
                    int[] p = joueur.Aptitudes.Poste;
                    for (int j = 0; j < listeMoniePosition.Count; ++j)
                    {
                        if (listeMoniePosition[j] == aptiPrincipale && p[listeMoniePosition[j]] == 100)
                            listJoueurPoste1.Add(joueur);
                        else if (listeMoniePosition[j] != aptiPrincipale && p[listeMoniePosition[j]] == 80)
                            listJoueurPoste2.Add(joueur);
                    }
                }
                if (listJoueurPoste1.Count != 0)
                    listJoueurPoste1 = listJoueurPoste1.OrderByDescending(u => u.Moyenne).ToList();
                if (listJoueurPoste2.Count != 0)
                    listJoueurPoste2 = listJoueurPoste2.OrderByDescending(u => u.Moyenne).ToList();
            }
            catch (Exception ex)
            {
                // Failures are logged and the lists keep whatever was added before the error.
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Does nothing here; being virtual, it lets a subclass rescore after the salary is edited.
        /// </summary>
        public virtual void ReCalculerPointsApresChangementSalaire()
        {

        }

        public Joueur Joueur { get { return joueur; } set { joueur = value; } }
        public virtual ContratJoueur Contrat { get { return contrat; } }

    }
}
