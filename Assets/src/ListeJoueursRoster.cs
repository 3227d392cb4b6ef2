/*
 * Holds the state of one player's row in a roster editor. It loads the player for a team
 * composition entry, builds the position and role choice lists, and derives display values such as
 * level stars, height, fatigue, form and warnings. Changes come in two ways: through PosteIndex
 * and RoleIndex, which pass the new value to callbacks given at construction, and through
 * NouveauPoste, NouveauRole and NouveauTempsDeJeu. Those three methods write to the shared
 * CompositionEquipe and then call the update-row delegate with the associated RowData. The
 * position list comes from a RosterDatas whose label and value lists must stay aligned by index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ListeJoueursRoster : IDisposable
{
    private LibMETIER.Joueurs.Joueur _objetJoueur;
    private LibMETIER.Equipes.Equipe _equipe;
    private string _taille;
    /// <summary>
    /// Index into RosterDatas.PostesValeurs and _postesPossibles for the current position. It is -1
    /// when the composition's position is not in that list.
    /// </summary>
    private int _posteSelectedIndex;
    /// <summary>
    /// Index into _rolesValeurs and _rolesPossibles. It is -1 when the role is not among the roles
    /// listed for the current position.
    /// </summary>
    private int _roleSelectedIndex;
    private int _tempsDeJeu;
    /// <summary>
    /// Maximum play time in milliseconds: the per-player minute limit times 60000, so 40 minutes
    /// gives 2,400,000.
    /// </summary>
    private int _tempsDeJeuMax;
    /// <summary>
    /// Stays null until NouveauTempsDeJeu is first called, because the constructor does not set it.
    /// </summary>
    private string _tempsDeJeuString;
    private LibMETIER.Equipes.CompositionEquipe _compositionObjet;
    private List<ComboBox.OptionData> _postesPossibles;
    private List<ComboBox.OptionData> _rolesPossibles;
    /// <summary>
    /// Role byte values, kept parallel to _rolesPossibles so that one index gives both a label and
    /// its value.
    /// </summary>
    private List<byte> _rolesValeurs;
    private RosterDatas _datas;
    private LibMETIER.Geographie.Pays _paysObjet;
    private string _posteJoueurString;
    private string _valeurEtoilesPath;
    private bool _showLevel;
    private string _tooltipLevel;
    private string _textErrorLevel;
    /// <summary>
    /// Raw level returned by the service. It is negative when the level is unknown, and it is
    /// stored even then.
    /// </summary>
    private double _level;

    private Color _backgroundBrush;
    /// <summary>
    /// Set by RefreshBullesAides when any warning check fails; it chooses the row's background
    /// colour.
    /// </summary>
    private bool _erreurs;
    private string _InformationsSupplementaires;
    private string _InformationsSupplementairesAvertissement;

    private double fatigue;
    private Color fatigueColor;
    private List<Color> brushFatigue;

    private double forme;
    private Color formeColor;
    private List<Color> brushForme;

    private RowData _associatedRow;

    /// <summary>
    /// Invoked by the PosteIndex and RoleIndex setters, and cleared by Dispose.
    /// </summary>
    private ChangementDePosteDelegate _fonctionPosteChanged;
    private ChangementDeRoleDelegate _fonctionRoleChanged;
    /// <summary>
    /// Called after each change so the owner can redraw _associatedRow. Dispose does not clear it.
    /// </summary>
    private UpdateRowDelegate _fonctionUpdateRow;

    /// <summary>
    /// Everything runs inside one try block. If a step throws, the exception goes to Monitoring and
    /// the later fields keep their defaults, so properties such as the role lists may be null
    /// afterwards.
    /// </summary>
    public ListeJoueursRoster(LibMETIER.Equipes.CompositionEquipe compo, RosterDatas datasPossibles, LibMETIER.Equipes.Equipe equipe, int minutes_max_par_joueur, ChangementDePosteDelegate callbackPosteChanged, ChangementDeRoleDelegate callbackRoleChanged, RowData row, UpdateRowDelegate updateRowDelegate)
    {
        try
        {
            _compositionObjet = compo;
            _equipe = equipe;
            _datas = datasPossibles;

            _fonctionPosteChanged = callbackPosteChanged;
            _fonctionRoleChanged = callbackRoleChanged;
            _associatedRow = row;

            _fonctionUpdateRow = updateRowDelegate;

            // Uses the player already attached to the match entry when there is one, otherwise
            // looks the player up by IdJoueur. Later steps dereference _objetJoueur, so a null
            // lookup result sends construction into the catch block.
            if (compo.JoueurObjetMatch != null && compo.JoueurObjetMatch.ObjetJoueur != null)
            {
                _objetJoueur = compo.JoueurObjetMatch.ObjetJoueur;
            }
            else
            {
                _objetJoueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(compo.IdJoueur);
            }

            // Each option is marked selected when the value at the same index in PostesValeurs
            // equals the composition's position. PostesPossiblesString and PostesValeurs must
            // therefore have the same length.
            _postesPossibles = new List<ComboBox.OptionData>();
            for (int i = 0; i < datasPossibles.PostesPossiblesString.Count; i++)
            {
                _postesPossibles.Add(new ComboBox.OptionData(datasPossibles.PostesPossiblesString[i], null, this) { isSelected = datasPossibles.PostesValeurs[i] == compo.Poste });
            }
            // FindIndex gives -1 when the position is absent, for example 7 with a RosterDatas
            // built without the excluded position.
            _posteSelectedIndex = datasPossibles.PostesValeurs.FindIndex(u => { return u == compo.Poste; });
            _posteJoueurString = LibSVC.Joueurs.Joueurs_SVC.GetPosteString(_objetJoueur.Aptitudes);

            // The role list depends on the position, so it is built before the role index is
            // searched in _rolesValeurs.
            ChangerRolesPossiblesString(_compositionObjet.Poste);
            _roleSelectedIndex = _rolesValeurs.FindIndex(u => { return u == compo.Role; });
            _tempsDeJeu = _compositionObjet.TempsJeu;
            // Converts minutes to milliseconds, the unit that NouveauTempsDeJeu divides by 60000.
            _tempsDeJeuMax = minutes_max_par_joueur * 60000;

            _paysObjet = LibSVC.Geographie.Pays_SVC.RechercherPaysParId(_objetJoueur.EtatCivil.Nationalite);

            var compJoueur = LibSVC.Joueurs.Joueurs_SVC.RechercherLeNiveauDuJoueurParRapportANotreCompetition(_objetJoueur);
            // A non-negative level shows the star image and the tooltip, and an empty tooltip
            // becomes null. A negative level hides the stars and shows the localized unknown-level
            // text instead.
            if (compJoueur.Item1 >= 0)
            {
                _showLevel = true;
                _valeurEtoilesPath = LibTRANSVERSE.Helper.Utils.GetPathNbEtoilePourcentage(compJoueur.Item1);
                _tooltipLevel = compJoueur.Item2;
                if (_tooltipLevel.Length == 0)
                {
                    _tooltipLevel = null;
                }
            }
            else
            {
                _textErrorLevel = LibLOCA.Localisation.GetStringFromResources("LEVEL_UNKNOWN");
                _tooltipLevel = string.Empty;
                _valeurEtoilesPath = string.Empty;
                _showLevel = false;
            }
            _level = compJoueur.Item1;

            _taille = LibSVC.Joueurs.Joueurs_SVC.GetTailleString((int)_objetJoueur.EtatCivil.Taille, true);
            // Passes false so the update-row delegate is not called while the object is still
            // being built.
            RefreshBullesAides(false);

            // Inverts fatigue into a ratio before picking a colour from it: a fatigue of 30 gives
            // (100 - 30) / 100 = 0.7.
            fatigue = (100f - _objetJoueur.EtatDuJoueur.Fatigue) / 100f;
            fatigueColor = LibTRANSVERSE.Helper.Couleurs.RechercherCouleurDepuisPourcentage(fatigue);

            // Form is scaled the same way but not inverted, so 85 gives 0.85. Dividing the double
            // field keeps the fraction.
            forme = (_objetJoueur.EtatDuJoueur.Forme);
            forme = forme / 100;
            formeColor = LibTRANSVERSE.Helper.Couleurs.RechercherCouleurDepuisPourcentage(forme);
        }
        catch (Exception ex)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(".ctor"));
        }
    }

    /// <summary>
    /// Rebuilds the role labels and their byte values as two parallel lists for the given position.
    /// Roles 0, 1 and 2 are listed for every position, and role 3 only when the position is above
    /// 5, as with 6 or 7. Selection flags follow the role currently stored in the composition.
    /// </summary>
    public void ChangerRolesPossiblesString(byte poste)
    {
        var _roles = new List<Tuple<string, byte>>() { new Tuple<string, byte>(LibLOCA.Localisation.GetStringFromResources("ROLE_0"), (byte)0),
                new Tuple<string, byte>(LibLOCA.Localisation.GetStringFromResources("ROLE_1"), (byte)1),
                new Tuple<string, byte>(LibLOCA.Localisation.GetStringFromResources("ROLE_2"), (byte)2),
                new Tuple<string, byte>(LibLOCA.Localisation.GetStringFromResources("ROLE_3"), (byte)3)};
        _rolesPossibles = new List<ComboBox.OptionData>();
        _rolesValeurs = new List<byte>();
        //boucle sur les rôles possibles
        for (int i = 0; i < _roles.Count; i++)
        {
            if (_roles[i].Item2 != 3 || poste > 5) //poste remplaçant
            {
                _rolesPossibles.Add(new ComboBox.OptionData(_roles[i].Item1, null, this) { isSelected = _roles[i].Item2 == _compositionObjet.Role });
                _rolesValeurs.Add(_roles[i].Item2);
            }
        }
    }

    /// <summary>
    /// Applies a new position: stores its index and value and rebuilds the role list. If the
    /// current role is no longer offered, for example role 3 after moving to positions 1 to 5, it
    /// falls back to role 0 through NouveauRole. The row is then notified with refreshRoles true.
    /// In the fallback case the delegate runs twice, first from NouveauRole with false.
    /// </summary>
    public void NouveauPoste(byte nouveau_poste)
    {
        // Gives -1 when the value is not in RosterDatas.PostesValeurs.
        _posteSelectedIndex = _datas.PostesValeurs.FindIndex(u => { return u == nouveau_poste; });
        _compositionObjet.Poste = nouveau_poste;

        ChangerRolesPossiblesString(_compositionObjet.Poste);
        _roleSelectedIndex = _rolesValeurs.FindIndex(u => { return u == _compositionObjet.Role; });
        if (_roleSelectedIndex == -1)
        {
            NouveauRole(0);
        }
        _fonctionUpdateRow(_associatedRow, refreshRoles: true);
    }

    /// <summary>
    /// Stores the role in the composition and its index in the current role list. The index is -1
    /// if the role is not offered for the current position, but the composition still takes the
    /// value.
    /// </summary>
    public void NouveauRole(byte nouveau_role)
    {
        _roleSelectedIndex = _rolesValeurs.FindIndex(u => { return u == nouveau_role; });
        _compositionObjet.Role = nouveau_role;
        _fonctionUpdateRow(_associatedRow, refreshRoles: false);
    }

    /// <summary>
    /// The label divides the argument by 60000 and floors it, so 1,530,000 gives "25" followed by
    /// the lower-cased localized unit. The unfloored value, converted to int by Convert.ToInt32
    /// (which rounds), is stored both locally and in the composition.
    /// </summary>
    public void NouveauTempsDeJeu(double nb_minutes)
    {
        _tempsDeJeuString = Convert.ToInt32(Math.Floor(nb_minutes / 60000)) + " " + LibLOCA.Localisation.GetStringFromResources("STAT_COLONNE_18").ToLower();
        _tempsDeJeu = Convert.ToInt32(nb_minutes);
        _compositionObjet.TempsJeu = Convert.ToInt32(nb_minutes);
        _fonctionUpdateRow(_associatedRow, refreshRoles: false);
    }

    /// <summary>
    /// Rafraichit les informations concernant les couleurs du joueur, ainsi que les informations supplémentaire à afficher dans les bulles d'aide
    /// </summary>
    internal void RefreshBullesAides(bool notify_changes = true)
    {
        // Recomputes the warning state from scratch on each call. _erreurs is reset, then each
        // failed check appends a localized message, joined with "<BR>" when a message already
        // exists.
        try
        {
            _erreurs = false;
            string _informations = string.Empty;
            // The sex string is appended to each message resource key below, so every key is
            // looked up with this suffix.
            string _sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(_objetJoueur.EtatCivil.Sexe);

            //1] tests sur le statut du joueur
            if (_objetJoueur.Blesse != 0)
            {
                // Any non-zero Blesse value counts as injured.
                _informations += ((_informations.Length > 0) ? "<BR>" : string.Empty) + LibLOCA.Localisation.GetStringFromResources("JOUEUR_BLESSE" + _sexe);
                _erreurs = true;
            }

            if (LibSVC.Joueurs.Joueurs_SVC.EstCeQueLeJoueurEstEnSelection(_objetJoueur.EtatCivil.IdJoueur))
            {
                //si le joueur est en sélection nationale, il faut bien vérifier que sa sélection est définie sur son club actuel
                //si n'est pas le cas, il faut afficher un message
                if (_equipe.IdEquipe != _objetJoueur.EtatCivil.EquipeNationaleChoisie)
                {
                    _erreurs = true;
                    _informations += ((_informations.Length > 0) ? "<BR>" : string.Empty) + LibLOCA.Localisation.GetStringFromResources("JOUEUR_EN_SELECTION" + _sexe);
                }
            }

            // Only a positive disposition team that differs from the roster's team is checked, and
            // it is reported only when that team's TypeAssociation is 3. The team is looked up
            // twice, once for the test and once for the short name that replaces "#t1".
            if ((_objetJoueur.EtatCivil.IdEquipeDisposition > 0) && (_equipe.IdEquipe != _objetJoueur.EtatCivil.IdEquipeDisposition))
            {
                //le joueur fait partie d'une équipe différente de celle du roster
                if (LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(_objetJoueur.EtatCivil.IdEquipeDisposition).TypeAssociation == 3)
                {
                    _erreurs = true;
                    _informations += ((_informations.Length > 0) ? "<BR>" : string.Empty) + LibLOCA.Localisation.GetStringFromResources("ROSTER_DISPOSITION_OTHER_TEAM" + _sexe).Replace("#t1", LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(_objetJoueur.EtatCivil.IdEquipeDisposition).NomCourtEquipe);
                }
            }

            // For example, an injured player whose selection is set on another team gets both
            // messages joined as "first<BR>second" and the red translucent background.
            _backgroundBrush = _erreurs ? GameController.This.StylesResources.ColorRedOpacity : Color.clear;

            _InformationsSupplementaires = string.Empty;
            _InformationsSupplementairesAvertissement = string.Empty;
            // Warnings and plain information exclude each other. With any warning, only the
            // warning text is set. Otherwise club teams may get the disposition description from
            // the service, which stays empty when the service returns an empty string.
            if (_erreurs)
            {
                _InformationsSupplementairesAvertissement = _informations;
            }
            else
            {
                //On affiche des informations de type "quelle équipe fait partie de la disposition du joueur dans le club"
                if (this._equipe is LibMETIER.Equipes.Clubs.EquipeClub)
                {
                    var resultat = LibSVC.Equipes.EquipesClubs_SVC.RechercherLeTypeDeQuelleEquipeFaitPartieLeJoueurPourLAffichage(_objetJoueur, _equipe, false);
                    if (resultat.Item1.Length > 0)
                    {
                        _InformationsSupplementaires += ((_InformationsSupplementaires.Length > 0) ? "<BR>" : string.Empty) + resultat.Item1;
                    }
                }
            }

            // Callers outside the constructor keep the default true, so the row is redrawn.
            if (notify_changes)
            {
                _fonctionUpdateRow(_associatedRow, refreshRoles: false);
            }
        }
        catch (Exception ex)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RefreshBullesAides"));
        }
    }

    /// <summary>
    /// PosteIndex and RoleIndex pass the changed value to the first two delegates. NouveauPoste,
    /// NouveauRole, NouveauTempsDeJeu and RefreshBullesAides call UpdateRowDelegate with the stored
    /// row.
    /// </summary>
    public delegate void ChangementDePosteDelegate(ListeJoueursRoster joueur_qui_a_change_de_poste, byte nouveau_poste);
    public delegate void ChangementDeRoleDelegate(ListeJoueursRoster joueur_qui_a_change_de_role, byte nouveau_role);
    public delegate void UpdateRowDelegate(RowData row, bool refreshRoles = false);

    #region Implementation IDisposable

    /// <summary>
    /// Clears only the position and role callbacks, so later index changes are stored without
    /// notification. The update-row delegate and the other references are kept.
    /// </summary>
    public void Dispose()
    {
        _fonctionPosteChanged = null;
        _fonctionRoleChanged = null;
    }

    #endregion

    #region Accesseurs & Mutateurs

    public LibMETIER.Joueurs.Joueur ObjetJoueur
    {
        get
        {
            return _objetJoueur;
        }
    }

    public int PosteIndex
    {
        get
        {
            return _posteSelectedIndex;
        }
        // Notifies only when the index actually changes and a callback is set. The callback
        // receives the position value looked up in PostesValeurs, so a changed index must be valid
        // for that list. The setter does not update the composition itself.
        set
        {
            bool changeIndex = _posteSelectedIndex != value;
            _posteSelectedIndex = value;
            if (changeIndex && _fonctionPosteChanged != null)
            {
                _fonctionPosteChanged(this, _datas.PostesValeurs[_posteSelectedIndex]);
            }
        }
    }

    public int RoleIndex
    {
        get
        {
            return _roleSelectedIndex;
        }
        // Follows the same pattern as PosteIndex, with the value looked up in the current
        // _rolesValeurs, which matches the last position passed to ChangerRolesPossiblesString.
        set
        {
            bool changeIndex = _roleSelectedIndex != value;
            _roleSelectedIndex = value;
            if (changeIndex && _fonctionRoleChanged != null)
            {
                _fonctionRoleChanged(this, _rolesValeurs[_roleSelectedIndex]);
            }
        }
    }

    public int TempsDeJeu
    {
        get
        {
            return _tempsDeJeu;
        }
        // Does not touch CompositionObjet.TempsJeu, TempsDeJeuString or the row; NouveauTempsDeJeu
        // does those.
        set
        {
            //l'assignation du temps de jeu, ne modifie pas le tite
            //l'action a déjà été réalisé au sein de notre window
            //donc la valeur dans le combo correspond au temps de jeu actuellement renseigné pour le joueur
            _tempsDeJeu = value;
        }
    }

    public string PosteActuelString
    {
        get
        {
            // Returns an empty string when the index is -1 or out of range instead of throwing.
            if (_posteSelectedIndex > -1 && _posteSelectedIndex < PostesPossiblesString.Count)
            {
                return _postesPossibles[_posteSelectedIndex].text;
            }
            return string.Empty;
        }
    }

    public List<ComboBox.OptionData> PostesPossiblesString
    {
        get
        {
            return _postesPossibles;
        }
    }

    public List<ComboBox.OptionData> RolesPossiblesString
    {
        get
        {
            return _rolesPossibles;
        }
    }

    public LibMETIER.Equipes.CompositionEquipe CompositionObjet
    {
        get
        {
            return _compositionObjet;
        }
    }

    public LibMETIER.Geographie.Pays PaysObjet
    {
        get
        {
            return _paysObjet;
        }
    }

    public string PosteString
    {
        get
        {
            return _posteJoueurString;
        }
    }

    public string ValeurEtoilesPath
    {
        get
        {
            return _valeurEtoilesPath;
        }
    }

    public int MaximumTempsDeJeu
    {
        get
        {
            return _tempsDeJeuMax;
        }
    }

    public string TempsDeJeuString
    {
        get
        {
            return _tempsDeJeuString;
        }
    }

    public string InformationsSupplementaires
    {
        get
        {
            return _InformationsSupplementaires;
        }
    }

    public string InformationsSupplementairesAvertissement
    {
        get
        {
            return _InformationsSupplementairesAvertissement;
        }
    }

    public bool ErreursBackground
    {
        get
        {
            return _erreurs;
        }
    }

    public Color BackgroundBrush
    {
        get
        {
            return _backgroundBrush;
        }
    }

    private int _tagHyperlinkJoueur;
    /// <summary>
    /// The getter renders the stored int. The setter parses with Convert.ToInt32, which gives 0 for
    /// null and throws for non-numeric text.
    /// </summary>
    public String TagHyperlinkJoueur
    {
        get
        {
            return _tagHyperlinkJoueur.ToString();
        }
        set
        {
            _tagHyperlinkJoueur = System.Convert.ToInt32(value);
        }
    }

    public ListeJoueursRoster This
    {
        get
        {
            return this;
        }
    }

    public double Fatigue
    {
        get
        {
            return fatigue;
        }
    }

    public double Forme
    {
        get
        {
            return forme;
        }
    }

    /// <summary>
    /// The colour setters replace the colours computed in the constructor without changing Fatigue
    /// or Forme.
    /// </summary>
    public Color FatigueColor
    {
        get
        {
            return fatigueColor;
        }
        set
        {
            fatigueColor = value;
        }
    }

    public Color FormeColor
    {
        get
        {
            return formeColor;
        }
        set
        {
            formeColor = value;
        }
    }

    public string Taille
    {
        get
        {
            return _taille;
        }
    }

    public RowData AssociatedRow
    {
        get
        {
            return _associatedRow;
        }
        // Later notifications pass whichever row is stored here.
        set
        {
            _associatedRow = value;
        }
    }

    public bool ShowLevel
    {
        get
        {
            return _showLevel;
        }
    }

    /// <summary>
    /// Null when the level is known but the service gave an empty tooltip, and an empty string when
    /// the level is unknown.
    /// </summary>
    public string TooltipLevel
    {
        get
        {
            return _tooltipLevel;
        }
    }

    /// <summary>
    /// Null unless the level is unknown.
    /// </summary>
    public string TextErrorLevel
    {
        get
        {
            return _textErrorLevel;
        }
    }

    /// <summary>
    /// Always the inverse of ShowLevel.
    /// </summary>
    public bool ShowLevelError
    {
        get
        {
            return !_showLevel;
        }
    }

    /// <summary>
    /// Negative exactly when ShowLevel is false, since both come from the same service result.
    /// </summary>
    public double Level
    {
        get
        {
            return _level;
        }
    }
    #endregion
}
