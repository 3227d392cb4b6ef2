/*
 * Builds player-generation descriptors for young players and free agents, turns them into players
 * and saves each one through Joueurs_SVC. For youth players,
 * GenererTousLesJoueursJeunesEnDebutDeSaison asks RechercherToutesLesGenerationsDeJeunesJoueurs
 * for descriptors. That method groups recruiting teams by championship and sex and calls one of
 * the two GenererDesObjetsDeGenerationDeJoueur overloads. Each overload splits a player count into
 * four quality tiers and has AjouterDesGenerationsDeJoueurPourTousLesPostes emit one descriptor
 * per position. For free agents, GenererDesAgentsLibresEnDebutDeSaison works out each national
 * championship's shortfall inside a database transaction and calls
 * GenererDesAgentsLibresPourLePays. Every method logs exceptions through Monitoring and swallows
 * them, so callers can receive partial lists.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using LibCONSTANTES.Competitions;

namespace LibSVC.Joueurs
{
	/// <summary>
	/// Classe SVC d'une Generation joueur responsable de toutes les méthodes de generation
	/// </summary>
	public class Generations_Joueurs_SVC
	{
		#region Attributs

		/// <summary>
		/// nom de la classe
		/// </summary>
		private const string nomClasse = "Generations_Joueurs_SVC";

		#endregion
		#region Méthodes
        /// <summary>
        /// Returns the full list of youth descriptors for the season. When equipesBloquees is
        /// given, only teams whose IdEquipe appears in that list are kept, and the country-pool
        /// step at the end is skipped.
        /// </summary>
        public static List<LibMETIER.Joueurs.GenerationJoueur> RechercherToutesLesGenerationsDeJeunesJoueurs(bool age_moins_un = true, List<LibMETIER.Equipes.Equipe> equipesBloquees = null)
        {
            List<LibMETIER.Joueurs.GenerationJoueur> _liste = new List<LibMETIER.Joueurs.GenerationJoueur>();
            try
            {
                // Grouping by championship and sex lets a single competition lookup serve every
                // team that shares them. A championship id of 0 gets a group of its own, one per
                // sex.
                var liste_championnat_et_equipes = LibSVC.Equipes.EquipesClubs_SVC.RechercherToutesLesEquipesSelonTypeRecrutement()
                                           .Where(u => equipesBloquees == null || equipesBloquees.Where(v => v.IdEquipe == u.IdEquipe).Count() > 0)
                                            .GroupBy(u => new { u.ChampionnatId, u.Sexe })
                                            .Select(u => new { Sexe = u.Key.Sexe, CompetitionId = u.Key.ChampionnatId, Liste = u.ToList() }).ToList();
                for (int i = 0; i < liste_championnat_et_equipes.Count; i++)
                {
                    byte sexe = liste_championnat_et_equipes[i].Sexe;
                    // Teams with no championship of their own borrow the championship of their
                    // associated pro team, so their level and age rules come from that
                    // competition.
                    if (liste_championnat_et_equipes[i].CompetitionId == 0)
                    {
                        //COUPE, Récuperation des divisions des équipes soutiennes
                        var listeEquipeProEtEspoir = liste_championnat_et_equipes[i].Liste.Select(u => new { EquipeProAssociee = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeProAssociee(u), EquipeEspoir = u }).ToList();
                        // Every team in this group has ChampionnatId 0, so the second condition
                        // always holds here. This therefore drops each team without an associated
                        // pro team, which keeps the GroupBy below from reading a null
                        // EquipeProAssociee.
                        listeEquipeProEtEspoir.RemoveAll(u => u.EquipeProAssociee == null && u.EquipeEspoir.ChampionnatId == 0);
                        var equipes_par_championnat = listeEquipeProEtEspoir
                                                       .GroupBy(u => u.EquipeProAssociee.ChampionnatId)
                                                       .Select(u => new { CompetitionId = u.Key, Liste = u.ToList() }).ToList();
                        for (int j = 0; j < equipes_par_championnat.Count; j++)
                        {
                            int competitionId = equipes_par_championnat[j].CompetitionId;
                            var liste_equipes = equipes_par_championnat[j].Liste
                                                        .Select(u => u.EquipeEspoir).ToList();
                            // The pro team's championship id is passed with the youth teams, so
                            // reputation, division and minimum youth age come from that
                            // competition.
                            _liste.AddRange(GenererDesObjetsDeGenerationDeJoueur(competitionId, sexe, liste_equipes, 1, age_moins_un));
                        }

                    }
                    else
                    {
                        int competitionId = liste_championnat_et_equipes[i].CompetitionId;
                        _liste.AddRange(GenererDesObjetsDeGenerationDeJoueur(competitionId, sexe, liste_championnat_et_equipes[i].Liste, 1, age_moins_un));
                    }

                }
                // Adds generations for countries that have no club championship of the matching
                // sex, so players can still come from there.
                if (equipesBloquees == null)
                {
                    // Pairs each club competition tied to a country (ChampionnatPays > 0) with
                    // that country object. The checks below read PaysQuiComposent from it.
                    var _competitionsClubs = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherToutesLesCompetitions(false).Where(u => u.ChampionnatPays > 0).Select(u => new { PaysObjet = LibSVC.Geographie.Pays_SVC.RechercherPaysParId(u.ChampionnatPays), CompetitionObjet = u }).ToList();

                    var _paysCompris = LibSVC.Geographie.Pays_SVC.RechercherTousLesPays(true).ToList();
                    var _equipesNationales = LibSVC.Equipes.EquipesNationales_SVC.RechercherToutesLesEquipesNationales(100);
                    // Keeps only countries that appear in the PaysQuiComposent of at least one
                    // national team.
                    _paysCompris = _paysCompris.Where(u => _equipesNationales.Find(v => v.PaysAssocie.PaysQuiComposent.Contains(u.Id)) != null).ToList();

                    // r holds the kept countries that no sex-0 club competition covers through its
                    // country's PaysQuiComposent.
                    var r = _paysCompris.Where(v => _competitionsClubs.Where(u => u.PaysObjet != null && u.CompetitionObjet.Sexe == 0 && u.PaysObjet.PaysQuiComposent.Contains(v.Id)).Count() == 0).ToList();// On ajoute les joueurs de foot provenent de pays ou il n'y a pas de championnats lfh
                    // The same test for sex-1 competitions, giving a separate list of countries.
                    var liste_pays_de_r_hand = _paysCompris.Where(v => _competitionsClubs.Where(u => u.PaysObjet != null && u.CompetitionObjet.Sexe == 1 && u.PaysObjet.PaysQuiComposent.Contains(v.Id)).Count() == 0).ToList();// On ajoute les joueurs de hand provenent de pays ou il n'y a pas de championnats lfh

                    List<LibMETIER.Joueurs.Joueur> _joueursExplorer = null;
                    // One level is fetched with reputation 0, sex 0 and age 18, then reused for
                    // every country in r.
                    var niveau = LibSVC.Competitions.Clubs.CompetitionNiveauMoyen_SVC.RechercherCompetitionEspoirNiveauMoyen(0, 0, 18);
                    for (int i = 0; i < r.Count; i++)
                    {
                        _joueursExplorer = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueursParPays(r[i].Id, true, 0);
                        // Only countries with fewer than 70 players found get new generations. A
                        // count of 8 gives every tier ceil(8×k/500) = 1, because 8×45/500 = 0.72,
                        // so each country adds 4 tiers × 5 positions = 20 descriptors of one
                        // player each.
                        if (_joueursExplorer.Count < 70)
                            _liste.AddRange(GenererDesObjetsDeGenerationDeJoueur(r[i], 0, 8, niveau, 1, age_moins_un));

                    }
                    // The level is fetched again for sex 1 before the second loop reuses the same
                    // variable.
                    niveau = LibSVC.Competitions.Clubs.CompetitionNiveauMoyen_SVC.RechercherCompetitionEspoirNiveauMoyen(0, 1, 18);
                    for (int i = 0; i < liste_pays_de_r_hand.Count; i++)
                    {
                        _joueursExplorer = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueursParPays(liste_pays_de_r_hand[i].Id, true, 1);
                        if (_joueursExplorer.Count < 70)
                            _liste.AddRange(GenererDesObjetsDeGenerationDeJoueur(liste_pays_de_r_hand[i], 1, 8, niveau, 1, age_moins_un));

                    }
                }
            }
            catch (Exception e)
            {

                // The list built so far is still returned after a logged failure, so a failure
                // partway through gives a shorter list, not an error.
                LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherToutesLesGenerationsDeJeunesJoueurs"));
            }
            return _liste;
        }

        /// <summary>
        /// Builds descriptors for a set of teams within one competition. With competition_id 0,
        /// reputation stays 0, division stays 1 and age stays at its default.
        /// </summary>
        private static List<LibMETIER.Joueurs.GenerationJoueur> GenererDesObjetsDeGenerationDeJoueur(int competition_id, byte sexe, List<LibMETIER.Equipes.Clubs.EquipeClub> list, byte type_joueur = 1, bool age_moins_un = true)
        {
            byte age_espoirs = 0;
            int reputation = 0;
            byte division = 1;
            List<LibMETIER.Joueurs.GenerationJoueur> _liste = new List<LibMETIER.Joueurs.GenerationJoueur>();
            try
            {
                if (competition_id > 0)
                {
                    // Reputation, minimum youth age and division come from the competition and
                    // feed both the level lookup and every descriptor.
                    var competition = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(competition_id);
                    reputation = competition.Reputation; age_espoirs = competition.Regles.AgeMinEspoirs; division = (byte)competition.Division;
                    
                }
                // With age_moins_un set, descriptors use one year below the competition's minimum
                // youth age.
                if (age_moins_un) age_espoirs--;
                // The level depends on reputation, sex and age. It supplies the per-team player
                // count, the four tier rating bounds and the average height.
                LibMETIER.Competitions.Clubs.CompetitionNiveauMoyenEspoir niveau = LibSVC.Competitions.Clubs.CompetitionNiveauMoyen_SVC.RechercherCompetitionEspoirNiveauMoyen(reputation, sexe, age_espoirs);
                // If no level matches, the method returns an empty list.
                if (niveau != null)
                {
                    // Grouping by PaysId means names, first names, cities and skin-colour
                    // distribution are loaded once per country and match the teams' country.
                    var _listeParPays = list.GroupBy(u => u.PaysId).Select(u => new { IdPays = u.Key, Liste = u.ToList() }).ToList();
                    for (int i = 0; i < _listeParPays.Count; i++)
                    {
                        var pays = LibSVC.Geographie.Pays_SVC.RechercherPaysParId(_listeParPays[i].IdPays);
                        var _noms = LibDAO.Joueurs.Joueurs_DAO.rechercherListeNomAuHasard(pays.Id, sexe);
                        var _prenoms = LibDAO.Joueurs.Joueurs_DAO.rechercherListePrenomAuHasard(pays.Id, sexe);
                        var _villes = LibSVC.Geographie.Villes_SVC.RechercherToutesLesVillesDuPays(pays.Id);
                        var _repartitionCouleur = LibSVC.Humains.Couleurs_Peau_SVC.RechercherLaRepartitionDesCouleursDePeauDuPays(_listeParPays[i].IdPays);
                        // Counts the players already on this country's teams. Only the NCAA
                        // adjustment below uses it.
                        int nb_joueur_total = _listeParPays[i].Liste.Sum(u => u.ListeJoueurs.Count);
                        // Example: NbJoueur 12 and 3 teams give (12 + 2) × 3 = 42 players to
                        // generate.
                        int nb_joueur = (niveau.NbJoueur + 2)* _listeParPays[i].Liste.Count;
                        // For the NCAA, players already on the rosters are subtracted. With 30
                        // existing players, 42 becomes 12.
                        if (competition_id == Competitions_CONSTANTES.ID_NCAA) nb_joueur -= nb_joueur_total;
                        
                        // A floor for real competitions: below 0.12 × teams × NbJoueur (0.12 × 3 ×
                        // 12 = 4.32), the count is reset to round(0.20 × 3 × 12) = 7. A count of 3
                        // would therefore become 7.
                        if (competition_id != 0 && nb_joueur  < (0.12 * _listeParPays[i].Liste.Count) * niveau.NbJoueur)
                            nb_joueur = Convert.ToInt32(Math.Round((0.20 * _listeParPays[i].Liste.Count) * niveau.NbJoueur, 0));
                        
                        // The tier shares 3, 22, 45 and 30 per 500 sum to one fifth, and each tier
                        // is spread over five positions, so the total is about nb_joueur. Example
                        // with 42: ceil(0.252) = 1, ceil(1.848) = 2, ceil(3.78) = 4, ceil(2.52) =
                        // 3 per position. The ceilings can push the total slightly above
                        // nb_joueur.
                        int nb_star = Convert.ToInt32(Math.Ceiling(nb_joueur * 3f / 500d)); int nb_bon = Convert.ToInt32(Math.Ceiling(nb_joueur * 22f / 500d)); int nb_remplaçant = Convert.ToInt32(Math.Ceiling(nb_joueur * 45f / 500d)); int nb_mauvais = Convert.ToInt32(Math.Ceiling(nb_joueur * 30f / 500d));
                        // Each call passes one tier's per-position count and its min/max rating
                        // bounds. The order is star, good, substitute, then poor.
                        AjouterDesGenerationsDeJoueurPourTousLesPostes(ref _liste, type_joueur, sexe, (short)nb_star, niveau.Min_star, niveau.Max_star, niveau.TailleMoyenne, (byte)reputation, division, age_espoirs, pays, _noms, _prenoms, _villes, _repartitionCouleur);
                        AjouterDesGenerationsDeJoueurPourTousLesPostes(ref _liste, type_joueur, sexe, (short)nb_bon, niveau.Min_bon, niveau.Max_bon, niveau.TailleMoyenne, (byte)reputation, division, age_espoirs, pays, _noms, _prenoms, _villes, _repartitionCouleur);
                        AjouterDesGenerationsDeJoueurPourTousLesPostes(ref _liste, type_joueur, sexe, (short)nb_remplaçant, niveau.Min_remplacant, niveau.Max_remplacant, niveau.TailleMoyenne, (byte)reputation, division, age_espoirs, pays, _noms, _prenoms, _villes, _repartitionCouleur);
                        AjouterDesGenerationsDeJoueurPourTousLesPostes(ref _liste, type_joueur, sexe, (short)nb_mauvais, niveau.Min_Mauvais, niveau.Max_mauvais, niveau.TailleMoyenne, (byte)reputation, division, age_espoirs, pays, _noms, _prenoms, _villes, _repartitionCouleur);
                    }
                }
            }
            catch (Exception e)
            {

                // The log line carries the inputs and the derived reputation, age and division, so
                // a failing competition can be found.
                LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("GenererDesObjetsDeGenerationDeJoueur") + "> competition id : " + competition_id
                    + "> sexe:" + sexe + " > list equipes :" + list.Count + "> age espoirs :" + age_espoirs
                    + "> reputation : " + reputation + " > division : " + division);
            }
            return _liste;
        }
        /// <summary>
        /// Country-based variant with no competition. Age is 18 (17 with age_moins_un), reputation
        /// is 0 and division is 1, and nb_joueurs is split directly, with no per-team scaling or
        /// floor.
        /// </summary>
        private static List<LibMETIER.Joueurs.GenerationJoueur> GenererDesObjetsDeGenerationDeJoueur(LibMETIER.Geographie.Pays pays, byte sexe, int nb_joueurs, LibMETIER.Competitions.Clubs.CompetitionNiveauMoyenEspoir niveau, byte type_joueur = 1, bool age_moins_un = true)
        {
            List<LibMETIER.Joueurs.GenerationJoueur> _liste = new List<LibMETIER.Joueurs.GenerationJoueur>();
            try
            {
                byte age_espoirs = 18;
                int reputation = 0;
                byte division = 1;
                
                
                
                if (age_moins_un) age_espoirs--;
                // If no level was supplied, the method returns an empty list.
                if (niveau != null)
                {
                    var _noms = LibDAO.Joueurs.Joueurs_DAO.rechercherListeNomAuHasard(pays.Id, sexe);
                    var _prenoms = LibDAO.Joueurs.Joueurs_DAO.rechercherListePrenomAuHasard(pays.Id, sexe);
                    var _villes = LibSVC.Geographie.Villes_SVC.RechercherToutesLesVillesDuPays(pays.Id);
                    var _repartitionCouleur = LibSVC.Humains.Couleurs_Peau_SVC.RechercherLaRepartitionDesCouleursDePeauDuPays(pays.Id);
                    // Uses the same 3/22/45/30 per 500 split as the competition overload, with
                    // ceilings, so any positive nb_joueurs gives at least one player per tier and
                    // position.
                    int nb_star = Convert.ToInt32(Math.Ceiling(nb_joueurs * 3f / 500d)); int nb_bon = Convert.ToInt32(Math.Ceiling(nb_joueurs * 22f / 500d)); int nb_remplaçant = Convert.ToInt32(Math.Ceiling(nb_joueurs * 45f / 500d)); int nb_mauvais = Convert.ToInt32(Math.Ceiling(nb_joueurs * 30f / 500d));
                    AjouterDesGenerationsDeJoueurPourTousLesPostes(ref _liste, type_joueur, sexe, (short)nb_star, niveau.Min_star, niveau.Max_star, niveau.TailleMoyenne, (byte)reputation, division, age_espoirs, pays, _noms, _prenoms, _villes, _repartitionCouleur);
                    AjouterDesGenerationsDeJoueurPourTousLesPostes(ref _liste, type_joueur, sexe, (short)nb_bon, niveau.Min_bon, niveau.Max_bon, niveau.TailleMoyenne, (byte)reputation, division, age_espoirs, pays, _noms, _prenoms, _villes, _repartitionCouleur);
                    AjouterDesGenerationsDeJoueurPourTousLesPostes(ref _liste, type_joueur, sexe, (short)nb_remplaçant, niveau.Min_remplacant, niveau.Max_remplacant, niveau.TailleMoyenne, (byte)reputation, division, age_espoirs, pays, _noms, _prenoms, _villes, _repartitionCouleur);
                    AjouterDesGenerationsDeJoueurPourTousLesPostes(ref _liste, type_joueur, sexe, (short)nb_mauvais, niveau.Min_Mauvais, niveau.Max_mauvais, niveau.TailleMoyenne, (byte)reputation, division, age_espoirs, pays, _noms, _prenoms, _villes, _repartitionCouleur);
                }
            }
            catch (Exception e)
            {
                // Errors are logged and the list built so far is returned.
                LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("GenererDesObjetsDeGenerationDeJoueur"));
            }
            return _liste;
        }
        /// <summary>
        /// Appends exactly five descriptors, one per position from 1 to 5, each asking for
        /// nb_joueurs_par_poste players. The caller's list is extended in place.
        /// </summary>
        private static void AjouterDesGenerationsDeJoueurPourTousLesPostes(ref List<LibMETIER.Joueurs.GenerationJoueur> liste, byte type_joueur, byte sexe, short nb_joueurs_par_poste, double moyenne_min, double moyenne_max, byte taille_moyenne, byte reputation, byte division, byte age,
            LibMETIER.Geographie.Pays pays, List<string> _noms, List<string> _prenoms, List<LibMETIER.Geographie.Ville> _villes, LibMETIER.Humains.RepartitionCouleurPeau _repartitionCouleur)
        {
            try
            {
                byte[] postes = new byte[] { 1, 2, 3, 4, 5 };

                // The double rating bounds are converted to float for the GenerationJoueur
                // constructor, and all five descriptors share the same name, city and colour
                // sources.
                for (int i = 0; i < postes.Length; i++)
                    liste.Add(new LibMETIER.Joueurs.GenerationJoueur(sexe, type_joueur, nb_joueurs_par_poste, pays, postes[i],
                                taille_moyenne, Convert.ToSingle(moyenne_min), Convert.ToSingle(moyenne_max), age, 255, 0, 0, 20, reputation, division,
                                _repartitionCouleur, _villes, _prenoms, _noms));
                
            }
            catch (Exception e )
            {
                // If construction fails, descriptors already appended stay in the caller's list.
                LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("AjouterDesGenerationsDeJoueurPourTousLesPostes"));
            }
        }
        //génère tous les joueurs jeunes en debut de saison
		public static void GenererTousLesJoueursJeunesEnDebutDeSaison(bool age_moins_un = true, List<LibMETIER.Equipes.Equipe> equipesBloquees = null)
		{
			// Start-of-season youth creation: collects descriptors, generates every player in
			// memory, then saves them.
			try
			{
				// Times the whole run; the result is only written to the console.
				System.Diagnostics.Stopwatch w = new System.Diagnostics.Stopwatch();
				w.Start();
                var liste = RechercherToutesLesGenerationsDeJeunesJoueurs(age_moins_un, equipesBloquees);
				// Profiles and hairstyles are loaded once and shared by every descriptor, which
				// avoids a lookup per player.
				var _listeProfils = LibSVC.Joueurs.ProfilsJoueur_SVC.RechercherTousLesProfilsDeJoueur();
				var _listeCoiffure = LibDAO.Humains.Coiffures_DAO.RechercherToutesLesCoiffures();
				List<LibMETIER.Joueurs.Joueur> _liste_joueurs = new List<LibMETIER.Joueurs.Joueur>();
				for (int i = 0; i < liste.Count; i++)
				{
					// Every descriptor draws from the shared game random source and uses the
					// current game date. The order of descriptors therefore affects the values
					// generated.
					_liste_joueurs.AddRange(liste[i]
					.GenererTousLesJoueurs(LibMEMOIRE.Partie.Partie_Memoire.DateActuelle, LibMEMOIRE.Partie.Partie_Memoire.random, _listeProfils, _listeCoiffure));
				}
				// Saving starts only after every player is generated. A failure during generation
				// saves nothing, but a failure while saving leaves the earlier players saved.
				for (int i = 0; i < _liste_joueurs.Count; i++)
				{
                    LibSVC.Joueurs.Joueurs_SVC.AjouterJoueur(_liste_joueurs[i]);
				}
                w.Stop();
                System.Console.WriteLine("Creation des joueurs a pris : " + w.Elapsed.TotalMilliseconds + " ms, nb joueurs crees : "+  _liste_joueurs.Count);
			}
			catch (Exception e)
			{
				// Exceptions are logged and not rethrown, so the caller cannot tell whether
				// players were created.
				LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("GenererTousLesJoueursJeunesEnDebutDeSaison"));
			}
		}
        /// <summary>
        /// Creates free agents for national senior championships whose teams lack local players.
        /// </summary>
        public static void GenererDesAgentsLibresEnDebutDeSaison(){

            // The transaction is opened outside the try. Because the catch swallows exceptions,
            // the commit after it runs whether or not the loop failed.
            var transaction = LibBDD.Connexion_Bdd.CommencerTransaction();
            try
            {
                
                var _listeProfils = LibSVC.Joueurs.ProfilsJoueur_SVC.RechercherTousLesProfilsDeJoueur();
                var _listeCoiffure = LibDAO.Humains.Coiffures_DAO.RechercherToutesLesCoiffures();
                // Only senior championships outside the European cups are read, and only those
                // tied to a country are processed.
                var championnats = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherTousLesChampionnatsSeniorsHorsCoupesDEuropes(false);
                for (int i = 0; i < championnats.Count; i++ )
                    if(championnats[i].ChampionnatPays > 0)
                    {
                        int nb_joueur_total = 0;
                        int nb_equipe = 0;
                        for(int j = 0; j <championnats[i].ListEquipes.Count; j++)
                        {
                            // A team's local count is its roster size minus its foreigners. The
                            // team is looked up twice to get both values.
                            int nb_joueurs = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(championnats[i].ListEquipes[j]).ListeJoueurs.Count;
                            nb_joueurs -= LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(championnats[i].ListEquipes[j]).NbEtrangers;

                            // A team counts only while its local players are fewer than 8 −
                            // EtrangerMax. Teams at or above that level add nothing to the
                            // shortfall.
                            if (8 - championnats[i].Regles.EtrangerMax - nb_joueurs > 0)
                            {
                                nb_joueur_total += nb_joueurs;
                                nb_equipe++;
                            }

                        }
                        // Example: EtrangerMax 3 and two short teams with 2 and 4 local players
                        // give (9 − 3) × 2 − 6 = 6 players missing.
                        int nb_manquant = (9 - championnats[i].Regles.EtrangerMax) * nb_equipe - nb_joueur_total;
                        var pays = LibSVC.Geographie.Pays_SVC.RechercherPaysParId(championnats[i].ChampionnatPays);
                        // Five existing free agents are held back from the count. With 8 free
                        // agents the result is 3, and since 3 < 6, 6 − 3 + 5 = 8 players are
                        // created below.
                        int nb_agents_libres = LibDAO.Joueurs.Joueurs_DAO.CompterLeNombreDAgentLibresParPays(pays, championnats[i].Sexe) - 5;
                        if(nb_agents_libres < nb_manquant)
                        {
                            // The pro level comes from the championship's reputation and sex. Its
                            // Max_remplacant, Max_mauvais and Max_bon are passed in the order the
                            // callee expects: substitute, poor, good.
                            var niveau = LibSVC.Competitions.Clubs.CompetitionNiveauMoyen_SVC.RechercherCompetitionProNiveauMoyen(championnats[i].Reputation, championnats[i].Sexe);
                            GenererDesAgentsLibresPourLePays(pays, nb_manquant - nb_agents_libres +5, niveau.Max_remplacant, niveau.Max_mauvais, niveau.Max_bon,
                                championnats[i], _listeProfils, _listeCoiffure, niveau.TailleMoyenne);
                        }

                    }

            }
            catch (Exception e)
            {

                LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("GenererDesAgentsLibresEnDebutDeSaison"));
                
            }
            LibBDD.Connexion_Bdd.CommiterTransaction(transaction);
            

        }
        /// <summary>
        /// Creates nb_joueurs_a_creer free agents one at a time for a country and saves each as
        /// soon as it is generated.
        /// </summary>
        public static void GenererDesAgentsLibresPourLePays(LibMETIER.Geographie.Pays pays, int nb_joueurs_a_creer, double moyenne_remplacant, double moyenne_merde, double moyenne_bon,
            LibMETIER.Competitions.Clubs.CompetitionClub competition, List<LibMETIER.Joueurs.ProfilJoueur> _listeProfils, List<LibMETIER.Humains.Coiffure> _listeCoiffures, byte taille_moyenne)
        {
            try
            {
                // Cities come from every country in PaysQuiComposent, but names and first names
                // are loaded for pays.Id only.
                var villes = LibSVC.Geographie.Villes_SVC.RechercherToutesLesVillesDesPays(pays.PaysQuiComposent);
                var noms = LibDAO.Joueurs.Joueurs_DAO.rechercherListeNomAuHasard(pays.Id, competition.Sexe);
                var prenoms = LibDAO.Joueurs.Joueurs_DAO.rechercherListePrenomAuHasard(pays.Id, competition.Sexe);


                for (int i = 0; i < nb_joueurs_a_creer; i++)
                {
                    var liste = pays.PaysQuiComposent; int id_pays = liste[LibMEMOIRE.Partie.Partie_Memoire.random.Next(0, liste.Count)];
                    // The skin-colour distribution is looked up on every pass and always uses
                    // pays.Id.
                    var repartition_couleur = LibSVC.Humains.Couleurs_Peau_SVC.RechercherLaRepartitionDesCouleursDePeauDuPays(pays.Id);
                    // The tier is drawn each pass: 1 in 3 poor, then 1 in 4 of the rest good, so
                    // about 1/6 good and 1/2 substitute.
                    double moyenne = moyenne_remplacant;
                    if (LibMEMOIRE.Partie.Partie_Memoire.random.Next(0, 3) == 1)
                        moyenne = moyenne_merde;
                    else if (LibMEMOIRE.Partie.Partie_Memoire.random.Next(0, 4) == 1)
                        moyenne = moyenne_bon;
                    // The rating range runs from 0.5 below the chosen tier value up to it. Age is
                    // 25, and the championship supplies reputation and division.
                    LibMETIER.Joueurs.GenerationJoueur gen = new LibMETIER.Joueurs.GenerationJoueur(competition.Sexe, 0, (short)1,
                        pays, 255, taille_moyenne, Convert.ToSingle(moyenne - 0.5), Convert.ToSingle(moyenne), 25, 255, 0, 0, 7, (byte)competition.Reputation, (byte)competition.Division,
                      repartition_couleur, villes, prenoms, noms);
                    // Each loop pass builds its own generator with count 1 and
                    // saves every player it returns.
                    var _liste = gen.GenererTousLesJoueurs(LibMEMOIRE.Partie.Partie_Memoire.DateActuelle, LibMEMOIRE.Partie.Partie_Memoire.random, _listeProfils, _listeCoiffures);
                    // Players are saved one by one, so a failure later in the loop leaves those
                    // already saved in the database.
                    for (int j = 0; j < _liste.Count; j++)
                        LibSVC.Joueurs.Joueurs_SVC.AjouterJoueur(_liste[j]);
                }

            }
            catch (Exception e)
            {

                // Errors are logged and not rethrown. The caller's transaction is still committed
                // afterwards.
                LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("GenererDesAgentsLibresPourLePays"));
            }
        }

        #endregion


    }
}
