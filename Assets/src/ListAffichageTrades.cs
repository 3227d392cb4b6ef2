/*
 * Builds the display row for one NBA trade between up to three teams. The constructor stores the
 * trade and turns each team's incoming players and draft picks into a text with hyperlink
 * placeholders. It then loads the team objects and picks a status message and action buttons from
 * the trade's Etat and per-team acceptance codes. RemplirEquipe reads _trade, so the trade must be
 * stored before the three calls to it. Any exception in the constructor or in RemplirEquipe is
 * logged through Monitoring and swallowed, and the read-only properties then expose whatever was
 * set.
 */
using LibLOCA;
using LibMEMOIRE.Partie;
using LibSVC.Competitions.Clubs;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using static LibLOCA.Localisation;

public class ListAffichageTrades
{
    /// <summary>
    /// For each team slot: the text shown for what that team receives, plus the hyperlinks whose
    /// placeholders appear in it. The value is ("/", null) when the slot holds no team.
    /// </summary>
    Tuple<string, List<AffichageDesHyperlinks>> _inlineEquipe1;
    Tuple<string, List<AffichageDesHyperlinks>> _inlineEquipe2;
    Tuple<string, List<AffichageDesHyperlinks>> _inlineEquipe3;

    LibMETIER.Competitions.NBA.Trade_NBA _trade;

    private string _boutonAccepterTxt = string.Empty;
    private string _boutonModifierTxt = string.Empty;
    private string _boutonAnnulerTxt = string.Empty;
    private string _boutonContrePropositionTxt = string.Empty;

    private string _statut;
    private byte _type;
    private LibMETIER.Equipes.Equipe _equipe1;
    private LibMETIER.Equipes.Equipe _equipe2;
    private LibMETIER.Equipes.Equipe _equipe3;

    private bool _isAccepterVisible;
    private bool _isModifierVisible;
    private bool _isAnnulerVisible;
    private bool _isCounterProposalVisible;

    public ListAffichageTrades(byte type, LibMETIER.Competitions.NBA.Trade_NBA trade)
    {
        try
        {
            _type = type;
            // _trade must be set before RemplirEquipe runs, because that method walks
            // _trade.ListeJoueurs.
            _trade = trade;
            _statut = string.Empty;

            _inlineEquipe1 = RemplirEquipe(trade.Idt1);
            _inlineEquipe2 = RemplirEquipe(trade.Idt2);
            _inlineEquipe3 = RemplirEquipe(trade.Idt3);


            // An id of 0 marks an empty slot, so the matching Equipe field stays null.
            if (trade.Idt1 > 0)
            {
                _equipe1 = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(trade.Idt1);
            }
            if (trade.Idt2 > 0)
            {
                _equipe2 = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(trade.Idt2);
            }
            if (trade.Idt3 > 0)
            {
                _equipe3 = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(trade.Idt3);
            }

            // Etat values other than 0, 1, 2 and 4 keep the empty status and show no buttons.
            switch (trade.Etat)
            {
                case 0:
                    // For a pending trade, the plural message is used only when slots 2 and 3 are
                    // both filled. Otherwise the message names the team in slot 2: with Idt2=7 and
                    // Idt3=0, team 7's short name replaces #t1.
                    if (trade.Idt3 > 0 && trade.Idt2 > 0)
                    {
                        _statut = Localisation.GetStringFromResources("PAGE_TRANSFERT_TRADE_ATTENTE_EQUIPE");
                    }
                    else
                    {
                        _statut = Localisation.GetStringFromResources("PAGE_TRANSFERT_TRADE_ATTENTE_EQUIPE_SINGULIER").Replace("#t1", LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(trade.Idt2).NomCourtEquipe);
                    }

                    // When slot 1 is the team stored in Partie_Memoire, the row offers cancel and
                    // new offer. Any other team sees refuse, accept and new offer.
                    if (trade.Idt1 == Partie_Memoire.Equipe_id)
                    {
                        _boutonAnnulerTxt = Localisation.GetStringFromResources("TRANSFERT_ANNULER_OFFRE");
                        _isAnnulerVisible = true;

                        _boutonContrePropositionTxt = Localisation.GetStringFromResources("TRADE_NEW_OFFER");
                        _isCounterProposalVisible = true;
                    }
                    else
                    {
                        _boutonAnnulerTxt = Localisation.GetStringFromResources("TRANSFERT_REFUSER_OFFRE");
                        _isAnnulerVisible = true;
                        _isAccepterVisible = true;
                        _boutonAccepterTxt = Localisation.GetStringFromResources("TRANSFERT_ACCEPTER_OFFRE");
                        _boutonContrePropositionTxt = Localisation.GetStringFromResources("TRADE_NEW_OFFER");
                        _isCounterProposalVisible = true;
                    }
                    break;
                case 2:
                    // A code of 2 selects the refusal message, naming the first slot that carries
                    // it, checked in order 1, 2, 3.
                    if (trade.Accepte_idt1 == 2)
                    {
                        _statut = Localisation.GetStringFromResources("PAGE_TRANSFERT_TRADE_REFUSE").Replace("#t1", LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(trade.Idt1).NomCourtEquipe);
                    }
                    else if (trade.Accepte_idt2 == 2)
                    {
                        _statut = Localisation.GetStringFromResources("PAGE_TRANSFERT_TRADE_REFUSE").Replace("#t1", LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(trade.Idt2).NomCourtEquipe);
                    }
                    else if (trade.Accepte_idt3 == 2)
                    {
                        _statut = Localisation.GetStringFromResources("PAGE_TRANSFERT_TRADE_REFUSE").Replace("#t1", LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(trade.Idt3).NomCourtEquipe);
                    }

                    // The code 5 is checked after the refusal codes, so a counter-proposal message
                    // replaces any refusal message set above, with a leading space.
                    if (trade.Accepte_idt1 == 5)
                    {
                        _statut = " " + Localisation.GetStringFromResources("TRADE_TEAM_COUNTER_PROPOSAL").Replace("#t1", LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(trade.Idt1).NomCourtEquipe);
                    }
                    else if (trade.Accepte_idt2 == 5)
                    {
                        _statut = " " + Localisation.GetStringFromResources("TRADE_TEAM_COUNTER_PROPOSAL").Replace("#t1", LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(trade.Idt2).NomCourtEquipe);
                    }
                    else if (trade.Accepte_idt3 == 5)
                    {
                        _statut = " " + Localisation.GetStringFromResources("TRADE_TEAM_COUNTER_PROPOSAL").Replace("#t1", LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(trade.Idt3).NomCourtEquipe);
                    }
                    break;
                case 1:
                    _statut = Localisation.GetStringFromResources("PAGE_TRANSFERT_TRADE_TERMINE");
                    break;
                case 4:
                    _statut = Localisation.GetStringFromResources("PAGE_TRANSFERT_TRADE_ANNULE");
                    break;
            }
        }
        catch (Exception ex)
        {
            // The object keeps whatever fields were set before the failure, so callers can see an
            // empty status, no buttons or null team slots.
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    #region Methodes privees

    /// <summary>
    /// Returns ("/", null) for an empty slot or on any exception. Otherwise it returns a header,
    /// the team registered as a hyperlink under #t1, and then each trade item received by idt, two
    /// per line.
    /// </summary>
    private Tuple<string, List<AffichageDesHyperlinks>> RemplirEquipe(int idt)
    {
        try
        {
            if (idt == 0)
            {
                return new Tuple<string, List<AffichageDesHyperlinks>>("/", null);
            }

            // The header ends with a line break so the item list starts on its own line.
            string texte = Localisation.GetStringFromResources("PAGE_TRANSFERT_TRADE_DESTINATION") + Localisation.GetColon() + "<BR>";

            List<AffichageDesHyperlinks> listeAffichageDesHyperlinks = new List<AffichageDesHyperlinks>();

            AffichageDesHyperlinks.AjouterUneEquipe("#t1", LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(idt), ref listeAffichageDesHyperlinks, true);


            // Player placeholders count down from #j999, so each player in this slot gets a
            // distinct name. The count restarts for each slot, and each slot has its own hyperlink
            // list.
            int jIndex = 999;

            int numJoueurs = 0;

            for (int i = 0; i < _trade.ListeJoueurs.Count; i++)
            {
                if (_trade.ListeJoueurs[i].IdtRecep == idt)
                {
                    // Items are joined by ", " and a <BR> follows every second one, so three items
                    // give "A, B<BR>, C".
                    if (numJoueurs > 0)
                    {
                        texte += ", ";
                    }
                    // A positive Idj marks a player, who gets a placeholder and a hyperlink. Any
                    // other entry is treated as a draft pick looked up by IdDraft.
                    if (_trade.ListeJoueurs[i].Idj > 0)
                    {
                        string nomRef = "#j" + jIndex;
                        jIndex--;
                        texte += nomRef;
                        AffichageDesHyperlinks.AjouterUnJoueur(nomRef, _trade.ListeJoueurs[i].Idj, ref listeAffichageDesHyperlinks, true);
                    }
                    else
                    {
                        LibMETIER.Competitions.Clubs.DraftPick pick = LibSVC.Competitions.Clubs.Drafts_SVC.rechercherDraftPickById(_trade.ListeJoueurs[i].IdDraft);
                        // Replace runs on this pick's fragment only: it fills in the pick's
                        // original team without touching any #t1 already in texte for the team
                        // hyperlink.
                        texte += (Localisation.GetStringFromResources("TRADE_PICK") 
                            + " (" + LibSVC.Competitions.Clubs.Drafts_SVC.RechercherAnneeAAfficher(pick) + " - #t1)").Replace("#t1", LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(pick.idt_initiale).NomCourtEquipe);
                    }
                    numJoueurs++;
                    if (numJoueurs % 2 == 0)
                    {
                        texte += "<BR>";
                    }
                }
            }

            return new Tuple<string, List<AffichageDesHyperlinks>>(texte, listeAffichageDesHyperlinks);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
        // Reached only after a logged exception, giving callers the same shape as an empty slot.
        return new Tuple<string, List<AffichageDesHyperlinks>>("/", null);
    }
    #endregion  

    #region Accesseurs
    public Tuple<string, List<AffichageDesHyperlinks>> InlinesEquipe1 { get { return _inlineEquipe1; } }
    public Tuple<string, List<AffichageDesHyperlinks>> InlinesEquipe2 { get { return _inlineEquipe2; } }
    public Tuple<string, List<AffichageDesHyperlinks>> InlinesEquipe3 { get { return _inlineEquipe3; } }
    public string Statut { get { return _statut; } }

    public bool VisibilityAccepter { get { return _isAccepterVisible; } }
    public bool VisibilityAnnuler { get { return _isAnnulerVisible; } }
    public bool VisibilityModifier { get { return _isModifierVisible; } }
    public bool VisibilityContreProposition { get { return _isCounterProposalVisible; } }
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
    public string BoutonContrePropositionTxt
    {
        get { return _boutonContrePropositionTxt; }
    }
    public byte Type { get { return _type; } }
    public LibMETIER.Competitions.NBA.Trade_NBA Trade { get { return _trade; } }

    /// <summary>
    /// Null when the matching slot id is 0 or when the constructor failed before the lookup.
    /// </summary>
    public LibMETIER.Equipes.Equipe Equipe1 { get { return _equipe1; } }
    public LibMETIER.Equipes.Equipe Equipe2 { get { return _equipe2; } }
    public LibMETIER.Equipes.Equipe Equipe3 { get { return _equipe3; } }
    #endregion  
}
