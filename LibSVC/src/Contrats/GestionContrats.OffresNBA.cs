/*
 * Builds, persists and announces NBA contract offers from a club to a player for a recruitment
 * need (BesoinJoueurEquipe). Send_Contrat_NBA is the entry point: it sends trade departures to
 * Send_Trade, otherwise checks that the player has no pending offer with this team and no signed
 * or running contract. For a star-level player coming off a rookie-scale contract it tries a Rose
 * Rule offer, then a designated-player offer, and falls back to a normal offer. The builders fill
 * a contract object, pick an NBA exception, set dates, duration, role and bonuses from the shared
 * Partie_Memoire.random, and persist it, with DecalerLesDatesSiIlYAUneException possibly pushing
 * the start date back. When an offer exists, the need is updated, a single choisir_contrat event
 * is scheduled per player, and a rumour or follow-up message may be sent.
 */
using System;
using LibCONSTANTES.Competitions.Clubs;
using LibCONSTANTES.Competitions.Regles;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Regles;
using LibMETIER.Contrats;
using LibMETIER.Contrats.ContratsNBA;
using LibMETIER.Contrats.ExceptionNBA;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Evenements;
using LibMETIER.Joueurs;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Contrats;
using LibSVC.Contrats.ContratChoix;
using LibSVC.Design;
using LibSVC.Evenements;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;
using static LibSVC.Contrats.Contrats_SVC;

namespace LibSVC.Contrats
{
 public partial class GestionContrats
 {
  //gestion Send_Contrat_NBA
  public static bool Send_Contrat_NBA(BesoinJoueurEquipe bje, EquipeClub equipe, int idj, PeriodeRecrutement periode, Competition competition, CompetitionNiveauMoyenPro niveau, RecapExceptionsDisponibles exceptionsDisponibles, int sommeSalaires)
  {
   // Stays false on every path that builds no contract, including an idj of zero or less.
   bool isContratSent = false;

   try
   {
    if (bje.Type == 5) //On traite le cas d'un depart via trade de ce joueur à part pour eviter les divergences sur les departs en ES
    {
     isContratSent = Send_Trade(bje, equipe, idj, periode, competition, niveau);
    }
    else if (idj > 0)
    {

     // Each of these three checks must pass, or the method returns false without touching the
     // need: no offer already sent between this player and team, no signed contract and no
     // contract in progress.
     bool isContractSentBetweenPlayerTeam = Contrats_SVC.isContractSentBetweenPlayerTeam(idj, bje.Id_equipe);

     if (!isContractSentBetweenPlayerTeam && Contrats_SVC.rechercherContratSigneJoueur(idj) == null && Contrats_SVC.RechercherContratJoueurEnCours(idj) == null)
     {

      Joueur joueur = Joueurs_SVC.RechercherJoueurParId(idj);
      // May be null for a player with no effective contract. The normal builder handles null,
      // while the Rose Rule and designated builders are only reached when this is a
      // Contrat_Rookie_scale.
      ContratJoueur ancien = Contrats_SVC.RechercherDernierContratEffectif(idj);

      Random r = Partie_Memoire.random;

      // Rumour odds are 1 in randomMaxValue. It ends at 4 only when a Rose Rule or designated
      // offer was built: if a star gets a normal offer instead, the value is overwritten with 8.
      int randomMaxValue = 0;
      ContratJoueur sendContract = null;

      if (joueur.EtatCivil.Moyenne >= niveau.Min_star)
      {
       // Rose Rule is tried first; the designated offer is built only when the player is not
       // eligible or the Rose Rule builder returned null.
       if (ancien != null && ancien is Contrat_Rookie_scale && ContratNBA_SVC.PossibilitePromouvoirDesignedPlayer(bje.Id_equipe))
       {
        bool isEligibleRoseRule = ContratNBA_SVC.EligibleALaRoseRule(joueur.EtatCivil.IdJoueur);
        if (isEligibleRoseRule) sendContract = Send_NBA_ContratRoseRule(joueur, bje, equipe, ancien, periode, competition, niveau, exceptionsDisponibles, sommeSalaires);

        if (sendContract == null) sendContract = Send_NBA_ContratDesignated(joueur, bje, equipe, ancien, periode, competition, niveau, exceptionsDisponibles, sommeSalaires);
       }
       randomMaxValue = 4;
      }


      if (sendContract == null)
      {
       sendContract = Send_NBA_Contrat_Normal(joueur, bje, equipe, ancien, periode, competition, niveau, exceptionsDisponibles, sommeSalaires);
       randomMaxValue = 8;
      }

      if (sendContract != null)
      {
       // Records the player on the need, moves it to DemandeFaite and recomputes the need's
       // nationality from both of the player's nationalities.
       bje.Joueurs.Add(idj);
       bje.Phase = BesoinJoueurEquipe_SVC.PhaseBesoin.DemandeFaite;
       bje.Nationalite = BesoinJoueurEquipe_SVC.DonneNationalite(bje, joueur.EtatCivil.Nationalite, joueur.EtatCivil.Nationalite_bis);
       isContratSent = true;

       //on ajoute l'évènement pour répondre à ce contrat
       var findEvents = Evenement.rechercherEvenementsParArgIdEtFonction("choisir_contrat", idj);
       // Scheduled only if no choisir_contrat event exists yet for this player, so offers from
       // several teams are answered by the same event.
       if (findEvents.Count == 0)
       {

        // r.Next(2, 4) returns 2 or 3, so the player decides two or three days from the current
        // game date.
        DateTime dateToCheckContracts = Partie_Memoire.DateActuelle.AddDays(r.Next(2, 4));
        Evenements_SVC.AjouterEvenement(0, dateToCheckContracts,
         new ChoisirContrat(), idj);

       }

       // r.Next(0, n) is 0 with probability 1/n: one chance in 4 for a Rose Rule or designated
       // offer, one in 8 otherwise.
       if (r.Next(0, randomMaxValue) == 0)
       {
        Messagerie_SVC.EnvoyerRumeurDeSignature(joueur, equipe, sendContract, bje);
       }

       if (JoueursSuivis_SVC.isJoueurSuivi(idj))
       {
        string ad = Localisation.GetStringFromResources("MESSAGE_ADMIN");
        string sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
        // The resource key is built from "SUJET_MESSAGE_11_0" plus the player's sex string, and
        // #j1 and #t1 are replaced by the player's and team's short names.
        string sujet = Localisation.GetStringFromResources("SUJET_MESSAGE_11_0" + sexe)
                                .Replace("#j1", joueur.EtatCivil.NomCourt)
                                .Replace("#t1", equipe.NomCourtEquipe);
        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, ad, sujet, (int) Messagerie.CommunicationType.ACTU_FREE_AGENCY, 0, idj, bje.Id_equipe,
         0, 0, 0, 0, 0, 0);
       }



      }
      else
      {
       isContratSent = false;
      }
     }
    }
   }
   catch (Exception ex)
   {
    // The error is logged with class and method name, and the value reached before the throw is
    // returned, so a failure after the offer was recorded still returns true.
    Monitoring.Exception(ex, $"{nameof(GestionContrats)} > {System.Reflection.MethodInfo.GetCurrentMethod().Name}");
   }

   return isContratSent;

  }



  //gestion du contrat Super Star
  private static ContratJoueur Send_NBA_ContratSuperstar(Joueur joueur, BesoinJoueurEquipe bje, EquipeClub equipe, ContratJoueur ancien, PeriodeRecrutement periode, Competition competition, CompetitionNiveauMoyen niveau, RecapExceptionsDisponibles exceptionsDisponibles)
  {
   try
   {
    Random r = Partie_Memoire.random;

    Contrat_Superstar c = new Contrat_Superstar();
    c.Id_equipe = bje.Id_equipe;
    c.Id_joueur = joueur.EtatCivil.IdJoueur;
    c.Accepte = Contrat.ACCEPTATION;
    c.IdBesoinAssocie = bje.Id;
    // The offer starts at 105% of the previous salary. A null previous contract throws here, and
    // the catch turns that into null.
    c.SalaireAnnuel = (int) (ancien.SalaireAnnuel * 1.05);

    // Rejects the offer when 90% of the raised salary exceeds the need's budget: a previous
    // 10,000,000 becomes 10,500,000, and 90% of that (9,450,000) is above a budget of 9,000,000,
    // so the result is null.
    if (c.SalaireAnnuel * 0.9 > bje.Prix) return null;

    c.TypeContrat = Contrat.CONTRAT_SUPERSTAR;
    c.TypeException = ContratJoueur.EXCEPTION_NULL;

    ExceptionNBA exception = ContratNBA_SVC.RechercheExceptionByConstante(c.SalaireAnnuel, ancien);


    // The start date is the current date but never earlier than the opening of the signature
    // period.
    c.DateDebutContrat = Partie_Memoire.DateActuelle < periode.DateDebutSignature ? periode.DateDebutSignature : Partie_Memoire.DateActuelle;
    c.DateEmissionContrat = Partie_Memoire.DateActuelle;
    // r.Next(4, Duree_max + 1) gives 4 to Duree_max inclusive. With Duree_max 3 it returns 4, and
    // below 3 it throws, which the catch turns into null.
    int duree = r.Next(4, exception.Duree_max + 1);
    if (duree == 0) duree = 1;
    // The contract ends on 1 July of the year duree years after the current date: from year Y with
    // duree 4, it ends on 1 July of Y+4.
    c.DateFinContrat = new DateTime(Partie_Memoire.DateActuelle.AddYears(duree).Year, 7, 1);
    c.Statut = (byte)((ContratJoueur.EnumStatutJ) r.Next((int) LibCONSTANTES.Contrats.ContratJoueur.Statut.Joueur_protege, (int) LibCONSTANTES.Contrats.ContratJoueur.Statut.Joueur_inconditionnel + 1));
    // r.Next with equal bounds returns that bound, so Responsabilite is Numero_9 here.
    c.Responsabilite = (byte)((ContratJoueur.EnumResponsabilite) r.Next((int) LibCONSTANTES.Contrats.ContratJoueur.Responsabilite.Numero_9, (int) LibCONSTANTES.Contrats.ContratJoueur.Responsabilite.Numero_9));
    c.Promesse = (byte)(ContratJoueur.EnumPromesse.Equipe_reguliere);
    // The raise is drawn in hundredths, with the upper bound exclusive: bounds giving 5 and 8
    // yield 0.05, 0.06 or 0.07.
    c.Augmentation_annuelle = r.Next((int) (exception.Augmentation_min * 100), (int) (exception.Augmentation_max * 100)) / 100f;
    // Prime ranges from 0 to 190,000 in steps of 10,000; the championship bonus ranges from 0 to
    // 450,000 in steps of 50,000.
    c.Prime = r.Next(0, 20) * 10000;
    c.Victoire_championnat = r.Next(0, 10) * 50000;

    // The contract is stored before it is returned, so the caller receives an already persisted
    // offer.
    Contrats_SVC.PersistContratJoueur(c);
    return c;
   }
   catch (Exception ex)
   {
    Monitoring.Exception(ex, $"{nameof(GestionContrats)} > {System.Reflection.MethodInfo.GetCurrentMethod().Name}");
    return null;
   }

  }





  private static ContratJoueur Send_NBA_Contrat_Normal(Joueur joueur, BesoinJoueurEquipe bje, EquipeClub equipe, ContratJoueur ancien, PeriodeRecrutement periode, Competition competition, CompetitionNiveauMoyenPro niveau, RecapExceptionsDisponibles exceptionsDisponibles, int sommeSalaires)
  {
   try
   {
    // Seasons already played in the NBA set the league minimum and maximum salary for this player.
    byte annees = joueur.EtatCivil.RechercherLeCursusDuJoueurDansLaCompetition(Competition.LIGUE_NBA_ID, true).AnneesEffectuees;

    int salaireMinimum = ContratNBA_SVC.RechercherSalaireMinimum(annees);
    int salaireMaximum = ContratNBA_SVC.RechercherSalaireMaximum(annees, ancien);

    // Cap space is the cap minus the team's current payroll, and it is negative when the team is
    // over the cap: a cap of 100,000,000 and a payroll of 97,000,000 leave 3,000,000.
    int sommeSalaire = Convert.ToInt32(NBA_CONSTANTES.SALARY_CAP - sommeSalaires);

    Random r = Partie_Memoire.random;

    Contrat_Normal_AncienJoueur c = new Contrat_Normal_AncienJoueur();
    c.Id_equipe = bje.Id_equipe;
    c.Id_joueur = joueur.EtatCivil.IdJoueur;
    c.IdBesoinAssocie = bje.Id;
    c.Accepte = Contrat.ACCEPTATION;

    // The salary starts at the need's budget, floored at the league minimum.
    if (bje.Prix < salaireMinimum) c.SalaireAnnuel = salaireMinimum;
    else c.SalaireAnnuel = bje.Prix;

    if (ancien != null) c.TypeContrat = Contrat.CONTRAT_NORMAL_ANCIEN_JOUEUR;
    else c.TypeContrat = Contrat.CONTRAT_NORMAL_NOUVEAU_JOUEUR;

    ExceptionNBA exception = ContratNBA_SVC.ChoisirExceptionPourContrat(joueur, bje, ancien, equipe, c.TypeContrat, niveau, exceptionsDisponibles, salaireMinimum, salaireMaximum, c.SalaireAnnuel, sommeSalaires);

    // The chosen exception may adjust the salary and can draw on r.
    c.SalaireAnnuel = exception.VerifSalaire(c.SalaireAnnuel, r);
    c.TypeException = exception.TypeException;

    c.DateDebutContrat = Partie_Memoire.DateActuelle < periode.DateDebutSignature ? periode.DateDebutSignature : Partie_Memoire.DateActuelle;
    c.DateEmissionContrat = Partie_Memoire.DateActuelle;


    // Any start-date shift happens before the cap-space check below, using the same cap space.
    DecalerLesDatesSiIlYAUneException(exception, c, periode, sommeSalaire);


    // With cap space of 3,000,000 and a salary of 5,000,000 under no exception, the salary is cut
    // to 3,000,000, rechecked, and the offer is dropped if the check pushes it back above
    // 3,000,000.
    if ((c.SalaireAnnuel > sommeSalaire) && (c.TypeException == ContratJoueur.EXCEPTION_NULL)) //Si on dépasse la sum max alors qu'on a encore de la place dans la sum
    {
     if (sommeSalaire > 0) //Si il reste de la place dans la sum (mais que ça ne passe pas)
     {
      c.SalaireAnnuel = sommeSalaire;
      c.SalaireAnnuel = exception.VerifSalaire(c.SalaireAnnuel, r); //On reverifie le salaire
      if (c.SalaireAnnuel > sommeSalaire) return null;
     }

     else
     {
      // With no cap space left, this branch returns null whatever the salary.
      if (c.SalaireAnnuel <= 1.5 * salaireMinimum) //Si il ne reste pas de place, on mec le minimum 
      {
       exception = new Null_Exception(c.SalaireAnnuel, salaireMinimum, salaireMaximum, c.TypeContrat);
       c.SalaireAnnuel = exception.VerifSalaire(c.SalaireAnnuel, r);

      }

      return null;
     }
    }



    // Duration is drawn between Duree_min and Duree_max inclusive.
    int duree = r.Next(exception.Duree_min, exception.Duree_max + 1);

    // Capped at two years for players below Min_bon, or for a salary under 1.4 times a
    // replacement's salary: with a replacement at 2,000,000, anything below 2,800,000 is capped.
    if (joueur.EtatCivil.Moyenne < niveau.Min_bon && duree > 2) duree = 2; //perte de EA trop longue
    else if (c.SalaireAnnuel < niveau.SalaireAnnuelRemplacant * 1.4 && duree > 2) duree = 2;
    if (duree == 0) duree = 1;

    c.DateFinContrat = new DateTime(Partie_Memoire.DateActuelle.AddYears(duree).Year, 7, 1);


    // Role terms follow the exception and the player's tier: minimum-exception, star, good and
    // other players each get their own fixed values or drawn ranges.
    if (exception is Minimum_Exception)
    {
     c.Statut = (byte)(ContratJoueur.EnumStatutJ.Defensif);
     c.Responsabilite = (byte)(ContratJoueur.EnumResponsabilite.Numero_18);
     c.Promesse = (byte)(ContratJoueur.EnumPromesse.Bon_de_developpement);
    }
    else
    {
     if (niveau.Min_star <= joueur.EtatCivil.Moyenne)
     {
      c.Statut = (byte)(ContratJoueur.EnumStatutJ.Joueur_protege);
      c.Responsabilite = (byte)(ContratJoueur.EnumResponsabilite.Numero_9);
      c.Promesse = (byte)((ContratJoueur.EnumPromesse) r.Next((int) ContratJoueur.EnumPromesse.Contribution_limitee, (int) ContratJoueur.EnumPromesse.Role_d_importance + 1));
     }

     else if (niveau.Min_bon <= joueur.EtatCivil.Moyenne)
     {
      c.Statut = (byte)(ContratJoueur.EnumStatutJ.Spectre_offensif);
      c.Responsabilite = (byte)(ContratJoueur.EnumResponsabilite.Numero_18);
      c.Promesse = (byte)((ContratJoueur.EnumPromesse) r.Next((int) ContratJoueur.EnumPromesse.Bon_de_developpement, (int) ContratJoueur.EnumPromesse.Role_d_importance + 1));
     }

     else
     {
      c.Statut = (byte)((ContratJoueur.EnumStatutJ) r.Next((int) LibCONSTANTES.Contrats.ContratJoueur.Statut.Excellent_defenseur, (int) LibCONSTANTES.Contrats.ContratJoueur.Statut.Spectre_offensif + 1));
      c.Responsabilite = (byte)((ContratJoueur.EnumResponsabilite) r.Next((int) LibCONSTANTES.Contrats.ContratJoueur.Responsabilite.Numero_18, (int) LibCONSTANTES.Contrats.ContratJoueur.Responsabilite.Numero_88 + 1));
      c.Promesse = (byte)((ContratJoueur.EnumPromesse) r.Next((int) ContratJoueur.EnumPromesse.Bon_de_developpement, (int) ContratJoueur.EnumPromesse.Contribution_limitee + 1));
     }
    }



    // Unlike the other builders, the raise is drawn in thousandths.
    c.Augmentation_annuelle = (float) r.Next((int) (exception.Augmentation_min * 1000), (int) (exception.Augmentation_max * 1000)) / 1000;
    // Prime ranges from 0 to 19,980 in steps of 20; the championship bonus ranges from 0 to 49,990
    // in steps of 10.
    c.Prime = r.Next(0, 1000) * 20;
    c.Victoire_championnat = r.Next(0, 5000) * 10;




    // choix scores the player's interest in this offer. The loops below change the salary in steps
    // of 10,000 and rescore after each step.
    ContratChoixJoueur choix = (ContratChoixJoueur) ContratChoix.ContratChoix.RetournerUneInstanceDeContratChoix(c);



    // If the user contacted this player, no reduction is applied. Otherwise, players below
    // Min_star + 0.5 see their salary lowered while interest stays above 75, down to min(salary /
    // 1.5, 40% of budget): a salary of 9,000,000 with a budget of 10,000,000 has a floor of
    // 4,000,000.
    if (EstCeQueLUtilisateurAContacteCeJoueur(joueur))
    {

    }
    else
    {

     double salaireMaxApresReduction = Math.Min(c.SalaireAnnuel / 1.5, bje.Prix * 0.4);
     if (joueur.EtatCivil.Moyenne < niveau.Min_star + 0.5)
     {
      while (choix.InteretGlobal > 75 && c.SalaireAnnuel > salaireMaxApresReduction)
      {
       c.Salaire -= 10000;
       choix.ReCalculerPointsApresChangementSalaire();
      }
     }
    }


    // The offer is raised until interest reaches 65, up to 1.2 times the budget; players at
    // Min_star + 0.5 or above are raised until 80, up to 1.4 times the budget.
    double salaireMaxApresAugmentation = bje.Prix * 1.2;
    int interetMax = 65;

    if (joueur.EtatCivil.Moyenne >= niveau.Min_star + 0.5)
    {
     salaireMaxApresAugmentation = bje.Prix * 1.4;
     interetMax = 80;
    }

    if (choix.InteretGlobal < interetMax)
    {
     // With no exception, the ceiling is also bounded by cap space; otherwise it is bounded by the
     // exception's Salaire_max.
     double salaireMax = Math.Min(salaireMaxApresAugmentation, (c.TypeException == ContratJoueur.EXCEPTION_NULL) ? sommeSalaire : exception.Salaire_max);
     while (choix.InteretGlobal < interetMax && c.SalaireAnnuel <= salaireMax)
     {
      c.Salaire += 10000;
      choix.ReCalculerPointsApresChangementSalaire();
     }

    }


    Contrats_SVC.PersistContratJoueur(c);
    return c;
   }
   catch (Exception ex)
   {
    Monitoring.Exception(ex, $"{nameof(GestionContrats)} > {System.Reflection.MethodInfo.GetCurrentMethod().Name}");
    return null;
   }
  }





  //gestion du contrat Desiganted
  private static ContratJoueur Send_NBA_ContratDesignated(Joueur joueur, BesoinJoueurEquipe bje, EquipeClub equipe, ContratJoueur ancien, PeriodeRecrutement periode, Competition competition, CompetitionNiveauMoyen niveau, RecapExceptionsDisponibles exceptionsDisponibles, int sommeSalaires)
  {
   try
   {
    byte annees = joueur.EtatCivil.RechercherLeCursusDuJoueurDansLaCompetition(Competition.LIGUE_NBA_ID, true).AnneesEffectuees;

    int salaireMinimum = ContratNBA_SVC.RechercherSalaireMinimum(annees);
    int salaireMaximum = ContratNBA_SVC.RechercherSalaireMaximum(annees, ancien);

    int sommeSalaire = Convert.ToInt32(NBA_CONSTANTES.SALARY_CAP - sommeSalaires);

    Random r = Partie_Memoire.random;

    Contrat_Designated_Player c = new Contrat_Designated_Player();
    c.Id_equipe = bje.Id_equipe;
    c.Id_joueur = joueur.EtatCivil.IdJoueur;
    c.IdBesoinAssocie = bje.Id;

    c.Accepte = Contrat.ACCEPTATION;
    // Requires a previous contract, which the caller guarantees by only coming here from a
    // rookie-scale contract.
    c.SalaireAnnuel = (int) (ancien.SalaireAnnuel * 1.05);
    if (c.SalaireAnnuel * 0.9 > bje.Prix) return null;

    c.TypeContrat = Contrat.CONTRAT_DESIGNATED_PLAYER;

    ExceptionNBA exception = ContratNBA_SVC.ChoisirExceptionPourContrat(joueur, bje, ancien, equipe, c.TypeContrat, niveau, exceptionsDisponibles, salaireMinimum, salaireMaximum, c.SalaireAnnuel, sommeSalaires);
    c.TypeException = exception.TypeException;

    // The offer is rejected above the exception's maximum, or above the remaining cap space when
    // no exception applies.
    if (c.SalaireAnnuel > exception.Salaire_max) return null;

    if ((c.SalaireAnnuel > sommeSalaire) && (c.TypeException == ContratJoueur.EXCEPTION_NULL)) return null; //Si on dépasse la sum max alors qu'on a encore de la place dans la sum

    c.DateDebutContrat = Partie_Memoire.DateActuelle < periode.DateDebutSignature ? periode.DateDebutSignature : Partie_Memoire.DateActuelle;
    c.DateEmissionContrat = Partie_Memoire.DateActuelle;

    // Requires a Duree_max of at least 5, so the duration below is 4 to Duree_max years.
    if (exception.Duree_max <= 4) return null;


    int duree = r.Next(4, exception.Duree_max + 1);
    if (duree == 0) duree = 1;
    c.DateFinContrat = new DateTime(Partie_Memoire.DateActuelle.AddYears(duree).Year, 7, 1);

    // The end date is already fixed from the current date, so a later start only shortens the
    // contract.
    DecalerLesDatesSiIlYAUneException(exception, c, periode, sommeSalaire);


    // Gets the same role terms and bonus ranges as the superstar builder.
    c.Statut = (byte)((ContratJoueur.EnumStatutJ) r.Next((int) LibCONSTANTES.Contrats.ContratJoueur.Statut.Joueur_protege, (int) LibCONSTANTES.Contrats.ContratJoueur.Statut.Joueur_inconditionnel + 1));
    c.Responsabilite = (byte)((ContratJoueur.EnumResponsabilite) r.Next((int) LibCONSTANTES.Contrats.ContratJoueur.Responsabilite.Numero_9, (int) LibCONSTANTES.Contrats.ContratJoueur.Responsabilite.Numero_9));
    c.Promesse = (byte)(ContratJoueur.EnumPromesse.Equipe_reguliere);
    c.Augmentation_annuelle = r.Next((int) (exception.Augmentation_min * 100), (int) (exception.Augmentation_max * 100)) / 100f;
    c.Prime = r.Next(0, 20) * 10000;
    c.Victoire_championnat = r.Next(0, 10) * 50000;

    Contrats_SVC.PersistContratJoueur(c);
    return c;
   }
   catch (Exception ex)
   {
    Monitoring.Exception(ex, $"{nameof(GestionContrats)} > {System.Reflection.MethodInfo.GetCurrentMethod().Name}");
    return null;
   }

  }





  //gestion du contrat Rose Rule
  private static ContratJoueur Send_NBA_ContratRoseRule(Joueur joueur, BesoinJoueurEquipe bje, EquipeClub equipe, ContratJoueur ancien, PeriodeRecrutement periode, Competition competition, CompetitionNiveauMoyen niveau, RecapExceptionsDisponibles exceptionsDisponibles, int sommeSalaires)
  {
   try
   {
    byte annees = joueur.EtatCivil.RechercherLeCursusDuJoueurDansLaCompetition(Competition.LIGUE_NBA_ID, true).AnneesEffectuees;

    int salaireMinimum = ContratNBA_SVC.RechercherSalaireMinimum(annees);
    int salaireMaximum = ContratNBA_SVC.RechercherSalaireMaximum(annees, ancien);

    int sommeSalaire = Convert.ToInt32(NBA_CONSTANTES.SALARY_CAP) - sommeSalaires;

    Random r = Partie_Memoire.random;

    Contrat_RoseRule c = new Contrat_RoseRule();

    c.Id_equipe = bje.Id_equipe;
    c.Id_joueur = joueur.EtatCivil.IdJoueur;
    c.Accepte = Contrat.ACCEPTATION;
    c.IdBesoinAssocie = bje.Id;


    // The salary is a share of the cap: 30% for players at Min_star + 1 or above, otherwise a
    // whole percentage from 26 to 30. With a cap of 100,000,000 and a draw of 27, this gives
    // 27,000,000.
    if (joueur.EtatCivil.Moyenne >= niveau.Min_star + 1) c.SalaireAnnuel = Convert.ToInt32(0.3 * NBA_CONSTANTES.SALARY_CAP); //30%
    else c.SalaireAnnuel = Convert.ToInt32((r.Next(26, 31) / 100.0) * NBA_CONSTANTES.SALARY_CAP); //Entre 26 et 30%


    // Same budget test as the other offers: 90% of the salary must not exceed the need's price.
    if (c.SalaireAnnuel * 0.9 > bje.Prix) return null;

    c.TypeContrat = Contrat.CONTRAT_ROSERULE;


    ExceptionNBA exception = ContratNBA_SVC.ChoisirExceptionPourContrat(joueur, bje, ancien, equipe, c.TypeContrat, niveau, exceptionsDisponibles, salaireMinimum, salaireMaximum, c.SalaireAnnuel, sommeSalaires);
    c.TypeException = exception.TypeException;

    if (c.SalaireAnnuel > exception.Salaire_max) return null;

    if ((c.SalaireAnnuel > sommeSalaire) && (c.TypeException == ContratJoueur.EXCEPTION_NULL)) return null; //Si on dépasse la sum max alors qu'on a encore de la place dans la sum


    c.DateDebutContrat = Partie_Memoire.DateActuelle < periode.DateDebutSignature ? periode.DateDebutSignature : Partie_Memoire.DateActuelle;
    c.DateEmissionContrat = Partie_Memoire.DateActuelle;


    // Duration is at least 4 years; a Duree_max below 3 makes r.Next throw, which the catch turns
    // into null.
    int duree = r.Next(4, exception.Duree_max + 1);
    c.DateFinContrat = new DateTime(Partie_Memoire.DateActuelle.AddYears(duree).Year, 7, 1);

    DecalerLesDatesSiIlYAUneException(exception, c, periode, sommeSalaire);

    c.Statut = (byte)((ContratJoueur.EnumStatutJ) r.Next((int) LibCONSTANTES.Contrats.ContratJoueur.Statut.Joueur_protege, (int) LibCONSTANTES.Contrats.ContratJoueur.Statut.Joueur_inconditionnel + 1));
    c.Responsabilite = (byte)((ContratJoueur.EnumResponsabilite) r.Next((int) LibCONSTANTES.Contrats.ContratJoueur.Responsabilite.Numero_9, (int) LibCONSTANTES.Contrats.ContratJoueur.Responsabilite.Numero_9));
    c.Promesse = (byte)(ContratJoueur.EnumPromesse.Equipe_reguliere);
    c.Augmentation_annuelle = r.Next((int) (exception.Augmentation_min * 100), (int) (exception.Augmentation_max * 100)) / 100f;
    c.Prime = r.Next(0, 20) * 10000;
    c.Victoire_championnat = r.Next(0, 10) * 50000;



    Contrats_SVC.PersistContratJoueur(c);
    return c;
   }
   catch (Exception ex)
   {
    Monitoring.Exception(ex, $"{nameof(GestionContrats)} > {System.Reflection.MethodInfo.GetCurrentMethod().Name}");
    return null;
   }

  }





  /// <summary>
  /// Only applies when the exception allows going over the cap while cap space is still positive.
  /// The start date moves one month later if that stays before the point ten days ahead of the
  /// period's end; otherwise it moves to that point, or to the current date if the current date is
  /// already past it. The end date is never changed.
  /// </summary>
  private static void DecalerLesDatesSiIlYAUneException(ExceptionNBA exception, ContratJoueur c, PeriodeRecrutement periode, int capSpace)
  {
   if (exception.PossibleAuDessusSalaryCap && capSpace > 0)
   {
    DateTime dateLimitePourDatePonctuelle = periode.DateFin.AddDays(-10);
    if (c.DateDebutContrat.AddMonths(1) < dateLimitePourDatePonctuelle)
    {
     c.DateDebutContrat = c.DateDebutContrat.AddMonths(1);
    }

    else
    {
     c.DateDebutContrat = Partie_Memoire.DateActuelle < dateLimitePourDatePonctuelle ? dateLimitePourDatePonctuelle : Partie_Memoire.DateActuelle;

    }
   }
  }
 }
}
