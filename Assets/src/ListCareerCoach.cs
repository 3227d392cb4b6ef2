/*
 * Holds one career entry for a coach: the team name and id, start and end dates, and values
 * derived once in the constructor. These are the team object found by id, a season text built from
 * both short dates, and the team logo path. Changing the dates or the team afterwards through the
 * properties does not rebuild the season text or the logo path.
 */
using System;
using UnityEngine;
using LibLOCA;
using LibSVC.Equipes;
using LibMETIER.Equipes;
using LibTRANSVERSE.Helper;


public class ListCareerCoach
{
    #region Variables

    private string _nomEquipe, _affichageSaisons, _imgsource;
    private int id_equipe;
    private DateTime _dateDebut, _dateFin;
    private Equipe _equipeObjet;

    private int _tagHyperlinkEquipe;

    #endregion Variables

    #region Constructeur

    /// <summary>Constructeur</summary>
    public ListCareerCoach(string nomt, int idt, DateTime ddebut, DateTime dfin)
    {
        // If the team lookup, formatting or logo path step throws, the error is logged and the
        // fields after the failing step stay null.
        try
        {
            _nomEquipe = nomt;
            id_equipe = idt;
            _dateDebut = ddebut;
            _dateFin = dfin;

            _equipeObjet = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(idt); 
            // Both dates use the culture's short pattern, joined by a hyphen with two spaces on
            // each side.
            _affichageSaisons = _dateDebut.ToString("d", Localisation.CurrentCulture) + "  -  " + _dateFin.ToString("d", Localisation.CurrentCulture);
            _imgsource = Equipes_SVC.GetLinkLogo(_equipeObjet);

            SetTagHyperlinks(idt);
        }catch(Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    #endregion

    private void SetTagHyperlinks(int id_equipe)
    {
    }

    #region Getters/Setters

    public Equipe EquipeObjet
    {
        get { return _equipeObjet; }
        set { _equipeObjet = value; }
    }

    public string AffichageSaisons
    {
        get { return _affichageSaisons; }
        set { _affichageSaisons = value; }
    }

    public DateTime DateFin
    {
        get { return _dateFin; }
        set { _dateFin = value; }
    }

    public DateTime DateDebut
    {
        get { return _dateDebut; }
        set { _dateDebut = value; }
    }

    public int Id_equipe
    {
        get { return id_equipe; }
        set { id_equipe = value; }
    }

    public string NomEquipe
    {
        get { return _nomEquipe; }
        set { _nomEquipe = value; }
    }

    public string imgsource
    {
        get { return _imgsource; }
    }

    /// <summary>
    /// Exposes an int field as text: the getter returns "0" until something is assigned, and the
    /// setter parses with Convert.ToInt32, which throws FormatException on non-numeric text.
    /// </summary>
    public string TagHyperlinkEquipe
    {
        get { return _tagHyperlinkEquipe.ToString(); }
        set { _tagHyperlinkEquipe = Convert.ToInt32(value); }
    }
    #endregion Getters/Setters
}
