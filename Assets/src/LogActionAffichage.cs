/*
 * Turns one logged match action into a ready-to-display play-by-play row: the acting team, the
 * player's short name and photo, a localised action label, an icon, an optional score and an
 * elapsed-time string. All values are computed once in the constructor from the match's teams and
 * rosters, the match display option and the game controller's sprite set, and are then only read
 * through properties. CreerInformationAAfficher is the entry point: it decides from the action
 * type whether the score is shown, and it turns any construction failure into a null result. The
 * constructor must assign _info before fetching the icon, because the icon lookup reads the action
 * back through Information.
 */
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Joue.Scores;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using UnityEngine;

using LibMEMOIRE.Options;
using LibLOCA;

public class LogActionAffichage : IDisposable
{
    /// <summary>
    /// Prefixed to the method name in the exception report written by CreerInformationAAfficher.
    /// </summary>
    private const string nomClasse = "LogActionAffichage";
    private LogAction _info;
    /// <summary>
    /// Kept only as a reference after construction; nothing in this class reads it again once the
    /// constructor ends.
    /// </summary>
    private MatchJoue _match;
    private string _nomJoueur;
    /// <summary>
    /// The team chosen in the constructor; PlayByPlayController's AddRow takes the row tint from
    /// its jersey colour and the logo from its team object.
    /// </summary>
    private EquipeMatchJoue _equipeObjet;
    private string _nomAction;
    /// <summary>
    /// Stays null unless displayScore is true and the display option is 0 or 1.
    /// </summary>
    private string _score;
    private string _temps;
    private Texture2D _photoJoueur;
    private Texture2D _textureAction;

    /// <summary>
    /// Exceptions from the team or roster lookups, the localisation calls or the sprite lookup are
    /// not caught here; they propagate to the caller, and CreerInformationAAfficher catches them.
    /// </summary>
    public LogActionAffichage(LogAction info, MatchJoue match, bool displayScore)
    {
        // Must come before the icon lookup further down, which reads the action type through the
        // Information property.
        _info = info;
        _match = match;
        // The match holds two teams. Index 0 is used when the action's team id matches it; any
        // other id falls to index 1, even one that matches neither team.
        byte numEquipe = 0;
        if (_match.Equipes[numEquipe].ObjetEquipe.IdEquipe != info.IdEquipe)
            numEquipe = 1;
        // The same index selects the roster used for the player lookup, so the team and player
        // shown always come from one entry of Equipes.
        _equipeObjet = _match.Equipes[numEquipe];
        // The player is found by rank within the chosen team's roster, so the action's player must
        // belong to that team.
        Joueur joueur = _match.Equipes[numEquipe].Joueurs[_match.Equipes[numEquipe].RechercherRangJoueurAPartirDeLId(info.IdJoueur)].ObjetJoueur;
        _photoJoueur = Joueurs_SVC.RechercherLienPhoto(joueur);
        // The short form of the player's civil name is what the row shows in its name column.
        _nomJoueur = joueur.EtatCivil.NomCourt;

        // Action types not listed here leave _nomAction null, and that row shows an empty action
        // label.
        switch (info.TypeAction)
        {
            case Simulation.TypeAction.REUSSIR_TIR_TROIS_POINTS:
                _nomAction = Localisation.GetStringFromResources("GAME_LOG_ACTION_3PTS_MADE");
                break;
            case Simulation.TypeAction.RATER_TIR_TROIS_POINTS:
                _nomAction = Localisation.GetStringFromResources("GAME_LOG_ACTION_3PTS_MISSED");
                break;
            // The three two-point variants share one label per outcome, so the row does not tell
            // them apart; only their icons could differ, and they share those too.
            case Simulation.TypeAction.REUSSIR_TIR_DEUX_POINTS_DANS_LA_RAQUETTE:
            case Simulation.TypeAction.REUSSIR_TIR_DEUX_POINTS_EN_FIN_DE_24_SECONDES:
            case Simulation.TypeAction.REUSSIR_TIR_DEUX_POINTS_HORS_RAQUETTE:
                _nomAction = Localisation.GetStringFromResources("GAME_LOG_ACTION_2PTS_MADE");
                break;
            case Simulation.TypeAction.RATER_TIR_DEUX_POINTS_DANS_LA_RAQUETTE:
            case Simulation.TypeAction.RATER_TIR_DEUX_POINTS_EN_FIN_DE_24_SECONDES:
            case Simulation.TypeAction.RATER_TIR_DEUX_POINTS_HORS_RAQUETTE:
                _nomAction = Localisation.GetStringFromResources("GAME_LOG_ACTION_2PTS_MISSED");
                break;
            case Simulation.TypeAction.REUSSIR_LANCER_FRANC:
                _nomAction = Localisation.GetStringFromResources("GAME_LOG_ACTION_1PT_MADE");
                break;
            case Simulation.TypeAction.RATER_LANCER_FRANC:
                _nomAction = Localisation.GetStringFromResources("GAME_LOG_ACTION_1PT_MISSED");
                break;
            case Simulation.TypeAction.DEPOSSEDER:
                _nomAction = Localisation.GetStringFromResources("GAME_LOG_ACTION_STEAL");
                break;
            case Simulation.TypeAction.MARCHER_BALLE_EN_MAIN:
                _nomAction = Localisation.GetStringFromResources("GAME_LOG_ACTION_TRAVELLING");
                break;
            case Simulation.TypeAction.PERDRE_LA_BALLE:
                _nomAction = Localisation.GetStringFromResources("GAME_LOG_ACTION_TURNOVER");
                break;
            case Simulation.TypeAction.FAUTE_DEFENSIVE:
                _nomAction = Localisation.GetStringFromResources("GAME_LOG_ACTION_DEFENSIVE_FOUL");
                break;
            case Simulation.TypeAction.FAUTE_OFFENSIVE:
                _nomAction = Localisation.GetStringFromResources("GAME_LOG_ACTION_OFFENSIVE_FOUL");
                break;
            case Simulation.TypeAction.SUBIR_FAUTE:
                _nomAction = Localisation.GetStringFromResources("GAME_LOG_ACTION_FAUTE_PROVOQUEE");
                break;
            case Simulation.TypeAction.CONTRER:
                _nomAction = Localisation.GetStringFromResources("GAME_LOG_ACTION_CONTRE");
                break;
            case Simulation.TypeAction.CONTRER_TIR:
                _nomAction = Localisation.GetStringFromResources("GAME_LOG_ACTION_TIR_CONTRE");
                break;
            case Simulation.TypeAction.COUP_DEFENSIF:
                _nomAction = Localisation.GetStringFromResources("GAME_LOG_ACTION_DEFENSIVE_REBOUND");
                break;
            case Simulation.TypeAction.COUP_OFFENSIF:
                _nomAction = Localisation.GetStringFromResources("GAME_LOG_ACTION_OFFENSIVE_REBOUND");
                break;
            case Simulation.TypeAction.PASSE_DECISIVE:
                _nomAction = Localisation.GetStringFromResources("GAME_LOG_ACTION_ASSIST");
                break;
        }

        // The icon comes from a separate switch whose fallback differs, so every action type gets
        // a texture even without a label.
        _textureAction = GetDataTemplateFromInformation().texture;

        // Only made shots and made free throws carry a score, as decided by
        // CreerInformationAAfficher. Other rows keep a null score, which the grid shows as empty.
        if (displayScore)
        {
            // Option 0 shows home first and option 1 shows away first. Any other value leaves the
            // score null.
            switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
            {
                case 0:
                    _score = info.ScoreHome + " - " + info.ScoreAway;
                    break;
                case 1:
                    _score = info.ScoreAway + " - " + info.ScoreHome;
                    break;
            }
        }

        // TempsEcoule is in milliseconds. For example, 754321 ms gives 12 minutes, and the
        // remaining 34321 ms becomes 34 seconds by integer division.
        int minutes = Convert.ToInt32(Math.Floor((decimal)info.TempsEcoule / (decimal)(1000 * 60)));
        int secondes = (info.TempsEcoule - minutes * 60 * 1000) / 1000;
        // Seconds are padded to two digits, so 5 seconds reads "12:05" rather than "12:5", with a
        // localised separator.
        if (secondes < 10)
            _temps = minutes.ToString() + LibLOCA.Localisation.GetColon() + "0" + secondes.ToString();
        else
            _temps = minutes.ToString() + LibLOCA.Localisation.GetColon() + secondes.ToString();
    }

    #region IDisposable Support

    /// <summary>
    /// Only the action, photo and match references are cleared. The name, team, label, score, time
    /// and icon fields keep their values, so the properties still return them after disposal.
    /// </summary>
    public void Dispose()
    {
        _info = null;
        _photoJoueur = null;
        _match = null;
    }
    #endregion IDisposable Support

    /// <summary>
    /// Assigning a new action does not recompute anything, so the name, label, score, time and icon
    /// still describe the action given to the constructor.
    /// </summary>
    public LogAction Information
    {
        get { return _info; }
        set { _info = value; }
    }

    public string NomJoueur
    {
        get { return _nomJoueur; }
    }

    public EquipeMatchJoue EquipeObjet
    {
        get { return _equipeObjet; }
    }

    public string NomAction
    {
        get { return _nomAction; }
    }

    public string Score
    {
        get { return _score; }
    }

    public string Temps
    {
        // Minutes are neither padded nor capped at 59, so 3,665,000 ms reads "61" plus the
        // localised colon plus "05".
        get { return _temps; }
    }

    public Texture2D PhotoJoueur
    {
        get { return _photoJoueur; }
    }

    /// <summary>
    /// Derived from the sprite picked by action type; every action type yields one, since the
    /// lookup has a fallback.
    /// </summary>
    public Texture2D TextureAction
    {
        get { return _textureAction; }
    }

    /// <summary>
    /// Made shots get a score column. Any exception is logged and null is returned, so callers
    /// receive null instead of the exception.
    /// </summary>
    public static LogActionAffichage CreerInformationAAfficher(LogAction objet, MatchJoue match)
    {
        // If the constructor throws, no assignment happens and this null is what the method
        // returns, so callers must handle a null row.
        LogActionAffichage retour = null;
        try
        {
            // Only made shots and made free throws get a score. Missed shots, fouls, rebounds and
            // every other type, including unlisted ones, are built without it.
            switch (objet.TypeAction)
            {
                case Simulation.TypeAction.REUSSIR_TIR_TROIS_POINTS:
                case Simulation.TypeAction.REUSSIR_TIR_DEUX_POINTS_DANS_LA_RAQUETTE:
                case Simulation.TypeAction.REUSSIR_TIR_DEUX_POINTS_EN_FIN_DE_24_SECONDES:
                case Simulation.TypeAction.REUSSIR_TIR_DEUX_POINTS_HORS_RAQUETTE:
                case Simulation.TypeAction.REUSSIR_LANCER_FRANC:
                    retour = new LogActionAffichage(objet, match, true);
                    break;
                default:
                    retour = new LogActionAffichage(objet, match, false);
                    break;
            }
        }
        catch (Exception ex)
        {
            // Reports the exception under this class and the current method name, then falls
            // through so that null is returned.
            Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
        }
        return retour;
    }

    /// <summary>
    /// Unmatched types fall back to the missed three-pointer icon. CONTRER (blocker) and
    /// CONTRER_TIR (blocked shooter) get different icons.
    /// </summary>
    private Sprite GetDataTemplateFromInformation()
    {
        // Relies on _info having been set by the constructor before this method is called.
        switch (this.Information.TypeAction)
        {
            case Simulation.TypeAction.REUSSIR_TIR_TROIS_POINTS:
                // The sprites come from the shared GameController.This instance, so it and its
                // Sprites set must exist before any row is built.
                return GameController.This.Sprites.Game_3pts_made;
            case Simulation.TypeAction.RATER_TIR_TROIS_POINTS:
                return GameController.This.Sprites.Game_3pts_missed;
            case Simulation.TypeAction.FAUTE_DEFENSIVE:
                return GameController.This.Sprites.Game_foul_defensive;
            case Simulation.TypeAction.REUSSIR_TIR_DEUX_POINTS_DANS_LA_RAQUETTE:
            case Simulation.TypeAction.REUSSIR_TIR_DEUX_POINTS_EN_FIN_DE_24_SECONDES:
            case Simulation.TypeAction.REUSSIR_TIR_DEUX_POINTS_HORS_RAQUETTE:
                return GameController.This.Sprites.Game_2pts_made;
            case Simulation.TypeAction.RATER_TIR_DEUX_POINTS_DANS_LA_RAQUETTE:
            case Simulation.TypeAction.RATER_TIR_DEUX_POINTS_EN_FIN_DE_24_SECONDES:
            case Simulation.TypeAction.RATER_TIR_DEUX_POINTS_HORS_RAQUETTE:
                return GameController.This.Sprites.Game_2pts_missed;
            case Simulation.TypeAction.REUSSIR_LANCER_FRANC:
                return GameController.This.Sprites.Game_lf_made;
            case Simulation.TypeAction.RATER_LANCER_FRANC:
                return GameController.This.Sprites.Game_lf_missed;
            case Simulation.TypeAction.PASSE_DECISIVE:
                return GameController.This.Sprites.Game_assist;
            case Simulation.TypeAction.FAUTE_OFFENSIVE:
                return GameController.This.Sprites.Game_foul_offensive;
            case Simulation.TypeAction.CONTRER:
                return GameController.This.Sprites.Game_block;
            case Simulation.TypeAction.COUP_DEFENSIF:
            // Defensive and offensive rebounds share one icon; only the label tells them apart.
            case Simulation.TypeAction.COUP_OFFENSIF:
                return GameController.This.Sprites.Game_rebound;
            case Simulation.TypeAction.CONTRER_TIR:
                return GameController.This.Sprites.Game_blocked_shot;
            case Simulation.TypeAction.MARCHER_BALLE_EN_MAIN:
            // Travelling and losing the ball share the turnover icon, while their labels differ.
            case Simulation.TypeAction.PERDRE_LA_BALLE:
                return GameController.This.Sprites.Game_turnover;
            case Simulation.TypeAction.DEPOSSEDER:
                return GameController.This.Sprites.Game_steal;
            case Simulation.TypeAction.SUBIR_FAUTE:
                return GameController.This.Sprites.Game_foul_drawn;
            default:
                return GameController.This.Sprites.Game_3pts_missed;
        }
    }
}
