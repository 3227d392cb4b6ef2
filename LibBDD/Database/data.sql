-- The plainest data a new career needs: a club league (1), the NBA (44), two national teams, a world cup (10009).
-- Season 2018/2019, the game starts on 1 July 2018. Names are made up.
CREATE TEMP TABLE n AS WITH RECURSIVE c(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM c WHERE i < 300) SELECT i FROM c;

INSERT INTO STA_infos_database VALUES (2018);
INSERT INTO DYN_date (date_jour, date_mois, date_annee) VALUES (1, 7, 2018);
INSERT INTO DYN_param_partie (entrainement_on, display_important_messages, frequence_auto_save) VALUES (1, 1, 7);
-- Tutorials: ids of the pages as they report them; the year is added to the career's start year at creation.
INSERT INTO DYN_tutoriel (id, id_page, "order", date_minimum_day, date_minimum_month, date_minimum_year) VALUES (1,
  'messagerie', 1, 1, 7, 0), (2, 'messagerie', 2, 1, 7, 0), (3, 'joueurs', 1, 1, 7, 0), (4, 'calendrier_equipe', 1, 1,
  7, 0);

-- Geography: continents (a parent id of 100 or more marks the root), languages, countries, cities.
INSERT INTO STA_continent (id, id_continent_parent) VALUES (0, 100), (1, 0), (3, 0), (5, 3);
INSERT INTO DYN_langue (id, nom_langue, abrev) VALUES (1, 'Francais', 'FR'), (2, 'English', 'EN');
INSERT INTO DYN_pays (id, nom_pays, abreviation, id_continent, isNationalite, superficie, coefficient_cout_loyer)
  VALUES (1, 'France', 'FRA', 1, 1, 550000, 1.0), (2, 'USA', 'USA', 5, 1, 9800000, 1.2);
INSERT INTO DYN_langue_pays (id_pays, id_langue, ordre, pourcentage) VALUES (1, 1, 0, 100), (2, 2, 0, 100);
INSERT INTO STA_couleur_peau_repartition (couleur_peau, id_pays, pourcentage) VALUES (0, 1, 70), (1, 1, 30), (0, 2,
  50), (1, 2, 50);
INSERT INTO DYN_ville (id, id_pays, latitude, longitude, nom_ville_fr, nom_ville_en, nom_ville_de, nom_ville_es,
  nom_ville_it, nom_ville_da, nom_ville_no, nom_ville_hn, nom_ville_tu) SELECT id, pays, lat, lon, nm, nm, nm, nm, nm,
  nm, nm, nm, nm FROM (SELECT i AS id, 1 AS pays, 'Ville ' || i AS nm, 43.0 + i * 0.6 AS lat, -1.0 + i * 0.8 AS lon
  FROM n WHERE i <= 8 UNION ALL SELECT 100 + i, 2, 'Town ' || i, 30.0 + i * 2.0, -120.0 + i * 6.0 FROM n WHERE i <=
  8);

-- Catalogues.
INSERT INTO STA_blessure (id, duree_max, duree_min) VALUES (1, 7, 1), (2, 24, 8), (3, 89, 25), (4, 365, 90);
INSERT INTO STA_coiffures (sexe, type_coiffure) VALUES (0, 0), (0, 1), (0, 2), (1, 0), (1, 3);
INSERT INTO STA_coiffures_couleur_peau (couleur_peau, type_coiffure) VALUES (0, 0), (1, 0), (0, 1), (1, 1), (0, 2),
  (1, 2), (0, 3), (1, 3);
INSERT INTO STA_couleurs_coiffures (type_coiffure, type_couleur) VALUES (0, 0), (1, 0), (1, 1), (2, 0), (3, 1);
INSERT INTO STA_entrainement (id, nom_entrainement, is_enabled, cohesion_attaque, cohesion_defense_individuelle,
  cohesion_defense_zone) VALUES (1, 'ENTRAINEMENT_TYPE_EQUILIBRE', 1, 1, 1, 1), (2,
  'ENTRAINEMENT_TYPE_EQUILIBRE_INTERIEURS', 1, 1, 1, 1), (3, 'ENTRAINEMENT_TYPE_EQUILIBRE_EXTERIEURS', 1, 1, 1, 1);
UPDATE STA_entrainement SET coefficient_attaque_2_pts = 1, coefficient_attaque_3_pts = 1, coefficient_acceleration = 1, coefficient_collectif = 1,
  coefficient_contre = 1, coefficient_creation_shoot = 1, coefficient_defense_ext = 1, coefficient_defense_int = 1,
  coefficient_detente = 1, coefficient_dribble = 1, coefficient_endurance = 1, coefficient_core_experience = 0, coefficient_explosivite =
  1, coefficient_influence = 1, coefficient_interception = 1, coefficient_attaque_lancer_franc = 1, coefficient_passe = 1,
  coefficient_penetration = 1, coefficient_placement = 1, coefficient_puissance = 1, coefficient_rebond_def = 1,
  coefficient_rebond_off = 1, coefficient_regularite = 1, coefficient_sang_froid = 1, coefficient_tir_peinture = 1,
  coefficient_vitesse = 1;
UPDATE STA_entrainement SET coefficient_attaque_3_pts = 0.5, coefficient_dribble = 0.5, coefficient_rebond_def = 1.5,
  coefficient_rebond_off = 1.5, coefficient_tir_peinture = 1.5 WHERE id = 2;
UPDATE STA_entrainement SET coefficient_attaque_3_pts = 1.5, coefficient_dribble = 1.5, coefficient_rebond_def = 0.5,
  coefficient_rebond_off = 0.5, coefficient_tir_peinture = 0.5 WHERE id = 3;
INSERT INTO STA_type_information_cohesion (coefficient_affection, id_information, type_affectation, type_cohesion)
  VALUES (1.0, 1, 1, 1), (1.0, 1, 1, 2), (1.0, 1, 1, 3), (0.5, 2, 0, 0);
-- Starting spots of a new play in metres on the half court, as the play files use them; id = formation + 1.
INSERT INTO STA_tactiques (id, meneur_x, meneur_y, arriere_x, arriere_y, ailier_x, ailier_y, interieur_x, interieur_y,
  pivot_x, pivot_y) SELECT i, 8.5, 7.5, 6.5, 2.5, 6.5, 12.5, 3, 3.5, 3, 11.5 FROM n WHERE i <= 5;
-- Plays: each row names its XML file in Includes/plays (LibSVC), copied to the Tactics folder at boot.
INSERT INTO DYN_systemes (id, nom, formation_depart, defense, type, protection) VALUES (1, 'Meneur_Tir', 0, 4, 1, 0);
INSERT INTO STA_profil_joueur (id, type_profil, cle_loca) VALUES (1, 1, 'POSTE_MENEUR'), (2, 2, 'POSTE_ARRIERE'), (3,
  3, 'POSTE_AILIER'), (4, 4, 'POSTE_INTERIEUR'), (5, 5, 'POSTE_PIVOT');
UPDATE STA_profil_joueur SET attribut_2_points = 3, attribut_3_points = 6 - type_profil, attribut_acceleration = 3,
  attribut_collectif = 3, attribut_contre = type_profil, attribut_creation_shoot = 3, attribut_defense_exterieure = 3,
  attribut_defense_interieure = type_profil, attribut_detente = 3, attribut_dribble = 6 - type_profil,
  attribut_endurance = 3, attribut_explosivite = 3, attribut_influence = 3, attribut_interception = 3,
  attribut_lancer_franc = 3, attribut_passe = 6 - type_profil, attribut_penetration = 3, attribut_placement = 3,
  attribut_prise_decision = 3, attribut_puissance = type_profil, attribut_rebond_defensif = type_profil,
  attribut_rebond_offensif = type_profil, attribut_regularite = 3, attribut_sang_froid = 3, attribut_tir_interieur =
  type_profil, attribut_vitesse = 6 - type_profil;
INSERT INTO STA_matchs_tirs (id_competition, minutes_par_match, tirs_maximum, tirs_minimum, trois_pts_maximum,
  trois_pts_minimum) VALUES (0, 40, 75, 55, 30, 15), (44, 48, 95, 75, 40, 20);
INSERT INTO STA_championnat_niveau_moyen (reputation, sexe, nb_joueur_min, taille_moyenne, min_star, max_star,
  min_bon, max_bon, min_remplacant, max_remplacant, min_merde, max_merde, salaire_star, salaire_bon,
  salaire_remplacant, salaire_merde) SELECT r * 20, s, 10, 196 - s * 14, 8 + r * 2, 10 + r * 2, 6 + r * 2, 8 + r * 2,
  4 + r * 2, 6 + r * 2, 2 + r * 2, 4 + r * 2, 60000 * r * r, 30000 * r * r, 15000 * r * r, 8000 * r * r FROM (SELECT i
  AS r FROM n WHERE i <= 5), (SELECT 0 AS s UNION ALL SELECT 1);
INSERT INTO STA_championnat_espoir_niveau_moyen (age, reputation, sexe, nb_joueur_min, taille_moyenne, min_star,
  max_star, min_bon, max_bon, min_remplacant, max_remplacant, min_merde, max_merde, salaire_star, salaire_bon,
  salaire_remplacant, salaire_merde) SELECT 21, i * 20, 0, 10, 194, 6 + i, 8 + i, 5 + i, 7 + i, 4 + i, 6 + i, 2 + i, 4
  + i, 4000 * i, 3000 * i, 2000 * i, 1000 * i FROM n WHERE i <= 5;
INSERT INTO STA_nba_min_salaire (annee, salaire) SELECT i - 1, 800000 + (i - 1) * 100000 FROM n WHERE i <= 21;
INSERT INTO STA_nba_max_salaire (annee, salaire_pr_salary_cap) SELECT i - 1, CASE WHEN i <= 7 THEN 25 WHEN i <= 10
  THEN 30 ELSE 35 END FROM n WHERE i <= 21;
INSERT INTO STA_nba_salaire_rookie (choix_draft, annee_1, annee_2, annee_3, annee_4, qualify_offer) SELECT i, 5000000
  - i * 120000, 5200000 - i * 125000, 5400000 - i * 130000, 5600000.0 - i * 135000, 1.3 FROM n WHERE i <= 30;

-- Competitions: the club league 1 (France), the NBA 44 (USA, 30 teams as the draft's 60 picks need), the world cup 10009,
-- the college league 2 (USA, under-21 players, its teams recruit prospects: type_recrutement 2).
INSERT INTO DYN_championnat (id, nom_championnat, nom_ligue, abreviation_championnat, abreviation_logo,
  championnat_pays, id_continent, division, sexe, type, type_competition, categorie_age_competition, type_association,
  competition_associee, reputation, is_active, peut_il_etre_joue, creation, president) VALUES (1, 'Ligue Alpha',
  'Ligue Alpha', 'LAL', 'LAL', 1, 1, 1, 0, 0, 0, 0, 0, 0, 60, 1, 1, 1950, 'Henri Valmont'), (44, 'NBA', 'NBA', 'NBA',
  'NBA', 2, 5, 1, 0, 0, 0, 0, 0, 0, 100, 1, 1, 1946, 'Walter Brannock'), (2, 'College League', 'College League', 'COL',
  'COL', 2, 5, 2, 0, 0, 0, 1, 0, 0, 40, 1, 1, 1939, 'Ann Ridley');
INSERT INTO DYN_championnat_international (id, nom_championnat, nom_ligue, abreviation_championnat, abreviation_logo,
  id_continent, sexe, type, type_competition, categorie_age_calendrier, type_association, competition_associee,
  reputation, is_active, creation, frequence, date_fin, generer_lieu_competition) VALUES (10009, 'World Cup',
  'World Cup', 'WC', 'WC', 0, 0, 0, 0, 0, 0, 0, 100, 1, 1950, 4, 2019, 1);
INSERT INTO STA_competition_regles (ligue_id, quart_temps_duree, nb_quart_temps, duree_prolongation, duree_possession,
  duree_montee_balle, faute_max, fautes_collectives_1_lancer, fautes_collectives_2_lancers, usa_max, etranger_max,
  nb_joueurs_autorises, debut_championnat, type_classement, type_salary_cap, ligne_trois_points,
  nombre_points_victoire, nombre_points_defaite, nombre_arbitres, matchs_amicaux_presaison,
  nationalite_joueurs_nationaux) VALUES (1, 10, 4, 5, 24, 8, 5, 4, 4, 2, 4, 12, '2018-08-04 00:00:00', 0, 0, 6.75, 2,
  1, 3, 1, 1), (44, 12, 4, 5, 24, 8, 6, 5, 5, 15, 15, 15, '2018-08-18 00:00:00', 0, 1, 7.24, 1, 0, 3, 1, 2), (2, 10, 4,
  5, 30, 8, 5, 4, 4, 15, 15, 15, '2018-08-11 00:00:00', 0, 0, 6.75, 2, 1, 3, 0, 2), (10009,
  10, 4, 5, 24, 8, 5, 4, 4, 12, 12, 12, '2019-08-31 00:00:00', 0, 0, 6.75, 2, 1, 3, 0, 0);
-- Youth budgets (any competition, 0): scholarships for up to 10 players and the staff, by the team's renown.
INSERT INTO STA_competition_jeunes_budget_repartition (id_competition, reputation, nombre_joueurs_equipe,
  budget_par_bourse, budget_staff) VALUES (0, 0, 10, 5000, 20000), (0, 30, 10, 8000, 30000);
-- The youth of league 1 and the college league are under 21, the age of the youth levels above.
UPDATE STA_competition_regles SET age_min_espoirs = 21 WHERE ligue_id IN (1, 2);
-- Phases: a regular season (type 0) for each league, international pools (type 4) for the cup.
INSERT INTO STA_competition_phase (id, id_competition, ordre, type_phase, nom_phase, nombre_equipe_total,
  nombre_matchs, nombre_groupes, nombre_equipe_par_groupe, ecart_matchs, isActive) VALUES (1, 1, 0, 0, 'REGULIERE', 8,
  2, 1, 8, 7, 1), (2, 44, 0, 0, 'REGULIERE', 30, 1, 1, 30, 3, 1), (3, 10009, 0, 4, 'POULES', 2, 1, 1, 2, 1, 1), (4, 1,
  1, 51, 'PLAYOFFS', 4, 3, 1, 4, 2, 1), (5, 44, 1, 51, 'PLAYOFFS', 16, 7, 1, 16, 2, 1), (6, 2, 0, 0, 'REGULIERE', 4, 2,
  1, 4, 7, 1);
UPDATE STA_competition_phase SET type_date_debut = 1, date_debut = 3, provenance_equipes = 2 WHERE id = 3;
-- Playoffs: the regular season's best teams (provenance 1), default brackets, series of nombre_matchs games, no
-- standings of their own (Classements_SVC.DoClassement ranks only classic and group phases).
UPDATE STA_competition_phase SET provenance_equipes = 1, nombre_matchs_finale = nombre_matchs, type_classement = 255
  WHERE id IN (4, 5);
INSERT INTO STA_competition_phase_jours_match (id, id_phase, jour_semaine, nombre_rencontres) VALUES (1, 1, 6, 4), (2,
  2, 3, 15), (3, 2, 6, 15), (4, 3, 6, 1), (5, 6, 6, 2);
INSERT INTO STA_competition_phase_noms_tours (id, id_phase, tour, cle_loca) VALUES (1, 1, 0, 'REGULIERE'), (2, 2, 0,
  'REGULIERE'), (3, 3, 0, 'POULES'), (4, 6, 0, 'REGULIERE');
INSERT INTO STA_competition_phase_equipes_qualifiees (id, id_phase, id_equipe_origine, type_qualification) VALUES (1,
  3, 50001, 2), (2, 3, 50002, 2);
-- Objectives (Objectif_CONSTANTES), each for the teams ranked up to position_budget_renomee by budget and renown:
-- 7 win, 6 top 4, 5 reach the playoffs (phase 1), 9 winning record, 4 mid-table; phase 255: the final standings.
INSERT INTO STA_competition_objectifs (id_competition, id_competition_objectif, phase_objectif,
  position_budget_renomee, type_objectif) SELECT c, c, CASE t WHEN 5 THEN 1 ELSE 255 END, CASE c WHEN 1 THEN p1 ELSE
  p44 END, t FROM (SELECT column1 AS t, column2 AS p1, column3 AS p44 FROM (VALUES (7, 1, 3), (6, 3, 8), (5, 4, 16),
  (9, 6, 22), (4, 8, 30))), (SELECT 1 AS c UNION ALL SELECT 44);
-- Season awards over the whole competition (type 1), named by the game's default keys, given at its end (255).
INSERT INTO STA_competition_recompenses_informations (id_competition, age_maximum_jeune, nombre_5_a_generer_annee,
  type_recompense_mvp_annee, type_recompense_jeune_annee, type_recompense_coach_annee,
  type_recompense_defenseur_annee, type_recompense_6_eme_homme, ordre_phase_generer_recompenses_annuelles) SELECT i,
  22, 1, 1, 1, 1, 1, 1, 255 FROM (SELECT 1 AS i UNION ALL SELECT 44);
-- Recruitment periods; the NBA's in-season one runs to the season's end, as its AI teams keep signing free agents.
INSERT INTO STA_periode_recrutement_theorique (id_competition, type_periode, type_date_debut_negociations,
  date_debut_negociations, type_date_debut_signature, date_debut_signature, type_date_fin, date_fin,
  limites_nb_joueurs, limite_nb_joueurs_effectif, renouvellement_autorise, trades_autorises) VALUES (1, 0, 0, '15;6',
  0, '1;7', 0, '30;9', 255, 255, 0, 0), (1, 0, 0, '1;1', 0, '1;1', 0, '28;2', 255, 255, 0, 0), (44, 10, 0, '1;7', 0,
  '6;7', 0, '30;9', 255, 255, 0, 1), (44, 11, 0, '1;10', 0, '1;10', 0, '30;6', 255, 255, 0, 1);
-- The draft is held on 24 June, the day before the season's end (25 June), whose routine deletes teamless prospects
-- aged 21 and over, as some of its entrants are.
INSERT INTO STA_draft_informations (id, id_competition, date_jour, date_mois, nb_choix_loterie, nb_tours,
  ordre_phase_classement, type_tri_classement) VALUES (1, 44, 24, 6, 4, 2, 0, 0);
-- Every pick of both rounds, the worst ranked team first; the 14 worst teams draw the first 4 picks, weighted.
INSERT INTO STA_draft_tirage_au_sort (id, chance, id_competition, id_draft, position_classement, position_pick,
  tour_pick, type_tirage_au_sort) SELECT i, CASE WHEN i <= 14 THEN 15 - i ELSE 0 END, 44, 1, 30 - (i - 1) % 30, 1 + (i
  - 1) % 30, 1 + (i - 1) / 30, 0 FROM n WHERE i <= 60;
-- Entrants: league 1 players aged 21 or 22 (1), players aged 19 to 22 outside the NBA and league 1 (2, type_association
-- 1: prospects) and college players aged 19 to 22 (3); each rule open while fewer than type_choix have entered;
-- chances in percent.
INSERT INTO STA_draft_inscriptions (id, id_competition, id_draft, nb_joueurs_qui_se_presentent, plus_minus,
  type_association) VALUES (1, 1, 1, 10, 2, 0), (2, 0, 1, 30, 0, 1), (3, 2, 1, 40, 0, 0);
INSERT INTO STA_draft_inscriptions_regles (id, id_inscription, age, chance_de_se_presenter, nb_annee_cursus,
  type_choix, type_regle) VALUES (1, 1, 21, 80, 0, 60, 0), (2, 1, 22, 80, 0, 60, 0), (3, 2, 19, 100, 0, 60, 0), (4, 2,
  20, 100, 0, 60, 0), (5, 2, 21, 100, 0, 60, 0), (6, 2, 22, 100, 0, 60, 0), (7, 3, 19, 100, 0, 60, 0), (8, 3, 20, 100, 0,
  60, 0), (9, 3, 21, 100, 0, 60, 0), (10, 3, 22, 100, 0, 60, 0);

-- Teams: 8 clubs (1-8) in league 1, 30 NBA teams (326-355, NBA_CONSTANTES.IDT_EQUIPES), 4 colleges (401-404) in league
-- 2, national teams 50001 and 50002.
CREATE TEMP TABLE eq AS SELECT i AS id, 1 AS champ, 1 AS pays, i AS ville, 0 AS rec, 40 + i * 5 AS renom FROM n WHERE
  i <= 8 UNION ALL SELECT 325 + i, 44, 2, 101 + (i - 1) % 8, 1, 70 + i FROM n WHERE i <= 30 UNION ALL SELECT 400 + i, 2,
  2, 100 + i * 2, 2, 30 + i * 5 FROM n WHERE i <= 4;
CREATE TEMP TABLE nm AS SELECT column1 AS k, column2 AS nom, column3 AS prenom FROM (VALUES (0, 'Aubrel', 'Paul'), (1,
  'Bellanger', 'Marc'), (2, 'Corvin', 'Leo'), (3, 'Dalmasse', 'Hugo'), (4, 'Esnard', 'Theo'), (5, 'Ferrol', 'Jules'),
  (6, 'Garnel', 'Noah'), (7, 'Holbrook', 'Adam'), (8, 'Iverly', 'Sam'), (9, 'Jourdel', 'Tom'), (10, 'Kelston', 'Ben'),
  (11, 'Larmont', 'Eli'), (12, 'Morvant', 'Max'), (13, 'Norcott', 'Ian'), (14, 'Orvel', 'Luc'), (15, 'Pradelle',
  'Ray'), (16, 'Quenton', 'Dan'), (17, 'Rossard', 'Kai'));
INSERT INTO DYN_equipe (id_equipe, championnat_id, nom_equipe, nom_court_equipe, abrev_nom, abrev_logo, pays_id,
  id_ville, championnat_pays, id_salle, sexe, type_recrutement, isActive, joue, budget, masse_salariale, renomee,
  renomee_mondiale, couleur_home, couleur_away, supporter, creation, president) SELECT id, champ, CASE champ WHEN 1
  THEN 'Ville ' || id || ' Basket' WHEN 2 THEN 'College ' || (id - 400) ELSE 'Town ' || (id - 325) || ' Comets' END,
  CASE champ WHEN 1 THEN 'Ville ' || id WHEN 2 THEN 'College ' || (id - 400) ELSE 'Town ' || (id - 325) END, CASE champ
  WHEN 1 THEN 'V' WHEN 2 THEN 'C' ELSE 'T' END || printf('%02d', id % 100), 'T' || id, pays, ville, pays, id, 0, rec, 1,
  1, CASE champ WHEN 44 THEN 130000000 ELSE 1500000 * renom / 50 END, CASE champ WHEN 44 THEN 95000000 ELSE 900000 *
  renom / 50 END, renom, renom / 2, id % 6, (id + 3) % 6, 1000 + renom * 20, 1950 + id %
  40, (SELECT prenom FROM nm WHERE k = id % 18) || ' ' || (SELECT nom FROM nm WHERE k = (id * 7) % 18) FROM eq;
UPDATE DYN_equipe SET capacite_salle = CASE championnat_id WHEN 44 THEN 17000 + renomee * 20 ELSE 1500 + renomee * 40
  END;
-- Youth teams (11-18, type_association 1 of clubs 1-8, recruitment 2), playing in no league, in their club's hall.
INSERT INTO DYN_equipe (id_equipe, championnat_id, nom_equipe, nom_court_equipe, abrev_nom, abrev_logo, pays_id,
  id_ville, championnat_pays, id_salle, sexe, type_recrutement, isActive, joue, renomee, renomee_mondiale,
  couleur_home, couleur_away, creation, president, type_association, equipe_associee, age_min, age_max,
  capacite_salle) SELECT 10 + id_equipe, 0, nom_equipe || ' Espoirs', nom_court_equipe || ' Espoirs', abrev_nom ||
  'E', abrev_logo || 'E', pays_id, id_ville, championnat_pays, id_salle, 0, 2, 1, 0, renomee / 2, renomee / 4,
  couleur_home, couleur_away, creation, president, 1, id_equipe, 15, 21, capacite_salle FROM DYN_equipe WHERE
  championnat_id = 1;
INSERT INTO DYN_salle (id_salle, id_equipe, id_ville, nom_stade) SELECT id, id, ville, CASE champ WHEN 1 THEN 'Salle '
  WHEN 2 THEN 'Gym ' ELSE 'Arena ' END || id FROM eq;
INSERT INTO DYN_equipe_nationale (id_equipe, pays_id, nom_equipe, nom_court_equipe, abrev_nom, sexe, isActive,
  renomee, couleur_home, couleur_away, id_continent, isNationalite) VALUES (50001, 1, 'France', 'France', 'FRA', 0, 1,
  80, 1, 0, 1, 1), (50002, 2, 'USA', 'USA', 'USA', 0, 1, 100, 2, 0, 5, 1);

-- Players: 12 a club, 14 an NBA team (the 13th and 14th from id 1501), posts 1-5 in turn; 40 free agents (team 0);
-- prospects (statut 1, aged 17 to 20): 5 in each youth team (from id 1601) and 20 free (from id 1651); 12 a college
-- (from id 1997), aged 18 to 21. Youth teams' and colleges' players have no contract (GestionContrats signs none for
-- recruitment 2).
CREATE TEMP TABLE jr AS SELECT CASE WHEN k.i > 12 THEN 1500 + (e.id - 326) * 2 + k.i - 12 ELSE 1000 + (CASE WHEN e.id
  > 100 THEN e.id - 317 ELSE e.id END - 1) * 12 + k.i END AS id, e.id AS team, e.renom AS renom, k.i AS k, CASE WHEN
  e.pays = 1 AND k.i > 10 THEN 2 WHEN e.pays = 2 AND k.i = 12 THEN 1 ELSE e.pays END AS nat FROM eq e, (SELECT i FROM n
  WHERE i <= 14) k WHERE k.i <= 12 OR e.champ = 44 UNION ALL SELECT 1456 + i, 0, 40, 1 + (i - 1) % 10, 1 + i % 2 FROM n
  WHERE i <= 40 UNION ALL SELECT 1600 + i, CASE WHEN i <= 40 THEN 11 + (i - 1) / 5 ELSE 0 END, 40, 1 + (i - 1) % 5, 1
  FROM n WHERE i <= 40 OR i BETWEEN 51 AND 70;
INSERT INTO DYN_joueur (joueur_id, team_id, joueur_nom, joueur_prenom, jour_naissance, mois_naissance,
  annee_naissance, age, nationalite, id_selection_choisie, sexe, taille, poids, statut, numero_actuel, numero_favori,
  loyaute, renomee_nationale, renomee_monde, main_droite, couleur, couleur_cheveux, type_coiffure, blesse, retraite,
  cache_potentiel, cache_motivation, cache_frequence_blessure, interet_argent, interet_renommee_equipe, interet_ville,
  caractere_comportement) SELECT id, team, (SELECT nom FROM nm WHERE k = id % 18), (SELECT prenom FROM nm WHERE k =
  (id / 18) % 18), 1 + id % 28, 1 + id % 12, 1998 - id % 14, 20 + id % 14, nat, nat, 0, 180 + ((k - 1) % 5) * 7 + id %
  4, 78 + ((k - 1) % 5) * 8 + id % 5, 0, k + 3,
  k + 3, 10, renom - k, renom / 2 - k, 1, id % 2, id % 3, id % 3, 0, 0, 10 + id % 8, 10 + id % 6, 5 + id % 5, 5 + id %
  10, 5 + id % 9, 5 + id % 7, id % 3 FROM jr;
-- Attributes on the 0-20 scale, by the team's renown, the place in the roster (k) and the post ((k - 1) % 5).
UPDATE DYN_joueur SET attribut_2_points = lv, attribut_3_points = lv + 2 - p, attribut_acc = lv + 2 - p,
  attribut_collectif = lv, attribut_contre = lv - 2 + p, attribut_creation_shoot = lv, attribut_defense_ext = lv + 1 -
  p / 2, attribut_defense_int = lv - 1 + p / 2, attribut_detente = lv, attribut_dribble = lv + 2 - p,
  attribut_endurance = lv, attribut_experience = lv - 2, attribut_explosivite = lv, attribut_influence = lv - 1,
  attribut_interception = lv, attribut_lancer_franc = lv, attribut_passe = lv + 2 - p, attribut_penetration = lv,
  attribut_placement = lv, attribut_puissance = lv - 2 + p, attribut_rebond_def = lv - 2 + p, attribut_rebond_off = lv
  - 2 + p, attribut_regularite = lv, attribut_sang_froid = lv, attribut_tir_interieur = lv - 2 + p, attribut_vitesse =
  lv + 2 - p, mental_besoin_social = 10, mental_comprehension = lv, mental_confiance = 10, mental_diplomatie = 10,
  mental_patience = 10, mental_sociabilite = 10, mental_travail = lv, aptitude_meneur = CASE p WHEN 0 THEN 100 WHEN 1
  THEN 60 ELSE 0 END, aptitude_arriere = CASE p WHEN 1 THEN 100 WHEN 0 THEN 60 WHEN 2 THEN 60 ELSE 0 END,
  aptitude_ailier = CASE p WHEN 2 THEN 100 WHEN 1 THEN 60 WHEN 3 THEN 60 ELSE 0 END, aptitude_interieur = CASE p WHEN
  3 THEN 100 WHEN 2 THEN 60 WHEN 4 THEN 60 ELSE 0 END, aptitude_pivot = CASE p WHEN 4 THEN 100 WHEN 3 THEN 60 ELSE 0
  END FROM (SELECT id AS jid, (k - 1) % 5 AS p, MIN(18, MAX(4, renom / 8 + 4 - k / 3 + id % 3)) AS lv FROM jr) WHERE
  joueur_id = jid;
UPDATE DYN_joueur SET statut = 1, annee_naissance = 2001 - joueur_id % 4, age = 17 + joueur_id % 4 WHERE joueur_id >
  1600 AND joueur_id < 1700;
UPDATE DYN_joueur SET annee_naissance = 2000 - joueur_id % 4, age = 18 + joueur_id % 4 WHERE team_id > 400;
UPDATE DYN_joueur SET moyenne = (attribut_2_points + attribut_3_points + attribut_passe + attribut_defense_ext +
  attribut_rebond_def) / 5.0;
INSERT INTO DYN_joueur_langue (id_joueur, id_langue, apprentissage) SELECT id, nat, 100 FROM jr;
-- Current contracts (accepte 0) of the players who have a team, from 1 July 2017, one to three seasons left; a club's
-- monthly wages take about two thirds of its yearly wage budget (masse_salariale) over 12, an NBA team's about 85%.
INSERT INTO DYN_contrat (id_joueur, id_equipe, accepte, type_contrat, statut, debut_jour, debut_mois, debut_annee,
  fin_jour, fin_mois, fin_annee, emission_jour, emission_mois, emission_annee, salaire) SELECT id, team, 0, 0, CASE
  WHEN k <= 2 THEN 0 WHEN k <= 5 THEN 2 WHEN k <= 8 THEN 4 ELSE 5 END, 1, 7, 2017, 30, 6, 2019 + id % 3, 1, 7, 2017,
  CASE WHEN team > 100 THEN 1000000 - k * 70000 ELSE renom * 100 - k * 200 END FROM jr WHERE team BETWEEN 1 AND 8 OR
  team BETWEEN 326 AND 355;

-- Coaches: one a club, one a national team; ids 1 on.
INSERT INTO DYN_coach (id_coach, nom, prenom, jour_naissance, mois_naissance, annee_naissance, age, nationalite_id,
  equipe_id, equipe_nationale_id, sexe, renomee, attribut_gestion_joueur, attribut_formation, attribut_experience,
  attribut_tactique, attribut_entrainement, attribut_sang_froid, attribut_sincerite, attribut_gestion_arbitre,
  attribut_patience) SELECT r, (SELECT nom FROM nm WHERE k = (r * 5) % 18), (SELECT prenom FROM nm WHERE k = (r * 11)
  % 18), 1 + r % 28, 1 + r % 12, 1965 + r % 15, 53 - r % 15, pays, id, 0, 0, renom, 12, 12, 12, 12, 12, 12, 12, 12, 12
  FROM (SELECT ROW_NUMBER() OVER (ORDER BY id) AS r, * FROM eq) UNION ALL SELECT 42 + i, (SELECT nom FROM nm WHERE k =
  i + 3), (SELECT prenom FROM nm WHERE k = i + 9), 5, 5, 1960, 58, i, 0, 50000 + i, 0, 80, 14, 14, 14, 14, 14, 14, 14,
  14, 14 FROM n WHERE i <= 2;
INSERT INTO DYN_coach_langue (id_coach, id_langue, apprentissage) SELECT id_coach, nationalite_id, 100 FROM DYN_coach;
-- Logo parts (blank PNGs in Database/logos, copied to images/decor/logos): type 1 shape, 0 pattern and 3 outline of
-- shape 1, 2 symbol.
INSERT INTO STA_images_ressources (id, type_ressource, url_stockage, nombre_parties, id_forme_associee) VALUES (1, 1,
  'forme1', 1, 0), (2, 0, 'motif1', 1, 1), (3, 3, 'contour1', 1, 1), (4, 2, 'symbole1', 1, 0);
INSERT INTO STA_pays_frontiere (id_pays,index_ligne,latitude,longitude,ordre_point) VALUES (1,0,51,-5,0),(1,0,51,8,1),(1,0,42,8,2),(1,0,42,-5,3),(2,0,49,-125,0),(2,0,49,-67,1),(2,0,25,-67,2),(2,0,25,-125,3);
INSERT INTO STA_pays_ile (id_pays,index_ligne,scale_image) VALUES (1,0,1),(2,0,1);
