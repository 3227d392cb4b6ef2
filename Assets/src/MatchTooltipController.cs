/*
 * Fills a match tooltip: the two team logos and short names, the score, the competition name, logo
 * and phase, the date, a per-period score grid and a man-of-the-match line. SetMatch is the only
 * entry point: it loads the match, its full result and both teams into fields, resolves the
 * competition, and then calls RemplirInfosMatch, whose three helpers read those fields. The
 * helpers must therefore run only after SetMatch has set every field. Each helper catches and logs
 * its own exceptions, so a failure in one section leaves the other sections filled.
 */
using LibLOCA;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.Matchs;
using LibMEMOIRE.Options;
using LibSVC.Calendriers;
using LibSVC.Competitions;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Statistiques;
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using LibCONSTANTES.Competitions;

public class MatchTooltipController
           : MonoBehaviour
{
    /// <summary>
    /// Period header labels, one per period slot, used as a pair with valeurs_qt at the same index;
    /// valeurs_qt must be at least as long, because the loops bound the index by titre_qt.Length
    /// only.
    /// </summary>
    public ExtendedTextController[] titre_qt;

    public ExtendedTextController[] valeurs_qt;

    public ExtendedImageController image_equipe_gauche;

    public ExtendedImageController image_equipe_droite;

    public ExtendedTextController textBlock_equipe_gauche;

    public ExtendedTextController textBlock_equipe_droite;

    public ExtendedTextController textBlock_score;

    public ExtendedTextController textBlock_nom_competition;

    public ExtendedImageController image_competition;

    public ExtendedTextController textblock_phase;

    public ExtendedTextController textblock_date;

    /// <summary>
    /// Container for the per-period slots; it is hidden when there is no per-period score to show.
    /// </summary>
    public GameObject grid_score_par_qt;

    public ExtendedTextController label_homme_match;

    public Assets.Scripts.UIElements.ExtendedGrid ContentGrid;

    /// <summary>
    /// Match, result, competition and both displayed teams, all set by SetMatch and read by the
    /// filling helpers.
    /// </summary>
    private CalendrierMatch _game;

    private ResultatMatch _result;

    private Competition _competition;

    /// <summary>
    /// Teams in screen order, not home/away order; which one is home depends on the display option
    /// read in SetMatch.
    /// </summary>
    private Equipe equipe_gauche;

    private Equipe equipe_droite;

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// A positive id loads and shows the match; zero or a negative id, or any exception while
    /// loading, hides the tooltip through GameController instead.
    /// </summary>
    public void SetMatch(int id_match)
    {
        try
        {
            if (id_match > 0)
            {
                this._game = Calendrier_SVC.RechercherMatchParId(id_match);
                this._result = Calendrier_SVC.RechercherResultatCompletMatch(id_match);
                // Both sides are cleared first, so no team from a previously shown match can
                // remain if the switch below assigns nothing.
                this.equipe_gauche = null;
                this.equipe_droite = null;

                // Mode 0 puts the home team on the left and mode 1 puts it on the right; the score
                // string is shown as stored, whatever the mode.
                switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                {
                    case 0:
                        this.equipe_gauche = Equipes_SVC.RechercherEquipeParId(this._game.EquipeHome);
                        this.equipe_droite = Equipes_SVC.RechercherEquipeParId(this._game.EquipeAway);
                        break;
                    case 1:
                        this.equipe_droite = Equipes_SVC.RechercherEquipeParId(this._game.EquipeHome);
                        this.equipe_gauche = Equipes_SVC.RechercherEquipeParId(this._game.EquipeAway);
                        break;
                }

                // The competition is resolved from the match's parameters together with the left
                // team's sex.
                this._competition = Competitions_SVC.RechercherCompetitionDepuisLesParametres(this._game.IdCompetition, this._game.Type_competition, this._game.Pays_id, this.equipe_gauche.Sexe);

                this.image_equipe_gauche.SetDefaultSizeLogo(Styles.LogoSize.Normal);
                this.image_equipe_gauche.SetupTeam(this.equipe_gauche, true, false);

                this.image_equipe_droite.SetDefaultSizeLogo(Styles.LogoSize.Normal);
                this.image_equipe_droite.SetupTeam(this.equipe_droite, true, false);

                this.textBlock_equipe_gauche.Text = this.equipe_gauche.NomCourtEquipe;
                this.textBlock_equipe_droite.Text = this.equipe_droite.NomCourtEquipe;
                this.textBlock_score.Text = this._result.ScoreStr;

                // Runs only after every field above has been set, since the helpers read them.
                this.RemplirInfosMatch();
            }
            else
            {
                GameController.This.CacherBulleAideMatch(false);
            }
        }
        catch (Exception ex)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("SetMatch"));
            GameController.This.CacherBulleAideMatch(false);
        }
    }

    private void RemplirInfosMatch()
    {
        this.RemplirLesInfosDuMatch();
        this.RemplirLeScoreParQT();
        this.RemplirHommeDuMatch();
    }

    /// <summary>
    /// For a friendly match, the competition name becomes the localized friendly label and the logo
    /// and phase are hidden; otherwise the name, logo and phase come from _competition. The date is
    /// written in both cases.
    /// </summary>
    private void RemplirLesInfosDuMatch()
    {
        try
        {
            if (this._game.Type_competition == Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE)
            {
                try
                {
                    this.textBlock_nom_competition.Text = Localisation.GetStringFromResources("AMICAL");
                }
                catch
                {
                    this.textBlock_nom_competition.Text = string.Empty;
                }

                this.image_competition.gameObject.SetActive(false);
                this.textblock_phase.gameObject.SetActive(false);
            }
            else
            {
                this.textBlock_nom_competition.Text = this._competition.NomCompetition;

                try
                {
                    this.image_competition.SetDefaultSizeLogo(Styles.LogoSize.Normal);
                    this.image_competition.SetupCompetition(this._competition, true, false);
                }
                catch
                {
                    this.image_competition.gameObject.SetActive(false);
                }

                // The match day is cast to int for the phase lookup; an empty result hides the
                // phase line below.
                this.textblock_phase.Text = Competitions_SVC.RechercherPhaseFromChampionnat(this._competition.Id, this._game.IdPhase, (int)this._game.Journee);

                if (textblock_phase.Text.Length > 0)
                    textblock_phase.gameObject.SetActive(true);
                else
                    textblock_phase.gameObject.SetActive(false);
            }

            // The "d" format gives the short date pattern of the current localization culture.
            this.textblock_date.Text = this._game.DateDuMatch.ToString("d", Localisation.CurrentCulture);
        }
        catch (Exception ex)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RemplirLesInfosDuMatch"));
        }
    }

    /// <summary>
    /// Builds a single line: the localized title, the player's short name, his team in brackets,
    /// one scoring summary, then rebounds, assists and steals, each added only when it reaches its
    /// threshold. The label stays hidden when the result has no man of the match or when his stats
    /// or player record are not found.
    /// </summary>
    private void RemplirHommeDuMatch()
    {
        try
        {
            bool visible = false;

            if (this._result.HommeDuMatch > 0)
            {
                var stat = Statistiques_SVC.RechercherLesStatistiquesDUnMatchPourUnJoueur(this._result.IdMatch, this._result.HommeDuMatch);
                var joueur = Joueurs_SVC.RechercherJoueurParId(this._result.HommeDuMatch);

                if (stat != null && joueur != null)
                {
                    string strSexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

                    var strbld = new StringBuilder();
                    strbld.Append(Localisation.GetStringFromResources("HOMME_DU_MATCH" + strSexe) + Localisation.GetColon());

                    strbld.Append(joueur.EtatCivil.NomCourt);

                    // The team name is appended only when the stat's team is one of the two
                    // displayed teams; otherwise no bracket is written.
                    if (stat.IdEquipe == this.equipe_gauche.IdEquipe)
                        strbld.Append(" (" + this.equipe_gauche.NomCourtEquipe + ") ");
                    else if (stat.IdEquipe == this.equipe_droite.IdEquipe)
                        strbld.Append(" (" + this.equipe_droite.NomCourtEquipe + ") ");

                    // At most one scoring form is chosen: first the 2-point form when that
                    // percentage is above 50, then the 3-point form when the percentage is above
                    // 45 and more than 3 were made, otherwise plain points. For example, 40% on
                    // twos and 50% with 4 threes made selects the 3-point form.
                    if (stat._Pourcentage2pts > 50)
                    {
                        // Placeholders are replaced from longest to shortest because "#nb" is a
                        // prefix of "#nb2" to "#nb4"; replacing "#nb" first would break the longer
                        // tokens.
                        strbld.Append(Localisation.GetStringFromResources("STATS_POINTS_ABREV")
                            .Replace("#nb4", stat._Pourcentage2pts.ToString())
                            .Replace("#nb3", stat.TirsTentes.ToString())
                            .Replace("#nb2", stat.TirsReussis.ToString())
                            .Replace("#nb", stat.Points.ToString()));
                    }
                    else if (stat._Pourcentage3pts > 45 && stat.TroisPtsReussi > 3)
                    {
                        strbld.Append(Localisation.GetStringFromResources("STATS_POINTS_ABREV_3PTS")
                            .Replace("#nb4", stat._Pourcentage3pts.ToString())
                            .Replace("#nb3", stat.TroisPtsTente.ToString())
                            .Replace("#nb2", stat.TroisPtsReussi.ToString())
                            .Replace("#nb", stat.Points.ToString()));
                    }
                    else
                        strbld.Append(stat.Points + " " + Localisation.GetStringFromResources("STATS_POINTS").ToLower());

                    // Rebounds and assists need at least 5 to be shown and steals need at least 3,
                    // each one prefixed with a comma.
                    if (stat.Rebonds >= 5)
                        strbld.Append(", " + stat.Rebonds + " " + Localisation.GetStringFromResources("STAT_REBOND").ToLower());

                    if (stat.PassesDecisives >= 5)
                        strbld.Append(", " + stat.PassesDecisives + " " + Localisation.GetStringFromResources("CARRIERE_T_9").ToLower());

                    if (stat.Interceptions >= 3)
                        strbld.Append(", " + stat.Interceptions + " " + Localisation.GetStringFromResources("CARRIERE_T_8").ToLower());

                    this.label_homme_match.Text = strbld.ToString();
                    visible = true;
                }
            }


            if (visible)
                this.label_homme_match.gameObject.SetActive(true);
            else
                this.label_homme_match.gameObject.SetActive(false);
        }
        catch (Exception ex)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RemplirHommeDuMatch"));
        }
    }

    /// <summary>
    /// Shows one slot per period entry when all entries fit. When there are more entries than slots
    /// and the competition defines fewer regular periods than there are entries, the regular
    /// periods fill the first slots and one more slot shows the entry at index NbQuartTemps. In
    /// every other case with too many entries, the whole grid is hidden.
    /// </summary>
    private void RemplirLeScoreParQT()
    {
        try
        {
            if (this._result.ScoreParQT.Count > 0)
            {
                this.grid_score_par_qt.gameObject.SetActive(true);

                if (this._result.ScoreParQT.Count > this.titre_qt.Length)
                {
                    if (this._competition.Regles.NbQuartTemps < this._result.ScoreParQT.Count)
                    {
                        for (int i = 0; i < this._competition.Regles.NbQuartTemps; i++)
                        {
                            this.titre_qt[i].gameObject.SetActive(true);
                            this.valeurs_qt[i].gameObject.SetActive(true);

                            var strQT = string.Empty;

                            // Numbers past the regular period count are labelled as overtime,
                            // counted from 1: with 4 periods, NumeroQT 5 gives the ABREV_PR prefix
                            // followed by 1, and NumeroQT 3 gives the ABREV_QUART prefix followed
                            // by 3.
                            if (this._result.ScoreParQT[i].NumeroQT > this._competition.Regles.NbQuartTemps)
                                strQT = Localisation.GetStringFromResources("ABREV_PR") + (this._result.ScoreParQT[i].NumeroQT - this._competition.Regles.NbQuartTemps).ToString();
                            else
                                strQT = Localisation.GetStringFromResources("ABREV_QUART") + this._result.ScoreParQT[i].NumeroQT.ToString();

                            this.titre_qt[i].Text = strQT;
                            this.valeurs_qt[i].Text = this._result.ScoreParQT[i].ScoreStr;
                        }


                        int nbQt = this._competition.Regles.NbQuartTemps;

                        int ScoreHomeProlongations = this._result.ScoreParQT.Where(u => u.NumeroQT >= nbQt).Sum(u => u.ScoreHome);
                        int ScoreAwayProlongations = this._result.ScoreParQT.Where(u => u.NumeroQT >= nbQt).Sum(u => u.ScoreAway);

                        var strQT1 = string.Empty;

                        // Index nbQt is the first entry after the regular ones; for example, with
                        // 4 periods, 7 entries and 5 slots, slots 0 to 3 show the regular quarters
                        // and slot 4 shows only the entry at index 4, labelled overtime 1 when its
                        // NumeroQT is 5.
                        if (this._result.ScoreParQT[nbQt].NumeroQT > this._competition.Regles.NbQuartTemps)
                            strQT1 = Localisation.GetStringFromResources("ABREV_PR") + (this._result.ScoreParQT[nbQt].NumeroQT - this._competition.Regles.NbQuartTemps).ToString();
                        else
                            strQT1 = Localisation.GetStringFromResources("ABREV_QUART") + this._result.ScoreParQT[nbQt].NumeroQT.ToString();

                        this.titre_qt[nbQt].gameObject.SetActive(true);
                        this.valeurs_qt[nbQt].gameObject.SetActive(true);
                        this.titre_qt[nbQt].Text = strQT1;
                        this.valeurs_qt[nbQt].Text = this._result.ScoreParQT[nbQt].ScoreStr;

                        // The slots after the one filled just above are hidden.
                        for (int i = nbQt + 1; i < this.titre_qt.Length; i++)
                        {
                            this.titre_qt[i].gameObject.SetActive(false);
                            this.valeurs_qt[i].gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        this.grid_score_par_qt.gameObject.SetActive(false);
                    }
                }
                else
                {
                    // i is declared outside the loop so that the second loop hides the leftover
                    // slots, starting at the first slot with no entry: 4 entries and 6 slots hide
                    // slots 4 and 5.
                    int i = 0;

                    for (; i < this._result.ScoreParQT.Count; i++)
                    {
                        this.titre_qt[i].gameObject.SetActive(true);
                        this.valeurs_qt[i].gameObject.SetActive(true);
                        var strQT = string.Empty;

                        if (this._result.ScoreParQT[i].NumeroQT > this._competition.Regles.NbQuartTemps)
                            strQT = Localisation.GetStringFromResources("ABREV_PR") + (this._result.ScoreParQT[i].NumeroQT - this._competition.Regles.NbQuartTemps).ToString();
                        else
                            strQT = Localisation.GetStringFromResources("ABREV_QUART") + this._result.ScoreParQT[i].NumeroQT.ToString();

                        this.titre_qt[i].Text = strQT;
                        this.valeurs_qt[i].Text = this._result.ScoreParQT[i].ScoreStr;
                    }

                    for (; i < this.titre_qt.Length; i++)
                    {
                        this.titre_qt[i].gameObject.SetActive(false);
                        this.valeurs_qt[i].gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                this.grid_score_par_qt.gameObject.SetActive(false);
            }
        }
        catch (Exception ex)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RemplirLeScoreParQT"));
        }
    }
}
