-- Schema of the template database (Database/BM_database.pbmsave), built by Database.targets.
-- Types follow the readers: BOOLEAN for Convert.ToBoolean, DATETIME for Convert.ToDateTime, REAL for ToDouble/ToSingle.
CREATE TABLE avancement_championnat (avancement INTEGER DEFAULT 0, id_championnat INTEGER DEFAULT 0);
CREATE TABLE DYN_affinite (id_entite_aimee INTEGER DEFAULT 0, id_entite_qui_aime INTEGER DEFAULT 0, niveau INTEGER
  DEFAULT 0, type_aff INTEGER DEFAULT 0, type_entite_aimee INTEGER DEFAULT 0, type_entite_qui_aime INTEGER DEFAULT 0);
CREATE TABLE DYN_banque (id INTEGER PRIMARY KEY, annee INTEGER DEFAULT 0, complement INTEGER DEFAULT 0, fait BOOLEAN
  DEFAULT 0, id_equipe INTEGER DEFAULT 0, jour INTEGER DEFAULT 0, mois INTEGER DEFAULT 0, prix INTEGER DEFAULT 0, type
  INTEGER DEFAULT 0);
CREATE TABLE DYN_besoin_equipe (id INTEGER PRIMARY KEY, age INTEGER DEFAULT 0, etranger INTEGER DEFAULT 0, exception
  INTEGER DEFAULT 0, id_equipe INTEGER DEFAULT 0, importance INTEGER DEFAULT 0, moyenne REAL DEFAULT 0, moyenne_max
  REAL DEFAULT 0, nationalite INTEGER DEFAULT 0, phase INTEGER DEFAULT 0, poste INTEGER DEFAULT 0, prix INTEGER
  DEFAULT 0, status INTEGER DEFAULT 0, type INTEGER DEFAULT 0);
CREATE TABLE DYN_besoin_equipe_joueurs (id_besoin INTEGER DEFAULT 0, id_joueur INTEGER DEFAULT 0);
CREATE TABLE DYN_budget (budget_actuel INTEGER DEFAULT 0, budget_init INTEGER DEFAULT 0, centre_formation INTEGER
  DEFAULT 0, droits_tv INTEGER DEFAULT 0, id_equipe INTEGER DEFAULT 0, masse_salariale INTEGER DEFAULT 0, sponsoring
  INTEGER DEFAULT 0, sponsoring_collectivite INTEGER DEFAULT 0, subventions INTEGER DEFAULT 0);
CREATE TABLE DYN_Budget_mois (annee INTEGER DEFAULT 0, budget INTEGER DEFAULT 0, id_equipe INTEGER DEFAULT 0, mois
  INTEGER DEFAULT 0);
CREATE TABLE DYN_calendrier (match_id INTEGER PRIMARY KEY, archives INTEGER DEFAULT 0, competition_id INTEGER DEFAULT
  0, cote_away REAL DEFAULT 0, cote_home REAL DEFAULT 0, date INTEGER DEFAULT 0, equipe_away INTEGER DEFAULT 0,
  equipe_home INTEGER DEFAULT 0, groupe INTEGER DEFAULT 0, id_phase INTEGER DEFAULT 0, id_salle INTEGER DEFAULT 0,
  journe INTEGER DEFAULT 0, pays_id INTEGER DEFAULT 0, type_competition INTEGER DEFAULT 0);
CREATE TABLE DYN_championnat (id INTEGER PRIMARY KEY, abreviation TEXT DEFAULT '', abreviation_championnat TEXT
  DEFAULT '', abreviation_logo TEXT DEFAULT '', categorie_age_competition INTEGER DEFAULT 0, championnat_pays INTEGER
  DEFAULT 0, competition_associee INTEGER DEFAULT 0, creation INTEGER DEFAULT 0, division INTEGER DEFAULT 0, fake_name
  TEXT DEFAULT '', fin_date INTEGER DEFAULT 0, id_championnat INTEGER DEFAULT 0, id_continent INTEGER DEFAULT 0,
  is_active BOOLEAN DEFAULT 0, joue INTEGER DEFAULT 0, nom_championnat TEXT DEFAULT '', nom_championnat_original TEXT
  DEFAULT '', nom_ligue TEXT DEFAULT '', pays_id INTEGER DEFAULT 0, peut_il_etre_joue BOOLEAN DEFAULT 0, position
  INTEGER DEFAULT 0, president TEXT DEFAULT '', reputation INTEGER DEFAULT 0, saison_debut INTEGER DEFAULT 0,
  saison_fin INTEGER DEFAULT 0, sexe INTEGER DEFAULT 0, sous_ligue INTEGER DEFAULT 0, type INTEGER DEFAULT 0,
  type_association INTEGER DEFAULT 0, type_competition INTEGER DEFAULT 0);
CREATE TABLE DYN_championnat_international (id INTEGER PRIMARY KEY, abreviation_championnat TEXT DEFAULT '',
  abreviation_logo TEXT DEFAULT '', categorie_age_calendrier INTEGER DEFAULT 0, competition_associee INTEGER DEFAULT
  0, creation INTEGER DEFAULT 0, date_fin INTEGER DEFAULT 0, frequence INTEGER DEFAULT 0, generer_lieu_competition
  BOOLEAN DEFAULT 0, id_continent INTEGER DEFAULT 0, is_active BOOLEAN DEFAULT 0, nom_championnat TEXT DEFAULT '',
  nom_ligue TEXT DEFAULT '', reputation INTEGER DEFAULT 0, sexe INTEGER DEFAULT 0, type INTEGER DEFAULT 0,
  type_association INTEGER DEFAULT 0, type_competition INTEGER DEFAULT 0);
CREATE TABLE DYN_championnat_pays_organisateur (annee INTEGER DEFAULT 0, id_competition INTEGER DEFAULT 0, id_pays
  INTEGER DEFAULT 0);
CREATE TABLE DYN_classement (id INTEGER PRIMARY KEY, annee INTEGER DEFAULT 0, defaite INTEGER DEFAULT 0, historique
  TEXT DEFAULT '', id_champ INTEGER DEFAULT 0, id_equipe INTEGER DEFAULT 0, id_phase INTEGER DEFAULT 0, points INTEGER
  DEFAULT 0, position INTEGER DEFAULT 0, victoire INTEGER DEFAULT 0);
CREATE TABLE DYN_classement_divisions (id INTEGER PRIMARY KEY, annee INTEGER DEFAULT 0, conf INTEGER DEFAULT 0,
  defaite INTEGER DEFAULT 0, division INTEGER DEFAULT 0, historique TEXT DEFAULT '', id_phase INTEGER DEFAULT 0, idl
  INTEGER DEFAULT 0, idt INTEGER DEFAULT 0, points INTEGER DEFAULT 0, position_conf INTEGER DEFAULT 0, position_div
  INTEGER DEFAULT 0, victoire INTEGER DEFAULT 0);
CREATE TABLE DYN_classement_final (id INTEGER PRIMARY KEY, annee_debut_championnat INTEGER DEFAULT 0, id_champ INTEGER
  DEFAULT 0, id_equipe INTEGER DEFAULT 0, phase_elimination INTEGER DEFAULT 0, position INTEGER DEFAULT 0);
CREATE TABLE DYN_classement_poule (id INTEGER PRIMARY KEY, annee INTEGER DEFAULT 0, defaites INTEGER DEFAULT 0, groupe
  INTEGER DEFAULT 0, historique TEXT DEFAULT '', id_competition INTEGER DEFAULT 0, id_equipe INTEGER DEFAULT 0,
  id_phase INTEGER DEFAULT 0, points INTEGER DEFAULT 0, position INTEGER DEFAULT 0, victoires INTEGER DEFAULT 0);
CREATE TABLE DYN_coach (id_coach INTEGER PRIMARY KEY, age INTEGER DEFAULT 0, annee_naissance INTEGER DEFAULT 0,
  attribut_controle_user INTEGER DEFAULT 0, attribut_entrainement REAL DEFAULT 0, attribut_experience REAL DEFAULT 0,
  attribut_formation REAL DEFAULT 0, attribut_gestion_arbitre REAL DEFAULT 0, attribut_gestion_joueur REAL DEFAULT 0,
  attribut_patience REAL DEFAULT 0, attribut_sang_froid REAL DEFAULT 0, attribut_sincerite REAL DEFAULT 0,
  attribut_tactique REAL DEFAULT 0, couleur_cheveux INTEGER DEFAULT 0, couleur_peau INTEGER DEFAULT 0, equipe_id
  INTEGER DEFAULT 0, equipe_nationale_id INTEGER DEFAULT 0, jour_naissance INTEGER DEFAULT 0, mois_naissance INTEGER
  DEFAULT 0, nationalite_bis INTEGER DEFAULT 0, nationalite_id INTEGER DEFAULT 0, nom TEXT DEFAULT '', prenom TEXT
  DEFAULT '', renomee REAL DEFAULT 0, retraite INTEGER DEFAULT 0, sexe INTEGER DEFAULT 0, type_barbe INTEGER DEFAULT
  0, type_coiffure INTEGER DEFAULT 0, type_jeu INTEGER DEFAULT 0);
CREATE TABLE DYN_coach_adjoint (id_coach INTEGER PRIMARY KEY, age INTEGER DEFAULT 0, annee_naissance INTEGER DEFAULT
  0, couleur_cheveux INTEGER DEFAULT 0, couleur_peau INTEGER DEFAULT 0, date_fin_contrat INTEGER DEFAULT 0, equipe_id
  INTEGER DEFAULT 0, jour_naissance INTEGER DEFAULT 0, mois_naissance INTEGER DEFAULT 0, nationalite_bis INTEGER
  DEFAULT 0, nationalite_id INTEGER DEFAULT 0, nom TEXT DEFAULT '', prenom TEXT DEFAULT '', renomee INTEGER DEFAULT 0,
  salaire_mensuel INTEGER DEFAULT 0, sexe INTEGER DEFAULT 0, type_barbe INTEGER DEFAULT 0, type_coiffure INTEGER
  DEFAULT 0);
CREATE TABLE DYN_coach_langue (apprentissage REAL DEFAULT 0, id_arbitre INTEGER DEFAULT 0, id_coach INTEGER DEFAULT 0,
  id_joueur INTEGER DEFAULT 0, id_langue INTEGER DEFAULT 0);
CREATE TABLE DYN_competition_en_attente (id INTEGER PRIMARY KEY, id_attente INTEGER DEFAULT 0, id_competition INTEGER
  DEFAULT 0, id_phase INTEGER DEFAULT 0);
CREATE TABLE DYN_composition (id INTEGER PRIMARY KEY, id_equipe INTEGER DEFAULT 0, id_joueur INTEGER DEFAULT 0, poste
  INTEGER DEFAULT 0, role INTEGER DEFAULT 0, tactique INTEGER DEFAULT 0, temps_jeu INTEGER DEFAULT 0);
CREATE TABLE DYN_contrat (id INTEGER PRIMARY KEY, accepte INTEGER DEFAULT 0, augmentation_annuelle REAL DEFAULT 0,
  clause_liberatoire INTEGER DEFAULT 0, debut_annee INTEGER DEFAULT 0, debut_jour INTEGER DEFAULT 0, debut_mois
  INTEGER DEFAULT 0, emission_annee INTEGER DEFAULT 0, emission_jour INTEGER DEFAULT 0, emission_mois INTEGER DEFAULT
  0, exceptionNBA INTEGER DEFAULT 0, fin_annee INTEGER DEFAULT 0, fin_jour INTEGER DEFAULT 0, fin_mois INTEGER DEFAULT
  0, id_besoin_associe INTEGER DEFAULT 0, id_equipe INTEGER DEFAULT 0, id_joueur INTEGER DEFAULT 0,
  liberation_non_qualification_europe BOOLEAN DEFAULT 0, liberation_relegation BOOLEAN DEFAULT 0, logement INTEGER
  DEFAULT 0, prime INTEGER DEFAULT 0, promesse INTEGER DEFAULT 0, responsabilite INTEGER DEFAULT 0, salaire INTEGER
  DEFAULT 0, statut INTEGER DEFAULT 0, type_contrat INTEGER DEFAULT 0, type_negociation
  INTEGER DEFAULT 0, victoire_championnat INTEGER DEFAULT 0, victoire_coupe INTEGER DEFAULT 0, voiture INTEGER DEFAULT
  0);
CREATE TABLE DYN_contrat_coach (id INTEGER PRIMARY KEY, accepte INTEGER DEFAULT 0, debut_annee INTEGER DEFAULT 0,
  debut_jour INTEGER DEFAULT 0, debut_mois INTEGER DEFAULT 0, emission_annee INTEGER DEFAULT 0, emission_jour INTEGER
  DEFAULT 0, emission_mois INTEGER DEFAULT 0, fin_annee INTEGER DEFAULT 0, fin_jour INTEGER DEFAULT 0, fin_mois
  INTEGER DEFAULT 0, id_coach INTEGER DEFAULT 0, id_equipe INTEGER DEFAULT 0, prime INTEGER DEFAULT 0, salaire INTEGER
  DEFAULT 0, type_contrat INTEGER DEFAULT 0, victoire_championnat INTEGER DEFAULT 0, victoire_coupe INTEGER DEFAULT
  0);
CREATE TABLE DYN_date (date_jour INTEGER DEFAULT 0, date_mois INTEGER DEFAULT 0, date_annee INTEGER DEFAULT 0);
CREATE TABLE DYN_draft_joueurs_inscrits (annee INTEGER DEFAULT 0, id_championnat INTEGER DEFAULT 0,
  id_inscription_regle INTEGER DEFAULT 0, id_joueur INTEGER DEFAULT 0);
CREATE TABLE DYN_draft_pick (id INTEGER PRIMARY KEY, annee INTEGER DEFAULT 0, id_championnat INTEGER DEFAULT 0, idt
  INTEGER DEFAULT 0, idt_initiale INTEGER DEFAULT 0, idt_origine_joueur INTEGER DEFAULT 0, idt_transfert INTEGER
  DEFAULT 0, joueur_choisi INTEGER DEFAULT 0, position INTEGER DEFAULT 0, tour INTEGER DEFAULT 0);
CREATE TABLE DYN_equipe (id_equipe INTEGER PRIMARY KEY, abrev_logo TEXT DEFAULT '', abrev_nom TEXT DEFAULT '', age_max
  INTEGER DEFAULT 0, age_min INTEGER DEFAULT 0, budget INTEGER DEFAULT 0, capacite_salle INTEGER DEFAULT 0,
  categorie_age_calendrier INTEGER DEFAULT 0, championnat_id INTEGER DEFAULT 0, championnat_pays INTEGER DEFAULT 0,
  couleur_away INTEGER DEFAULT 0, couleur_home INTEGER DEFAULT 0, creation INTEGER DEFAULT 0, DYN_valeur INTEGER
  DEFAULT 0, en_vacances BOOLEAN DEFAULT 0, ennemie_1 INTEGER DEFAULT 0, ennemie_2 INTEGER DEFAULT 0, equipe_associee
  INTEGER DEFAULT 0, fake_name TEXT DEFAULT '', historique TEXT DEFAULT '', id_salle INTEGER DEFAULT 0, id_ville
  INTEGER DEFAULT 0, isActive INTEGER DEFAULT 0, joue INTEGER DEFAULT 0, masse_salariale INTEGER DEFAULT 0,
  nom_court_equipe TEXT DEFAULT '', nom_equipe TEXT DEFAULT '', pays_id INTEGER DEFAULT 0, president TEXT DEFAULT '',
  renomee REAL DEFAULT 0, renomee_mondiale REAL DEFAULT 0, sexe INTEGER DEFAULT 0, supporter INTEGER DEFAULT 0, type
  INTEGER DEFAULT 0, type_association INTEGER DEFAULT 0, type_jeu INTEGER DEFAULT 0, type_recrutement INTEGER DEFAULT
  0);
CREATE TABLE DYN_equipe_cohesion (id_equipe INTEGER DEFAULT 0, cohesion_attaque REAL DEFAULT 0,
  cohesion_defense_individuelle REAL DEFAULT 0, cohesion_defense_zone REAL DEFAULT 0);
CREATE TABLE DYN_equipe_entrainement (id_equipe INTEGER DEFAULT 0, repos_avant_match INTEGER DEFAULT 0,
  repos_apres_match INTEGER DEFAULT 0, entrainement_vacances INTEGER DEFAULT 0, nombre_heure_total INTEGER DEFAULT 0,
  nombre_heure_individuel INTEGER DEFAULT 0, intensite INTEGER DEFAULT 0, id_entrainement INTEGER DEFAULT 0);
CREATE TABLE DYN_equipe_logos (id INTEGER PRIMARY KEY, couleur_1 INTEGER DEFAULT 0, couleur_2 INTEGER DEFAULT 0,
  date_modification REAL DEFAULT 0, id_equipe INTEGER DEFAULT 0, id_forme INTEGER DEFAULT 0, id_motif INTEGER DEFAULT
  0, id_symbole INTEGER DEFAULT 0);
CREATE TABLE DYN_equipe_nationale (id_equipe INTEGER PRIMARY KEY, abrev_nom TEXT DEFAULT '', coefficient_cout_loyer
  REAL DEFAULT 0, couleur_away INTEGER DEFAULT 0, couleur_home INTEGER DEFAULT 0, en_selection BOOLEAN DEFAULT 0,
  ennemie_1 INTEGER DEFAULT 0, ennemie_2 INTEGER DEFAULT 0, id_continent INTEGER DEFAULT 0, isActive BOOLEAN DEFAULT
  0, isNationalite BOOLEAN DEFAULT 0, isPaysCompose BOOLEAN DEFAULT 0, modification_effectif_possible BOOLEAN DEFAULT
  0, nom_court_equipe TEXT DEFAULT '', nom_equipe TEXT DEFAULT '', pays_id INTEGER DEFAULT 0, renomee REAL DEFAULT 0,
  sexe INTEGER DEFAULT 0, superficie INTEGER DEFAULT 0);
CREATE TABLE DYN_equipe_nationale_selection (id_equipe INTEGER DEFAULT 0, id_joueur INTEGER DEFAULT 0, reserviste
  INTEGER DEFAULT 0);
CREATE TABLE DYN_evenement (id INTEGER PRIMARY KEY, arg_id INTEGER DEFAULT 0, arg_id10 TEXT DEFAULT '', arg_id2
  INTEGER DEFAULT 0, arg_id3 INTEGER DEFAULT 0, arg_id4 INTEGER DEFAULT 0, arg_id5 INTEGER DEFAULT 0, arg_id6 INTEGER
  DEFAULT 0, arg_id7 INTEGER DEFAULT 0, arg_id8 INTEGER DEFAULT 0, arg_id9 INTEGER DEFAULT 0, date REAL DEFAULT 0,
  date_annee INTEGER DEFAULT 0, date_jour INTEGER DEFAULT 0, date_mois INTEGER DEFAULT 0, fonction TEXT DEFAULT '');
CREATE TABLE DYN_formation (formation INTEGER DEFAULT 0, id_equipe INTEGER DEFAULT 0);
CREATE TABLE DYN_historique_blessure (id INTEGER PRIMARY KEY, date DATETIME, duree INTEGER DEFAULT 0, idj INTEGER
  DEFAULT 0, type INTEGER DEFAULT 0);
CREATE TABLE DYN_historique_manifestation_interet (id INTEGER PRIMARY KEY, annee INTEGER DEFAULT 0, cout INTEGER
  DEFAULT 0, date REAL DEFAULT 0, effet INTEGER DEFAULT 0, id_equipe INTEGER DEFAULT 0, id_joueur INTEGER DEFAULT 0,
  informations_complementaires INTEGER DEFAULT 0, orientation_sujet_conversation INTEGER DEFAULT 0, semaine INTEGER
  DEFAULT 0, temps_utilise INTEGER DEFAULT 0, type_manifestation INTEGER DEFAULT 0);
CREATE TABLE DYN_info_ligue (info_id INTEGER PRIMARY KEY, date DATETIME, info1 INTEGER DEFAULT 0, info10 TEXT DEFAULT
  '', info2 INTEGER DEFAULT 0, info3 INTEGER DEFAULT 0, info4 INTEGER DEFAULT 0, info5 INTEGER DEFAULT 0, info6
  INTEGER DEFAULT 0, info7 INTEGER DEFAULT 0, info8 INTEGER DEFAULT 0, info9 INTEGER DEFAULT 0, ligue_id INTEGER
  DEFAULT 0, titre TEXT DEFAULT '', type INTEGER DEFAULT 0);
CREATE TABLE DYN_information_cohesion (id INTEGER PRIMARY KEY, date_debut REAL DEFAULT 0, duree REAL DEFAULT 0,
  id_equipe INTEGER DEFAULT 0, id_information INTEGER DEFAULT 0, type_affect INTEGER DEFAULT 0);
CREATE TABLE DYN_interview (id_interview INTEGER PRIMARY KEY, date DATETIME, id_article INTEGER DEFAULT 0, id_coach
  INTEGER DEFAULT 0, id_joueur INTEGER DEFAULT 0, id_match INTEGER DEFAULT 0, id_titre_interview TEXT DEFAULT '',
  info1 INTEGER DEFAULT 0, info2 INTEGER DEFAULT 0, info3 INTEGER DEFAULT 0, info4 INTEGER DEFAULT 0, type_interview
  TEXT DEFAULT '');
CREATE TABLE DYN_interview_question_reponse (id_question_reponse INTEGER PRIMARY KEY, id_interview INTEGER DEFAULT 0,
  id_question TEXT DEFAULT '', id_reponse TEXT DEFAULT '', info1 INTEGER DEFAULT 0, info2 INTEGER DEFAULT 0, info3
  INTEGER DEFAULT 0, info4 INTEGER DEFAULT 0);
CREATE TABLE DYN_joueur (joueur_id INTEGER PRIMARY KEY, age INTEGER DEFAULT 0, annee_naissance INTEGER DEFAULT 0,
  aptitude_ailier INTEGER DEFAULT 0, aptitude_arriere INTEGER DEFAULT 0, aptitude_interieur INTEGER DEFAULT 0,
  aptitude_meneur INTEGER DEFAULT 0, aptitude_pivot INTEGER DEFAULT 0, attribut_2_points REAL DEFAULT 0,
  attribut_3_points REAL DEFAULT 0, attribut_acc REAL DEFAULT 0, attribut_collectif REAL DEFAULT 0, attribut_contre
  REAL DEFAULT 0, attribut_creation_shoot REAL DEFAULT 0, attribut_defense_ext REAL DEFAULT 0, attribut_defense_int
  REAL DEFAULT 0, attribut_detente REAL DEFAULT 0, attribut_dribble REAL DEFAULT 0, attribut_endurance REAL DEFAULT 0,
  attribut_experience REAL DEFAULT 0, attribut_explosivite REAL DEFAULT 0, attribut_influence REAL DEFAULT 0,
  attribut_interception REAL DEFAULT 0, attribut_lancer_franc REAL DEFAULT 0, attribut_passe REAL DEFAULT 0,
  attribut_penetration REAL DEFAULT 0, attribut_placement REAL DEFAULT 0, attribut_puissance REAL DEFAULT 0,
  attribut_rebond_def REAL DEFAULT 0, attribut_rebond_off REAL DEFAULT 0, attribut_regularite REAL DEFAULT 0,
  attribut_sang_froid REAL DEFAULT 0, attribut_tir_interieur REAL DEFAULT 0, attribut_vitesse REAL DEFAULT 0, blesse
  INTEGER DEFAULT 0, cache_frequence_blessure REAL DEFAULT 0, cache_motivation REAL DEFAULT 0, cache_potentiel REAL
  DEFAULT 0, caractere_comportement INTEGER DEFAULT 0, couleur INTEGER DEFAULT 0, couleur_cheveux INTEGER DEFAULT 0,
  disponibilite_transfert INTEGER DEFAULT 0, fatigue REAL DEFAULT 0, forme REAL DEFAULT 0, id_equipe_disposition
  INTEGER DEFAULT 0, id_selection_choisie INTEGER DEFAULT 0, interet_argent INTEGER DEFAULT 0, interet_renommee_equipe
  INTEGER DEFAULT 0, interet_ville INTEGER DEFAULT 0, joueur_nom TEXT DEFAULT '', joueur_prenom TEXT DEFAULT '',
  joueur_valeur INTEGER DEFAULT 0, jour_naissance INTEGER DEFAULT 0, loyaute INTEGER DEFAULT 0, main_droite INTEGER
  DEFAULT 0, main_gauche INTEGER DEFAULT 0, mental_besoin_social REAL DEFAULT 0, mental_comprehension REAL DEFAULT 0,
  mental_confiance REAL DEFAULT 0, mental_diplomatie REAL DEFAULT 0, mental_patience REAL DEFAULT 0,
  mental_sociabilite REAL DEFAULT 0, mental_travail REAL DEFAULT 0, mois_naissance INTEGER DEFAULT 0, moyenne REAL
  DEFAULT 0, nationalite INTEGER DEFAULT 0, nationalite_bis INTEGER DEFAULT 0, nb_annee_nba INTEGER DEFAULT 0,
  numero_actuel INTEGER DEFAULT 0, numero_favori INTEGER DEFAULT 0, poids INTEGER DEFAULT 0, renomee_monde INTEGER
  DEFAULT 0, renomee_nationale INTEGER DEFAULT 0, retraite INTEGER DEFAULT 0, retraite_internationale INTEGER DEFAULT
  0, sexe INTEGER DEFAULT 0, statut INTEGER DEFAULT 0, taille INTEGER DEFAULT 0, team_id INTEGER DEFAULT 0, type_barbe
  INTEGER DEFAULT 0, type_coiffure INTEGER DEFAULT 0, ville_naissance INTEGER DEFAULT 0);
CREATE TABLE DYN_joueur_affichage_notes (attribut_2_ponts BOOLEAN DEFAULT 0, attribut_3_points BOOLEAN DEFAULT 0,
  attribut_acc BOOLEAN DEFAULT 0, attribut_cache_regularite BOOLEAN DEFAULT 0, attribut_collectif BOOLEAN DEFAULT 0,
  attribut_contre BOOLEAN DEFAULT 0, attribut_creation_shoot BOOLEAN DEFAULT 0, attribut_defense_ext BOOLEAN DEFAULT
  0, attribut_defense_int BOOLEAN DEFAULT 0, attribut_detente BOOLEAN DEFAULT 0, attribut_dribble BOOLEAN DEFAULT 0,
  attribut_endurance BOOLEAN DEFAULT 0, attribut_experience BOOLEAN DEFAULT 0, attribut_explosivite BOOLEAN DEFAULT 0,
  attribut_influence BOOLEAN DEFAULT 0, attribut_interception BOOLEAN DEFAULT 0, attribut_lancer_franc BOOLEAN DEFAULT
  0, attribut_passe BOOLEAN DEFAULT 0, attribut_penetration BOOLEAN DEFAULT 0, attribut_placement BOOLEAN DEFAULT 0,
  attribut_puissance BOOLEAN DEFAULT 0, attribut_rebond_def BOOLEAN DEFAULT 0, attribut_rebond_off BOOLEAN DEFAULT 0,
  attribut_sang_froid BOOLEAN DEFAULT 0, attribut_tir_interieur BOOLEAN DEFAULT 0, attribut_vitesse BOOLEAN DEFAULT 0,
  idj INTEGER DEFAULT 0);
CREATE TABLE DYN_joueur_cursus (annees_effectuees INTEGER DEFAULT 0, id_competition INTEGER DEFAULT 0, id_joueur
  INTEGER DEFAULT 0);
CREATE TABLE DYN_joueur_entrainement (id_joueur INTEGER DEFAULT 0, id_equipe INTEGER DEFAULT 0, en_repos INTEGER
  DEFAULT 0, intensite INTEGER DEFAULT 0, type_entrainement_specifique INTEGER DEFAULT 0, id_profil INTEGER DEFAULT 0,
  poste_secondaire_travaille INTEGER DEFAULT 0);
CREATE TABLE DYN_joueur_equipe_interet (id INTEGER PRIMARY KEY, date_fin REAL DEFAULT 0, id_equipe INTEGER DEFAULT 0,
  id_joueur INTEGER DEFAULT 0, nb_approches_equipe INTEGER DEFAULT 0, nb_offres_contrat INTEGER DEFAULT 0,
  refus_negociations INTEGER DEFAULT 0, sens_interet INTEGER DEFAULT 0, valeur INTEGER DEFAULT 0);
CREATE TABLE DYN_joueur_langue (apprentissage REAL DEFAULT 0, id_arbitre INTEGER DEFAULT 0, id_coach INTEGER DEFAULT
  0, id_joueur INTEGER DEFAULT 0, id_langue INTEGER DEFAULT 0);
CREATE TABLE DYN_joueur_moral (id INTEGER PRIMARY KEY, complement_associe TEXT DEFAULT '', date_debut INTEGER DEFAULT
  0, date_dernier_mail REAL DEFAULT 0, date_derniere_iteration REAL DEFAULT 0, date_fin REAL DEFAULT 0,
  id_coach_associe INTEGER DEFAULT 0, id_competition_associee INTEGER DEFAULT 0, id_equipe_associee INTEGER DEFAULT 0,
  id_joueur INTEGER DEFAULT 0, id_joueur_associe INTEGER DEFAULT 0, index_phase_associee INTEGER DEFAULT 0, iteration
  INTEGER DEFAULT 0, signe_facteur INTEGER DEFAULT 0, type_facteur INTEGER DEFAULT 0, valeur INTEGER DEFAULT 0);
CREATE TABLE DYN_kine (id_kine INTEGER PRIMARY KEY, age INTEGER DEFAULT 0, annee_naissance INTEGER DEFAULT 0,
  couleur_cheveux INTEGER DEFAULT 0, couleur_peau INTEGER DEFAULT 0, date_fin_contrat INTEGER DEFAULT 0, equipe_id
  INTEGER DEFAULT 0, jour_naissance INTEGER DEFAULT 0, mois_naissance INTEGER DEFAULT 0, nationalite_bis INTEGER
  DEFAULT 0, nationalite_id INTEGER DEFAULT 0, nom TEXT DEFAULT '', prenom TEXT DEFAULT '', renomee INTEGER DEFAULT 0,
  salaire_mensuel INTEGER DEFAULT 0, sexe INTEGER DEFAULT 0, type_barbe INTEGER DEFAULT 0, type_coiffure INTEGER
  DEFAULT 0);
CREATE TABLE DYN_langue (id INTEGER PRIMARY KEY, abrev TEXT DEFAULT '', nom_langue TEXT DEFAULT '');
CREATE TABLE DYN_langue_pays (id INTEGER PRIMARY KEY, id_langue INTEGER DEFAULT 0, id_pays INTEGER DEFAULT 0, ordre
  INTEGER DEFAULT 0, pourcentage REAL DEFAULT 0);
CREATE TABLE DYN_liste (id_joueur INTEGER DEFAULT 0);
CREATE TABLE DYN_messages (id INTEGER PRIMARY KEY, auteur TEXT DEFAULT '', date DATETIME, info2 INTEGER DEFAULT 0,
  info3 INTEGER DEFAULT 0, info4 INTEGER DEFAULT 0, info5 INTEGER DEFAULT 0, info6 INTEGER DEFAULT 0, info7 INTEGER
  DEFAULT 0, info8 INTEGER DEFAULT 0, info9 INTEGER DEFAULT 0, info_comple TEXT DEFAULT '', interaction_effectuee
  BOOLEAN DEFAULT 0, lu INTEGER DEFAULT 0, sujet TEXT DEFAULT '', type INTEGER DEFAULT 0);
CREATE TABLE DYN_objectif (id_championnat INTEGER DEFAULT 0, id_competition_objectif INTEGER DEFAULT 0,
  id_competition_objectif_coach INTEGER DEFAULT 0, id_equipe INTEGER DEFAULT 0, note_satisfaction INTEGER DEFAULT 0,
  objectif_coach INTEGER DEFAULT 0, objectif_dirigeant INTEGER DEFAULT 0, phase_objectif INTEGER DEFAULT 0,
  phase_objectif_coach INTEGER DEFAULT 0, poid_competition INTEGER DEFAULT 0);
CREATE TABLE DYN_param_partie (avoid_club_offers BOOLEAN DEFAULT 0, avoid_international_offers BOOLEAN DEFAULT 0,
  display_important_messages BOOLEAN DEFAULT 0, entrainement_on INTEGER DEFAULT 0, frequence_auto_save INTEGER DEFAULT
  0, id_mod_associe TEXT DEFAULT '', path_mod_associe TEXT DEFAULT '', skip_important_messages BOOLEAN DEFAULT 0);
CREATE TABLE DYN_pays (id INTEGER PRIMARY KEY, abreviation TEXT DEFAULT '', coefficient_cout_loyer REAL DEFAULT 0,
  id_continent INTEGER DEFAULT 0, isNationalite BOOLEAN DEFAULT 0, isPaysCompose BOOLEAN DEFAULT 0, nom_pays TEXT
  DEFAULT '', superficie INTEGER DEFAULT 0);
CREATE TABLE DYN_pays_compose (id_pays_fils INTEGER DEFAULT 0, id_pays_mere INTEGER DEFAULT 0);
CREATE TABLE DYN_periode_recrutement (id INTEGER PRIMARY KEY, date_debut_negociations INTEGER DEFAULT 0,
  date_debut_signature INTEGER DEFAULT 0, date_fin INTEGER DEFAULT 0, id_competition INTEGER DEFAULT 0,
  id_periode_theorique INTEGER DEFAULT 0, limite_nb_joueurs_effectif INTEGER DEFAULT 0, limites_contrats_possibles
  TEXT DEFAULT '', limites_contrats_sans_limites TEXT DEFAULT '', limites_nb_joueurs INTEGER DEFAULT 0,
  renouvellement_autorise INTEGER DEFAULT 0, trades_autorises INTEGER DEFAULT 0, type_periode INTEGER DEFAULT 0);
CREATE TABLE DYN_playoff_correspondance (id INTEGER PRIMARY KEY, annee INTEGER DEFAULT 0, conference INTEGER DEFAULT
  0, groupe INTEGER DEFAULT 0, id_competition INTEGER DEFAULT 0, id_match INTEGER DEFAULT 0, id_phase INTEGER DEFAULT
  0, index_match INTEGER DEFAULT 0, match_nb INTEGER DEFAULT 0, tour INTEGER DEFAULT 0);
CREATE TABLE DYN_preparateur_physique (id_preparateur INTEGER PRIMARY KEY, age INTEGER DEFAULT 0, annee_naissance
  INTEGER DEFAULT 0, couleur_cheveux INTEGER DEFAULT 0, couleur_peau INTEGER DEFAULT 0, date_fin_contrat INTEGER
  DEFAULT 0, equipe_id INTEGER DEFAULT 0, jour_naissance INTEGER DEFAULT 0, mois_naissance INTEGER DEFAULT 0,
  nationalite_bis INTEGER DEFAULT 0, nationalite_id INTEGER DEFAULT 0, nom TEXT DEFAULT '', prenom TEXT DEFAULT '',
  renomee INTEGER DEFAULT 0, salaire_mensuel INTEGER DEFAULT 0, sexe INTEGER DEFAULT 0, type_barbe INTEGER DEFAULT 0,
  type_coiffure INTEGER DEFAULT 0);
CREATE TABLE DYN_presse_article (id_article INTEGER PRIMARY KEY, id_journal INTEGER DEFAULT 0, id_titre TEXT DEFAULT
  '', importance INTEGER DEFAULT 0, info1 INTEGER DEFAULT 0, info2 INTEGER DEFAULT 0, info3 INTEGER DEFAULT 0, info4
  INTEGER DEFAULT 0, type_article TEXT DEFAULT '');
CREATE TABLE DYN_presse_journal (id_journal INTEGER PRIMARY KEY, date DATETIME, id_championnat INTEGER DEFAULT 0);
CREATE TABLE DYN_pret (id INTEGER PRIMARY KEY, accepte INTEGER DEFAULT 0, date_annee INTEGER DEFAULT 0, date_jour
  INTEGER DEFAULT 0, date_mois INTEGER DEFAULT 0, idj INTEGER DEFAULT 0, idt_emet INTEGER DEFAULT 0, idt_recep INTEGER
  DEFAULT 0);
CREATE TABLE DYN_progression_joueur (id INTEGER PRIMARY KEY, date_progression INTEGER DEFAULT 0, id_joueur INTEGER
  DEFAULT 0, type_caracteristique INTEGER DEFAULT 0, type_evolution INTEGER DEFAULT 0, type_valeur INTEGER DEFAULT 0,
  valeur REAL DEFAULT 0);
CREATE TABLE DYN_qualifie_competition (annee INTEGER DEFAULT 0, coupe_id INTEGER DEFAULT 0, id_equipe INTEGER DEFAULT
  0, prelim INTEGER DEFAULT 0);
CREATE TABLE DYN_qualifies_international (id INTEGER PRIMARY KEY, annee INTEGER DEFAULT 0, id_competition INTEGER
  DEFAULT 0, id_equipe INTEGER DEFAULT 0, type INTEGER DEFAULT 0);
CREATE TABLE DYN_rapport_espoir (fini INTEGER DEFAULT 0, id_espoir INTEGER DEFAULT 0);
CREATE TABLE DYN_rapport_joueur (id INTEGER PRIMARY KEY, date_debut INTEGER DEFAULT 0, date_fin INTEGER DEFAULT 0,
  joueur_id INTEGER DEFAULT 0, scout_id INTEGER DEFAULT 0);
CREATE TABLE DYN_rapport_observer (id INTEGER PRIMARY KEY, date INTEGER DEFAULT 0, equipe_id INTEGER DEFAULT 0,
  frequence_blessure INTEGER DEFAULT 0, interet_argent INTEGER DEFAULT 0, interet_renomee INTEGER DEFAULT 0,
  interet_vie INTEGER DEFAULT 0, isRapportAutomatique BOOLEAN DEFAULT 0, joueur_id INTEGER DEFAULT 0,
  mental_besoin_social INTEGER DEFAULT 0, mental_comprehension INTEGER DEFAULT 0, mental_confiance INTEGER DEFAULT 0,
  mental_diplomatie INTEGER DEFAULT 0, mental_patience INTEGER DEFAULT 0, mental_sociabilite INTEGER DEFAULT 0,
  mental_travail INTEGER DEFAULT 0, nb INTEGER DEFAULT 0, niveau REAL DEFAULT 0, pays_id INTEGER DEFAULT 0, potentiel
  INTEGER DEFAULT 0, salaire INTEGER DEFAULT 0, scout_id INTEGER DEFAULT 0);
CREATE TABLE DYN_rapport_observer_items (id INTEGER PRIMARY KEY, id_rapport INTEGER DEFAULT 0, objet_associe INTEGER
  DEFAULT 0, type_item INTEGER DEFAULT 0, valeur INTEGER DEFAULT 0);
CREATE TABLE DYN_rapport_pays (id INTEGER PRIMARY KEY, age_maximum INTEGER DEFAULT 0, age_minimum INTEGER DEFAULT 0,
  date_debut INTEGER DEFAULT 0, date_fin INTEGER DEFAULT 0, exclure_joueurs_faibles BOOLEAN DEFAULT 0,
  exclure_joueurs_forts BOOLEAN DEFAULT 0, inclure_agents_libres INTEGER DEFAULT 0, is_fini BOOLEAN DEFAULT 0, pays_id
  INTEGER DEFAULT 0, recherche_ailier BOOLEAN DEFAULT 0, recherche_arriere BOOLEAN DEFAULT 0, recherche_interieur
  BOOLEAN DEFAULT 0, recherche_meneur BOOLEAN DEFAULT 0, recherche_pivot BOOLEAN DEFAULT 0, scout_id INTEGER DEFAULT
  0, sexe INTEGER DEFAULT 0, statut_joueurs INTEGER DEFAULT 0);
CREATE TABLE DYN_recompense_indiv_coach (id INTEGER PRIMARY KEY, annee INTEGER DEFAULT 0, groupe INTEGER DEFAULT 0,
  id_coach INTEGER DEFAULT 0, id_competition INTEGER DEFAULT 0, id_conference INTEGER DEFAULT 0, id_equipe INTEGER
  DEFAULT 0, id_phase INTEGER DEFAULT 0, journee INTEGER DEFAULT 0, mois INTEGER DEFAULT 0, periodicite INTEGER
  DEFAULT 0, type_recompense INTEGER DEFAULT 0);
CREATE TABLE DYN_recompense_indiv_joueur (id INTEGER PRIMARY KEY, annee INTEGER DEFAULT 0, groupe INTEGER DEFAULT 0,
  id_competition INTEGER DEFAULT 0, id_conference INTEGER DEFAULT 0, id_equipe INTEGER DEFAULT 0, id_joueur INTEGER
  DEFAULT 0, id_phase INTEGER DEFAULT 0, journee INTEGER DEFAULT 0, mois INTEGER DEFAULT 0, periodicite INTEGER
  DEFAULT 0, type_recompense INTEGER DEFAULT 0);
CREATE TABLE DYN_record_competition (date INTEGER DEFAULT 0, id_competition INTEGER DEFAULT 0, id_equipe INTEGER
  DEFAULT 0, id_equipe_contre INTEGER DEFAULT 0, id_joueur INTEGER DEFAULT 0, id_phase INTEGER DEFAULT 0, type INTEGER
  DEFAULT 0, valeur INTEGER DEFAULT 0);
CREATE TABLE DYN_record_equipe (date INTEGER DEFAULT 0, id_competition INTEGER DEFAULT 0, id_equipe INTEGER DEFAULT 0,
  id_equipe_contre INTEGER DEFAULT 0, id_joueur INTEGER DEFAULT 0, id_phase INTEGER DEFAULT 0, type INTEGER DEFAULT 0,
  valeur INTEGER DEFAULT 0);
CREATE TABLE DYN_record_joueur (date INTEGER DEFAULT 0, id_competition INTEGER DEFAULT 0, id_equipe INTEGER DEFAULT 0,
  id_equipe_contre INTEGER DEFAULT 0, id_joueur INTEGER DEFAULT 0, id_phase INTEGER DEFAULT 0, type INTEGER DEFAULT 0,
  valeur INTEGER DEFAULT 0);
CREATE TABLE DYN_resultat (avance_max_away INTEGER DEFAULT 0, avance_max_home INTEGER DEFAULT 0, away_score INTEGER
  DEFAULT 0, home_score INTEGER DEFAULT 0, homme_match INTEGER DEFAULT 0, id_match INTEGER DEFAULT 0, score_qt TEXT
  DEFAULT '');
CREATE TABLE DYN_retraite (choix_retraite INTEGER DEFAULT 0, id_joueur INTEGER DEFAULT 0);
CREATE TABLE DYN_salle (id_salle INTEGER PRIMARY KEY, affluence TEXT DEFAULT '', demandeTravaux BOOLEAN DEFAULT 0,
  id_equipe INTEGER DEFAULT 0, id_ville INTEGER DEFAULT 0, nom_stade TEXT DEFAULT '', propriete TEXT DEFAULT '',
  recettes TEXT DEFAULT '', travaux BOOLEAN DEFAULT 0);
CREATE TABLE DYN_salle_affluence (affluence_est_1 INTEGER DEFAULT 0, affluence_est_2 INTEGER DEFAULT 0,
  affluence_est_3 INTEGER DEFAULT 0, affluence_est_4 INTEGER DEFAULT 0, affluence_est_5 INTEGER DEFAULT 0,
  affluence_nord_1 INTEGER DEFAULT 0, affluence_nord_2 INTEGER DEFAULT 0, affluence_nord_3 INTEGER DEFAULT 0,
  affluence_nord_4 INTEGER DEFAULT 0, affluence_nord_5 INTEGER DEFAULT 0, affluence_nordEst_1 INTEGER DEFAULT 0,
  affluence_nordEst_2 INTEGER DEFAULT 0, affluence_nordEst_3 INTEGER DEFAULT 0, affluence_nordEst_4 INTEGER DEFAULT 0,
  affluence_nordEst_5 INTEGER DEFAULT 0, affluence_nordOuest_1 INTEGER DEFAULT 0, affluence_nordOuest_2 INTEGER
  DEFAULT 0, affluence_nordOuest_3 INTEGER DEFAULT 0, affluence_nordOuest_4 INTEGER DEFAULT 0, affluence_nordOuest_5
  INTEGER DEFAULT 0, affluence_ouest_1 INTEGER DEFAULT 0, affluence_ouest_2 INTEGER DEFAULT 0, affluence_ouest_3
  INTEGER DEFAULT 0, affluence_ouest_4 INTEGER DEFAULT 0, affluence_ouest_5 INTEGER DEFAULT 0, affluence_sud_1 INTEGER
  DEFAULT 0, affluence_sud_2 INTEGER DEFAULT 0, affluence_sud_3 INTEGER DEFAULT 0, affluence_sud_4 INTEGER DEFAULT 0,
  affluence_sud_5 INTEGER DEFAULT 0, affluence_sudEst_1 INTEGER DEFAULT 0, affluence_sudEst_2 INTEGER DEFAULT 0,
  affluence_sudEst_3 INTEGER DEFAULT 0, affluence_sudEst_4 INTEGER DEFAULT 0, affluence_sudEst_5 INTEGER DEFAULT 0,
  affluence_sudOuest_1 INTEGER DEFAULT 0, affluence_sudOuest_2 INTEGER DEFAULT 0, affluence_sudOuest_3 INTEGER DEFAULT
  0, affluence_sudOuest_4 INTEGER DEFAULT 0, affluence_sudOuest_5 INTEGER DEFAULT 0, animations_cheerleaders_recettes
  REAL DEFAULT 0, animations_mascotte_recettes REAL DEFAULT 0, animations_speaker_recettes REAL DEFAULT 0,
  boutique_ballons_recettes REAL DEFAULT 0, boutique_bieres_recettes REAL DEFAULT 0, boutique_casquettes_recettes REAL
  DEFAULT 0, boutique_echarpes_recettes REAL DEFAULT 0, boutique_frites_recettes REAL DEFAULT 0,
  boutique_maillots_recettes REAL DEFAULT 0, boutique_sandwichs_recettes REAL DEFAULT 0, boutique_sodas_recettes REAL
  DEFAULT 0, entretien_boutiques_recettes REAL DEFAULT 0, entretien_buvette_recettes REAL DEFAULT 0,
  entretien_tribunes_recettes REAL DEFAULT 0, id_equipe INTEGER DEFAULT 0, id_match INTEGER DEFAULT 0, id_salle
  INTEGER DEFAULT 0, Places_recettes REAL DEFAULT 0, total_places_salle INTEGER DEFAULT 0);
CREATE TABLE DYN_satisfaction (id_equipe INTEGER DEFAULT 0, renommee_champ REAL DEFAULT 0, renommee_mondiale REAL
  DEFAULT 0, satisfaction_dirigeant REAL DEFAULT 0, satisfaction_supporter REAL DEFAULT 0);
CREATE TABLE DYN_scout (id_scout INTEGER PRIMARY KEY, age INTEGER DEFAULT 0, annee_naissance INTEGER DEFAULT 0,
  couleur_cheveux INTEGER DEFAULT 0, couleur_peau INTEGER DEFAULT 0, date_fin_contrat INTEGER DEFAULT 0, equipe_id
  INTEGER DEFAULT 0, id_pays_visite INTEGER DEFAULT 0, jour_naissance INTEGER DEFAULT 0, mois_naissance INTEGER
  DEFAULT 0, nationalite_bis INTEGER DEFAULT 0, nationalite_id INTEGER DEFAULT 0, nom TEXT DEFAULT '', prenom TEXT
  DEFAULT '', renomee INTEGER DEFAULT 0, salaire_mensuel INTEGER DEFAULT 0, sexe INTEGER DEFAULT 0, type_barbe INTEGER
  DEFAULT 0, type_coiffure INTEGER DEFAULT 0);
CREATE TABLE DYN_shoot (Dpts INTEGER DEFAULT 0, id_equipe INTEGER DEFAULT 0, id_joueur INTEGER DEFAULT 0, Ins INTEGER
  DEFAULT 0, Pen INTEGER DEFAULT 0, Tpts INTEGER DEFAULT 0);
CREATE TABLE DYN_staff (entraineur_adjoint INTEGER DEFAULT 0, id_equipe INTEGER DEFAULT 0, kine INTEGER DEFAULT 0,
  medecin INTEGER DEFAULT 0, preparateur_physique INTEGER DEFAULT 0, scout1 INTEGER DEFAULT 0, scout2 INTEGER DEFAULT
  0, scout3 INTEGER DEFAULT 0);
CREATE TABLE DYN_stat (balle_perdue INTEGER DEFAULT 0, cinq_majeur INTEGER DEFAULT 0, contre INTEGER DEFAULT 0,
  evaluation INTEGER DEFAULT 0, faute INTEGER DEFAULT 0, faute_provoquee INTEGER DEFAULT 0, id_championnat INTEGER
  DEFAULT 0, id_equipe INTEGER DEFAULT 0, id_joueur INTEGER DEFAULT 0, id_phase INTEGER DEFAULT 0, interception
  INTEGER DEFAULT 0, lf_reussi INTEGER DEFAULT 0, lf_tente INTEGER DEFAULT 0, match_id INTEGER DEFAULT 0, minute
  INTEGER DEFAULT 0, passe_decisive INTEGER DEFAULT 0, pays_id INTEGER DEFAULT 0, points INTEGER DEFAULT 0, rebond_def
  INTEGER DEFAULT 0, rebond_off INTEGER DEFAULT 0, tir_reussi INTEGER DEFAULT 0, tir_tente INTEGER DEFAULT 0,
  trois_pts_reussi INTEGER DEFAULT 0, trois_pts_tente INTEGER DEFAULT 0, type_competition INTEGER DEFAULT 0);
CREATE TABLE DYN_stat_archives (id_equipe INTEGER DEFAULT 0, id_joueur INTEGER DEFAULT 0, saison_fin INTEGER DEFAULT
  0);
CREATE TABLE DYN_stat_complementaire (id_championnat INTEGER DEFAULT 0, id_equipe INTEGER DEFAULT 0, serie INTEGER
  DEFAULT 0);
CREATE TABLE DYN_statistiques_archives_joueur (balles_perdues INTEGER DEFAULT 0, contres INTEGER DEFAULT 0, evaluation
  INTEGER DEFAULT 0, fautes INTEGER DEFAULT 0, fautes_provoquees INTEGER DEFAULT 0, id_competition INTEGER DEFAULT 0,
  id_equipe INTEGER DEFAULT 0, id_joueur INTEGER DEFAULT 0, id_phase INTEGER DEFAULT 0, interceptions INTEGER DEFAULT
  0, lf_reussis INTEGER DEFAULT 0, lf_tentes INTEGER DEFAULT 0, match_joue INTEGER DEFAULT 0, minutes INTEGER DEFAULT
  0, passes INTEGER DEFAULT 0, pays_id INTEGER DEFAULT 0, points INTEGER DEFAULT 0, reb_def INTEGER DEFAULT 0, reb_off
  INTEGER DEFAULT 0, saison_debut REAL DEFAULT 0, saison_fin REAL DEFAULT 0, tirs_reussis INTEGER DEFAULT 0,
  tirs_tentes INTEGER DEFAULT 0, troispts_reussis INTEGER DEFAULT 0, troispts_tentes INTEGER DEFAULT 0,
  type_competition INTEGER DEFAULT 0);
CREATE TABLE DYN_systemes (id INTEGER PRIMARY KEY, defense INTEGER DEFAULT 0, description TEXT DEFAULT '', duree
  INTEGER DEFAULT 0, formation_depart INTEGER DEFAULT 0, nom TEXT DEFAULT '', protection INTEGER DEFAULT 0, scenario
  INTEGER DEFAULT 0, type INTEGER DEFAULT 0);
CREATE TABLE DYN_tactics_collective (changes_on_screens TEXT DEFAULT '', duree_possession INTEGER DEFAULT 0, id_equipe
  INTEGER DEFAULT 0, percentage_2pts REAL DEFAULT 0, percentage_3pts REAL DEFAULT 0, percentage_drive REAL DEFAULT 0,
  percentage_inside REAL DEFAULT 0, stop_fastbreaks BOOLEAN DEFAULT 0, type_formation INTEGER DEFAULT 0);
CREATE TABLE DYN_tactiques_indiv (authorization_2pts BOOLEAN DEFAULT 0, authorization_3pts BOOLEAN DEFAULT 0,
  authorization_drive BOOLEAN DEFAULT 0, authorization_inside BOOLEAN DEFAULT 0, id_equipe INTEGER DEFAULT 0,
  id_joueur INTEGER DEFAULT 0, offensive_rebound INTEGER DEFAULT 0, pressing REAL DEFAULT 0);
CREATE TABLE DYN_trade (id INTEGER PRIMARY KEY, accepte_idt1 INTEGER DEFAULT 0, accepte_idt2 INTEGER DEFAULT 0,
  accepte_idt3 INTEGER DEFAULT 0, date DATETIME, etat INTEGER DEFAULT 0, id_besoin INTEGER DEFAULT 0, idt1 INTEGER
  DEFAULT 0, idt2 INTEGER DEFAULT 0, idt3 INTEGER DEFAULT 0);
CREATE TABLE DYN_trade_joueur (id INTEGER PRIMARY KEY, id_draft INTEGER DEFAULT 0, id_trade INTEGER DEFAULT 0, idj
  INTEGER DEFAULT 0, idt_emet INTEGER DEFAULT 0, idt_recep INTEGER DEFAULT 0);
CREATE TABLE DYN_transfert (id INTEGER PRIMARY KEY, accepte INTEGER DEFAULT 0, idj INTEGER DEFAULT 0, idt_emet INTEGER
  DEFAULT 0, idt_recep INTEGER DEFAULT 0, montant INTEGER DEFAULT 0);
CREATE TABLE DYN_trophe (id INTEGER PRIMARY KEY, coupe INTEGER DEFAULT 0, id_championnat INTEGER DEFAULT 0, id_coach
  INTEGER DEFAULT 0, id_equipe INTEGER DEFAULT 0, pays_id INTEGER DEFAULT 0, position INTEGER DEFAULT 0, saison_debut
  INTEGER DEFAULT 0, saison_fin INTEGER DEFAULT 0);
CREATE TABLE DYN_tutoriel (id INTEGER PRIMARY KEY, date_minimum_day INTEGER DEFAULT 0, date_minimum_month INTEGER
  DEFAULT 0, date_minimum_year INTEGER DEFAULT 0, element_associe TEXT DEFAULT '', id_page TEXT DEFAULT '',
  is_realized BOOLEAN DEFAULT 0, "order" INTEGER DEFAULT 0, type_association INTEGER DEFAULT 0, type_close INTEGER
  DEFAULT 0, type_trigger INTEGER DEFAULT 0);
CREATE TABLE DYN_tutoriel_championnats (id INTEGER PRIMARY KEY, id_championnat INTEGER DEFAULT 0, id_tutoriel INTEGER
  DEFAULT 0);
CREATE TABLE DYN_ville (id INTEGER PRIMARY KEY, id_pays INTEGER DEFAULT 0, id_region INTEGER DEFAULT 0, latitude REAL
  DEFAULT 0, longitude REAL DEFAULT 0, nom_ville_da TEXT DEFAULT '', nom_ville_de TEXT DEFAULT '', nom_ville_en TEXT
  DEFAULT '', nom_ville_es TEXT DEFAULT '', nom_ville_fr TEXT DEFAULT '', nom_ville_hn TEXT DEFAULT '', nom_ville_it
  TEXT DEFAULT '', nom_ville_no TEXT DEFAULT '', nom_ville_tu TEXT DEFAULT '');
CREATE TABLE STA_blessure (id INTEGER PRIMARY KEY, duree_max INTEGER DEFAULT 0, duree_min INTEGER DEFAULT 0);
CREATE TABLE STA_championnat_espoir_niveau_moyen (age INTEGER DEFAULT 0, max_bon REAL DEFAULT 0, max_merde REAL
  DEFAULT 0, max_remplacant REAL DEFAULT 0, max_star REAL DEFAULT 0, min_bon REAL DEFAULT 0, min_merde REAL DEFAULT 0,
  min_remplacant REAL DEFAULT 0, min_star REAL DEFAULT 0, nb_joueur_min INTEGER DEFAULT 0, reputation INTEGER DEFAULT
  0, salaire_bon INTEGER DEFAULT 0, salaire_merde INTEGER DEFAULT 0, salaire_remplacant INTEGER DEFAULT 0,
  salaire_star INTEGER DEFAULT 0, sexe INTEGER DEFAULT 0, taille_moyenne INTEGER DEFAULT 0);
CREATE TABLE STA_championnat_niveau_moyen (max_bon REAL DEFAULT 0, max_merde REAL DEFAULT 0, max_remplacant REAL
  DEFAULT 0, max_star REAL DEFAULT 0, min_bon REAL DEFAULT 0, min_merde REAL DEFAULT 0, min_remplacant REAL DEFAULT 0,
  min_star REAL DEFAULT 0, nb_joueur_min INTEGER DEFAULT 0, reputation INTEGER DEFAULT 0, salaire_bon INTEGER DEFAULT
  0, salaire_merde INTEGER DEFAULT 0, salaire_remplacant INTEGER DEFAULT 0, salaire_star INTEGER DEFAULT 0, sexe
  INTEGER DEFAULT 0, taille_moyenne INTEGER DEFAULT 0);
CREATE TABLE STA_coiffures (sexe INTEGER DEFAULT 0, type_coiffure INTEGER DEFAULT 0);
CREATE TABLE STA_coiffures_couleur_peau (couleur_peau INTEGER DEFAULT 0, type_coiffure INTEGER DEFAULT 0);
CREATE TABLE STA_competition_classement_final_impose (conference_equipe INTEGER DEFAULT 0, groupe_equipe INTEGER
  DEFAULT 0, id_competition INTEGER DEFAULT 0, phase INTEGER DEFAULT 0, position_equipe_phase INTEGER DEFAULT 0,
  position_finale INTEGER DEFAULT 0);
CREATE TABLE STA_competition_cursus_informations (annee_cursus INTEGER DEFAULT 0, cle_loca TEXT DEFAULT '',
  id_competition INTEGER DEFAULT 0);
CREATE TABLE STA_competition_equipes_non_relegables (id INTEGER PRIMARY KEY, id_competition INTEGER DEFAULT 0,
  id_equipe INTEGER DEFAULT 0, peut_descendre BOOLEAN DEFAULT 0, peut_monter BOOLEAN DEFAULT 0);
CREATE TABLE STA_competition_jeunes_budget_repartition (budget_par_bourse INTEGER DEFAULT 0, budget_staff INTEGER
  DEFAULT 0, id_competition INTEGER DEFAULT 0, nombre_joueurs_equipe INTEGER DEFAULT 0, reputation INTEGER DEFAULT 0);
CREATE TABLE STA_competition_objectifs (id_competition INTEGER DEFAULT 0, id_competition_objectif INTEGER DEFAULT 0,
  phase_objectif INTEGER DEFAULT 0, position_budget_renomee INTEGER DEFAULT 0, type_objectif INTEGER DEFAULT 0);
CREATE TABLE STA_competition_phase (id INTEGER PRIMARY KEY, date_debut INTEGER DEFAULT 0, date_dernier_match INTEGER
  DEFAULT 0, date_premier_match INTEGER DEFAULT 0, description_phase TEXT DEFAULT '', ecart_matchs INTEGER DEFAULT 0,
  id_competition INTEGER DEFAULT 0, isActive BOOLEAN DEFAULT 0, nom_phase TEXT DEFAULT '', nombre_equipe_par_groupe
  INTEGER DEFAULT 0, nombre_equipe_total INTEGER DEFAULT 0, nombre_equipes_qualifiees INTEGER DEFAULT 0,
  nombre_groupes INTEGER DEFAULT 0, nombre_matchs INTEGER DEFAULT 0, nombre_matchs_finale INTEGER DEFAULT 0,
  numero_depart_groupes INTEGER DEFAULT 0, ordre INTEGER DEFAULT 0, priorite_matchs INTEGER DEFAULT 0,
  provenance_equipes INTEGER DEFAULT 0, recompenses_journees_annulees BOOLEAN DEFAULT 0, recompenses_mois_annulees
  BOOLEAN DEFAULT 0, recompenses_semaines_annulees BOOLEAN DEFAULT 0, tour_max INTEGER DEFAULT 0, type_classement
  INTEGER DEFAULT 0, type_date_debut INTEGER DEFAULT 0, type_groupe INTEGER DEFAULT 0, type_mvp_phase INTEGER DEFAULT
  0, type_nommage_groupes INTEGER DEFAULT 0, type_phase INTEGER DEFAULT 0, type_repartition INTEGER DEFAULT 0);
CREATE TABLE STA_competition_phase_brackets (id INTEGER PRIMARY KEY, groupe_equipe_phase_precedente INTEGER DEFAULT 0,
  id_competition_equipe_qualifiee INTEGER DEFAULT 0, id_competition_phase_precedente INTEGER DEFAULT 0, id_conference
  INTEGER DEFAULT 0, id_groupe INTEGER DEFAULT 0, id_phase INTEGER DEFAULT 0, index_match INTEGER DEFAULT 0,
  index_precedent INTEGER DEFAULT 0, ordre_phase_precedente INTEGER DEFAULT 0, position_equipe_phase_precedente
  INTEGER DEFAULT 0, tour INTEGER DEFAULT 0, tour_precedent INTEGER DEFAULT 0, type_nouveau_tour INTEGER DEFAULT 0,
  type_position_phase_precedente INTEGER DEFAULT 0, type_provenance_equipe INTEGER DEFAULT 0);
CREATE TABLE STA_competition_phase_competitions_a_attendre (id INTEGER PRIMARY KEY, id_competition_a_attendre INTEGER
  DEFAULT 0, id_phase INTEGER DEFAULT 0, journee_a_attendre INTEGER DEFAULT 0, ordre_phase_a_attendre INTEGER DEFAULT
  0, type_annee INTEGER DEFAULT 0, type_attente INTEGER DEFAULT 0);
CREATE TABLE STA_competition_phase_concurrentes_interdites (id_phase INTEGER DEFAULT 0, id_phase_interdite INTEGER
  DEFAULT 0);
CREATE TABLE STA_competition_phase_coupures (id INTEGER PRIMARY KEY, date_max_jour INTEGER DEFAULT 0, date_max_mois
  INTEGER DEFAULT 0, date_min_jour INTEGER DEFAULT 0, date_min_mois INTEGER DEFAULT 0, duree_break INTEGER DEFAULT 0,
  id_competition INTEGER DEFAULT 0, id_phase INTEGER DEFAULT 0, journee_avant_break INTEGER DEFAULT 0,
  tour_avant_break INTEGER DEFAULT 0, type_break INTEGER DEFAULT 0);
CREATE TABLE STA_competition_phase_equipes_qualifiees (id INTEGER PRIMARY KEY, est_ce_optionnel INTEGER DEFAULT 0,
  groupe_origine INTEGER DEFAULT 0, id_competition_origine INTEGER DEFAULT 0, id_conference_origine INTEGER DEFAULT 0,
  id_equipe_origine INTEGER DEFAULT 0, id_phase INTEGER DEFAULT 0, phase_origine INTEGER DEFAULT 0, position_origine
  INTEGER DEFAULT 0, type_anteriorite INTEGER DEFAULT 0, type_position_origine INTEGER DEFAULT 0, type_qualification
  INTEGER DEFAULT 0);
CREATE TABLE STA_competition_phase_jours_match (id INTEGER PRIMARY KEY, id_conference INTEGER DEFAULT 0, id_phase
  INTEGER DEFAULT 0, index_match INTEGER DEFAULT 0, jour_semaine INTEGER DEFAULT 0, journee INTEGER DEFAULT 0,
  nombre_rencontres INTEGER DEFAULT 0, numero_poule INTEGER DEFAULT 0, ordre INTEGER DEFAULT 0, tour INTEGER DEFAULT
  0, type_jour_match INTEGER DEFAULT 0);
CREATE TABLE STA_competition_phase_noms_tours (id INTEGER PRIMARY KEY, cle_loca TEXT DEFAULT '', id_phase INTEGER
  DEFAULT 0, tour INTEGER DEFAULT 0);
CREATE TABLE STA_competition_recompenses_informations (id INTEGER PRIMARY KEY, age_maximum_jeune INTEGER DEFAULT 0,
  cle_loca_6_eme_homme_annee TEXT DEFAULT '', cle_loca_coach_annee TEXT DEFAULT '', cle_loca_defenseur_annee TEXT
  DEFAULT '', cle_loca_jeune_annee TEXT DEFAULT '', cle_loca_jeune_mois TEXT DEFAULT '', cle_loca_mvp_annee TEXT
  DEFAULT '', cle_loca_recompense_meilleure_progression TEXT DEFAULT '', id_competition INTEGER DEFAULT 0,
  nombre_5_a_generer_annee INTEGER DEFAULT 0, nombre_5_a_generer_journee INTEGER DEFAULT 0, nombre_5_a_generer_mois
  INTEGER DEFAULT 0, nombre_5_a_generer_semaine INTEGER DEFAULT 0, nombre_5_jeune_a_generer_annee INTEGER DEFAULT 0,
  ordre_phase_generer_recompenses_annuelles INTEGER DEFAULT 0, type_5_a_generer_annee INTEGER DEFAULT 0,
  type_5_a_generer_journee INTEGER DEFAULT 0, type_5_a_generer_mois INTEGER DEFAULT 0, type_5_a_generer_semaine
  INTEGER DEFAULT 0, type_5_jeune_a_generer_annee INTEGER DEFAULT 0, type_choix_jeune INTEGER DEFAULT 0,
  type_recompense_6_eme_homme INTEGER DEFAULT 0, type_recompense_coach_annee INTEGER DEFAULT 0,
  type_recompense_defenseur_annee INTEGER DEFAULT 0, type_recompense_jeune_annee INTEGER DEFAULT 0,
  type_recompense_jeune_mois INTEGER DEFAULT 0, type_recompense_meilleure_progression_annee INTEGER DEFAULT 0,
  type_recompense_mvp_annee INTEGER DEFAULT 0, type_recompense_mvp_journee INTEGER DEFAULT 0, type_recompense_mvp_mois
  INTEGER DEFAULT 0, type_recompense_mvp_semaine INTEGER DEFAULT 0);
CREATE TABLE STA_competition_regles (age_max_espoirs INTEGER DEFAULT 0, age_min_espoirs INTEGER DEFAULT 0,
  cle_loca_cursus TEXT DEFAULT '', debut_championnat DATETIME, duree_min_pigistes_medicaux INTEGER DEFAULT 0,
  duree_montee_balle INTEGER DEFAULT 0, duree_possession INTEGER DEFAULT 0, duree_prolongation INTEGER DEFAULT 0,
  equipe_espoirs BOOLEAN DEFAULT 0, etranger_max INTEGER DEFAULT 0, faute_max INTEGER DEFAULT 0,
  fautes_collectives_1_lancer INTEGER DEFAULT 0, fautes_collectives_2_lancers INTEGER DEFAULT 0, has_cursus INTEGER
  DEFAULT 0, ligne_trois_points REAL DEFAULT 0, ligue_id INTEGER DEFAULT 0, matchs_amicaux_presaison BOOLEAN DEFAULT
  0, nationalite_joueurs_nationaux INTEGER DEFAULT 0, nb_annees_max_cursus INTEGER DEFAULT 0, nb_joueurs_autorises
  INTEGER DEFAULT 0, nb_quart_temps INTEGER DEFAULT 0, nombre_arbitres INTEGER DEFAULT 0, nombre_points_defaite
  INTEGER DEFAULT 0, nombre_points_victoire INTEGER DEFAULT 0, quart_temps_duree INTEGER DEFAULT 0, type_classement
  INTEGER DEFAULT 0, type_salary_cap INTEGER DEFAULT 0, usa_max INTEGER DEFAULT 0);
CREATE TABLE STA_competition_relegations (id INTEGER PRIMARY KEY, groupe INTEGER DEFAULT 0, id_competition INTEGER
  DEFAULT 0, id_competition_future INTEGER DEFAULT 0, id_conference INTEGER DEFAULT 0, ordre_phase INTEGER DEFAULT 0,
  position INTEGER DEFAULT 0, type INTEGER DEFAULT 0, type_position INTEGER DEFAULT 0);
CREATE TABLE STA_conferences (id INTEGER PRIMARY KEY, abreviation TEXT DEFAULT '', division INTEGER DEFAULT 0,
  has_playoffs BOOLEAN DEFAULT 0, id_competition INTEGER DEFAULT 0, nb_equipes_playoffs INTEGER DEFAULT 0, nb_poule
  INTEGER DEFAULT 0, nom TEXT DEFAULT '');
CREATE TABLE STA_continent (id INTEGER PRIMARY KEY, id_continent_parent INTEGER DEFAULT 0);
CREATE TABLE STA_couleur_peau_repartition (couleur_peau INTEGER DEFAULT 0, id_pays INTEGER DEFAULT 0, pourcentage
  INTEGER DEFAULT 0);
CREATE TABLE STA_couleurs_coiffures (type_coiffure INTEGER DEFAULT 0, type_couleur INTEGER DEFAULT 0);
CREATE TABLE STA_division_infos (id INTEGER PRIMARY KEY, conference INTEGER DEFAULT 0, idl INTEGER DEFAULT 0, nom TEXT
  DEFAULT '');
CREATE TABLE STA_draft_informations (id INTEGER PRIMARY KEY, date_jour INTEGER DEFAULT 0, date_mois INTEGER DEFAULT 0,
  id_competition INTEGER DEFAULT 0, nb_choix_loterie INTEGER DEFAULT 0, nb_tours INTEGER DEFAULT 0,
  ordre_phase_classement INTEGER DEFAULT 0, type_tri_classement INTEGER DEFAULT 0);
CREATE TABLE STA_draft_inscriptions (id INTEGER PRIMARY KEY, id_competition INTEGER DEFAULT 0, id_draft INTEGER
  DEFAULT 0, nb_joueurs_qui_se_presentent INTEGER DEFAULT 0, plus_minus INTEGER DEFAULT 0, type_association INTEGER
  DEFAULT 0);
CREATE TABLE STA_draft_inscriptions_regles (id INTEGER PRIMARY KEY, age INTEGER DEFAULT 0, chance_de_se_presenter REAL
  DEFAULT 0, id_inscription INTEGER DEFAULT 0, nb_annee_cursus INTEGER DEFAULT 0, type_choix INTEGER DEFAULT 0,
  type_regle INTEGER DEFAULT 0);
CREATE TABLE STA_draft_tirage_au_sort (id INTEGER PRIMARY KEY, chance REAL DEFAULT 0, id_competition INTEGER DEFAULT
  0, id_draft INTEGER DEFAULT 0, position_classement INTEGER DEFAULT 0, position_pick INTEGER DEFAULT 0, tour_pick
  INTEGER DEFAULT 0, type_tirage_au_sort INTEGER DEFAULT 0);
CREATE TABLE STA_entrainement (id INTEGER PRIMARY KEY, coefficient_attaque_2_pts REAL DEFAULT 0, coefficient_attaque_3_pts REAL
  DEFAULT 0, coefficient_acceleration REAL DEFAULT 0, coefficient_collectif REAL DEFAULT 0, coefficient_contre REAL DEFAULT 0,
  coefficient_creation_shoot REAL DEFAULT 0, coefficient_defense_ext REAL DEFAULT 0, coefficient_defense_int REAL DEFAULT 0,
  coefficient_detente REAL DEFAULT 0, coefficient_dribble REAL DEFAULT 0, coefficient_endurance REAL DEFAULT 0,
  coefficient_core_experience REAL DEFAULT 0, coefficient_explosivite REAL DEFAULT 0, coefficient_influence REAL DEFAULT 0,
  coefficient_interception REAL DEFAULT 0, coefficient_attaque_lancer_franc REAL DEFAULT 0, coefficient_passe REAL DEFAULT 0,
  coefficient_penetration REAL DEFAULT 0, coefficient_placement REAL DEFAULT 0, coefficient_puissance REAL DEFAULT 0,
  coefficient_rebond_def REAL DEFAULT 0, coefficient_rebond_off REAL DEFAULT 0, coefficient_regularite REAL DEFAULT 0,
  coefficient_sang_froid REAL DEFAULT 0, coefficient_tir_peinture REAL DEFAULT 0, coefficient_vitesse REAL DEFAULT 0,
  cohesion_attaque REAL DEFAULT 0, cohesion_defense_individuelle REAL DEFAULT 0, cohesion_defense_zone REAL DEFAULT 0,
  is_enabled BOOLEAN DEFAULT 0, nom_entrainement TEXT DEFAULT '');
CREATE TABLE STA_entrainement_profil (id_profil INTEGER DEFAULT 0, nom_entrainement TEXT DEFAULT '');
CREATE TABLE STA_Equipes_Division (id INTEGER PRIMARY KEY, conference INTEGER DEFAULT 0, division INTEGER DEFAULT 0,
  id_competition INTEGER DEFAULT 0, id_equipe INTEGER DEFAULT 0, nom TEXT DEFAULT '');
CREATE TABLE STA_images_ressources (id INTEGER PRIMARY KEY, id_forme_associee INTEGER DEFAULT 0, nombre_parties
  INTEGER DEFAULT 0, type_ressource INTEGER DEFAULT 0, url_stockage TEXT DEFAULT '');
CREATE TABLE STA_infos_database (annee_debut_jeu INTEGER DEFAULT 0);
CREATE TABLE STA_matchs_tirs (id_competition INTEGER DEFAULT 0, minutes_par_match INTEGER DEFAULT 0, tirs_maximum
  INTEGER DEFAULT 0, tirs_minimum INTEGER DEFAULT 0, trois_pts_maximum INTEGER DEFAULT 0, trois_pts_minimum INTEGER
  DEFAULT 0);
CREATE TABLE STA_nba_max_salaire (annee INTEGER DEFAULT 0, salaire_pr_salary_cap REAL DEFAULT 0);
CREATE TABLE STA_nba_min_salaire (annee INTEGER DEFAULT 0, salaire INTEGER DEFAULT 0);
CREATE TABLE STA_nba_salaire_rookie (annee_1 INTEGER DEFAULT 0, annee_2 INTEGER DEFAULT 0, annee_3 INTEGER DEFAULT 0,
  annee_4 REAL DEFAULT 0, choix_draft INTEGER DEFAULT 0, qualify_offer REAL DEFAULT 0);
CREATE TABLE STA_nom_exception (fake_name TEXT DEFAULT '', type_exception INTEGER DEFAULT 0);
CREATE TABLE STA_nom_type_contrat (fake_name TEXT DEFAULT '', type_contrat INTEGER DEFAULT 0);
CREATE TABLE STA_pays_frontiere (id INTEGER PRIMARY KEY, id_pays INTEGER DEFAULT 0, index_ligne INTEGER DEFAULT 0,
  latitude REAL DEFAULT 0, longitude REAL DEFAULT 0, ordre_point INTEGER DEFAULT 0, type_affichage INTEGER DEFAULT 0);
CREATE TABLE STA_pays_ile (affichage_multipays INTEGER DEFAULT 0, id_pays INTEGER DEFAULT 0, index_ligne INTEGER
  DEFAULT 0, scale_image REAL DEFAULT 0);
CREATE TABLE STA_pays_region (id INTEGER PRIMARY KEY, abreviation TEXT DEFAULT '', id_pays INTEGER DEFAULT 0, nom TEXT
  DEFAULT '');
CREATE TABLE STA_periode_recrutement_theorique (id INTEGER PRIMARY KEY, date_debut_negociations TEXT DEFAULT '',
  date_debut_signature TEXT DEFAULT '', date_fin TEXT DEFAULT '', id_competition INTEGER DEFAULT 0,
  limite_nb_joueurs_effectif INTEGER DEFAULT 0, limites_contrats_possibles TEXT DEFAULT '',
  limites_contrats_sans_limites TEXT DEFAULT '', limites_nb_joueurs INTEGER DEFAULT 0, renouvellement_autorise INTEGER
  DEFAULT 0, trades_autorises INTEGER DEFAULT 0, type_date_debut_negociations INTEGER DEFAULT 0,
  type_date_debut_signature INTEGER DEFAULT 0, type_date_fin INTEGER DEFAULT 0, type_periode INTEGER DEFAULT 0);
CREATE TABLE STA_profil_joueur (id INTEGER PRIMARY KEY, attribut_2_points INTEGER DEFAULT 0, attribut_3_points INTEGER
  DEFAULT 0, attribut_acceleration INTEGER DEFAULT 0, attribut_collectif INTEGER DEFAULT 0, attribut_contre INTEGER
  DEFAULT 0, attribut_creation_shoot INTEGER DEFAULT 0, attribut_defense_exterieure INTEGER DEFAULT 0,
  attribut_defense_interieure INTEGER DEFAULT 0, attribut_detente INTEGER DEFAULT 0, attribut_dribble INTEGER DEFAULT
  0, attribut_endurance INTEGER DEFAULT 0, attribut_explosivite INTEGER DEFAULT 0, attribut_influence INTEGER DEFAULT
  0, attribut_interception INTEGER DEFAULT 0, attribut_lancer_franc INTEGER DEFAULT 0, attribut_passe INTEGER DEFAULT
  0, attribut_penetration INTEGER DEFAULT 0, attribut_placement INTEGER DEFAULT 0, attribut_prise_decision INTEGER
  DEFAULT 0, attribut_puissance INTEGER DEFAULT 0, attribut_rebond_defensif INTEGER DEFAULT 0,
  attribut_rebond_offensif INTEGER DEFAULT 0, attribut_regularite INTEGER DEFAULT 0, attribut_sang_froid INTEGER
  DEFAULT 0, attribut_tir_interieur INTEGER DEFAULT 0, attribut_vitesse INTEGER DEFAULT 0, cle_loca TEXT DEFAULT '',
  type_profil INTEGER DEFAULT 0);
CREATE TABLE STA_region_frontiere (id INTEGER PRIMARY KEY, id_pays INTEGER DEFAULT 0, id_region INTEGER DEFAULT 0,
  index_ligne INTEGER DEFAULT 0, latitude REAL DEFAULT 0, longitude REAL DEFAULT 0, ordre_point INTEGER DEFAULT 0,
  type_affichage INTEGER DEFAULT 0);
CREATE TABLE STA_tactiques (id INTEGER PRIMARY KEY, ailier_x REAL DEFAULT 0, ailier_y REAL DEFAULT 0, arriere_x REAL
  DEFAULT 0, arriere_y REAL DEFAULT 0, interieur_x REAL DEFAULT 0, interieur_y REAL DEFAULT 0, meneur_x REAL DEFAULT
  0, meneur_y REAL DEFAULT 0, pivot_x REAL DEFAULT 0, pivot_y REAL DEFAULT 0);
CREATE TABLE STA_type_information_cohesion (coefficient_affection REAL DEFAULT 0, id_information INTEGER DEFAULT 0,
  type_affectation INTEGER DEFAULT 0, type_cohesion INTEGER DEFAULT 0);
CREATE VIEW DYN_stat_equipe_moyenne AS
  SELECT competition_id AS id_championnat, equipe AS id_equipe, type_competition AS coupe, SUM(pour) AS attaque,
    SUM(contre) AS defense, COUNT(*) AS total_match
  FROM (SELECT c.competition_id, c.type_competition, c.equipe_home AS equipe, r.home_score AS pour, r.away_score AS contre
      FROM DYN_calendrier c JOIN DYN_resultat r ON r.id_match = c.match_id
    UNION ALL SELECT c.competition_id, c.type_competition, c.equipe_away, r.away_score, r.home_score
      FROM DYN_calendrier c JOIN DYN_resultat r ON r.id_match = c.match_id)
  GROUP BY competition_id, equipe, type_competition;
