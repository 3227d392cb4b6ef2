/*
 * Runs a club competition's draft: it works out the draft date, orders the picks from the
 * standings and a weighted lottery, builds the list of registered players, and gives one player to
 * each pick. SimulerLaDraft drives a run: it gets registrants (stored, or generated by
 * GenererTousLesJoueursQuiSePresententALaDraft) and picks (stored, or ordered by
 * GenererTirageAuSortDraft), then calls ChoisirJoueurDraft on each pick in turn with one shared,
 * shrinking list of registrants. Partie_Memoire supplies the current date, the random generator
 * and the user's team id. The real_draft and persister flags separate previews, which only change
 * objects in memory, from real runs that write to the database and send messages.
 */
using LibBDD;
using LibCONSTANTES;
using LibDAO;
using LibDAO.Competitions.Clubs;
using LibDAO.Equipes.Clubs;
using LibDAO.Joueurs;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Classements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Clubs.Draft;
using LibMETIER.Competitions.Phases;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibSVC.Classements;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibSVC.Partie;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;

namespace LibSVC.Competitions.Clubs
{

  public class Drafts_SVC
  {
    /// <summary>
    /// Prefix of the method names reported to Monitoring when an exception is caught.
    /// </summary>
    private const string nomClasse = "Drafts_SVC";

    #region Principal
    public static DraftPick rechercherDraftPickById(int id)
    {
      return Drafts_DAO.rechercherDraftPickById(id);
    }


    public static DraftPick RechercherDraftPickByJoueur(int id_joueur)
    {
      return Drafts_DAO.RechercherDraftPickByJoueur(id_joueur);
    }
    public static DraftPick RechercherDraftPickByJoueur(int id_joueur, int id_competition)
    {
      return Drafts_DAO.RechercherDraftPickByJoueur(id_joueur, id_competition);
    }
    public static List<DraftPick> RechercherUnePrevisionDeLaDraft(Competition competition)
    {
      return SimulerLaDraft(competition, false);
    }
    public static List<JoueurAptitudes> RechercherJoueursInscritsALaDraft(int id_competition, int annee)
    {
      return Drafts_DAO.RechercherJoueursInscritsALaDraft(id_competition, annee);
    }
    public static bool EstCeQueLaCompetitionOrganiseUneDraft(int id_competition)
    {
      // Loads the competition by id and defers to the overload below, so the answer depends only
      // on the competition's rules.
      return EstCeQueLaCompetitionOrganiseUneDraft(Competitions_SVC.RechercherCompetitionParId(id_competition));
    }

    public static bool EstCeQueLaCompetitionOrganiseUneDraft(Competition competition)
    {
      // A competition holds a draft exactly when its rules carry a DraftInformations object; every
      // other method here that reads InformationsSurLaDraft relies on that object being present.
      return competition.Regles.InformationsSurLaDraft != null;
    }

    public static List<DraftPick> rechercherDraftPickFromIdt(int idt, int annee)
    {
      return Drafts_DAO.rechercherDraftPickFromIdt(idt, annee);
    }
    public static List<DraftPick> rechercherDraftPickFromIdt(int idt, int annee_debut, int annee_fin)
    {
      // Gets the team's picks from annee_debut through the DAO and keeps only those whose year is
      // at most annee_fin, so both bounds are inclusive.
      return Drafts_DAO.rechercherDraftPickFromIdtNouveaux(idt, annee_debut).Where(u => u.annee <= annee_fin).ToList();
    }
    public static List<DraftPick> rechercherDraftPickFromIdtNouveaux(int _idt)
    {
      // The year is taken from the current in-game date, not from the system clock.
      int annee = Partie_Memoire.DateActuelle.Year;

      return Drafts_DAO.rechercherDraftPickFromIdtNouveaux(_idt, annee);
    }
    public static List<DraftPick> RechercherDraftPicks(int id_championnat, int annee)
    {
      return Drafts_DAO.RechercherDraftPicks(id_championnat, annee);
    }
    public static int PositionAuPremierTourDraft(int id_joueur, int annee, int id_competition)
    {
      // The pick is looked up by player and competition only; annee plays no part in the lookup.
      DraftPick pickDraft = RechercherDraftPickByJoueur(id_joueur, id_competition);
      // Returns the slot only for a first-round pick; no pick, or a pick from a later round, gives
      // -1.
      if (pickDraft != null && pickDraft.tour == 1)
        return pickDraft.position;
      return -1;
    }
    public static DateTime RechercherLaDateDeLaProchaineDraft(Competition competition)
    {
      // Without draft rules there is no draft to schedule, and the current game date is returned.
      if (competition.Regles.InformationsSurLaDraft != null)
      {
        // Builds the draft day in the year from Calculs.GetAnneeDebut using the month and day set
        // in the rules.
        DateTime date_debut = new DateTime(Calculs.GetAnneeDebut(), competition.Regles.InformationsSurLaDraft.DateMois, competition.Regles.InformationsSurLaDraft.DateJour); // On recherche la date où se déroule la draft
        // A draft month before July is placed in the next calendar year. For example, month 6 and
        // start year Y give June of Y+1, while month 9 stays in Y.
        if (competition.Regles.InformationsSurLaDraft.DateMois < 7)
          date_debut = date_debut.AddYears(1);
        // If that day has already passed in the game, the draft moves on one more year, so the
        // result is never before the current date.
        if (date_debut < Partie_Memoire.DateActuelle)
          date_debut = date_debut.AddYears(1);
        return date_debut;
      }
      else
        return Partie_Memoire.DateActuelle;
    }
    public static float RechercherLePourcentageDeChancesDeSInscrire(Joueur joueur, Competition competition, int position, DateTime date_draft)
    {
      // Stays 0 when no rule matches; otherwise EstCeQueLeJoueurSePresente writes the chance into
      // it through the ref parameter.
      float taux = 0f;

      // A player with no team keeps id 0, which only matches a rule whose IdCompetitionAssociee is
      // 0.
      int id_competition = 0;
      if (((JoueurEtatCivil)joueur.EtatCivil).IdEquipe > 0)
        id_competition = EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(((JoueurEtatCivil)joueur.EtatCivil).IdEquipe);

      // First choice is a rule of type 0 tied to the championship of the player's current team.
      DraftInscriptions draftInscription = (from u in competition.Regles.InformationsSurLaDraft.InscriptionsDetails
                                            where u.IdCompetitionAssociee == id_competition
                                            && u.TypeAssociation == 0
                                            select u).FirstOrDefault();
      if (draftInscription != null)
      {
        // Only the ref output is used here; the boolean result is ignored, and real_draft is false
        // so no message is sent.
        draftInscription.EstCeQueLeJoueurSePresente(joueur.EtatCivil, position, Partie_Memoire.random, false, position, date_draft.Year, competition.Regles.InformationsSurLaDraft, ref taux, false);
      }
      else
      {
        // If the player's league has no rule of its own, the first rule of type 1 is used instead.
        draftInscription = (from u in competition.Regles.InformationsSurLaDraft.InscriptionsDetails
                            where u.TypeAssociation == 1
                            select u).FirstOrDefault();
        if (draftInscription != null)
        {
          draftInscription.EstCeQueLeJoueurSePresente(joueur.EtatCivil, position, Partie_Memoire.random, false, position, date_draft.Year, competition.Regles.InformationsSurLaDraft, ref taux, false);
        }
      }

      return taux;
    }
    #endregion

    #region Génération

    public static List<DraftPick> GenererTirageAuSortDraft(int id_competition, bool persister = true)
    {
      // Starts empty so that, if loading the competition fails, the caller still gets an empty
      // list.
      List<DraftPick> retour = new List<DraftPick>();

      string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GenererTirageAuSortDraft").ToString();

      try
      {
        Competition competition = Competitions_SVC.RechercherCompetitionParId(id_competition);
        DateTime date_draft = RechercherLaDateDeLaProchaineDraft(competition);
        // The picks already stored for the next draft year are the objects that get their
        // positions set below; picks are never created here.
        retour = Drafts_DAO.RechercherDraftPicks(id_competition, date_draft.Year);
        DraftInformations draft_informations = competition.Regles.InformationsSurLaDraft;
        Random random = Partie_Memoire.random;

        // The standings come from the phase whose index is OrdrePhaseClassement in the draft
        // rules.
        PhaseCompetition phase = competition.Regles.RechercherPhaseDepuisIndex(draft_informations.OrdrePhaseClassement);
        int id_phase_classement = phase.Id;
        List<Classement> classement;
        // With no standings yet, a ranking is built from team strength: teams are sorted by the
        // average Moyenne of their players, highest first, and given positions 1, 2, 3 in that
        // order.
        if ((classement = Classements_SVC.RechercherLeClassementDeLaCompetition(id_competition, id_phase_classement)).Count == 0)
        {
          //Vérifie si il y a des équipes enregistrées dans le championnat
          List<EquipeClub> lesEquipes = EquipesClubs_SVC.RechercherEquipeParChampionnat(competition.Id).OrderByDescending(u => u.ListeJoueurs.Select(v => Joueurs_SVC.RechercherJoueurParId(v)).Average(v => v.EtatCivil.Moyenne)).ToList();
          for (int i = 0; i < lesEquipes.Count; i++)
          {
            classement.Add(new Classement(lesEquipes[i].IdEquipe, (short)(i + 1)));
          }
        }
        else
        {
          // TypeTriClassement 0 keeps the order by position; 1 puts the most wins first and breaks
          // ties by position; any other value keeps the order returned by Classements_SVC.
          switch (draft_informations.TypeTriClassement)
          {
            case 0:
              classement = classement.OrderBy(u => u.Position).ToList();
              break;
            case 1:
              classement = classement.OrderByDescending(u => u.Victoires).ThenBy(u => u.Position).ToList();
              break;
          }
        }

        //Pour chaque tour de la draft
        for (int tour = 1; tour <= draft_informations.NbTours; tour++)
        {
          // Positions restart at 1 in each round.
          int position_pick = 1;

          List<Classement> classement_current = new List<Classement>(classement);

          //Récupère les piks tiré au sort pour le tour X
          List<DraftTirageAuSort> piksTirageAuSort = draft_informations.TirageAuSortDetails.Where(u => u.Tour == tour).ToList();
          // Only round 1 has a lottery; later rounds give positions purely from PositionPick.
          if (tour == 1)
          {
            //Génère une liste participative
            List<DraftTirageAuSort> listeParticipants = new List<DraftTirageAuSort>();
            // Each entry is added ChanceLotterie times, so its odds are proportional to that
            // weight. With weights 3 and 1, the first entry is drawn with probability 3/4.
            for (int i = 0; i < piksTirageAuSort.Count; i++)
            {
              for (int j = 0; j < piksTirageAuSort[i].ChanceLotterie; j++)
                listeParticipants.Add(piksTirageAuSort[i]);
            }
            // On tire le numéro des pick désignés
            while (position_pick <= draft_informations.NombreChoixLoterie && listeParticipants.Count > 0)
            {
              DraftTirageAuSort tirage = listeParticipants[random.Next(0, listeParticipants.Count)];
              // Removing every copy of the drawn entry stops the same team from winning a second
              // slot.
              listeParticipants.RemoveAll(i => i.Id == tirage.Id);

              // PositionClassement is 1-based and points into the sorted standings, so entry 1
              // refers to the team ranked first there.
              int index = tirage.PositionClassement - 1;
              int id_equipe = classement_current[index].IdEquipe;
              // The winner is also dropped from the round's entries so the ordered pass below does
              // not place it again.
              piksTirageAuSort.RemoveAll(u => u.Id == tirage.Id);

              // The pick is matched on idt_initiale, the team the pick was first created for, not
              // on idt, so the slot follows the standings of that team.
              DraftPick pick = retour.Where(u => u.tour == tour && u.idt_initiale == id_equipe).FirstOrDefault();
              pick.position = position_pick;
              // In a preview the position is only set on the object in memory.
              if (persister)
                Drafts_DAO.ModifierDraftPick(pick);
              position_pick++;
            }
          }
          //Pour chaque participant non désigné, on attribue la position suivante selon l'ordre prévu
          piksTirageAuSort = piksTirageAuSort.OrderBy(u => u.PositionPick).ToList();
          for (int index_tirage = 0; index_tirage < piksTirageAuSort.Count; index_tirage++)
          {
            int index = piksTirageAuSort[index_tirage].PositionClassement - 1;
            int id_equipe = classement_current[index].IdEquipe;

            DraftPick pick = retour.Where(u => u.tour == tour && u.idt_initiale == id_equipe).FirstOrDefault();
            pick.position = position_pick;
            if (persister)
              Drafts_DAO.ModifierDraftPick(pick);
            position_pick++;
          }
        }

      }
      catch (Exception e) { Monitoring.Exception(e, nomMethode); }
      // Sorted by round, then by slot, which is the order SimulerLaDraft uses when assigning
      // players.
      return retour.OrderBy(u => u.tour).ThenBy(u => u.position).ToList();
    }
    public static void GenererTousLesPicks(int id_competition)
    {
      string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GenererTousLesPicks").ToString();

      try
      {
        // Creates a stock of picks for every team registered in the championship.
        List<int> equipes_id = EquipeClub_DAO.RechercherEquipeIdParChampionnat(id_competition);

        for (int j = 0; j < equipes_id.Count; j++)
        {
          int equipe_id = equipes_id[j];
          // The range restarts for each team: from the year after the game's start year, for 120
          // years, upper bound excluded.
          int date_debut = NouvellePartie_SVC.RechercherDateDebutPartie() + 1;
          int date_fin = date_debut + 120;

          // Each year adds two DraftPick rows per team, differing only in the third constructor
          // argument (1 or 2), so a team gets 240 rows.
          while (date_debut < date_fin)
          {

            DraftPick dystck = new DraftPick(0, equipe_id, 1, date_debut, 0, equipe_id, 0, id_competition, 0);
            Drafts_DAO.AjouterDraftPick(dystck, false);

            DraftPick dystck2 = new DraftPick(0, equipe_id, 2, date_debut, 0, equipe_id, 0, id_competition, 0);
            Drafts_DAO.AjouterDraftPick(dystck2, false);

            date_debut += 1;
          }
        }
      }
      catch (Exception e) { Monitoring.Exception(e, nomMethode); }

    }
    #endregion

    #region Simulation Draft
    public static List<DraftPick> SimulerLaDraft(Competition competition, bool real_draft = true)
    {
      List<DraftPick> retour = new List<DraftPick>();

      string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SimulerLaDraft").ToString();

      try
      {
        List<JoueurAptitudes> listeJoueursInscrits = new List<JoueurAptitudes>();


        // A real draft reads the players already registered for the current year; a preview
        // generates a list of candidates without writing anything.
        if (real_draft)
          listeJoueursInscrits = Drafts_DAO.RechercherJoueursInscritsALaDraft(competition.Id, Partie_Memoire.DateActuelle.Year);
        else
          listeJoueursInscrits = GenererTousLesJoueursQuiSePresententALaDraft(competition.Regles.InformationsSurLaDraft, false);

        retour = new List<DraftPick>();

        // Likewise, a real draft uses the stored picks as they are, while a preview orders the
        // stored picks through a lottery that is not saved.
        if (real_draft)
          retour = Drafts_DAO.RechercherDraftPicks(competition.Id, Partie_Memoire.DateActuelle.Year);
        else
          retour = GenererTirageAuSortDraft(competition.Id, false);

        // Picks are handled in list order, and each choice removes its player from the shared
        // list, so earlier picks choose first.
        for (int i = 0; i < retour.Count; i++)
        {
          DraftPick draftPick = retour[i];
          ChoisirJoueurDraft(ref listeJoueursInscrits, ref draftPick, real_draft);
        }
      }
      catch (Exception e) { Monitoring.Exception(e, nomMethode); }
      return retour;
    }
    /// <summary>
    /// Takes the player for one pick from the list and removes them from it, so the next call sees
    /// only the players still available. Index 0 is treated as the first choice; the order of the
    /// list is the one its source provides.
    /// </summary>
    public static void ChoisirJoueurDraft(ref List<JoueurAptitudes> listeJoueursInscrits, ref DraftPick dYN_draft_pick, bool real_draft = true)
    {
      string nomMethode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ChoisirJoueurDraft").ToString();

      try
      {
        // When no registered player is left, the pick is left unchanged and nothing is saved.
        if (listeJoueursInscrits.Count == 0)
          return;

        // A clear favourite is taken whatever the needs of the team: the first player must beat
        // the second by more than 0.4 in Moyenne. For example, 72.5 against 72.0 is a gap of 0.5,
        // so the first player is taken.
        if (listeJoueursInscrits.Count > 1 && listeJoueursInscrits[0].Moyenne > listeJoueursInscrits[1].Moyenne + 0.4)
        {
          dYN_draft_pick.joueur_choisi = listeJoueursInscrits[0].Joueur_id;
          dYN_draft_pick.IdtOrigineJoueur = Joueurs_SVC.RechercherEquipeIdJoueur(dYN_draft_pick.joueur_choisi);
          dYN_draft_pick.IdtTransfert = dYN_draft_pick.idt;
          listeJoueursInscrits.RemoveAt(0);
        }
        else
        {
          // Otherwise the pick tries to fill a position: the array holds the team's player count
          // per position, and index 0 is skipped.
          int[] postes = EquipeClub_DAO.RechercherNbJoueursParPoste(dYN_draft_pick.idt);
          bool joueur_trouve = false;
          for (int i = 1; i < postes.Length && !joueur_trouve; i++)
          {
            // A position counts as a need when the team has at most one player there; positions
            // are tried in index order.
            if (postes[i] <= 1)
            {
              // Only the first 15 players still in the list are searched, and a player must have
              // exactly 100 in that position to be taken.
              for (int j = 0; j < 15 && j < listeJoueursInscrits.Count && !joueur_trouve; j++)
              {
                if (listeJoueursInscrits[j].Poste[i] == 100)
                {
                  dYN_draft_pick.joueur_choisi = listeJoueursInscrits[j].Joueur_id;
                  dYN_draft_pick.IdtOrigineJoueur = Joueurs_SVC.RechercherEquipeIdJoueur(dYN_draft_pick.joueur_choisi);
                  dYN_draft_pick.IdtTransfert = dYN_draft_pick.idt;
                  listeJoueursInscrits.RemoveAt(j);
                  joueur_trouve = true;
                }
              }
            }
          }
          // When no need could be filled, the first player in the list is taken.
          if (!joueur_trouve)
          {
            dYN_draft_pick.joueur_choisi = listeJoueursInscrits[0].Joueur_id;
            dYN_draft_pick.IdtOrigineJoueur = Joueurs_SVC.RechercherEquipeIdJoueur(dYN_draft_pick.joueur_choisi);
            dYN_draft_pick.IdtTransfert = dYN_draft_pick.idt;
            listeJoueursInscrits.RemoveAt(0);
          }
        }

        if (real_draft)
        {
          // The user is told only when the drafted player belongs to the user's team; an id of 0
          // or less means there is no user team.
          if (Joueurs_DAO.recupererEquipeIdJoueur(dYN_draft_pick.joueur_choisi) == Partie_Memoire.Equipe_id && Partie_Memoire.Equipe_id > 0)
          {
            string s = Design_SVC.RechercherStringSexe(Joueurs_SVC.RechercherSexeJoueur(dYN_draft_pick.joueur_choisi));

            Messagerie_SVC.envoyerEmail(
                Partie_Memoire.DateActuelle,
                Localisation.GetStringFromResources("TITRE_DIRIGEANT"),
                Localisation.GetStringFromResources("TITRE_MESSAGE_98" + s).Replace("#j1", Joueurs_SVC.RechercherNomJoueur(dYN_draft_pick.joueur_choisi)).Replace("#t1", Equipes_SVC.RechercherNomCourtEquipe(dYN_draft_pick.idt)),
                98,
                "",
                dYN_draft_pick.joueur_choisi,
                dYN_draft_pick.idt,
                dYN_draft_pick.id,
                dYN_draft_pick.id_championnat
                );
          }

          // Only a real draft saves the choice and sends the drafted player a contract through
          // Nba_SVC.
          Drafts_DAO.ModifierDraftPick(dYN_draft_pick);

          Nba_SVC.EnvoyerContratAuJoueurDrafte(dYN_draft_pick);
        }
      }
      catch (Exception e) { Monitoring.Exception(e, nomMethode); }
    }

    /// <summary>
    /// Builds the draft entrants: players already stored for the draft year come first, then
    /// candidates taken in two passes under per-rule quotas. In a real run the new entrants are
    /// saved and league news and mail are sent; in a preview, nothing is saved or sent.
    /// </summary>
    public static List<JoueurAptitudes> GenererTousLesJoueursQuiSePresententALaDraft(DraftInformations draft_informations, bool real_draft = true)
    {
      List<JoueurAptitudes> retour = new List<JoueurAptitudes>();

      try
      {
        DateTime date_draft = RechercherLaDateDeLaProchaineDraft(Competitions_SVC.RechercherCompetitionParId(draft_informations.IdCompetition));

        int annee_draft = date_draft.Year;

        EquipeClub equipe = null;
        // The user's team is kept only if it plays in this competition, so mail about its own
        // players is sent only there.
        if (Partie_Memoire.Equipe_id > 0)
          equipe = EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);
        if (equipe != null && equipe.ChampionnatId != draft_informations.IdCompetition)
          equipe = null;
        //0 meilleurs joueurs inscrits
        //1 joueurs qui se présentent
        int[][] joueurs_inscrits_nb = new int[draft_informations.InscriptionsDetails.Count][];
        // For each rule, slot 0 counts the entrants so far and slot 1 is the target:
        // NombreDeJoueursQuiSePresentent plus a random offset from -PlusMinus to +PlusMinus. For
        // example, 30 with PlusMinus 5 gives a target from 25 to 35.
        for (int i = 0; i < joueurs_inscrits_nb.Length; i++)
        {
          List<JoueurAptitudes> temp = Drafts_DAO.RechercherJoueursInscritsALaDraftFromRegle(draft_informations.IdCompetition, annee_draft, draft_informations.InscriptionsDetails[i].Id);
          retour.AddRange(temp);
          joueurs_inscrits_nb[i] = new int[] { temp.Count, draft_informations.InscriptionsDetails[i].NombreDeJoueursQuiSePresentent + Partie_Memoire.random.Next(-draft_informations.InscriptionsDetails[i].PlusMinus, draft_informations.InscriptionsDetails[i].PlusMinus + 1) };
        }

        // Marks where the new entrants start, so only those later in the list are saved.
        int nb_deja_inscrits = retour.Count;
        List<Tuple<JoueurEtatCivilComplet, int>> liste_meilleurs_joueurs = new List<Tuple<JoueurEtatCivilComplet, int>>();
        // Each candidate is tagged with the index of the rule that found it, and that index picks
        // its quota and its rule.
        for (int i = 0; i < draft_informations.InscriptionsDetails.Count; i++)
        {
          liste_meilleurs_joueurs.AddRange(RechercherLesJoueursPotentiels(draft_informations.InscriptionsDetails[i], i, annee_draft, draft_informations));
        }

        // Candidates are ranked by Moyenne, best first, so quotas fill from the top of the
        // ranking.
        liste_meilleurs_joueurs = liste_meilleurs_joueurs.OrderByDescending(u => u.Item1.Moyenne).ToList();

        int nb_joueurs_total = 0;
        for (int i = 0; i < liste_meilleurs_joueurs.Count; i++)
        {
          float taux = 0f;

          // First pass: a candidate enters only while their rule's quota is not full and the
          // rule's random test accepts them, given rank i + 1 and the number of entrants so far.
          if (joueurs_inscrits_nb[liste_meilleurs_joueurs[i].Item2][0] < joueurs_inscrits_nb[liste_meilleurs_joueurs[i].Item2][1] && draft_informations.InscriptionsDetails[liste_meilleurs_joueurs[i].Item2].EstCeQueLeJoueurSePresente(liste_meilleurs_joueurs[i].Item1, i + 1, Partie_Memoire.random, real_draft, nb_joueurs_total, annee_draft, draft_informations, ref taux, false))
          {
            retour.Add(Joueurs_SVC.RechercherJoueurAptitudes(liste_meilleurs_joueurs[i].Item1.IdJoueur));
            nb_joueurs_total++;
            joueurs_inscrits_nb[liste_meilleurs_joueurs[i].Item2][0] += 1;

            if (real_draft)
            {
              // In a real draft, league news goes out only for entrants among the top 15 ranked
              // candidates.
              if (i < 15)
              {
                string s = Design_SVC.RechercherStringSexe(liste_meilleurs_joueurs[i].Item1.Sexe);

                string message = Localisation.GetStringFromResources("TITRE_MESSAGE_97" + s).Replace("#j1", liste_meilleurs_joueurs[i].Item1.NomCourt);
                InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, draft_informations.IdCompetition, message, 27, liste_meilleurs_joueurs[i].Item1.IdJoueur);
              }
              if (equipe != null && equipe.IdEquipe == liste_meilleurs_joueurs[i].Item1.IdEquipe)
              {
                if (real_draft)
                {
                  string s = Design_SVC.RechercherStringSexe(liste_meilleurs_joueurs[i].Item1.Sexe);

                  new Messagerie_DAO().envoyerEmail(
                   Partie_Memoire.DateActuelle,
                   Localisation.GetStringFromResources("TITRE_DIRIGEANT"),
                   Localisation.GetStringFromResources("TITRE_MESSAGE_97" + s).Replace("#j1", liste_meilleurs_joueurs[i].Item1.NomCourt),
                   97,
                   "",
                   draft_informations.IdCompetition,
                   liste_meilleurs_joueurs[i].Item1.IdJoueur);
                }
              }
            }
          }
          else
          {
            if (real_draft)
            {
              // Candidates who stay out are reported in league news when among the top 20, and
              // mailed to the user when they play for the user's team.
              if (i < 20)
              {
                string s = Design_SVC.RechercherStringSexe(liste_meilleurs_joueurs[i].Item1.Sexe);
                string message = Localisation.GetStringFromResources("TITRE_MESSAGE_96" + s).Replace("#j1", liste_meilleurs_joueurs[i].Item1.NomCourt);
                InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, draft_informations.IdCompetition, message, 26, liste_meilleurs_joueurs[i].Item1.IdJoueur);
              }
              if (equipe != null && equipe.IdEquipe == liste_meilleurs_joueurs[i].Item1.IdEquipe)
              {
                if (real_draft)
                  new Messagerie_DAO().envoyerEmail(
                    Partie_Memoire.DateActuelle,
                    Localisation.GetStringFromResources("TITRE_DIRIGEANT"),
                    Localisation.GetStringFromResources("TITRE_MESSAGE_96").Replace("#j1", liste_meilleurs_joueurs[i].Item1.NomCourt),
                    96,
                    "",
                    draft_informations.IdCompetition,
                    liste_meilleurs_joueurs[i].Item1.IdJoueur);
              }
            }
          }
        }

        // Second pass: each rule still below its target is filled from its own candidates in rank
        // order, skipping those already entered, and the test is called with its last flag set to
        // true.
        for (int j = 0; j < joueurs_inscrits_nb.Length; j++)
        {
          for (int i = 0; i < liste_meilleurs_joueurs.Count && joueurs_inscrits_nb[j][0] < joueurs_inscrits_nb[j][1]; i++)
          {
            if (liste_meilleurs_joueurs[i].Item2 == j)
            {
              if (retour.Count(v => v.Joueur_id == liste_meilleurs_joueurs[i].Item1.IdJoueur) == 0)
              {
                float taux = 0f;
                // Here the rank passed to the test is the number of entrants so far, not the
                // candidate's place in the ranking.
                if (draft_informations.InscriptionsDetails[j].EstCeQueLeJoueurSePresente(liste_meilleurs_joueurs[i].Item1, nb_joueurs_total, Partie_Memoire.random, real_draft, nb_joueurs_total, annee_draft, draft_informations, ref taux, true))
                {
                  retour.Add(Joueurs_SVC.RechercherJoueurAptitudes(liste_meilleurs_joueurs[i].Item1.IdJoueur));
                  nb_joueurs_total++;
                  joueurs_inscrits_nb[j][0] += 1;

                  if (real_draft)
                  {
                    if (i < 15)
                    {
                      string s = Design_SVC.RechercherStringSexe(liste_meilleurs_joueurs[i].Item1.Sexe);

                      string message = Localisation.GetStringFromResources("TITRE_MESSAGE_97" + s).Replace("#j1", liste_meilleurs_joueurs[i].Item1.NomCourt);
                      InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, draft_informations.IdCompetition, message, 27, liste_meilleurs_joueurs[i].Item1.IdJoueur);
                    }
                    if (equipe != null && equipe.IdEquipe == liste_meilleurs_joueurs[i].Item1.IdEquipe)
                    {
                      if (real_draft)
                      {
                        string s = Design_SVC.RechercherStringSexe(liste_meilleurs_joueurs[i].Item1.Sexe);
                        new Messagerie_DAO().envoyerEmail(
                          Partie_Memoire.DateActuelle,
                          Localisation.GetStringFromResources("TITRE_DIRIGEANT"),
                          Localisation.GetStringFromResources("TITRE_MESSAGE_97" + s).Replace("#j1", liste_meilleurs_joueurs[i].Item1.NomCourt),
                          97,
                          "",
                          draft_informations.IdCompetition,
                          liste_meilleurs_joueurs[i].Item1.IdJoueur);
                      }
                    }
                  }
                }
              }
            }
          }
        }
        if (real_draft)
        {
          // All new entries are written in one transaction, so a failure leaves none of them
          // stored.
          SQLiteTransaction s_transaction = Connexion_Bdd.CommencerTransaction();

          try
          {
          for (int i = nb_deja_inscrits; i < retour.Count; i++)
          {
            // A player already registered can be chosen again by the first pass; he stays stored once.
            if (retour.Take(nb_deja_inscrits).Any(u => u.Joueur_id == retour[i].Joueur_id))
              continue;
            // The rule id saved with each entry is the one from the first ranked tuple for that
            // player.
            int a = draft_informations.InscriptionsDetails[liste_meilleurs_joueurs.Where(u => u.Item1.IdJoueur == retour[i].Joueur_id).FirstOrDefault().Item2].Id;
            Drafts_DAO.AjouterInscriptionALaDraft(new DraftJoueurInscrit(
              annee_draft,
              retour[i].Joueur_id,
              draft_informations.IdCompetition,
              a));
          }

          Connexion_Bdd.CommiterTransaction(s_transaction);
          }
          catch
          {
            // After rollback the exception is rethrown to the outer handler, which reports it; the
            // list built in memory is still returned.
            s_transaction.Rollback();
            throw;
          }
        }
      }
      catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GenererTousLesJoueursQuiSePresententALaDraft")); }

      return retour;
    }
    private static List<Tuple<JoueurEtatCivilComplet, int>> RechercherLesJoueursPotentiels(DraftInscriptions draftInscriptions, int index, int annee_draft, DraftInformations draft_informations)
    {
      List<Tuple<JoueurEtatCivilComplet, int>> retour = new List<Tuple<JoueurEtatCivilComplet, int>>();

      try
      {
        // Only candidates of the competition's sex are searched.
        byte sexe = Competitions_SVC.RechercherLeSexeDeLaCompetition(draft_informations.IdCompetition);
        List<JoueurEtatCivilComplet> lesJoueurs = new List<JoueurEtatCivilComplet>();
        // Type 1 searches this competition and every competition linked by any rule; type 0
        // searches only the one competition linked to this rule, and the boolean passed to the DAO
        // differs. Any other type gives no candidates.
        switch (draftInscriptions.TypeAssociation)
        {
          case 1:
            List<int> lesCompetitions = new List<int>();
            lesCompetitions.Add(draft_informations.IdCompetition);
            for (int i = 0; i < draft_informations.InscriptionsDetails.Count; i++)
            {
              if (draft_informations.InscriptionsDetails[i].IdCompetitionAssociee > 0)
                lesCompetitions.Add(draft_informations.InscriptionsDetails[i].IdCompetitionAssociee);
            }
            // Three times the rule's target count is passed as the last argument of the search.
            lesJoueurs = Drafts_DAO.RechercherJoueursSelonLesRegles(draftInscriptions, annee_draft, draft_informations.IdCompetition, sexe, lesCompetitions, false, draftInscriptions.NombreDeJoueursQuiSePresentent * 3);
            break;
          case 0:
            lesJoueurs = Drafts_DAO.RechercherJoueursSelonLesRegles(draftInscriptions, annee_draft, draft_informations.IdCompetition, sexe, new List<int>() { draftInscriptions.IdCompetitionAssociee }, true, draftInscriptions.NombreDeJoueursQuiSePresentent * 3);
            break;
        }
        for (int i = 0; i < lesJoueurs.Count; i++)
        {
          // Pairs each player with the rule's index so the caller can charge them to the right
          // quota.
          retour.Add(new Tuple<JoueurEtatCivilComplet, int>(lesJoueurs[i], index));
        }
      }
      catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesJoueursPotentiels")); }

      return retour;
    }
    public static void GenererJoueursInscritsALaDraft(int id_championnat)
    {
      try
      {
        Competition competition = Competitions_SVC.RechercherCompetitionParId(id_championnat);
        // A real run: registrants are generated, saved and announced.
        GenererTousLesJoueursQuiSePresententALaDraft(competition.Regles.InformationsSurLaDraft);
      }
      catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GenererJoueursInscritsALaDraft")); }
    }
    #endregion

    public static void ModifierDraftPick(DraftPick ddp)
    {
      Drafts_DAO.ModifierDraftPick(ddp);
    }
    public static string RechercherDescriptionDraftPick(DraftPick draft, bool abrev)
    {
      // The short form uses the TRADE_DRAFT_TOUR and TRADE_DRAFT_POSITION labels, the long form
      // their _TOOL versions; both read as round label, round number, a dash, then position label
      // and slot.
      if (abrev)
        return Localisation.GetStringFromResources("TRADE_DRAFT_TOUR") + " " + draft.tour + " - " + Localisation.GetStringFromResources("TRADE_DRAFT_POSITION") + " " + draft.position;
      else
        return Localisation.GetStringFromResources("TRADE_DRAFT_TOUR_TOOL") + " " + draft.tour + " - " + Localisation.GetStringFromResources("TRADE_DRAFT_POSITION_TOOL") + " " + draft.position;
    }
    public static string RechercherAnneeAAfficher(DraftPick pick)
    {
      // Only the pick's year is shown, with no other formatting.
      return pick.annee.ToString();
    }

  }
}
