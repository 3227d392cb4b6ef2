/*
 * Builds a match tab that shows, for each team, the leading player and their value in points,
 * rebounds, assists, steals, blocks and turnovers. Init stores the match, sets the title, team
 * names and records according to the display-order option, picks a gender suffix, writes the six
 * headers and then calls MAJ. MAJ reads each team's player statistics and writes names and values
 * into the noms and valeurs slot arrays, swapping columns when the display type is 1. UpdateGUI
 * reruns MAJ only when the simulation controller says a refresh is due. Init must run first, since
 * MAJ and UpdateGUI both read the match it stores.
 */
using System;
using LibMEMOIRE;
using LibMETIER;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.IHM;
using LibMETIER.Statistiques;
using LibMETIER.Joueurs;
using UnityEngine;
using UnityEngine.UI;
using LibTRANSVERSE.Helper;
using LibCONSTANTES;
using LibSVC;
using LibSVC.Design;
using LibLOCA;
using LibMETIER.Matchs.Evenements;
using UnityEngine.Events;

namespace DIALOGS
{
    /// <summary>
    /// Match tab listing each team's leaders in six categories. When several players share a lead,
    /// it shows their count instead of a name.
    /// </summary>
    public class TopScorersController : MonoBehaviour, IPageMatch, IDisposable
    {
        /// <summary>
        /// Window title, filled once in Init from the localized tab key.
        /// </summary>
        public ExtendedTextController titleWindow;

        /// <summary>
        /// Leader names per display column: either a player's short name, a tie count followed by
        /// the plural word, or an empty string.
        /// </summary>
        [SerializeField]
        public ExtendedTextControllerArray[] noms;
        /// <summary>
        /// Leader values per display column, holding each category's maximum as text, which is 0
        /// when no player went above zero.
        /// </summary>
        [SerializeField]
        public ExtendedTextControllerArray[] valeurs;

        /// <summary>
        /// Team labels per side, each being the short name or, when that is too long, the
        /// abbreviation. Init swaps them when display type 1 is selected.
        /// </summary>
        public ExtendedTextController equipe_left;
        public ExtendedTextController equipe_right;

        /// <summary>
        /// Team records read from the match score and placed on the same sides as the team names.
        /// </summary>
        public ExtendedTextController BilanLeft;
        public ExtendedTextController BilanRight;

        /// <summary>
        /// Column headers for the six categories. Only Init sets them, and MAJ does not touch them.
        /// </summary>
        public ExtendedTextController textBlock1;
        public ExtendedTextController textBlock2;
        public ExtendedTextController textBlock3;
        public ExtendedTextController textBlock4;
        public ExtendedTextController textBlock5;
        public ExtendedTextController textBlock6;



        /// <summary>
        /// Match whose teams and players MAJ reads. Init sets it, and Dispose sets it back to null.
        /// </summary>
        private MatchJoue _M;

        /// <summary>
        /// Gender suffix, which stays empty until Init sets it from the home team's sex. Both
        /// teams' tie labels use it.
        /// </summary>
        private string femme = string.Empty;




        /// <summary>
        /// Preferred page size exposed through WantedHeight and WantedWidth. The code here only
        /// stores and returns these values.
        /// </summary>
        private float _wantedHeight = 260;
        private float _wantedWidth = 430;

        #region Accesseurs
        public float WantedWidth
        {
            get
            {
                return this._wantedWidth;
            }
            set
            {
                this._wantedWidth = value;
            }
        }
        public float WantedHeight
        {
            get
            {
                return this._wantedHeight;
            }
            set
            {
                this._wantedHeight = value;
            }
        }
        #endregion

        /// <summary>
        /// Empty constructor, because all setup is done in Init.
        /// </summary>
        public TopScorersController()
        {

        }

        /// <summary>
        /// Any exception, for example from a match with fewer than two teams, is logged and ends
        /// Init at that point. Everything after the failing step, including the headers and the
        /// first MAJ call, is then left unset.
        /// </summary>
        public void Init( MatchJoue M)
        {
            try
            {
                // Stored first, because MAJ and UpdateGUI read the match from this field instead
                // of from the parameter.
                this._M = M;


                titleWindow.SetText(Localisation.GetStringFromResources("GAME_TAB_TOPS"), true, true);


                string home = "";

                // Short names longer than 13 characters are replaced by the abbreviation, so a
                // 14-character name shows AbrevNom.
                string home_temp = ((EquipeMatch)this._M.Equipes[0]).ObjetEquipe.NomCourtEquipe.Length > 13 ? ((EquipeMatch)this._M.Equipes[0]).ObjetEquipe.AbrevNom : ((EquipeMatch)this._M.Equipes[0]).ObjetEquipe.NomCourtEquipe;

                // Same length rule for the away team, Equipes[1], so a 13-character short name is
                // still shown in full.
                string away_temp = ((EquipeMatch)this._M.Equipes[1]).ObjetEquipe.NomCourtEquipe.Length > 13 ? ((EquipeMatch)this._M.Equipes[1]).ObjetEquipe.AbrevNom : ((EquipeMatch)this._M.Equipes[1]).ObjetEquipe.NomCourtEquipe;


                // 0 puts home on the left and 1 puts away on the left; any other value leaves team
                // names and records untouched.
                switch (LibMEMOIRE.Options.Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                {
                    case 0:

                        // Home team is on the left, matching column 0 in MAJ.
                        this.equipe_left.Text = home_temp;
                        this.equipe_right.Text = away_temp;


                        //équipe home à gauche

                        this.BilanLeft.Text = M.Score.BilanHome;
                        this.BilanRight.Text = M.Score.BilanAway;

                        break;
                    case 1:

                        //équipe away à gauche
                        this.equipe_right.Text = home_temp;
                        this.equipe_left.Text = away_temp;

                        // Records follow the swapped names, so the away record sits under the away
                        // team on the left.
                        this.BilanLeft.Text = M.Score.BilanAway;
                        this.BilanRight.Text = M.Score.BilanHome;


                        break;
                    default:
                        break;
                }


                // Suffix taken from the home team's sex and appended to the "JOUEURS" key, so the
                // plural word for the tie count matches the gender.
                this.femme = Design_SVC.RechercherStringSexe(((EquipeMatch)this._M.Equipes[0]).ObjetEquipe.Sexe);

                

                // Header order must match the slot order that MAJ writes: points, rebounds,
                // assists, steals, blocks, turnovers.
                this.textBlock1.Text = Localisation.GetStringFromResources("STATS_POINTS");
                this.textBlock2.Text = Localisation.GetStringFromResources("CARRIERE_T_7");
                this.textBlock3.Text = Localisation.GetStringFromResources("CARRIERE_T_9");
                this.textBlock4.Text = Localisation.GetStringFromResources("CARRIERE_T_8");
                this.textBlock5.Text = Localisation.GetStringFromResources("CARRIERE_T_10");
                this.textBlock6.Text = Localisation.GetStringFromResources("CARRIERE_T_11");
                 // Called last, once the match and suffix are set, so the tab already shows
                 // figures when it first appears.
                 this.MAJ();
            }
            catch (System.Exception ex)
            {
                // Logged with the type and method name and not rethrown, so whatever opened the
                // page carries on.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// Scans each team's players once and keeps, per category, the maximum, the first player
        /// reaching it, and how many players share it.
        /// </summary>
        private void MAJ()
        {
            // The outer try catches errors outside the player scan, such as a missing slot array.
            // Those errors stop the remaining columns from being written.
            try
            {
                // 0 = domicile
                // 1 = exterieur

                for (int j = 0; j <= 1; j += 1)
                {
                    // Each index stays -1 until some player beats the running maximum. If every
                    // player has 0 in a category, the index stays -1, the name shows the tie count
                    // when more than one player shares that 0, and the name is empty when only one
                    // does.
                    int indexPasses = -1;
                    int indexPoints = -1;
                    int indexRebonds = -1;
                    int indexInterceptions = -1;
                    int indexBallesPerdues = -1;
                    int indexContres = -1;

                    // Maxima start at 0, so players with 0 tie at first. For example, 12 players
                    // with no blocks show "12" plus the plural word and the value 0.
                    int maxPoints = 0;
                    int maxRebonds = 0;
                    int maxBallesPerdues = 0;
                    int maxPasses = 0;
                    int maxContres = 0;
                    int maxInterceptions = 0;
                    // Tie counters hold how many players equal the current maximum, and each
                    // resets to 1 when a higher value appears. Example: for steals of 2, 3, 3, 1,
                    // the count goes 0, 1, 2, 2 and the maximum ends at 3.
                    int nbInterceptions = 0;
                    int nbPoints = 0;
                    int nbRebonds = 0;
                    int nbPasses = 0;
                    int nbBallesPerdues = 0;
                    int nbContres = 0;

                    try
                    {
                        // Loops over indices 0 to NbJoueur minus one. A team with NbJoueur of 0
                        // skips the loop, so every value shows 0 and every name is empty.
                        for (int i = 0; i <= ((EquipeMatch)this._M.Equipes[j]).NbJoueur - 1; i += 1)
                        {
                            // Points are read once into a local, while the other categories read
                            // the player's Stats again for each comparison.
                            int PointsTempsReel = ((Statistiques)((JoueurMatch)this._M.Equipes[j].Joueurs[i]).Stats).Points;

                            // An equal value adds to the tie count, while a higher one resets the
                            // count to 1 and takes that player. For points 10, 14, 14, the result
                            // is max 14, count 2, index of the first 14.
                            if (maxPoints == PointsTempsReel)
                            {
                                nbPoints += 1;
                            }
                            else if (maxPoints < PointsTempsReel)
                            {
                                // Reads the same points value that PointsTempsReel already holds.
                                maxPoints = ((Statistiques)((JoueurMatch)this._M.Equipes[j].Joueurs[i]).Stats).Points;
                                indexPoints = i;
                                nbPoints = 1;
                            }

                            // Rebounds are defensive plus offensive.
                            if (maxRebonds == ((Statistiques)((JoueurMatch)this._M.Equipes[j].Joueurs[i]).Stats).RebondsDef + ((Statistiques)((JoueurMatch)this._M.Equipes[j].Joueurs[i]).Stats).RebondsOff)
                            {
                                nbRebonds += 1;
                            }
                            else if (maxRebonds < ((Statistiques)((JoueurMatch)this._M.Equipes[j].Joueurs[i]).Stats).RebondsDef + ((Statistiques)((JoueurMatch)this._M.Equipes[j].Joueurs[i]).Stats).RebondsOff)
                            {
                                // Example: 3 defensive plus 2 offensive rebounds gives 5. With a
                                // current maximum of 4, this player becomes the leader with a
                                // count of 1.
                                maxRebonds = ((Statistiques)((JoueurMatch)this._M.Equipes[j].Joueurs[i]).Stats).RebondsDef + ((Statistiques)((JoueurMatch)this._M.Equipes[j].Joueurs[i]).Stats).RebondsOff;
                                indexRebonds = i;
                                nbRebonds = 1;
                            }

                            // Turnovers use the same highest-value rule, so the player with the
                            // most turnovers is the one listed.
                            if (maxBallesPerdues == ((Statistiques)((JoueurMatch)this._M.Equipes[j].Joueurs[i]).Stats).BallesPerdues)
                            {
                                nbBallesPerdues += 1;
                            }
                            else if (maxBallesPerdues < ((Statistiques)((JoueurMatch)this._M.Equipes[j].Joueurs[i]).Stats).BallesPerdues)
                            {
                                maxBallesPerdues = ((Statistiques)((JoueurMatch)this._M.Equipes[j].Joueurs[i]).Stats).BallesPerdues;
                                indexBallesPerdues = i;
                                nbBallesPerdues = 1;
                            }

                            if (maxPasses == ((Statistiques)((JoueurMatch)this._M.Equipes[j].Joueurs[i]).Stats).PassesDecisives)
                            {
                                nbPasses += 1;
                            }
                            else if (maxPasses < ((Statistiques)((JoueurMatch)this._M.Equipes[j].Joueurs[i]).Stats).PassesDecisives)
                            {
                                maxPasses = ((Statistiques)((JoueurMatch)this._M.Equipes[j].Joueurs[i]).Stats).PassesDecisives;
                                indexPasses = i;
                                nbPasses = 1;
                            }

                            // Blocks: a player whose value equals the running maximum of 0 adds to
                            // the tie count without setting an index.
                            if (maxContres == ((Statistiques)((JoueurMatch)this._M.Equipes[j].Joueurs[i]).Stats).Contres)
                            {
                                nbContres += 1;
                            }
                            else if (maxContres < ((Statistiques)((JoueurMatch)this._M.Equipes[j].Joueurs[i]).Stats).Contres)
                            {
                                maxContres = ((Statistiques)((JoueurMatch)this._M.Equipes[j].Joueurs[i]).Stats).Contres;
                                indexContres = i;
                                nbContres = 1;
                            }

                            if (maxInterceptions == ((Statistiques)((JoueurMatch)this._M.Equipes[j].Joueurs[i]).Stats).Interceptions)
                            {
                                nbInterceptions += 1;
                            }
                            else if (maxInterceptions < ((Statistiques)((JoueurMatch)this._M.Equipes[j].Joueurs[i]).Stats).Interceptions)
                            {
                                maxInterceptions = ((Statistiques)((JoueurMatch)this._M.Equipes[j].Joueurs[i]).Stats).Interceptions;
                                indexInterceptions = i;
                                nbInterceptions = 1;
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // A failure part way through is logged, and the slots below are still
                        // written with the values gathered so far.
                        Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
                    }

                    // Reused for each category and cleared after each slot is written, so a name
                    // from one category never carries into the next.
                    string nom_joueur = string.Empty;

                    // A count of 1 shows the leader's short name; when no player is found, the
                    // name stays empty.
                    if (nbPoints > 1)
                    {
                        nom_joueur = nbPoints.ToString() + " " + Localisation.GetStringFromResources("JOUEURS" + this.femme);
                    }
                    else if (indexPoints >= 0)
                    {
                        nom_joueur = ((JoueurEtatCivil)((JoueurMatch)this._M.Equipes[j].Joueurs[indexPoints]).ObjetJoueur.EtatCivil).NomCourt;
                    }

                    // Mirrors the team order chosen in Init, so that with display type 1 home
                    // statistics go to the right column.
                    int index = j;

                    // Only value 1 swaps the columns, so home goes to slot 1 and away to slot 0.
                    // Every other value leaves home in column 0, including values that Init leaves
                    // without names.
                    switch (LibMEMOIRE.Options.Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                    {
                        case 0: break;

                        case 1:
                            if (j == 0)
                                index = 1;
                            else if (j == 1)
                                index = 0;
                            break;

                    }


                    // noms and valeurs must each have at least two entries with six texts each,
                    // indexed by column then category.
                    this.noms[index].texts[0].Text = nom_joueur;
                    // The value is written even when the name shows a tie count, so "3 players"
                    // appears next to the shared maximum.
                    this.valeurs[index].texts[0].Text = maxPoints.ToString();
                    nom_joueur = string.Empty;

                    if (nbRebonds > 1)
                    {
                        nom_joueur = nbRebonds.ToString() + " " + Localisation.GetStringFromResources("JOUEURS" + this.femme);
                    }
                    else if (indexRebonds >= 0)
                    {
                        nom_joueur = ((JoueurEtatCivil)((JoueurMatch)this._M.Equipes[j].Joueurs[indexRebonds]).ObjetJoueur.EtatCivil).NomCourt;
                    }
                    else
                    {
                        nom_joueur = string.Empty;
                    }

                    // Slot 1 holds rebounds and matches the second header set in Init.
                    this.valeurs[index].texts[1].Text = maxRebonds.ToString();
                    this.noms[index].texts[1].Text = nom_joueur;
                    nom_joueur = string.Empty;

                    if (nbPasses > 1)
                    {
                        nom_joueur = nbPasses.ToString() + " " + Localisation.GetStringFromResources("JOUEURS" + this.femme);
                    }
                    else if (indexPasses >= 0)
                    {
                        nom_joueur = ((JoueurEtatCivil)((JoueurMatch)this._M.Equipes[j].Joueurs[indexPasses]).ObjetJoueur.EtatCivil).NomCourt;
                    }
                    else
                    {
                        nom_joueur = string.Empty;
                    }

                    // Slot 2 holds assists, which come from PassesDecisives.
                    this.valeurs[index].texts[2].Text = maxPasses.ToString();
                    this.noms[index].texts[2].Text = nom_joueur;
                    nom_joueur = string.Empty;

                    if (nbInterceptions > 1)
                    {
                        nom_joueur = nbInterceptions.ToString() + " " + Localisation.GetStringFromResources("JOUEURS" + this.femme);
                    }
                    else if (indexInterceptions >= 0)
                    {
                        nom_joueur = ((JoueurEtatCivil)((JoueurMatch)this._M.Equipes[j].Joueurs[indexInterceptions]).ObjetJoueur.EtatCivil).NomCourt;
                    }
                    else
                    {
                        nom_joueur = string.Empty;
                    }

                    // Slot 3 holds steals, matching the fourth header in Init.
                    this.valeurs[index].texts[3].Text = maxInterceptions.ToString();
                    this.noms[index].texts[3].Text = nom_joueur;
                    nom_joueur = string.Empty;

                    if (nbContres > 1)
                    {
                        nom_joueur = nbContres.ToString() + " " + Localisation.GetStringFromResources("JOUEURS" + this.femme);
                    }
                    else if (indexContres >= 0)
                    {
                        nom_joueur = ((JoueurEtatCivil)((JoueurMatch)this._M.Equipes[j].Joueurs[indexContres]).ObjetJoueur.EtatCivil).NomCourt;
                    }
                    else
                    {
                        nom_joueur = string.Empty;
                    }

                    // Slot 4 holds blocks, matching the fifth header in Init.
                    this.valeurs[index].texts[4].Text = maxContres.ToString();
                    this.noms[index].texts[4].Text = nom_joueur;
                    nom_joueur = string.Empty;

                    if (nbBallesPerdues > 1)
                    {
                        nom_joueur = nbBallesPerdues.ToString() + " " + Localisation.GetStringFromResources("JOUEURS" + this.femme);
                    }
                    else if (indexBallesPerdues >= 0)
                    {
                        nom_joueur = ((JoueurEtatCivil)((JoueurMatch)this._M.Equipes[j].Joueurs[indexBallesPerdues]).ObjetJoueur.EtatCivil).NomCourt;
                    }
                    else
                    {
                        nom_joueur = string.Empty;
                    }

                    // Slot 5 holds turnovers, the last header in Init.
                    this.valeurs[index].texts[5].Text = maxBallesPerdues.ToString();
                    this.noms[index].texts[5].Text = nom_joueur;
                }
            }
            catch (System.Exception ex)
            {
                // Logged the same way as in Init. Any column already written keeps its new text.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// Recomputes only when GameSimulationController.DoitOnRafraichir agrees for this match.
        /// </summary>
        public void UpdateGUI(bool maj_ihm, bool after_long_simulation, int delay_compared_to_simulation, int encours)
        {
            // Passes the refresh flags and the stored match to the simulation controller. When it
            // returns false, the tab keeps the figures from the previous MAJ.
            if (GameSimulationController.DoitOnRafraichir(maj_ihm, after_long_simulation, delay_compared_to_simulation,this._M))
            {
                this.MAJ();
            }
        }

        /// <summary>
        /// Stopping the automatic refresh of this page
        /// </summary>
        public void StopRefresh()
        {

        }

        /// <summary>
        /// No work is needed here, because the figures are recomputed only through MAJ.
        /// </summary>
        public void UpdateGUIAfterChanges()
        {
        }

        public string GetTypePage()
        {
            // Returns the fixed key from ToString, which is the same for every instance of this
            // page.
            return this.ToString();
        }

        /// <summary>
        /// The page type key returned by GetTypePage.
        /// </summary>
        public override string ToString()
        {
            return "page_match_tops";
        }

        /// <summary>
        /// Releasing resources
        /// </summary>
        public void Dispose()
        {

            // Drops this page's references to the match and the slot arrays. The text controllers
            // themselves, and what they last displayed, are left as they are.
            this._M = null;

            this.noms = null;
            this.valeurs = null;
        }

        /// <summary>
        /// Layout hooks required by the page interface. This page does nothing on resize.
        /// </summary>
        public void Resizing()
        {
        }
        public void HasBeenResized()
        {
        }

    }
}
