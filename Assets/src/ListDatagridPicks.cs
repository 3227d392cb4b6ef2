/*
 * Wraps one DraftPick as a data grid row model and resolves, at construction, every object the row
 * shows. These are the drafting team, the initial team, the team the player comes from, the chosen
 * player and his country, plus formatted position and height strings and a logo path. The
 * constructor does all service lookups once; the properties then only return the cached values.
 * Hyperlink tags get the team link only for the user's club or national team, and are exposed as
 * strings for the grid.
 */
using LibMETIER.IHM;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Equipes;
using LibMETIER.Geographie;
using LibMETIER.Joueurs;
using LibMEMOIRE.IHM;
using LibMEMOIRE.Partie;
using LibSVC.Equipes;
using LibSVC.Geographie;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.IO;

public class ListDatagridPicks
{
    #region Private fields
    private DraftPick _pick;
    private Equipe _equipeQuiDrafte;
    private Equipe _equipeInitiale;

    private Equipe _equipeOrigine;

    private LibMETIER.Joueurs.Joueur _joueurObjet;
    private Pays _paysObjet;
    private string _imgsourceLogo;
    private string _sourcepaysNationalite;
    private string _tailleJoueurStr;
    private string _posteJoueurStr;
    /// <summary>
    /// Tags hold Hyperlinks values as ints and stay 0 unless SetTagHyperlinkEquipe or a property
    /// setter assigns them.
    /// </summary>
    private int _tagHyperlink;
    private int _tagHyperlinkEquipeOrigine;
    /// <summary>
    /// The constructor never sets this tag; only the TagHyperlinkJoueur setter changes it.
    /// </summary>
    private int _tagHyperlinkJoueur;
    #endregion
    #region Public properties

    public ListDatagridPicks(DraftPick ddp)
    {
        try
        {
            _pick = ddp;
            _equipeOrigine = Equipes_SVC.RechercherEquipeParId(ddp.IdtOrigineJoueur);
            _equipeQuiDrafte = Equipes_SVC.RechercherEquipeParId(ddp.idt);
            // A pick whose chosen player id is 0 or less gets no player object, so position,
            // height, flag and country stay null.
            if (ddp.joueur_choisi > 0)
            {
                _joueurObjet = Joueurs_SVC.RechercherJoueurParId(ddp.joueur_choisi);
            }
            _equipeInitiale = Equipes_SVC.RechercherEquipeParId(ddp.idt_initiale);

            if (_joueurObjet != null)
            {
                JoueurEtatCivil etatCivil = (JoueurEtatCivil)_joueurObjet.EtatCivil;
                _posteJoueurStr = Joueurs_SVC.GetPosteString(_joueurObjet.Aptitudes);
                _tailleJoueurStr = Joueurs_SVC.GetTailleString((int)etatCivil.Taille, true, true);
                _sourcepaysNationalite = Pays_SVC.GetDrapeauLink(etatCivil.Nationalite);
                // A nationality of 0 or less gets an empty-named Pays rather than null, so a row
                // with a player always has a country object.
                if (etatCivil.Nationalite > 0)
                {
                    _paysObjet = Pays_SVC.RechercherPaysParId(etatCivil.Nationalite);
                }
                else
                {
                    _paysObjet = new Pays(string.Empty);
                }
            }
            _imgsourceLogo = Equipes_SVC.GetLinkLogo(_equipeQuiDrafte);
            // The logo path is blanked when no file exists there, so the row holds an empty string
            // rather than a path to a missing image.
            if(!File.Exists(_imgsourceLogo))
            {
                _imgsourceLogo = String.Empty;
            }
            // Needs both teams resolved; a null team makes this line throw, and the catch below
            // logs it with both tags left at 0.
            SetTagHyperlinkEquipe(_equipeQuiDrafte.IdEquipe, _equipeOrigine.IdEquipe);
        }
        catch (Exception ex)
        {
            // Exceptions are logged and not rethrown, so the object still exists with only the
            // fields set before the failure.
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// When the global FORCER_TAG_HYPERLINK_AUCUN flag is set, neither tag is assigned. Otherwise a
    /// tag becomes the Equipe link when its team id equals the user's club id or national team id.
    /// For example, a drafting team with the user's club id gets the link while any other club
    /// keeps 0.
    /// </summary>
    private void SetTagHyperlinkEquipe(int id_equipe, int id_equipe_origine)
    {
        if (!IHM_Memoire.FORCER_TAG_HYPERLINK_AUCUN)
        {
            if (id_equipe > 0)
            {
                if (id_equipe == Partie_Memoire.Equipe_id || id_equipe == Partie_Memoire.EquipeNationaleId)
                {
                    _tagHyperlink = (int)Hyperlinks.Equipe;
                }
            }
        }

        if (!IHM_Memoire.FORCER_TAG_HYPERLINK_AUCUN)
        {
            if (id_equipe > 0)
            {
                if (id_equipe_origine == Partie_Memoire.Equipe_id || id_equipe_origine == Partie_Memoire.EquipeNationaleId)
                {
                    _tagHyperlinkEquipeOrigine = (int)Hyperlinks.Equipe;
                }
            }
        }
    }

    /// <summary>
    /// The grid reads tags as strings; the setter parses with Convert.ToInt32, which turns null
    /// into 0 and throws FormatException on non-numeric text.
    /// </summary>
    public string TagHyperlinkEquipeQuiDrafte
    {
        get { return _tagHyperlink.ToString(); }
        set { _tagHyperlink = Convert.ToInt32(value); }
    }

    public string TagHyperlinkEquipeOrigine
    {
        get { return _tagHyperlinkEquipeOrigine.ToString(); }
        set { _tagHyperlinkEquipeOrigine = Convert.ToInt32(value); }
    }

    public string TagHyperlinkJoueur
    {
        get { return _tagHyperlinkJoueur.ToString(); }
        set { _tagHyperlinkJoueur = Convert.ToInt32(value); }
    }

    public DraftPick DraftPickObjet
    {
        get { return _pick; }
        set { _pick = value; }
    }

    public LibMETIER.Joueurs.Joueur JoueurObjet
    {
        get { return _joueurObjet; }
    }

    public Equipe EquipeQuiDrafte
    {
        get { return _equipeQuiDrafte; }
    }

    public Equipe EquipeInitiale
    {
        get { return _equipeInitiale; }
    }

    public Equipe EquipeOrigine
    {
        get { return _equipeOrigine; }
    }

    public Pays PaysObjet
    {
        get { return _paysObjet; }
    }

    public string imgsourceLogo
    {
        get { return _imgsourceLogo; }
        set { _imgsourceLogo = value; }
    }

    public string imgsourcePaysNationaliteJoueur
    {
        get { return _sourcepaysNationalite; }
        set { _sourcepaysNationalite = value; }
    }

    public string PosteJoueurStr
    {
        get { return _posteJoueurStr; }
    }

    public string TailleJoueurStr
    {
        get { return _tailleJoueurStr; }
    }
    #endregion
}
