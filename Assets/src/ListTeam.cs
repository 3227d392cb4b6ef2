/*
 * Wraps one team as a list row. The constructor copies the id and short name and resolves the logo
 * link. It also looks up the country, the coach and, for club teams, the city, but only when each
 * id is positive, so a missing id leaves that field null. The championship name and object are
 * instead looked up on every read. SetTagHyperlinks marks the team tag with 10 for the
 * Partie_Memoire team ids. Exceptions from the lookups are not caught here and reach the caller.
 */
using LibMEMOIRE.Partie;
using LibSVC.Coachs;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Equipes;
using LibSVC.Geographie;
using LibTRANSVERSE.Helper;
using System;

public class ListTeam
{
    private string _imgsource;
    private string _NomEquipe;
    private int _id;
    private LibMETIER.Equipes.Equipe _me;
    private LibMETIER.Coachs.Coach _coachOjet;
    private LibMETIER.Geographie.Ville _villeObjet;
    private LibMETIER.Geographie.Pays _paysObjet;
    private int _tagHyperlinkCompetition;
    private int _tagHyperlinkEquipe;
    private int _tagHyperlinkCoach;

    /// <summary>
    /// _id and _NomEquipe are copies: changing IdEquipe or NomEquipe later leaves me unchanged, and
    /// EquipeObjet still returns the original team.
    /// </summary>
    public ListTeam(LibMETIER.Equipes.Equipe me)
    {
        _me = me;
        _id = me.IdEquipe;
        _NomEquipe = me.NomCourtEquipe;
        _imgsource = Equipes_SVC.GetLinkLogo(me);
        if (_me.PaysId > 0)
        {
            _paysObjet = LibSVC.Geographie.Pays_SVC.RechercherPaysParId(_me.PaysId);
        }
        else
        {
            _paysObjet = null;
        }
        if (me.CoachId > 0)
        {
            _coachOjet = LibSVC.Coachs.Coachs_SVC.RechercherCoachParId(me.CoachId);
        }
        // Only EquipeClub carries a city. Any other kind of team keeps _villeObjet null, and
        // NomVille then returns an empty string.
        if (me is LibMETIER.Equipes.Clubs.EquipeClub)
        {
            if (((LibMETIER.Equipes.Clubs.EquipeClub)me).IdVille > 0)
            {
                _villeObjet = LibSVC.Geographie.Villes_SVC.RechercherVilleParId(((LibMETIER.Equipes.Clubs.EquipeClub)me).IdVille);
            }

        }

        SetTagHyperlinks(me.IdEquipe);
    }
    /// <summary>
    /// This sets only the team tag, to 10, when forced no-tag mode is off, the id is positive and
    /// it equals Partie_Memoire.Equipe_id or EquipeNationaleId. Otherwise the tag stays 0.
    /// </summary>
    private void SetTagHyperlinks(int id_equipe)
    {
        if (!LibMEMOIRE.IHM.IHM_Memoire.FORCER_TAG_HYPERLINK_AUCUN)
        {
            if (id_equipe > 0)
            {
                if (id_equipe == Partie_Memoire.Equipe_id || id_equipe == Partie_Memoire.EquipeNationaleId)
                {
                    _tagHyperlinkEquipe = 10;
                }
            }
        }
    }

    /// <summary>
    /// TEXT FIELD
    /// </summary>
    public string NomEquipe
    {
        get
        {
            return _NomEquipe;
        }
        set
        {
            _NomEquipe = value;
        }
    }
    /// <summary>
    /// The name is resolved on each read. A non-club team, or a club whose ChampionnatId is 0 or
    /// less, gives an empty string. Otherwise the result is the club competition's name.
    /// </summary>
    public string NomChampionnat
    {
        get
        {
            if (_me is LibMETIER.Equipes.Clubs.EquipeClub)
            {
                if (((LibMETIER.Equipes.Clubs.EquipeClub)_me).ChampionnatId > 0)
                {
                    return CompetitionsClubs_SVC.RechercherCompetitionParId(((LibMETIER.Equipes.Clubs.EquipeClub)_me).ChampionnatId).NomCompetition;
                }
            }
            return string.Empty;
        }
    }
    /// <summary>
    /// Uses the same condition as NomChampionnat, but returns the competition object, or null.
    /// </summary>
    public LibMETIER.Competitions.Competition CompetitionObjet
    {
        get
        {
            if (_me is LibMETIER.Equipes.Clubs.EquipeClub)
            {
                if (((LibMETIER.Equipes.Clubs.EquipeClub)_me).ChampionnatId > 0)
                {
                    return CompetitionsClubs_SVC.RechercherCompetitionParId(((LibMETIER.Equipes.Clubs.EquipeClub)_me).ChampionnatId);
                }
            }
            return null;
        }
    }
    public LibMETIER.Geographie.Pays PaysObjet
    {
        get
        {
            return _paysObjet;
        }
    }
    public LibMETIER.Coachs.Coach CoachObjet
    {
        get
        {
            return _coachOjet;
        }
    }
    public string NomVille
    {
        get
        {
            return _villeObjet == null ? string.Empty : _villeObjet.RechercherNomDeLaVille();
        }
    }

    /// <summary>
    /// COMPONENT
    /// </summary>
    public string imgsource
    {
        get
        {
            return _imgsource;
        }
        set
        {
            _imgsource = value;
        }
    }
    /// <summary>
    /// The flag link is built from the country abbreviation. When _paysObjet is null (PaysId 0 or
    /// less), it falls back to Utils.GetTransparentImage().
    /// </summary>
    public string PaysSource
    {
        get
        {
            if (_paysObjet != null)
            {
                return Pays_SVC.GetDrapeauLink(_paysObjet.Abrev);
            }
            return LibTRANSVERSE.Helper.Utils.GetTransparentImage();
        }
    }
    public int IdEquipe
    {
        get
        {
            return _id;
        }
        set
        {
            _id = value;
        }
    }
    public LibMETIER.Equipes.Equipe EquipeObjet
    {
        get
        {
            return _me;
        }
    }
    public string TagHyperlinkEquipe
    {
        get { return _tagHyperlinkEquipe.ToString(); }
        set { _tagHyperlinkEquipe = Convert.ToInt32(value); }
    }
    /// <summary>
    /// TagHyperlinkCompetition and TagHyperlinkCoach are assigned only through their setters, so
    /// they read "0" by default. The setters parse with Convert.ToInt32.
    /// </summary>
    public string TagHyperlinkCompetition
    {
        get { return _tagHyperlinkCompetition.ToString(); }
        set { _tagHyperlinkCompetition = Convert.ToInt32(value); }
    }
    public string TagHyperlinkCoach
    {
        get { return _tagHyperlinkCoach.ToString(); }
        set { _tagHyperlinkCoach = Convert.ToInt32(value); }
    }
}
