using System;
using System.Collections.Generic;
using LibTRANSVERSE.Helper;
using System.Data.SQLite;
using LibLOCA;
using LibCONSTANTES.Competitions;

namespace LibMETIER.Joueurs
{
    /// <summary>
    /// Gestion des joueurs au cours de la partie
    /// </summary>
    public class Joueur
    {
        public enum STATUT_JOUEUR : byte { PRO = 0, ESPOIR = 1 }
        public enum eJoueurRetraite : byte { EN_ACTIVITE = LibCONSTANTES.Humains.Retraites_CONSTANTES.NON_RETRAITE }

        protected JoueurEtatCivilComplet _etatCivil;
        protected JoueurAptitudes _aptitudes;
        protected JoueurAttributs _attributs;
        protected JoueurEtat _etatDuJoueur;
        protected AfficherNotes _AffichageNotes;
        protected LibMETIER.Scouting.RapportScouting _rapport;
        protected JoueurMental _mental;

        // Contrat du joueur
        private JoueurContrat _contrat;

        // Statut du joueur dans le jeu
        protected Byte _statut;

        // Blessé ?
        private Byte blesse;

        /// <summary>
        /// Fonction de récupération des attributs du joueur qui ne sont pas directement accessibles
        /// </summary>
        /// <param name="type_attribut">Attribut recherché</param>
        /// <returns>Nom de l'attribut</returns>
        public static string Attribut_x(byte type_attribut)
        {
            string nom_attribut = string.Empty;

            switch (type_attribut)
            {
                case 6:
                    nom_attribut = "attribut_3_points";
                    break;
                case 7:
                    nom_attribut = "attribut_2_points";
                    break;
                case 8:
                    nom_attribut = "attribut_lancer_franc";
                    break;
                case 1:
                    nom_attribut = "attribut_defense_int";
                    break;
                case 2:
                    nom_attribut = "attribut_defense_ext";
                    break;
                case 3:
                    nom_attribut = "attribut_interception";
                    break;
                case 5:
                    nom_attribut = "attribut_rebond_def";
                    break;
                case 4:
                    nom_attribut = "attribut_rebond_off";
                    break;
                case 9:
                    nom_attribut = "attribut_dribble";
                    break;
                case 10:
                    nom_attribut = "attribut_passe";
                    break;
                case 11:
                    nom_attribut = "attribut_penetration";
                    break;
                case 13:
                    nom_attribut = "attribut_contre";
                    break;
                case 12:
                    nom_attribut = "attribut_tir_interieur";
                    break;
                case 16:
                    nom_attribut = "attribut_collectif";
                    break;
                case 14:
                    nom_attribut = "attribut_sang_froid";
                    break;
                case 0:
                    nom_attribut = "attribut_placement";
                    break;
                case 23:
                    nom_attribut = "attribut_influence";
                    break;
                case 17:
                    nom_attribut = "attribut_vitesse";
                    break;
                case 18:
                    nom_attribut = "attribut_endurance";
                    break;
                case 19:
                    nom_attribut = "attribut_detente";
                    break;
                case 20:
                    nom_attribut = "attribut_puissance";
                    break;
                case 24:
                    nom_attribut = "attribut_experience";
                    break;
                case 25:
                    nom_attribut = "attribut_creation_shoot";
                    break;
                case 22:
                    nom_attribut = "attribut_explosivite";
                    break;
                case 21:
                    nom_attribut = "attribut_acc";
                    break;
                case 15:
                    nom_attribut = "attribut_regularite";
                    break;
                case 27:
                    nom_attribut = "cache_potentiel";
                    break;
                case 28:
                    nom_attribut = "cache_frequence_blessure";
                    break;
                case 29:
                    nom_attribut = "cache_motivation";
                    break;
            }

            return nom_attribut;
        }

        public JoueurEtatCivilComplet EtatCivil
        {
            get { return _etatCivil; }
            set { _etatCivil = value; }
        }

        public JoueurAptitudes Aptitudes
        {
            get { return _aptitudes; }
            set { _aptitudes = value; }
        }

        public JoueurAttributs Attributs
        {
            get { return _attributs; }
            set { _attributs = value; }
        }

        public JoueurEtat EtatDuJoueur
        {
            get { return _etatDuJoueur; }
            set { _etatDuJoueur = value; }
        }

        /// <summary>
        /// Gestion des paramètres d'affichage des notes
        /// </summary>
        public AfficherNotes AffichageNotes
        {
            get { return _AffichageNotes; }
            set { _AffichageNotes = value; }
        }

        public JoueurMental Mental
        {
            get { return _mental; }
            set { _mental = value; }
        }

        public JoueurContrat ContratDuJoueur
        {
            get { return _contrat; }
            set { _contrat = value; }
        }

        public LibMETIER.Scouting.RapportScouting RapportSurLeJoueur
        {
            get { return _rapport; }
            set { _rapport = value; }
        }

        /// <summary>
        /// Statut du joueur
        /// 0 : Joueur de basket lambda
        /// 1 : Joueur campus
        /// 2 : Joueur départ en NCAA
        /// 8 : Joueur "Free agent" (génération contrats)
        /// 9 : Joueur avec un niveau IG trop important pour le moment dans l'éditeur
        /// </summary>
        public Byte Statut
        {
            get { return _statut; }
            set { _statut = value; }
        }

        /// <summary>
        /// Blessure (temporaire ou longue)
        /// </summary>
        public Byte Blesse
        {
            get { return blesse; }
            set { blesse = value; }
        }

        /// <summary>
        /// Gestion de l'affichage de la notation
        /// </summary>
        public Int32 TroisPts
        {
            get
            {
                if ((AffichageNotes.GetVisibiliteAttribut(6)))
                {
                    return Convert.ToInt32(Math.Floor(Attributs.Attribut_3_points * Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES));
                }
                else
                {
                    return 0;
                }
            }
        }
        public Int32 DeuxPts
        {
            get
            {
                if ((AffichageNotes.GetVisibiliteAttribut(7)))
                {
                    return Convert.ToInt32(Math.Floor(Attributs.Attribut_2_points * Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES));
                }
                else
                {
                    return 0;
                }
            }
        }
        public Int32 LF
        {
            get
            {
                if ((AffichageNotes.GetVisibiliteAttribut(8)))
                {
                    return Convert.ToInt32(Math.Floor(Attributs.Attribut_lancer_franc * Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES));
                }
                else
                {
                    return 0;
                }
            }
        }
        public Int32 DefenseInt
        {
            get
            {
                if ((AffichageNotes.GetVisibiliteAttribut(1)))
                {
                    return Convert.ToInt32(Math.Floor(Attributs.Attribut_defense_int * Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES));
                }
                else
                {
                    return 0;
                }
            }
        }
        public Int32 DefenseExt
        {
            get
            {
                if ((AffichageNotes.GetVisibiliteAttribut(2)))
                {
                    return Convert.ToInt32(Math.Floor(Attributs.Attribut_defense_ext * Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES));
                }
                else
                {
                    return 0;
                }
            }
        }
        public Int32 Interception
        {
            get
            {
                if ((AffichageNotes.GetVisibiliteAttribut(3)))
                {
                    return Convert.ToInt32(Math.Floor(Attributs.Attribut_interception * Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES));
                }
                else
                {
                    return 0;
                }
            }
        }
        public Int32 RebondDef
        {
            get
            {
                if ((AffichageNotes.GetVisibiliteAttribut(5)))
                {
                    return Convert.ToInt32(Math.Floor(Attributs.Attribut_rebond_def * Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES));
                }
                else
                {
                    return 0;
                }
            }
        }
        public Int32 RebondOff
        {
            get
            {
                if ((AffichageNotes.GetVisibiliteAttribut(4)))
                {
                    return Convert.ToInt32(Math.Floor(Attributs.Attribut_rebond_off * Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES));
                }
                else
                {
                    return 0;
                }
            }
        }
        public Int32 Dribble
        {
            get
            {
                if ((AffichageNotes.GetVisibiliteAttribut(9)))
                {
                    return Convert.ToInt32(Math.Floor(Attributs.Attribut_dribble * Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES));
                }
                else
                {
                    return 0;
                }
            }
        }
        public Int32 Passe
        {
            get
            {
                if ((AffichageNotes.GetVisibiliteAttribut(10)))
                {
                    return Convert.ToInt32(Math.Floor(Attributs.Attribut_passe * Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES));
                }
                else
                {
                    return 0;
                }
            }
        }
        public Int32 Penetration
        {
            get
            {
                if ((AffichageNotes.GetVisibiliteAttribut(11)))
                {
                    return Convert.ToInt32(Math.Floor(Attributs.Attribut_penetration * Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES));
                }
                else
                {
                    return 0;
                }
            }
        }
        public Int32 Contre
        {
            get
            {
                if ((AffichageNotes.GetVisibiliteAttribut(13)))
                {
                    return Convert.ToInt32(Math.Floor(Attributs.Attribut_contre * Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES));
                }
                else
                {
                    return 0;
                }
            }
        }
        public Int32 TirInterieur
        {
            get
            {
                if ((AffichageNotes.GetVisibiliteAttribut(12)))
                {
                    return Convert.ToInt32(Math.Floor(Attributs.Attribut_tir_interieur * Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES));
                }
                else
                {
                    return 0;
                }
            }
        }
        public Int32 Collectif
        {
            get
            {
                if ((AffichageNotes.GetVisibiliteAttribut(16)))
                {
                    return Convert.ToInt32(Math.Floor(Attributs.Attribut_collectif * Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES));
                }
                else
                {
                    return 0;
                }
            }
        }
        public Int32 SangFroid
        {
            get
            {
                if ((AffichageNotes.GetVisibiliteAttribut(14)))
                {
                    return Convert.ToInt32(Math.Floor(Attributs.Attribut_sang_froid * Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES));
                }
                else
                {
                    return 0;
                }
            }
        }
        public Int32 Placement
        {
            get
            {
                if ((AffichageNotes.GetVisibiliteAttribut(0)))
                {
                    return Convert.ToInt32(Math.Floor(Attributs.Attribut_placement * Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES));
                }
                else
                {
                    return 0;
                }
            }
        }
        public Int32 Influence
        {
            get
            {
                if ((AffichageNotes.GetVisibiliteAttribut(23)))
                {
                    return Convert.ToInt32(Math.Floor(Attributs.Attribut_influence * Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES));
                }
                else
                {
                    return 0;
                }
            }
        }
        public Int32 Vitesse
        {
            get
            {
                if ((AffichageNotes.GetVisibiliteAttribut(17)))
                {
                    return Convert.ToInt32(Math.Floor(Attributs.Attribut_vitesse * Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES));
                }
                else
                {
                    return 0;
                }
            }
        }
        public Int32 Endurance
        {
            get
            {
                if ((AffichageNotes.GetVisibiliteAttribut(18)))
                {
                    return Convert.ToInt32(Math.Floor(Attributs.Attribut_endurance * Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES));
                }
                else
                {
                    return 0;
                }
            }
        }
        public Int32 Detente
        {
            get
            {
                if ((AffichageNotes.GetVisibiliteAttribut(19)))
                {
                    return Convert.ToInt32(Math.Floor(Attributs.Attribut_detente * Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES));
                }
                else
                {
                    return 0;
                }
            }
        }
        public Int32 Puissance
        {
            get
            {
                if ((AffichageNotes.GetVisibiliteAttribut(20)))
                {
                    return Convert.ToInt32(Math.Floor(Attributs.Attribut_puissance * Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES));
                }
                else
                {
                    return 0;
                }
            }
        }
        public Int32 Experience
        {
            get
            {
                if ((AffichageNotes.GetVisibiliteAttribut(24)))
                {
                    return Convert.ToInt32(Math.Floor(Attributs.Attribut_experience * Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES));
                }
                else
                {
                    return 0;
                }
            }
        }
        public Int32 Creation
        {
            get
            {
                if ((AffichageNotes.GetVisibiliteAttribut(25)))
                {
                    return Convert.ToInt32(Math.Floor(Attributs.Attribut_creation_shoot * Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES));
                }
                else
                {
                    return 0;
                }
            }
        }
        public Int32 Explosivite
        {
            get
            {
                if ((AffichageNotes.GetVisibiliteAttribut(22)))
                {
                    return Convert.ToInt32(Math.Floor(Attributs.Attribut_explosivite * Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES));
                }
                else
                {
                    return 0;
                }
            }
        }
        public Int32 Acc
        {
            get
            {
                if ((AffichageNotes.GetVisibiliteAttribut(21)))
                {
                    return Convert.ToInt32(Math.Floor(Attributs.Attribut_acc * Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES));
                }
                else
                {
                    return 0;
                }
            }
        }
        public Int32 Regularite
        {
            get
            {
                if ((AffichageNotes.GetVisibiliteAttribut(15)))
                {
                    return Convert.ToInt32(Math.Floor(Attributs.Attribut_regularite * Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES));
                }
                else
                {
                    return 0;
                }
            }
        }
        // Meilleure valeur de la note à l'affichage
        public Double MoyenneAffichage
        {
            get
            {
                if (AffichageNotes.GetValeurVisible())
                {
                    return Math.Round(Aptitudes.Moyenne * Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES, 2);
                }
                else
                {
                    return 0;
                }
            }
        }
        public Double Moyenne { get { return Aptitudes.Moyenne; } }
        public Int64 ValeurAffichage
        {
            get
            {
                if (AffichageNotes.GetValeurVisible())
                {
                    return Convert.ToInt32(Math.Ceiling((Double)Aptitudes.Valeur));
                }
                else
                {
                    return 0;
                }
            }
        }
        public Int32 Valeur
        {
            get
            {
                return Convert.ToInt32(Math.Ceiling((Double)Aptitudes.Valeur));
            }
        }

        public Joueur()
        {
            EtatCivil = new JoueurEtatCivilComplet();
            ContratDuJoueur = new JoueurContrat();
            _aptitudes = new JoueurAptitudes();
            _attributs = new JoueurAttributs();
            _mental = new JoueurMental();
            blesse = 0;
            _etatDuJoueur = new JoueurEtat();
            _statut = 0;
        }

        public Joueur(SQLiteDataReader r, SQLiteConnection connev, DateTime date_actuelle, bool isDatabaseCrypted, bool charger_listes = true, bool charger_cursus = true, bool recalculer_moyenne = true)
        {
            try
            {
                EtatCivil = new JoueurEtatCivilComplet(r, connev, isDatabaseCrypted, charger_listes, charger_cursus);
                ContratDuJoueur = new JoueurContrat(); /* Le contrat se charge dans "JoueurEtatCivilComplet()" */
                _aptitudes = new JoueurAptitudes(r);
                _attributs = new JoueurAttributs(r);
                _etatCivil.CalculerAge(date_actuelle);
                _mental = new JoueurMental(r);
                blesse = Convert.ToByte(r["blesse"]);
                _etatDuJoueur = new JoueurEtat(r, connev, charger_listes);
                _statut = Convert.ToByte(r["statut"]);

                if(recalculer_moyenne)
                    CalculerMoyenneJoueur();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        // Calcul du FRED et de la valeur d'un joueur
        public static Double COEFFICIENT_MULTIPLICATEUR_DES_NOTES = 1d;

        // Moyenne des attributs (nécessaire en cas de calcul sans la base de données en un format précis)
        public const Byte NOMBRE_ATTRIBUTS_MOYENNE = 26; // 3pts / 2pts / lf / hadef / modef / inter / rboff / rbdef / dribble / passe / drive / contre / int / collectif / sangfroid / placement / influence / vitesse / end / detente / puissance / acc / explo / exp / creation / regularite

        // Recalcul de la moyenne d'un joueur après un changement d'attributs
        public void CalculerMoyenneJoueur(bool calcul_valeur = true)
        {
            try
            {
                Double moyenne = _attributs.Attribut_experience + _attributs.Attribut_regularite + _attributs.Attribut_influence + _attributs.Attribut_placement + _attributs.Attribut_sang_froid + _attributs.Attribut_collectif
                            + _attributs.Attribut_explosivite + _attributs.Attribut_acc + _attributs.Attribut_puissance + _attributs.Attribut_detente + _attributs.Attribut_endurance + _attributs.Attribut_vitesse + _attributs.Attribut_contre + _attributs.Attribut_rebond_def + _attributs.Attribut_rebond_off + _attributs.Attribut_interception + _attributs.Attribut_defense_ext + _attributs.Attribut_defense_int + _attributs.Attribut_creation_shoot + _attributs.Attribut_tir_interieur + _attributs.Attribut_penetration + _attributs.Attribut_passe + _attributs.Attribut_dribble + _attributs.Attribut_3_points + _attributs.Attribut_2_points + _attributs.Attribut_lancer_franc;
                moyenne = Math.Round(moyenne / NOMBRE_ATTRIBUTS_MOYENNE, 2);

                Aptitudes.Moyenne = moyenne;
                EtatCivil.Moyenne = moyenne;

                // Calcul de la valeur (uniquement applicable sur les joueurs !)
                if (calcul_valeur)
                {
                    CalculValeurJoueur(this);

                    // Réduction de la valeur des joueuses
                    if (EtatCivil.Sexe == 1)
                    {
                        Aptitudes.Valeur = Convert.ToInt32(Math.Round(Aptitudes.Valeur * 0.52, 0));
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CalculerMoyenneJoueur"));
            }
        }

        public void SetIdJoueur(Int32 idj)
        {
            try
            {
                // Modification de l'état civil
                EtatCivil.IdJoueur = idj;

                // Modification des attributs
                Attributs.IdJoueur = idj;

                // Modification des aptitudes
                Aptitudes.Joueur_id = idj;

                // Modification de l'état du joueur
                EtatDuJoueur.IdJoueur = idj;

                // Modification du mental
                Mental.IdJoueur = idj;

                // Modification des options d'affichage des notes
                if (_AffichageNotes != null)
                    _AffichageNotes.IdJoueur = idj;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("SetIdJoueur"));
            }
        }

        /// <summary>
        /// Rechercher la ligne de cursus du joueur dans une compétition
        /// </summary>
        /// <param name="id_competition">ID de la compétition</param>
        /// <param name="creer_cursus_si_inexistant">Créer le cursus si inexistant</param>
        /// <returns>Cursus du joueur</returns>
        public JoueurCursus RechercherLeCursusDuJoueurDansLaCompetition(int id_competition, bool creer_cursus_si_inexistant = true)
        {
            return _etatCivil.RechercherLeCursusDuJoueurDansLaCompetition(id_competition, creer_cursus_si_inexistant);
        }

        /// <summary>
        /// Ajouter un cursus à un joueur
        /// </summary>
        /// <param name="cursus">Cursus du joueur</param>
        /// <param name="modifier_si_existant">Modifier l'élément si celui-ci existe déjà</param>
        public bool AjouterUnCursus(JoueurCursus cursus, bool modifier_si_existant = true)
        {
            return _etatCivil.AjouterUnCursus(cursus, modifier_si_existant);
        }

        public override string ToString()
        {
            return EtatCivil.ToString();
        }

        /// <summary>
        /// Rechercher les libellés des caractéristiques
        /// </summary>
        /// <param name="addAverage">Ajouter la moyenne ou non dans les valeurs du dictionnaire</param>
        /// <returns></returns>
        public static Dictionary<Byte, string> RechercherLaLocaDeToutesLesCaracteristiques(bool addAverage)
        {
            // Initialisation des variables
            Dictionary<Byte, string> dico = new Dictionary<byte, string>();

            dico.Add(16, Localisation.GetStringFromResources("JOUEUR_DETAIL_COLLECTIF"));
            dico.Add(14, Localisation.GetStringFromResources("JOUEUR_DETAIL_SANG"));
            dico.Add(0, Localisation.GetStringFromResources("JOUEUR_DETAIL_PLACEMENT"));
            dico.Add(23, Localisation.GetStringFromResources("JOUEUR_DETAIL_INFLUENCE"));
            dico.Add(15, Localisation.GetStringFromResources("JOUEUR_DETAIL_REGULARITE"));
            dico.Add(24, Localisation.GetStringFromResources("JOUEUR_DETAIL_EXP"));
            dico.Add(17, Localisation.GetStringFromResources("JOUEUR_DETAIL_VITESSE"));
            dico.Add(18, Localisation.GetStringFromResources("JOUEUR_DETAIL_END"));
            dico.Add(19, Localisation.GetStringFromResources("JOUEUR_DETAIL_DETENTE"));
            dico.Add(20, Localisation.GetStringFromResources("JOUEUR_DETAIL_PUISSANCE"));
            dico.Add(21, Localisation.GetStringFromResources("JOUEUR_DETAIL_ACC"));
            dico.Add(22, Localisation.GetStringFromResources("JOUEUR_DETAIL_EXPLOSIVITE"));
            dico.Add(6, Localisation.GetStringFromResources("JOUEUR_DETAIL_3P"));
            dico.Add(7, Localisation.GetStringFromResources("JOUEUR_DETAIL_2P"));
            dico.Add(8, Localisation.GetStringFromResources("JOUEUR_DETAIL_LF"));
            dico.Add(9, Localisation.GetStringFromResources("JOUEUR_DETAIL_DRIBBLE"));
            dico.Add(10, Localisation.GetStringFromResources("JOUEUR_DETAIL_PASSE"));
            dico.Add(11, Localisation.GetStringFromResources("JOUEUR_DETAIL_DRIVE"));
            dico.Add(12, Localisation.GetStringFromResources("JOUEUR_DETAIL_INT"));
            dico.Add(25, Localisation.GetStringFromResources("JOUEUR_DETAIL_CREATION"));
            dico.Add(1, Localisation.GetStringFromResources("JOUEUR_DETAIL_DEF_INT"));
            dico.Add(2, Localisation.GetStringFromResources("JOUEUR_DETAIL_DEF_EXT"));
            dico.Add(3, Localisation.GetStringFromResources("JOUEUR_DETAIL_INTER"));
            dico.Add(4, Localisation.GetStringFromResources("JOUEUR_DETAIL_REB_OFF"));
            dico.Add(5, Localisation.GetStringFromResources("JOUEUR_DETAIL_REB_DEF"));
            dico.Add(13, Localisation.GetStringFromResources("JOUEUR_DETAIL_CONTRE"));

            if (addAverage)
                dico.Add(255, Localisation.GetStringFromResources("JOUEUR_DETAIL_MOYENNE"));

            // Retour des résultats
            return dico;
        }

        /// <summary>
        /// Rechercher la valeur d'un joueur depuis le salaire annuel de ce dernier
        /// </summary>
        /// <param name="salaire">Salaire</param>
        /// <returns>Valeur de son contrat</returns>
        public static Int32 RechercherLaValeurDUnJoueurDepuisLeSalaireAnnuel(Double salaire)
        {
            if (salaire * 5d < Int32.MaxValue)
                return Convert.ToInt32(salaire * 5d);
            else
                return Int32.MaxValue;
        }

        /// <summary>
        /// Rechercher le salaire estimé d'un joueur depuis sa valeur "marchande"
        /// </summary>
        /// <param name="valeur_du_joueur">Valeur du joueur</param>
        /// <returns>Salaire annuel estimé</returns>
        public static Double RechercherLeSalaireAnnuelEstimeAPartirDeLaValeur(Double valeur_du_joueur)
        {
            return valeur_du_joueur / 12d;
        }

        /// <summary>
        /// Rechercher le coefficient lié à l'influence des années NBA sur la valeur d'un joueur
        /// </summary>
        /// <param name="nb_annee_nba"></param>
        /// <returns></returns>
        private static Double InfluenceAnneesNBAValeur(Byte nb_annee_nba)
        {
            //Influence de 1% par année effectuée en NBA jusqu'à atteindre 10%
            double coeffPourcentage = ((100 + nb_annee_nba) / 100d);
            if (coeffPourcentage > 1.1)
                coeffPourcentage = 1.10;

            return coeffPourcentage;
        }

        public static double CalculCoeffTailleSurValeur(int taille, byte poste)
        {
            double calculCoefficient = 0;

            switch (poste)
            {
                case 1:
                    calculCoefficient = 53.543476897 * Math.Exp(0.0034219591542 * taille);
                    break;
                case 2:
                    calculCoefficient = 49.352594793 * Math.Exp(0.0037739889612 * taille);
                    break;
                case 3:
                    calculCoefficient = 36.520322234 * Math.Exp(0.0052354061447 * taille);
                    break;
                case 4:
                    calculCoefficient = 25.873775369 * Math.Exp(0.006700788108 * taille);
                    break;
                case 5:
                    calculCoefficient = 30.264143026 * Math.Exp(0.005903267729 * taille);
                    break;
            };

            return calculCoefficient / 100;
        }

        public static double CalculCoeffAge(Joueur joueur)
        {
            double calculCoeff = 1;

            if (joueur.EtatCivil.Age < 20)
            {
                calculCoeff = (0.021 * joueur.Attributs.PotentielDouble + 0.7827);
            }
            else if (joueur.EtatCivil.Age < 25)
            {
                calculCoeff = (0.0105 * joueur.Attributs.PotentielDouble + 0.8913);
            }
            else if (joueur.EtatCivil.Age > 30)
            {
                calculCoeff = (-0.0292 * joueur.EtatCivil.Age + 1.876);
            }
            return calculCoeff;
        }

        public static double CalculValeurJoueur(Joueur joueur)
        {
            double valeurJoueur = 0;

            double moyenne = joueur.EtatCivil.Moyenne;

            byte aptiMeneur = joueur.Aptitudes.Aptitude_meneur;
            byte aptiArriere = joueur.Aptitudes.Aptitude_arriere;
            byte aptiAilier = joueur.Aptitudes.Aptitude_ailier;
            byte aptiInter = joueur.Aptitudes.Aptitude_interieur;
            byte aptiPivot = joueur.Aptitudes.Aptitude_pivot;

            short taille = joueur.EtatCivil.Taille;

            // Calcul du coefficient de polyvalence poste
            byte coefficientPolyvalencePoste = joueur.Aptitudes.AptitudePrincipale;
            int posteRestrictif = 0;

            double coefficientMultiplicateur = 1;

            if (aptiMeneur >= 80) posteRestrictif++;
            if (aptiArriere >= 80) posteRestrictif++;
            if (aptiAilier >= 80) posteRestrictif++;
            if (aptiInter >= 80) posteRestrictif++;
            if (aptiPivot >= 80) posteRestrictif++;

            switch (posteRestrictif)
            {
                case 1:
                    coefficientMultiplicateur = 1;
                    break;
                case 2:
                    coefficientMultiplicateur = 1.01;
                    break;
                case 3:
                    coefficientMultiplicateur = 1.03;
                    break;
                case 4:
                    coefficientMultiplicateur = 1.05;
                    break;
                case 5:
                    coefficientMultiplicateur = 1.10;
                    break;
            }
            valeurJoueur = moyenne;

            if (valeurJoueur <= 5)
            {
                valeurJoueur = 289.47368421 * valeurJoueur + 894.73684211;
            }
            else if (valeurJoueur <= 10)
            {
                valeurJoueur = 263.58788731 * Math.Exp(0.49597259033 * valeurJoueur);
            }
            else if (valeurJoueur <= 14)
            {
                valeurJoueur = 79.902016489 * Math.Exp(0.64332972994 * valeurJoueur);
            }
            else
            {
                valeurJoueur = 830000 * valeurJoueur - 10000000;
            }

            // Influence de la polyvalence au poste
            valeurJoueur *= coefficientMultiplicateur;

            //Influence de la taille
            valeurJoueur *= CalculCoeffTailleSurValeur(taille, coefficientPolyvalencePoste);

            //Influence, des annees NBA
            valeurJoueur *= InfluenceAnneesNBAValeur(joueur.RechercherLeCursusDuJoueurDansLaCompetition(Competitions_CONSTANTES.ID_NBA).AnneesEffectuees);

            //Influence de l'age
            valeurJoueur *= CalculCoeffAge(joueur);

            joueur.Aptitudes.Valeur = RechercherLaValeurDUnJoueurDepuisLeSalaireAnnuel(valeurJoueur);

            return joueur.Aptitudes.Valeur;
        }
    }
}
