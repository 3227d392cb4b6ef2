/*
 * Shows one entry of a trade being built as a card: a player, a draft pick, or an empty slot for
 * adding a player. Init looks up the entry's player, pick and receiving team through the service
 * layers, then Remplir shows the matching panel, fills it, and colours the card for the receiving
 * team through RafraichirLEquipe. The previous/next buttons move the entry's receiving team among
 * the trade's three team ids, skipping the sending team, and GriserLesChoix enables them only when
 * the trade has both a second and a third team. The remove buttons delete the entry from the
 * trade's list and ask the parent controller chain to redraw, and the pointer handlers give the
 * empty slot hover styling and send clicks to the add action.
 */
using System;
using System.Collections.Generic;
using LibLOCA;
using LibMEMOIRE;
using LibMEMOIRE.Partie;
using LibMETIER;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.NBA;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibSVC;
using LibSVC.Competitions.Clubs;
using LibSVC.Contrats;
using LibSVC.Devises;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Implements the Unity pointer interfaces so the whole card reacts to hover and click, alongside
/// the button callbacks below.
/// </summary>
public class PlayerTradeController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public ExtendedButton bouton_previous_equipe;
    public ExtendedButton bouton_next_equipe;
    public ExtendedButton bouton_previous_equipe_pick;
    public ExtendedButton bouton_next_equipe_pick;
    public Image Bordure;
    public Image BordureBackground;
    public Image PathPlus;
    public GameObject DraftPick;
    public GameObject AjouterJoueur;
    public GameObject InfoJoueur;

    public ExtendedTextController textBlock1;
    public ExtendedTextController textBlock2;
    public ExtendedTextController textblock_destination_pick;
    public ExtendedTextController label_info_pick_annee;
    public ExtendedTextController label_info_pick_tour;
    public ExtendedTextController label_info_pick_equipe;

    public ExtendedButton moinsPick;
    public ExtendedImageController photo;
    public ExtendedImageController EtoilesJoueur;
    public ExtendedTextController textblock_unkown_level;
    public ExtendedTextController textblock_destination_joueur;
    public ExtendedTextController label_poste; 
    public ExtendedTextController label_age; 
    public ExtendedTextController label_salaire; 
    public ExtendedTextController label_annees; 
    public ExtendedButton moins;

    public ExtendedTextController EquipeDestination;
    public ExtendedTextController EquipeDestinationPick;
    public ExtendedImageController logo_equipe;
    public ExtendedImageController logo_equipe_pick;

    /// <summary>
    /// The trade passed to Init. The remove handlers edit this object's list, while the destination
    /// rotation and button enabling read the static SendTradeController._trade instead.
    /// </summary>
    private Trade_NBA _trade;
    private Joueur _mj;
    private LibMETIER.Competitions.Clubs.DraftPick _draftpick;
    /// <summary>
    /// The entry this card shows. Its IdtRecep is changed in place by the previous/next handlers.
    /// </summary>
    private TradeJoueur_NBA _tradeJoueur;
    private TeamTradeController _reference;
    /// <summary>
    /// Receiving team, looked up again on every RafraichirLEquipe call so it follows IdtRecep.
    /// </summary>
    private EquipeClub _meRecep;

    public void Init(Trade_NBA trade, TradeJoueur_NBA tj, TeamTradeController refere)
    {
        _tradeJoueur = tj;
        _trade = trade;
        _reference = refere;

        // An id of 0 or less means the entry has no player, and the same rule applies to IdDraft
        // below. If both ids are positive, both lookups run and Remplir shows the player, because
        // it tests _mj first.
        if (_tradeJoueur.Idj > 0)
        {
            _mj = Joueurs_SVC.RechercherJoueurParId(_tradeJoueur.Idj);
            _meRecep = EquipesClubs_SVC.RechercherEquipeParId(_tradeJoueur.IdtRecep);
        }

        if (_tradeJoueur.IdDraft > 0)
        {
            _draftpick = Drafts_SVC.rechercherDraftPickById(_tradeJoueur.IdDraft);
            _meRecep = EquipesClubs_SVC.RechercherEquipeParId(_tradeJoueur.IdtRecep);
        }

        // Must run after the lookups, since Remplir chooses its panel from which of _mj and
        // _draftpick ended up non-null.
        Remplir();
    }

    private void Remplir()
    {
        // All three panels are hidden first so that, after a refill, only the chosen panel stays
        // visible.
        DraftPick.gameObject.SetActive(false);
        AjouterJoueur.gameObject.SetActive(false);
        InfoJoueur.gameObject.SetActive(false);

        // Resets the hover colour that OnPointerEnter may have left on the border and plus sign.
        Bordure.color = GameController.This.StylesResources.ColorButtonNormal;
        PathPlus.color = GameController.This.StylesResources.ColorButtonNormal;

        // A player wins over a pick. The empty "add" slot appears only when neither lookup
        // produced an object, which includes a lookup that returned null for a positive id.
        if (_mj != null)
        {
            InfoJoueur.gameObject.SetActive(true);
            remplirInfosJoueur();
            RafraichirLEquipe();
            GriserLesChoix();
        }
        else if (_draftpick != null)        //Si on a un DraftPick
        {
            DraftPick.gameObject.SetActive(true);
            remplirInfosDraft();
            RafraichirLEquipe();
            GriserLesChoix();
        }
        else
        {
            AjouterJoueur.gameObject.SetActive(true);
        }
    }

    private void remplirInfosDraft()
    {
        try
        {
            textBlock2.Text = Localisation.GetStringFromResources("TRADE_PICK");

            textblock_destination_pick.Text = Localisation.GetStringFromResources("TRADE_DESTINATION") + Localisation.GetColon();
            // The year shown comes from Drafts_SVC.RechercherAnneeAAfficher, not straight from a
            // field of the pick.
            label_info_pick_annee.Text = Localisation.GetStringFromResources("TRADE_DRAFT_ANNEE_TOOL") + Localisation.GetColon() + Drafts_SVC.RechercherAnneeAAfficher(_draftpick);
            label_info_pick_tour.Text = Localisation.GetStringFromResources("TRADE_DRAFT_TOUR") + Localisation.GetColon() + _draftpick.tour;
            label_info_pick_equipe.Text = Localisation.GetStringFromResources("TRADE_DRAFT_EQUIPE_TOOL") + Localisation.GetColon();

            var equipeinit = Equipes_SVC.RechercherEquipeParId(_draftpick.idt_initiale);
            List<AffichageDesHyperlinks> listeHyperlinks = new List<AffichageDesHyperlinks>();

            // The "#e1" tag in the text is replaced by a link to the team that originally held the
            // pick (idt_initiale), not the team holding it now.
            AffichageDesHyperlinks.AjouterUneEquipe("#e1", equipeinit, ref listeHyperlinks, true);
            label_info_pick_equipe.GetXamlHyperlink("#e1", listeHyperlinks, false);

            moinsPick.gameObject.SetActive(true);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void remplirInfosJoueur()
    {
        try
        {
            photo.SetPath(Joueurs_SVC.RechercherLienPhoto(_mj));

            List<AffichageDesHyperlinks> listeHyperlinks = new List<AffichageDesHyperlinks>();
            string part1 = "#j1";
            // "#j1" is the tag that the hyperlink helper swaps for a link to the player's name.
            AffichageDesHyperlinks.AjouterUnJoueur(part1, _mj, ref listeHyperlinks, false);
            textBlock1.GetXamlHyperlink(part1, listeHyperlinks, false);

            var res = Joueurs_SVC.RechercherLeNiveauDuJoueurParRapportANotreCompetition(_mj);
            // A negative Item1 marks an unknown level and shows the text label instead. Otherwise
            // Item1 is a percentage that picks a star sprite, and Item2 becomes the tooltip only
            // when it is non-empty.
            if (res.Item1 >= 0)
            {
                EtoilesJoueur.gameObject.SetActive(true);
                textblock_unkown_level.gameObject.SetActive(false);
                EtoilesJoueur.gameObject.SetActive(true);
                EtoilesJoueur.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(res.Item1).texture);

                if (res.Item2.Length > 0)
                    EtoilesJoueur.Tooltip = res.Item2;
                else
                    EtoilesJoueur.Tooltip = null;
            }
            else
            {
                EtoilesJoueur.gameObject.SetActive(false);
                textblock_unkown_level.gameObject.SetActive(true);
                textblock_unkown_level.Text = Localisation.GetStringFromResources("LEVEL_UNKNOWN_LONG");
            }

            textblock_destination_joueur.Text = Localisation.GetStringFromResources("TRADE_DESTINATION") + Localisation.GetColon();
            label_poste.Text = Joueurs_SVC.GetPosteTextuelString(_mj.Aptitudes, _mj.EtatCivil.Sexe);
            label_age.Text = _mj.EtatCivil.Age + " " + Localisation.GetStringFromResources("GENERAL_ANS");

            // If no current contract is found and this is null, the next line throws. The catch
            // below then logs it and leaves salary, years and the remove button unset.
            var contrat = Contrats_SVC.RechercherContratJoueurEnCours(_mj.EtatCivil.IdJoueur);
            // The annual salary is converted into the current currency, cast to long, then
            // formatted and followed by the currency abbreviation.
            label_salaire.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_SALAIRE") + Localisation.GetColon() + Joueurs_SVC.AfficherValeur((long)Devises_SVC.ConvertirSommeDansMonnaieCourante(contrat.SalaireAnnuel, 0)) + " " + Devises_SVC.GetAbreviationDevise();
            int annee = contrat.AnneeRestante(Partie_Memoire.DateActuelle);
            // Only values above 1 use the plural text: 2 gives "2" plus the plural string, while 1
            // or 0 gets the singular string.
            label_annees.Text = annee + " " + (annee > 1 ?  Localisation.GetStringFromResources("TRADE_REMAINING_YEARS_PLURAL") : Localisation.GetStringFromResources("TRADE_REMAINING_YEARS_SINGULAR"));

            moins.gameObject.SetActive(true);
        }
        catch (Exception ex)
        {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void ValeurPlus_MouseDown()
    {
        // Only the empty slot reacts. A positive Idt2 or Idt3 means at least one partner team has
        // been picked; otherwise an error popup asks for a team first.
        if (_draftpick == null && _mj == null)
        {
            if (_trade.Idt2 > 0 || _trade.Idt3 > 0)
                _reference._reference.ajouterJoueur(_reference._me.IdEquipe);
            else
                GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("TRADE_AJOUTER_EQUIPE"), Localisation.GetStringFromResources("POPUP_ERREUR"));
        }
    }

    public void moins_MouseDown()
    {
        try
        {
            // Removes entries whose player id equals this card's Idj, then redraws through the
            // parent chain, which rebuilds the cards from the edited list.
            for (int i = 0; i < _trade.ListeJoueurs.Count; i++)
            {
                if (_trade.ListeJoueurs[i].Idj == _tradeJoueur.Idj)
                {
                    _trade.ListeJoueurs.RemoveAt(i);
                }
            }
            _reference._reference.remplir();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void moinsPick_MouseDown()
    {
        try
        {
            // Same removal as moins_MouseDown, but entries are matched on IdDraft so a pick card
            // removes its pick.
            for (int i = 0; i < _trade.ListeJoueurs.Count; i++)
            {
                if (_trade.ListeJoueurs[i].IdDraft == _tradeJoueur.IdDraft)
                {
                    _trade.ListeJoueurs.RemoveAt(i);
                }
            }
            _reference._reference.remplir();
        }
        catch (Exception ex)        {            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());        }
    }

    public void bouton_previous_equipe_Click()
    {
        // Moves the destination to another trade team that is not the sender. Example: with
        // IdtRecep = Idt1 and IdtEmet = Idt3, the first test fails and IdtRecep becomes Idt2. If
        // IdtRecep matches none of the three ids, nothing changes.
        if (_tradeJoueur.IdtRecep == SendTradeController._trade.Idt1)
        {
            if (_tradeJoueur.IdtEmet != SendTradeController._trade.Idt3)
            {
                _tradeJoueur.IdtRecep = SendTradeController._trade.Idt3;
            }
            else if (_tradeJoueur.IdtEmet != SendTradeController._trade.Idt2)
            {
                _tradeJoueur.IdtRecep = SendTradeController._trade.Idt2;
            }
        }
        else if (_tradeJoueur.IdtRecep == SendTradeController._trade.Idt2)
        {
            if (_tradeJoueur.IdtEmet != SendTradeController._trade.Idt3)
            {
                _tradeJoueur.IdtRecep = SendTradeController._trade.Idt3;
            }
            else if (_tradeJoueur.IdtEmet != SendTradeController._trade.Idt1)
            {
                _tradeJoueur.IdtRecep = SendTradeController._trade.Idt1;
            }
        }
        else if (_tradeJoueur.IdtRecep == SendTradeController._trade.Idt3)
        {
            if (_tradeJoueur.IdtEmet != SendTradeController._trade.Idt2)
            {
                _tradeJoueur.IdtRecep = SendTradeController._trade.Idt2;
            }
            else if (_tradeJoueur.IdtEmet != SendTradeController._trade.Idt1)
            {
                _tradeJoueur.IdtRecep = SendTradeController._trade.Idt1;
            }
        }
        // Redraws even when no branch changed IdtRecep, which refetches the same team.
        RafraichirLEquipe();
    }

    public void bouton_next_equipe_Click()
    {
        // Uses the same branch order as bouton_previous_equipe_Click, so both buttons move the
        // destination the same way.
        if (_tradeJoueur.IdtRecep == SendTradeController._trade.Idt1)
        {
            if (_tradeJoueur.IdtEmet != SendTradeController._trade.Idt3)
            {
                _tradeJoueur.IdtRecep = SendTradeController._trade.Idt3;
            }
            else if (_tradeJoueur.IdtEmet != SendTradeController._trade.Idt2)
            {
                _tradeJoueur.IdtRecep = SendTradeController._trade.Idt2;
            }
        }
        else if (_tradeJoueur.IdtRecep == SendTradeController._trade.Idt2)
        {

            if (_tradeJoueur.IdtEmet != SendTradeController._trade.Idt3)
            {
                _tradeJoueur.IdtRecep = SendTradeController._trade.Idt3;
            }
            else if (_tradeJoueur.IdtEmet != SendTradeController._trade.Idt1)
            {
                _tradeJoueur.IdtRecep = SendTradeController._trade.Idt1;
            }
        }
        else if (_tradeJoueur.IdtRecep == SendTradeController._trade.Idt3)
        {
            if (_tradeJoueur.IdtEmet != SendTradeController._trade.Idt2)
            {
                _tradeJoueur.IdtRecep = SendTradeController._trade.Idt2;
            }
            else if (_tradeJoueur.IdtEmet != SendTradeController._trade.Idt1)
            {
                _tradeJoueur.IdtRecep = SendTradeController._trade.Idt1;
            }
        }
        RafraichirLEquipe();
    }
 
    private void RafraichirLEquipe()
    {
        try
        {
            // Looked up from IdtRecep each time, so a destination changed by the previous/next
            // handlers shows up here.
            _meRecep = EquipesClubs_SVC.RechercherEquipeParId(_tradeJoueur.IdtRecep);
            EquipeDestination.Text = _meRecep.NomCourtEquipe;
            EquipeDestinationPick.Text = _meRecep.NomCourtEquipe;

            var path = Equipes_SVC.GetLinkLogo(_meRecep);

            // Only the logo of the visible panel is set up; the empty slot gets no logo.
            if (_mj != null)
                logo_equipe.SetupTeam(_meRecep, true);
            else if (_draftpick != null)
                logo_equipe_pick.SetupTeam(_meRecep, true);

            // Colour channels are floats from 0 to 1, so col is the average brightness and is
            // above 0 for any colour but pure black.
            var colorCouleurShort = _meRecep.CouleurHome.GetColorFromARGB32();
            var colorCouleurShortBis = _meRecep.CouleurAway.GetColorFromARGB32();
            double col = (colorCouleurShort.b + colorCouleurShort.g + colorCouleurShort.r) / 3;
            // Example: a black home colour gives col = 0, so the background uses the home colour
            // and the border uses the away colour. A red home (1,0,0) gives about 0.33, so the two
            // are swapped. If the away colour is also not black, the background falls back to
            // black.
            if (col > 0)
            {
                colorCouleurShort = _meRecep.CouleurAway.GetColorFromARGB32();
                colorCouleurShortBis = _meRecep.CouleurHome.GetColorFromARGB32();
                col = (colorCouleurShort.b + colorCouleurShort.g + colorCouleurShort.r) / 3;
                if (col > 0)
                {
                    colorCouleurShort = Color.black;
                }
            }
            Bordure.color = colorCouleurShortBis;
            // The background keeps the chosen RGB at 0.3 alpha so the card's content stays
            // readable over it.
            BordureBackground.color = new Color(colorCouleurShort.r, colorCouleurShort.g, colorCouleurShort.b, 0.3f);

        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void GriserLesChoix()
    {
        // Destination rotation needs a three-team trade, meaning both Idt2 and Idt3 are positive.
        // Otherwise both the player and pick button pairs are disabled.
        if (SendTradeController._trade.Idt2 > 0 && SendTradeController._trade.Idt3 > 0)
        {
            bouton_previous_equipe.IsEnabled = true;
            bouton_next_equipe.IsEnabled = true;
            bouton_previous_equipe_pick.IsEnabled = true;
            bouton_next_equipe_pick.IsEnabled = true;
        }
        else
        {
            bouton_previous_equipe.IsEnabled = false;
            bouton_next_equipe.IsEnabled = false;
            bouton_previous_equipe_pick.IsEnabled = false;
            bouton_next_equipe_pick.IsEnabled = false;
        }

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hover styling applies only to the empty slot. Filled cards keep the border colour set by
        // RafraichirLEquipe.
        if (_draftpick == null && _mj == null)
        {
            Bordure.color = GameController.This.StylesResources.ColorButtonHover;
            PathPlus.color = GameController.This.StylesResources.ColorButtonHover;
            GameController.This.StylesResources.SetCursor(CursorState.Hand);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (_draftpick == null && _mj == null)
        {
            // Restores the colours and cursor set on enter, with the same empty-slot check so
            // filled cards are left untouched.
            Bordure.color = GameController.This.StylesResources.ColorButtonNormal;
            PathPlus.color = GameController.This.StylesResources.ColorButtonNormal;
            GameController.This.StylesResources.SetDefaultCursor();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A click anywhere on the card goes to ValeurPlus_MouseDown, which ignores cards that
        // already hold a player or a pick.
        ValeurPlus_MouseDown();
    }
}
