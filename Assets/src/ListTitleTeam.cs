/*
 * Turns one trophy record into a display row. The constructor copies the record's ids, seasons and
 * position, fills in a missing country from the club competition, and loads the team and
 * competition. It then builds the season label and short team name and sets the team hyperlink
 * tag. Any exception is logged and the remaining steps are skipped, so fields that would have been
 * set later stay null or 0. SourcePays chooses its image at read time, preferring the competition
 * logo over the country flag.
 */
using LibMEMOIRE.Partie;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Equipes;
using LibSVC.Geographie;
using LibTRANSVERSE.Helper;
using System;

public class ListTitleTeam
{
    private int _id_equipe;
    private int _pays_id;
    private int _id_championnat;
    private int _saison_debut;
    private int _saison_fin;
    private int _position;
    private string _saison;
    private string _nom;
    private string _nom_equipe;

    private LibMETIER.Competitions.Competition _competitionObjet;
    private LibMETIER.Equipes.Equipe _equipeObjet;
    private LibMETIER.Geographie.Pays _pays;
    private int _tagHyperlinkCompetition;
    private int _tagHyperlinkEquipe;

    public ListTitleTeam(LibMETIER.Competitions.Trophee dt)
    {
        try
        {
            _id_equipe = dt.IdEquipe;
            _pays_id = dt.PaysId;
            _id_championnat = dt.IdCompetition;
            _saison_debut = dt.Saison_debut;
            _saison_fin = dt.Saison_fin;
            _position = dt.Position;

            // The country is filled in only when the competition id is between 1 and 9999 and the
            // trophy has no country. For example, IdCompetition 42 with PaysId 0 takes
            // ChampionnatPays from the club competition and loads _pays. A trophy that already has
            // PaysId 5 keeps that id and leaves Country null.
            if (dt.IdCompetition > 0 && dt.IdCompetition < 10000 && dt.PaysId == 0)
            {
                _pays_id = CompetitionsClubs_SVC.RechercherCompetitionParId(dt.IdCompetition).ChampionnatPays;
                _pays = Pays_SVC.RechercherPaysParId(_pays_id);
            }

            _equipeObjet = Equipes_SVC.RechercherEquipeParId(_id_equipe);
            // This lookup goes through Competitions_SVC for any id, unlike the club lookup above.
            // NomCompetition is read straight away: if the lookup returns null, that read throws,
            // and the catch skips the season, team name and tag steps.
            _competitionObjet = Competitions_SVC.RechercherCompetitionParId(dt.IdCompetition);
            _nom = _competitionObjet.NomCompetition;

            // The season label works like this: Saison_debut 2019 with Saison_fin 2020 gives "2019
            // - 2020". If only one is non-zero, that year appears alone. If both are 0, _saison
            // stays null.
            if (_saison_debut != 0 && _saison_fin != 0)
            {
                _saison = _saison_debut + " - " + _saison_fin;
            }
            else if (_saison_debut != 0)
            {
                _saison = _saison_debut.ToString();
            }
            else if (_saison_fin != 0)
            {
                _saison = _saison_fin.ToString();
            }

            _nom_equipe = Equipes_SVC.RechercherNomCourtEquipe(_id_equipe);

            SetTagHyperlinks(_id_equipe);
        }
        catch (Exception ex)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
        }
    }
    /// <summary>
    /// Only the team tag is set to 10, under the same rule: forced no-tag mode off, a positive id,
    /// and a match with Partie_Memoire.Equipe_id or EquipeNationaleId. TagHyperlinkCompetition
    /// stays 0 unless it is set through its setter.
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
    public LibMETIER.Competitions.Competition CompetitionObjet
    {
        get
        {
            return _competitionObjet;
        }
        set
        {
            _competitionObjet = value;
        }
    }
    public LibMETIER.Equipes.Equipe EquipeObjet
    {
        get
        {
            return _equipeObjet;
        }
        set
        {
            _equipeObjet = value;
        }
    }
    /// <summary>
    /// Country is non-null only when the constructor filled in the country from the club
    /// competition.
    /// </summary>
    public LibMETIER.Geographie.Pays Country
    {
        get
        {
            return _pays;
        }
    }
    public int IdEquipe
    {
        get
        {
            return _id_equipe;
        }
        set
        {
            _id_equipe = value;
        }
    }
    public int PaysId
    {
        get
        {
            return _pays_id;
        }
        set
        {
            _pays_id = value;
        }
    }
    public int IdChampionnat
    {
        get
        {
            return _id_championnat;
        }
        set
        {
            _id_championnat = value;
        }
    }
    public int SaisonDebut
    {
        get
        {
            return _saison_debut;
        }
        set
        {
            _saison_debut = value;
        }
    }
    public int SaisonFin
    {
        get
        {
            return _saison_fin;
        }
        set
        {
            _saison_fin = value;
        }
    }
    public int Position
    {
        get
        {
            return _position;
        }
        set
        {
            _position = value;
        }
    }
    public string Saison
    {
        get
        {
            return _saison;
        }
        set
        {
            _saison = value;
        }
    }
    public string Nom
    {
        get
        {
            return _nom;
        }
        set
        {
            _nom = value;
        }
    }
    public string NomEquipe
    {
        get
        {
            return _nom_equipe;
        }
    }

    /// <summary>
    /// COMPONENT
    /// </summary>
    public string SourcePays
    {
        get
        {
            // Cups never use the competition logo. For other competitions the logo path is used
            // only when it is non-empty and the file exists on disk. Otherwise the flag for
            // _pays_id is used, or an empty string when that id is 0 or less, so changing PaysId
            // changes this fallback.
            if (_competitionObjet != null && !(_competitionObjet is LibMETIER.Competitions.Coupes.CompetitionCoupe))
            {
                string lien = Competitions_SVC.GetLienLogo(_competitionObjet);
                if (lien.Length > 0 && System.IO.File.Exists(lien))
                {
                    return lien;
                }
            }
            if (_pays_id > 0)
            {
                return Pays_SVC.GetDrapeauLink(_pays_id);
            }
            return string.Empty;
        }
    }
    public string TagHyperlinkEquipe
    {
        get { return _tagHyperlinkEquipe.ToString(); }
        set { _tagHyperlinkEquipe = Convert.ToInt32(value); }
    }
    public string TagHyperlinkCompetition
    {
        get { return _tagHyperlinkCompetition.ToString(); }
        set { _tagHyperlinkCompetition = Convert.ToInt32(value); }
    }
}
