/*
 * Builds one row of the transfer page for a player from a contract offer, an interest, a loan or a
 * transfer. Each constructor loads the player and derives a gender suffix that is appended to
 * resource keys to pick gendered texts. It then runs the init method matching the type constant
 * and sets the team, status and accept, modify and cancel buttons. InitialiserJoueur then fills
 * the follow flag, tooltips, height and value. Buttons depend on whether the team stored in
 * Partie_Memoire sent or received the offer. Only the contract constructor catches and logs its
 * own exceptions.
 */
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Contrats;
using LibSVC.Design;
using LibSVC.Devises;
using LibSVC.Equipes;
using LibSVC.Geographie;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using static LibLOCA.Localisation;

public class ListPageTransfer
{
    #region champs publics

    #region Union - Doit correspondre au sens des transactions
    /// <summary>
    /// Each received code is the matching sent code plus 10, e.g. TYPE_PRET_ENVOYE 2 and
    /// TYPE_PRET_RECU 12. A constructor does no type-specific setup for a code belonging to another
    /// kind of row.
    /// </summary>
    public const byte TYPE_CONTRAT_ENVOYE = 0;
    public const byte TYPE_TRADE_ENVOYE = 1;
    public const byte TYPE_PRET_ENVOYE = 2;
    public const byte TYPE_ACHAT_ENVOYE = 3;
    public const byte TYPE_JOUEUR_APPROCHE = 4;

    public const byte TYPE_CONTRAT_RECU = 10;
    public const byte TYPE_TRADE_RECU = 11;
    public const byte TYPE_PRET_RECU = 12;
    public const byte TYPE_ACHAT_RECU = 13;
    public const byte TYPE_JOUEUR_RECU = 14;
    #endregion
    #endregion

    #region champs privés

    private LibMETIER.Joueurs.Joueur _joueur;

    /// <summary>
    /// _equipe holds the team name text and _equipeObjet the team object, and they can refer to
    /// different teams. For example, an accepted sent contract shows the player's current team
    /// name, while _equipeObjet becomes the signing team.
    /// </summary>
    private string _equipe;
    private LibMETIER.Equipes.Clubs.EquipeClub _equipeObjet;
    private bool _isSuivi;
    private string _taille;
    private byte _type;
    /// <summary>
    /// Stays null when no branch sets it, e.g. a loan whose Accepte is not 0, or a transfer whose
    /// Accepte is outside 0 to 4.
    /// </summary>
    private string _statut;

    private string _boutonAccepterTxt = string.Empty;
    private string _boutonModifierTxt = string.Empty;
    private string _boutonAnnulerTxt = string.Empty;

    private string _ajouterSelectionTooltip;
    private string _enleverSelectionTooltip;

    private string _valeurStr;

    private int _tagHyperlinkJoueur;
    private int _tagHyperlinkEquipe;

    private bool _isAccepterVisible;
    private bool _isModifierVisible;
    private bool _isAnnulerVisible;

    /// <summary>
    /// Only the contract and transfer constructors set these; the salary and transfer amount
    /// properties read them.
    /// </summary>
    private LibMETIER.Contrats.ContratJoueur _contrat;
    private LibMETIER.Contrats.Transfert _transfert;
    #endregion

    #region constructeur
    /// <summary>
    /// Constructeur de la liste de page transfert avec un contrat
    /// </summary>
    /// <param name="type"></param>
    /// <param name="contrat"></param>
    public ListPageTransfer(byte type, ContratJoueur contrat)
    {
        try
        {
            _joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(contrat.Id_joueur);
            // The suffix is appended to resource keys below so that each status message comes in
            // its gendered variant.
            string masculinFemininNeutre = LibSVC.Design.Design_SVC.RechercherStringSexe(_joueur.EtatCivil.Sexe);
            _type = type;
            _contrat = contrat;

            // Codes other than the two contract types skip the team setup, leaving _equipe null.
            switch (type)
            {
                case TYPE_CONTRAT_ENVOYE:
                    InitialiserContratEnvoye(contrat);
                    break;
                case TYPE_CONTRAT_RECU:
                    InitialiserContratRecu(contrat);
                    break;
                default:
                    break;
            }
            InitialiserEquipe();

            // Accepte of 1 replaces _equipeObjet with the signing team, while _equipe keeps the
            // name set by the init method above.
            if (contrat.Accepte == 1)
            {
                _equipeObjet = EquipesClubs_SVC.RechercherEquipeParId(contrat.Id_equipe);
                // Signing with the player's current team counts as a renewal. #d1 receives the
                // contract start as a short date in the current culture and #t1 the team's short
                // name.
                if (contrat.Id_equipe == _joueur.EtatCivil.IdEquipe)
                {
                    _statut = Localisation.GetStringFromResources("CONTRAT_SIGNATURE_RENEW" + masculinFemininNeutre).Replace("#d1", contrat.DateDebutContrat.ToString("d", CurrentCulture)).Replace("#t1", _equipeObjet.NomCourtEquipe);
                }
                else
                {
                    if (_equipeObjet.TypeRecrutement == 2) //Equipe de jeunes
                    {
                        _statut = Localisation.GetStringFromResources("JOUEUR_DETAILS_ENGAGE_EQUIPE_JEUNE" + masculinFemininNeutre).Replace("#d1", contrat.DateDebutContrat.ToString("d", CurrentCulture)).Replace("#t1", _equipeObjet.NomCourtEquipe);
                    }
                    else
                    {
                        _statut = Localisation.GetStringFromResources("CONTRAT_SIGNATURE_NOUVELLE_EQUIPE" + masculinFemininNeutre).Replace("#d1", contrat.DateDebutContrat.ToString("d", CurrentCulture)).Replace("#t1", _equipeObjet.NomCourtEquipe);
                    }
                }
            }
            else
            {
                // _equipeObjet is the player's current team; the buttons below depend on the offering
                // team instead.
                _equipeObjet = EquipesClubs_SVC.RechercherEquipeParId(Joueur.EtatCivil.IdEquipe);
                LibMETIER.Equipes.Clubs.EquipeClub equipeOffre = EquipesClubs_SVC.RechercherEquipeParId(contrat.Id_equipe);
                // Any negotiation other than POSITIF shows the refused-by-player message.
                if (contrat.TypeNegociation == TypeNegociation.POSITIF)
                {
                    _statut = Localisation.GetStringFromResources("PAGE_TRANSFERT_ETAT_ATTENTE_JOUEUR" + masculinFemininNeutre);

                }
                else
                {
                    _statut = Localisation.GetStringFromResources("PAGE_TRANSFERT_ETAT_REFUSE_JOUEUR" + masculinFemininNeutre);
                }

                // Buttons appear only when the offering team is the one stored in Partie_Memoire;
                // a null offering team gets none.
                if (contrat.Id_equipe == Partie_Memoire.Equipe_id)
                {
                    if (equipeOffre != null && equipeOffre.TypeRecrutement != 2)
                    {
                        _boutonAnnulerTxt = Localisation.GetStringFromResources("TRANSFERT_ANNULER_OFFRE");
                        _isAnnulerVisible = true;
                    }
                    else if (equipeOffre != null && equipeOffre.TypeRecrutement == 2) //Equipe de jeunes
                    {
                        // A youth team gets the cancel button only with a POSITIF negotiation and
                        // never gets the modify button. Any other team gets both.
                        if (contrat.TypeNegociation != TypeNegociation.POSITIF)
                        {
                            _isAnnulerVisible = false;
                        }
                        else
                        {
                            _boutonAnnulerTxt = Localisation.GetStringFromResources("TRANSFERT_ANNULER_OFFRE");
                            _isAnnulerVisible = true;
                        }
                    }
                    if (equipeOffre != null && equipeOffre.TypeRecrutement != 2)
                    {
                        _boutonModifierTxt = Localisation.GetStringFromResources("PAGE_TRANSFERT_MODIFIER_OFFRE");
                        _isModifierVisible = true;
                    }
                }
            }

            // Runs last, so an exception earlier in the constructor skips it and leaves the
            // tooltips, height and value unset.
            InitialiserJoueur();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Constructeur de la liste de page transfert avec un interet
    /// </summary>
    /// <param name="type"></param>
    /// <param name="interet"></param>
    public ListPageTransfer(byte type, LibMETIER.Joueurs.JoueurInteret interet)
    {
        // This constructor has no try block, so any exception thrown directly in it reaches the
        // caller.
        _joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(interet.IdJoueur);
        string masculinFemininNeutre = LibSVC.Design.Design_SVC.RechercherStringSexe(_joueur.EtatCivil.Sexe);
        _type = type;
        // The team is looked up even for a free agent, but its name is read only when IdEquipe is
        // positive.
        _equipeObjet = EquipesClubs_SVC.RechercherEquipeParId(_joueur.EtatCivil.IdEquipe);
        if (_joueur.EtatCivil.IdEquipe > 0)
        {
            _equipe = _equipeObjet.NomCourtEquipe;
        }
        else
        {
            _equipe = Localisation.GetStringFromResources("TRANSFERT_AGENT_LIBRE"); 
        }

        InitialiserJoueur();
        InitialiserEquipe();
    }

    /// <summary>
    /// constructeur de la liste de page transfert avec un pret de joueur
    /// </summary>
    /// <param name="type"></param>
    /// <param name="pret"></param>
    public ListPageTransfer(byte type, LibMETIER.Contrats.Pret pret)
    {

        _joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(pret.Id_Joueur);
        string masculinFemininNeutre = LibSVC.Design.Design_SVC.RechercherStringSexe(_joueur.EtatCivil.Sexe);
        _type = type;

        switch (type)
        {
            case TYPE_PRET_ENVOYE:
                InitialiserPretEnvoye(pret);
                break;
            case TYPE_PRET_RECU:
                InitialiserPretRecu(pret);
                break;
            default:
                break;
        }

        // Only a pending loan (Accepte 0) gets a team and a status, naming the receiving team.
        // Other states leave _equipe and _statut null.
        if (pret.Accepte == 0)
        {
            _equipeObjet = EquipesClubs_SVC.RechercherEquipeParId(pret.IdtReception);
            _equipe = _equipeObjet.NomCourtEquipe;
            _statut = Localisation.GetStringFromResources("PAGE_TRANSFERT_ATTENTE_EQUIPE");
        }

        InitialiserJoueur();
        InitialiserEquipe();
    }

    /// <summary>
    /// constructeur de la liste de page transfert avec un transfert de joueur
    /// </summary>
    /// <param name="type"></param>
    /// <param name="transfert"></param>
    public ListPageTransfer(byte type, LibMETIER.Contrats.Transfert transfert)
    {

        _joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(transfert.Id_Joueur);
        string masculinFemininNeutre = LibSVC.Design.Design_SVC.RechercherStringSexe(_joueur.EtatCivil.Sexe);
        _type = type;
        _transfert = transfert;

        switch (type)
        {
            case TYPE_ACHAT_ENVOYE:
                InitialiserTransfertEnvoye(transfert);
                break;
            case TYPE_ACHAT_RECU:
                InitialiserTransfertRecu(transfert);
                break;
            default:
                break;
        }

        // The receiving team is read in every state, before the status switch.
        _equipeObjet = EquipesClubs_SVC.RechercherEquipeParId(transfert.Idt_Reception);
        _equipe = _equipeObjet.NomCourtEquipe;

        // Accepte 0 waits on the receiving team, 1 to 3 wait on the player, and 4 marks an old
        // transfer. Other values leave the status null.
        switch (transfert.Accepte)
        {
            case 0:
                _statut = Localisation.GetStringFromResources("PAGE_TRANSFERT_ATTENTE_EQUIPE");
                break;
            case 1:
            case 2:
            case 3:
                _statut = Localisation.GetStringFromResources("PAGE_TRANSFERT_ETAT_ATTENTE_JOUEUR" + masculinFemininNeutre);
                break;
            case 4:
                _statut = Localisation.GetStringFromResources("PAGE_TRANSFERT_TRANSFERT_ANCIEN");
                break;
            default:
                break;
        }

        InitialiserJoueur();
        InitialiserEquipe();
    }

    /// <summary>
    /// Refuse and accept are offered only while the received transfer is still at Accepte 0.
    /// </summary>
    private void InitialiserTransfertRecu(Transfert transfert)
    {
        if (transfert.Accepte == 0)
        {
            _boutonAnnulerTxt = Localisation.GetStringFromResources("TRANSFERT_REFUSER_OFFRE");
            _isAnnulerVisible = true;
            _isAccepterVisible = true;
            _boutonAccepterTxt = Localisation.GetStringFromResources("TRANSFERT_ACCEPTER_OFFRE");
        }
    }

    private void InitialiserTransfertEnvoye(Transfert transfert)
    {
        // The sending team can cancel while Accepte is 0 to 3, the states that show a waiting
        // status; state 4 gets no button.
        if (transfert.Idt_Emission == Partie_Memoire.Equipe_id)
        {
            if (transfert.Accepte == 0 || transfert.Accepte == 1 || transfert.Accepte == 2 || transfert.Accepte == 3)
            {
                _boutonAnnulerTxt = Localisation.GetStringFromResources("TRANSFERT_ANNULER_OFFRE");
                _isAnnulerVisible = true;
            }
        }
    }

    /// <summary>
    /// Same rule as a received transfer: refuse and accept are offered only at Accepte 0.
    /// </summary>
    private void InitialiserPretRecu(Pret pret)
    {
        if (pret.Accepte == 0)
        {
            _boutonAnnulerTxt = Localisation.GetStringFromResources("TRANSFERT_REFUSER_OFFRE");
            _isAnnulerVisible = true;
            _isAccepterVisible = true;
            _boutonAccepterTxt = Localisation.GetStringFromResources("TRANSFERT_ACCEPTER_OFFRE");
        }
    }

    private void InitialiserPretEnvoye(Pret pret)
    {
        // Cancel is shown only to the team that sent the loan, and only while the loan is pending.
        if (pret.IdtEmission == Partie_Memoire.Equipe_id && pret.Accepte == 0)
        {
            _boutonAnnulerTxt = Localisation.GetStringFromResources("TRANSFERT_ANNULER_OFFRE");
            _isAnnulerVisible = true;
        }
    }

    /// <summary>
    /// Failures are logged and swallowed, so any field set after the failing step stays null; for
    /// example, a failed height lookup leaves _valeurStr unset.
    /// </summary>
    private void InitialiserJoueur()
    {
        try
        {
            _isSuivi = JoueursSuivis_SVC.isJoueurSuivi(_joueur.EtatCivil.IdJoueur);
            _ajouterSelectionTooltip = Localisation.GetStringFromResources("JOUEUR_DETAIL_SELECTION");
            _enleverSelectionTooltip = Localisation.GetStringFromResources("JOUEUR_DETAIL_MSELECTION");

            // Height is cast to int before formatting. A display value of zero or less shows as
            // "-"; otherwise the value is converted to the current currency and cast to long
            // before formatting.
            _taille = Joueurs_SVC.GetTailleString((int)_joueur.EtatCivil.Taille, true, false);

            _valeurStr = "-";
            if (_joueur.ValeurAffichage > 0)
            {
                _valeurStr = Joueurs_SVC.AfficherValeur((long)Devises_SVC.ConvertirSommeDansMonnaieCourante(_joueur.ValeurAffichage));
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void InitialiserEquipe()
    {

    }

    private void InitialiserContratRecu(ContratJoueur contrat)
    {
        // The lookup runs even for id 0, but its result is only read for a positive id.
        _equipeObjet = EquipesClubs_SVC.RechercherEquipeParId(contrat.Id_equipe);
        if (contrat.Id_equipe > 0) //Si 0 = uncertain = ne pas afficher
        {
            _equipe = _equipeObjet.NomCourtEquipe;
        }
    }

    private void InitialiserContratEnvoye(ContratJoueur contrat)
    {
        // A sent contract shows the player's current team, or the free-agent label when IdEquipe
        // is 0 or less.
        _equipeObjet = EquipesClubs_SVC.RechercherEquipeParId(_joueur.EtatCivil.IdEquipe);
        if (_joueur.EtatCivil.IdEquipe > 0)
        {
            _equipe = _equipeObjet.NomCourtEquipe;
        }
        else
        {
            _equipe = Localisation.GetStringFromResources("TRANSFERT_AGENT_LIBRE");
        }
    }
    #endregion

    #region Accesseurs

    public byte Type
    {
        get { return _type; }
    }

    /// <summary>
    /// Settable, so after a write it may no longer match the _equipe name.
    /// </summary>
    public LibMETIER.Equipes.Clubs.EquipeClub EquipeObjet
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

    public string Equipe
    {
        get
        {
            return _equipe;
        }

        set
        {
            _equipe = value;
        }
    }
    /// <summary>
    /// Idj, NomJoueur, Poste and PaysObject read _joueur on every access and throw if _joueur is
    /// null.
    /// </summary>
    public int Idj
    {
        get { return _joueur.EtatCivil.IdJoueur; }
    }

    public string NomJoueur
    {
        get { return _joueur.EtatCivil.NomCourt; }
    }

    public bool IsSuivi
    {
        get { return _isSuivi; }
        set { _isSuivi = value; }
    }
    public LibMETIER.Joueurs.Joueur Joueur
    {
        get { return _joueur; }
    }
    /// <summary>
    /// Formatted as the converted amount, a space, the currency abbreviation and then the per-year
    /// suffix. Empty for rows not built from a contract.
    /// </summary>
    public string SalairePropose
    {
        get
        {
            if (_contrat != null)
            {
                return Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante(_contrat.SalaireAnnuel)) + " " + Devises_SVC.GetAbreviationDevise() + LibLOCA.Localisation.GetStringFromResources("STAFF_PAR_AN");
            }
            return string.Empty;
        }
    }
    /// <summary>
    /// Returns 0 instead of throwing for rows with no contract.
    /// </summary>
    public double SalaireProposeDouble
    {
        get
        {
            return _contrat != null ? Devises_SVC.ConvertirSommeDansMonnaieCourante(_contrat.SalaireAnnuel) : 0;
        }
    }
    /// <summary>
    /// Same format as the salary but without the per-year suffix; only transfer rows have an
    /// amount.
    /// </summary>
    public string MontantTransfert
    {
        get
        {
            if (_transfert != null)
            {
                return Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante(_transfert.Montant)) + " " + Devises_SVC.GetAbreviationDevise();
            }
            return string.Empty;
        }
    }
    public double MontantTransfertDouble
    {
        get
        {
            return _transfert != null ? Devises_SVC.ConvertirSommeDansMonnaieCourante(_transfert.Montant) : 0;
        }
    }

    public string TooltipAjouterSelection
    {
        get { return _ajouterSelectionTooltip; }
    }

    public string TooltipEnleverSelection
    {
        get { return _enleverSelectionTooltip; }
    }

    /// <summary>
    /// Stored as an int: the setter throws FormatException on non-numeric text and stores 0 for
    /// null.
    /// </summary>
    public string TagHyperlinkEquipe
    {
        get { return _tagHyperlinkEquipe.ToString(); }
        set { _tagHyperlinkEquipe = Convert.ToInt32(value); }
    }
    public string TagHyperlinkJoueur
    {
        get { return _tagHyperlinkJoueur.ToString(); }
        set { _tagHyperlinkJoueur = Convert.ToInt32(value); }
    }

    public string Poste
    {
        get { return Joueurs_SVC.GetPosteString(_joueur.Aptitudes); }
    }

    public string ValeurStr
    {
        get { return _valeurStr; }
        set { _valeurStr = value; }
    }
    /// <summary>
    /// Looked up again on each read; the setter discards the value it is given.
    /// </summary>
    public LibMETIER.Geographie.Pays PaysObject
    {
        get
        {
            return Pays_SVC.RechercherPaysParId(_joueur.EtatCivil.Nationalite);
        }
        set { }
    }
    public string Statut
    {
        get { return _statut; }
    }
    public string Taille
    {
        get { return _taille; }
    }
    public ContratJoueur Contrat { get { return _contrat; } }

    public bool VisibilityAccepter { get { return _isAccepterVisible; } }
    public bool VisibilityAnnuler { get { return _isAnnulerVisible; } }
    public bool VisibilityModifier { get { return _isModifierVisible; } }
    public string BoutonAccepterTxt
    {
        get { return _boutonAccepterTxt; }
    }
    public string BoutonAnnulerTxt
    {
        get { return _boutonAnnulerTxt; }
    }
    public string BoutonModifierTxt
    {
        get { return _boutonModifierTxt; }
    }
    #endregion
}
