/*
 * Shows up to three standout players of one team before a match. Init stores the parent screen,
 * team and match and sizes the photos for the screen height. Remplir then loads the team's lineup,
 * attaches a match player object to each entry, picks players into _joueursASuivre and fills one
 * slot per pick. Picks come from a fixed sequence of criteria: points, evaluation, titles, then
 * season average and points again. Each criterion skips goalkeepers and players already chosen.
 * Each step catches and logs its own exceptions, so a failure in one selection step does not stop
 * the next.
 */
using LibMETIER.IHM;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using LibMETIER.Calendrier;
using LibMEMOIRE.Options;
using LibTRANSVERSE.Helper;

public class MainPlayerPregameController : MonoBehaviour, IPageBPM, IDisposable {

    public GameObject grid_principale;

    public ExtendedImageController photo1;
    public ExtendedImageController photo2;
    public ExtendedImageController photo3;

    public Assets.Scripts.UIElements.ExtendedGrid joueur1;
    public Assets.Scripts.UIElements.ExtendedGrid joueur2;
    public Assets.Scripts.UIElements.ExtendedGrid joueur3;

    public ExtendedTextController joueur_nom1;
    public ExtendedTextController joueur_nom2;
    public ExtendedTextController joueur_nom3;

    public ExtendedTextController texte_joueur1;
    public ExtendedTextController texte_joueur2;
    public ExtendedTextController texte_joueur3;

    public ExtendedImageController valeur1;
    public ExtendedImageController valeur2;
    public ExtendedImageController valeur3;

    public StatisticsPregameController _parent;

    /// <summary>
    /// Criterion tags stored as Item2 of each pick; RemplirJoueur switches on them to choose the
    /// caption.
    /// </summary>
    private const byte TYPE_POINTS = 0;
    private const byte TYPE_EVAL = 1;
    private const byte TYPE_MOYENNE = 2;
    private const byte TYPE_PALMARES = 3;
    /// <summary>
    /// Each pick is (player id, criterion tag, value behind the pick). List order is slot order,
    /// and no selection step adds to it once it holds three.
    /// </summary>
    private List<Tuple<int, byte, double>> _joueursASuivre;
    /// <summary>
    /// The field is public and gets reassigned. For the user's team it can be the very list held by
    /// the parent's tactics, and the average step replaces it with a filtered, re-sorted list.
    /// </summary>
    public List<LibMETIER.Equipes.CompositionEquipe> _composition;
    private int id_equipe;
    private LibMETIER.Calendrier.CalendrierMatch cm;
    /// <summary>
    /// When set, slot three stays hidden even if a third pick exists.
    /// </summary>
    private bool _joueur3Cache;

    public MainPlayerPregameController() {

    }

    public void Init(StatisticsPregameController parent, int _id_equipe, CalendrierMatch _cm) {
        _joueursASuivre = new List<Tuple<int, byte, double>>();
        _parent = parent;
        cm = _cm;
        this.id_equipe = _id_equipe;
        // Sizing here also sets _joueur3Cache, before any Remplir call reads it.
        ModifierLaTailleEnFonctionDeLaResolution(Screen.width, Screen.height);
    }

    public void Remplir() {
        try {
            _joueursASuivre = new List<Tuple<int, byte, double>>();

            // For the user's own team the lineup comes from the grandparent's tactics object.
            // Other teams are loaded from the service.
            if (id_equipe == _parent._parent.equipeUser)
            {
                _composition = _parent._parent.tactiques._compositions;
            }
            else
            {
                _composition = LibSVC.Tactiques.Tactiques_SVC.RechercherLesCompositionsDeLEquipe(id_equipe);
            }

            // Each entry gets a JoueurMatch built from the player record and the grandparent
            // match's competition and phase. The average step and RemplirJoueur read ObjetJoueur
            // through it, so this must run before selection.
            for (int i = 0; i < _composition.Count; i++)
            {
                _composition[i].JoueurObjetMatch = new LibMETIER.Matchs.JoueurMatch(LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(_composition[i].IdJoueur), _composition[i].IdEquipe, _parent._parent._cm.IdCompetition, _parent._parent._cm.IdPhase, 0, _composition[i]);
            }

            RechercherLesJoueursASuivre(cm);
            RemplirInterface();

        } catch (Exception ex) { Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }
    }

    public LibMETIER.IHM.StateUserControl GetState() {
        return new StateUserControl();
    }

    public bool CanStillBeDisplayed() {
        return true;
    }

    public void RemplirBack(LibMETIER.IHM.StateUserControl state) {

    }

    private void RemplirInterface()
    {
        try
        {
            // Slots are filled in pick order and any slot without a pick is hidden, so an empty
            // list hides all three.
            if (_joueursASuivre.Count > 0)
            {
                RemplirJoueur(1);
            }
            else
            {
                joueur1.gameObject.SetActive(false);
            }

            if (_joueursASuivre.Count > 1)
            {
                RemplirJoueur(2);
            }
            else
            {
                joueur2.gameObject.SetActive(false);
            }

            if (_joueursASuivre.Count > 2)
            {
                RemplirJoueur(3);
            }
            else
            {
                joueur3.gameObject.SetActive(false);
            }

        }
        catch (Exception ex) { Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }
    }

    private void RemplirJoueur(int nb_joueur)
    {
        try
        {
            // First throws if the picked id is missing from _composition, which ends in the catch
            // and leaves that slot as it was.
            var cj = _composition.Where(u => u.IdJoueur == _joueursASuivre[nb_joueur - 1].Item1).First();

            var joueur = cj.JoueurObjetMatch.ObjetJoueur;

            string texte = String.Empty;

            // Captions round the value: a points or evaluation average of 12.46 shows as 12.5, and
            // title counts show as a whole number. An average pick has no caption, so its text
            // element is hidden below.
            switch (_joueursASuivre[nb_joueur - 1].Item2)
            {
                case TYPE_POINTS:
                    texte = LibLOCA.Localisation.GetStringFromResources("STATS_MOYENNE_POINTS_COMPETITION").Replace("#nb", Math.Round(_joueursASuivre[nb_joueur - 1].Item3, 1).ToString());
                    break;
                case TYPE_EVAL:
                    texte = LibLOCA.Localisation.GetStringFromResources("STATS_MOYENNE_EVALUATION_COMPETITION").Replace("#nb", Math.Round(_joueursASuivre[nb_joueur - 1].Item3, 1).ToString());
                    break;
                case TYPE_MOYENNE:
                    texte = string.Empty;
                    break;
                case TYPE_PALMARES:
                    texte = LibLOCA.Localisation.GetStringFromResources("STATS_NOMBRE_TITRES_JOUEUR").Replace("#nb", Math.Round(_joueursASuivre[nb_joueur - 1].Item3, 0).ToString());
                    break;
            }

            switch (nb_joueur)
            {
                case 1:
                    photo1.SetPath(LibSVC.Joueurs.Joueurs_SVC.RechercherLienPhoto(joueur));
                    joueur1.gameObject.SetActive(true);

                    joueur_nom1.SetText(joueur.EtatCivil.NomComplet, true, true);

                    if (texte.Length > 0)
                    {
                        texte_joueur1.gameObject.SetActive(true);
                        texte_joueur1.Text = texte;
                    }
                    else
                    {
                        texte_joueur1.Text = "aaa";
                        texte_joueur1.gameObject.SetActive(false);
                    }

                    // A negative Item1 hides the star image; otherwise a star sprite is chosen
                    // from that percentage. The tooltip is replaced only when Item2 is non-empty,
                    // so an empty Item2 keeps whatever tooltip was there before.
                    Tuple<double, string, string> Niveaugar1 = LibSVC.Joueurs.Joueurs_SVC.RechercherLeNiveauDuJoueurParRapportALaCompetition(joueur, cm.IdCompetition);
                    if (Niveaugar1.Item1 >= 0)
                    {
                        valeur1.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(Niveaugar1.Item1).texture);
                        if (Niveaugar1.Item2.Length > 0)
                        {
                            valeur1.Tooltip = Niveaugar1.Item2;
                        }
                        valeur1.gameObject.SetActive(true);
                    }
                    else
                    {
                        valeur1.gameObject.SetActive(false);
                    }

                    break;
                case 2:
                    photo2.SetPath(LibSVC.Joueurs.Joueurs_SVC.RechercherLienPhoto(joueur));
                    joueur2.gameObject.SetActive(true);

                    joueur_nom2.SetText(joueur.EtatCivil.NomComplet, true, true);

                    if (texte.Length > 0)
                    {
                        texte_joueur2.gameObject.SetActive(true);
                        texte_joueur2.Text = texte;
                    }
                    else
                    {
                        texte_joueur2.Text = "aaa";
                        texte_joueur2.gameObject.SetActive(false);
                    }

                    Tuple<double, string, string> Niveaugar2 = LibSVC.Joueurs.Joueurs_SVC.RechercherLeNiveauDuJoueurParRapportALaCompetition(joueur, cm.IdCompetition);
                    if (Niveaugar2.Item1 >= 0)
                    {
                        valeur2.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(Niveaugar2.Item1).texture);
                        if (Niveaugar2.Item2.Length > 0)
                        {
                            valeur2.Tooltip = Niveaugar2.Item2;
                        }
                        valeur2.gameObject.SetActive(true);
                    }
                    else
                    {
                        valeur2.gameObject.SetActive(false);
                    }

                    break;
                case 3:
                    if (!_joueur3Cache)
                    {
                        photo3.SetPath(LibSVC.Joueurs.Joueurs_SVC.RechercherLienPhoto(joueur));
                        joueur3.gameObject.SetActive(true);

                        joueur_nom3.SetText(joueur.EtatCivil.NomComplet, true, true);

                        if (texte.Length > 0)
                        {
                            texte_joueur3.gameObject.SetActive(true);
                            texte_joueur3.Text = texte;
                        }
                        else
                        {
                            texte_joueur3.Text = "aaa";
                            texte_joueur3.gameObject.SetActive(false);
                        }

                        Tuple<double, string, string> Niveaugar3 = LibSVC.Joueurs.Joueurs_SVC.RechercherLeNiveauDuJoueurParRapportALaCompetition(joueur, cm.IdCompetition);
                        if (Niveaugar3.Item1 >= 0)
                        {
                            valeur3.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(Niveaugar3.Item1).texture);
                            if (Niveaugar3.Item2.Length > 0)
                            {
                                valeur3.Tooltip = Niveaugar3.Item2;
                            }
                            valeur3.gameObject.SetActive(true);
                        }
                        else
                        {
                            valeur3.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        joueur3.gameObject.SetActive(false);
                    }

                    break;
            }

        }
        catch (Exception ex) { Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }
    }

    /// <summary>
    /// Order decides priority: each step adds only while fewer than three picks exist and skips ids
    /// already chosen, so earlier criteria claim players first.
    /// </summary>
    private void RechercherLesJoueursASuivre(CalendrierMatch cm)
    {
        RechercherLesJoueursASuivreGraceAuxPoints(cm);

        RechercherLesJoueursASuivreGraceALEvaluation(cm);

        RechercherLesJoueursASuivreGraceAuPalmares(cm);
    }

    private void RechercherLesJoueursASuivreGraceAuxPoints(CalendrierMatch cm) {
        try {

            if (_joueursASuivre.Count < 3) {
	            List<LibMETIER.Statistiques.TupleStatJoueurDouble> _joueurs = LibSVC.Statistiques.Statistiques_SVC.RechercherLesStatistiquesPointsAPartirDeLaComposition(_composition.Where(u => u.Poste != LibENUM.Poste.GardienDeBut).ToList(), cm.IdCompetition, cm.Type_competition, cm.Pays_id);
	
	            int add = 0;
	            // The add == 0 test ends the loop after the first new player, so this step adds at
	            // most one pick. That pick is the first player in the service's list who is not
	            // already chosen.
	            for (int i = 0; i < _joueurs.Count && add == 0 && _joueursASuivre.Count < 3; i++) {
	                if (_joueursASuivre.Find(u => u.Item1 == _joueurs[i].Item1) == null) {
	                    _joueursASuivre.Add(new Tuple<int, byte, double>(_joueurs[i].Item1, TYPE_POINTS, _joueurs[i].Item2));
	                    add++;
	                }
	            }
            }
            
        } catch (Exception ex) { Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }
    }

    private void RechercherLesJoueursASuivreGraceALEvaluation(CalendrierMatch cm) {
        try {

            if (_joueursASuivre.Count < 3) {
	            List<LibMETIER.Statistiques.TupleStatJoueurDouble> _joueurs = LibSVC.Statistiques.Statistiques_SVC.RechercherLesStatistiquesEvaluationAPartirDeLaComposition(_composition.Where(u => u.Poste != LibENUM.Poste.GardienDeBut).ToList(), cm.IdCompetition, cm.Type_competition, cm.Pays_id);
	
	            int add = 0;
	            // Same rule as the points step: at most one pick, the first listed player not
	            // already chosen, tagged TYPE_EVAL with that player's evaluation value.
	            for (int i = 0; i < _joueurs.Count && add == 0 && _joueursASuivre.Count < 3; i++) {
	                if (_joueursASuivre.Find(u => u.Item1 == _joueurs[i].Item1) == null) {
	                    _joueursASuivre.Add(new Tuple<int, byte, double>(_joueurs[i].Item1, TYPE_EVAL, _joueurs[i].Item2));
	                    add++;
	                }
	            }
            }
            
        } catch (Exception ex) { Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }
    }

    private void RechercherLesJoueursASuivreGraceALaMoyenne(CalendrierMatch cm) {
        try {

            if (_joueursASuivre.Count < 3) {
                int i = 0;
                // Overwrites _composition with the non-goalkeepers sorted by descending Moyenne.
                // Later lookups in RemplirJoueur search this reduced list, which still holds every
                // picked player because no step picks goalkeepers.
                _composition = _composition.Where(u => u.Poste != LibENUM.Poste.GardienDeBut).OrderByDescending(u => u.JoueurObjetMatch.ObjetJoueur.EtatCivil.Moyenne).ToList();
                while (i < _composition.Count && _joueursASuivre.Count < 3) {

                    // Only the three highest averages are candidates, and a player is skipped
                    // unless MoyenneAffichage is positive. Unlike the other steps, this one can
                    // add several picks in one pass. Example: with one pick made and the top three
                    // averages held by A (picked), B and C, both B and C are added.
                    if (i < 3 && _joueursASuivre.Find(u => u.Item1 == _composition[i].IdJoueur) == null && _composition[i].JoueurObjetMatch.ObjetJoueur.MoyenneAffichage > 0) {
                        _joueursASuivre.Add(new Tuple<int, byte, double>(_composition[i].IdJoueur, TYPE_MOYENNE, _composition[i].JoueurObjetMatch.ObjetJoueur.EtatCivil.Moyenne));
                    }

                    i++;
                }
            }
            
        } catch (Exception ex) { Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }
    }

    private void RechercherLesJoueursASuivreGraceAuPalmares(CalendrierMatch cm) {
        try {

            if (_joueursASuivre.Count < 3) {
                List<LibMETIER.Recompenses.TuplePlayerAwardsCount> _joueurs = LibSVC.Recompenses.RecompensesJoueur_SVC.RechercherLesPalmaresAPartirDeLaComposition(_composition.Where(u => u.Poste != LibENUM.Poste.GardienDeBut).ToList());

                int add = 0;
                for (int i = 0; i < _joueurs.Count && add == 0 && _joueursASuivre.Count < 3; i++) {
                    // A player qualifies only with a count above 40, so exactly 40 is rejected; at
                    // most one pick is added here.
                    if (_joueursASuivre.Find(u => u.Item1 == _joueurs[i].Item1) == null && _joueurs[i].Item2 > 40) {
                        _joueursASuivre.Add(new Tuple<int, byte, double>(_joueurs[i].Item1, TYPE_PALMARES, _joueurs[i].Item2));
                        add++;
                    }
                }
            }
            
        } catch (Exception ex) { Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }

        // Runs after the try block even when the title lookup failed. It fills remaining places
        // from averages, then calls the points step again, which takes the next listed player not
        // yet picked. Example: points picks A, evaluation picks B, nobody passes the title limit
        // and the average step adds nobody, so the second points call adds C.
        if (_joueursASuivre.Count < 3) {
            RechercherLesJoueursASuivreGraceALaMoyenne(cm);
            if (_joueursASuivre.Count < 3)
            {
                RechercherLesJoueursASuivreGraceAuxPoints(cm);
            }
        }
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
        float x = 100f;
        float y = 130f;

        // Every height band sets _joueur3Cache and hides slot three; the bands differ only in
        // photo size. A height of 950 falls in the 900 band and gives 80 by 105, and anything
        // below 800 gives 62 by 80.
        if (height >= 1000)
        {
            _joueur3Cache = true;
            joueur3.gameObject.SetActive(false);
            x = 88;
            y = 115;
        }
        else if (height >= 900)
        {
            _joueur3Cache = true;
            joueur3.gameObject.SetActive(false);
            x = 80;
            y = 105;
        }
        else if (height >= 800)
        {
            _joueur3Cache = true;
            joueur3.gameObject.SetActive(false);
            x = 69;
            y = 90;
        }
        else
        {
            _joueur3Cache = true;
            joueur3.gameObject.SetActive(false);
            x = 62;
            y = 80;
        }

        // All three photos get the same size, including photo3 even though slot three is hidden
        // above.
        photo1.WantedWidth = x;
        photo1.WantedHeight = y;
        photo2.WantedWidth = x;
        photo2.WantedHeight = y;
        photo3.WantedWidth = x;
        photo3.WantedHeight = y;
    }

    public void Dispose() {
        // Clears the grid children and drops or clears the lists so the control holds no references
        // to players or to its parent screen.
        GameController.This.Prefabs.ClearChildren(grid_principale);
        _parent = null;

        // Only the reference is dropped, not cleared. For the user's team this can be the parent's
        // tactics list, and Clear() would empty that list too.
        if (_composition != null)
        {
            _composition = null;
        }

        if (_joueursASuivre != null)
        {
            _joueursASuivre.Clear();
        }
    }

    /// <summary>
    /// Returns a fixed true, so the grid may remove this control at any time.
    /// </summary>
    public bool CanBeRemovedFromGridCenter() {
        return true;
    }
}
