using LibMETIER.Geographie;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;

namespace LibMETIER.Joueurs
{
    /// <summary>
    /// Full civil record of a player: identity, appearance, birthplace, national-team choice, shirt
    /// numbers, spoken languages and career per competition, read from one SQLite row.
    /// </summary>
    public class JoueurEtatCivilComplet : JoueurEtatCivil
    {
        /// <summary>
        /// Contient la liste des langues parlées par le joueur, et à quel niveau il les pratique
        /// </summary>
        System.Collections.Generic.List<LangueDeLHumain> _languesParlees;

        /// <summary>
        /// Correspond à la ville de naissance du joueur.
        /// </summary>
        int _idVilleNaissance;

        /// <summary>
        /// Poids du joueur en Kg
        /// </summary>
        protected System.Int16 _poids;

        /// <summary>
        /// Couleur de peau du joueur
        /// </summary>
        protected byte _couleur_peau;

        /// <summary>
        /// Si le joueur est à la retraite ou non dans le cas où il est sans club.
        /// </summary>
        private byte retraite;


        /// <summary>
        /// Correspond au fait que le joueur doit prendre sa retraite internationale à la fin de la saison.
        /// </summary>
        byte _retraiteInternationale;

        /// <summary>
        /// Type de coiffure du joueur durant la partie en cours.
        /// </summary>
        byte _typeCoiffure;

        /// <summary>
        /// Beard type; read from column type_barbe alongside hair style and hair colour.
        /// </summary>
        byte _typeBarbe;

        /// <summary>
        /// Correspond à la couleur du cheveux du joueur.
        /// </summary>
        byte _couleurCheveux;

        /// <summary>
        /// Correspond à la renommée nationale du joueur.
        /// </summary>
        byte renomee_nationale;

        /// <summary>
        /// Correspond à la renommée monde du joueur.
        /// </summary>
        byte renomee_monde;

        /// <summary>
        /// Correspond à la sélection optionnellement choisie. si -1, alors refus de retenue dans sa sélection. si -2, alors anciennement une sélection sportive qui a choisi un autre sport (que l'origine), si 0 alors rien
        /// </summary>
        int _equipeNationaleChoisie;

        /// <summary>
        /// Correspond à l'id_pays de la sélection choisi. Ca peut désigner une sélection sportive ou un sport d'un pays.
        /// </summary>
        int _idSelectionChoisie;

        /// <summary>
        /// Correspond au numéro actuellement porté par le joueur [MAX: 255]
        /// </summary>
        byte _numeroActuel;

        /// <summary>
        /// Correspond au numéro favori du joueur [MAX: 255]
        /// </summary>
        byte _numeroFavori;

        /// <summary>
        /// Correspond au cursus du joueur dans les compétitions
        /// </summary>
        List<JoueurCursus> _cursusDuJoueur;


        public JoueurEtatCivilComplet()
        {
            // 255 is the top of the byte range and is used as the starting value for both shirt
            // numbers before any row is read.
            _numeroActuel = 255;
            _numeroFavori = 255;
            // A new player starts with transfer availability 0; the reader constructor overwrites
            // it from disposition_transfert's column.
            _disponibiliteTransfert = 0;

            // Goes through the property setter, so both lists are never null after this
            // constructor and Add calls need no check.
            LanguesParlees = new List<LangueDeLHumain>();
            _cursusDuJoueur = new List<JoueurCursus>();
        }

        #region Collectors

        /// <summary>
        /// Fonction permettant de récupérer un joueur complet.
        /// </summary>
        /// <param name="r">Flux du joueur à récupérer / charger</param>
        /// <param name="connev">base de donnée évènement</param>
        /// <param name="charger_liste">nous indique si le flux doit charger la liste des langues parlées par le joueur.</param>
        public JoueurEtatCivilComplet(SQLiteDataReader r, SQLiteConnection connev, bool isDatabaseCrypted, bool charger_liste = true, bool charger_cursus = true) : base()
        {
            // Any failure is logged and swallowed, so a bad column leaves a half-filled object
            // rather than throwing; fields after the failing read keep their defaults.
            try
            {
                // Lists are created first so they exist even if a later column read throws.
                _cursusDuJoueur = new List<JoueurCursus>();
                _languesParlees = new List<LangueDeLHumain>();
                // Column names must match the joined player query; a missing column throws and
                // stops every read after it.
                IdJoueur = Convert.ToInt32(r["joueur_id"]);
                IdEquipe = Convert.ToInt32(r["team_id"]);
                IdEquipeDisposition = Convert.ToInt32(r["id_equipe_disposition"]);
                Couleur_peau = Convert.ToByte(r["couleur"]);
                _typeBarbe = Convert.ToByte(r["type_barbe"]);
                Joueur_nom = Convert.ToString(r["joueur_nom"]);
                Joueur_prenom = Convert.ToString(r["joueur_prenom"]);

                // In an encrypted save the name columns hold compressed text and must be
                // decompressed before use; other columns are read as stored.
                if (isDatabaseCrypted)
                {
                    Joueur_nom = String_Utils.DecompressString(Joueur_nom);
                    Joueur_prenom = String_Utils.DecompressString(Joueur_prenom);
                }
                Nationalite = Convert.ToInt32(r["nationalite"]);
                Nationalite_bis = Convert.ToInt32(r["nationalite_bis"]);
                Poids = Convert.ToInt16(r["poids"]);
                Sexe = Convert.ToByte(r["sexe"]);
                Taille = Convert.ToInt16(r["taille"]);
                Renomee_monde = Convert.ToByte(r["renomee_monde"]);
                Renomee_nationale = Convert.ToByte(r["renomee_nationale"]);
                Retraite = Convert.ToByte(r["retraite"]);
                _retraiteInternationale = Convert.ToByte(r["retraite_internationale"]);
                // Read as Int16, so an id above 32767 in this column overflows and aborts the rest
                // of the load.
                IdPaysSelectionChoisie = Convert.ToInt16(r["id_selection_choisie"]);
                _couleurCheveux = Convert.ToByte(r["couleur_cheveux"]);
                _idVilleNaissance = Convert.ToInt32(r["ville_naissance"]);
                _typeCoiffure = Convert.ToByte(r["type_coiffure"]);

                // Convert.ToByte throws above 255, which is the stated maximum for both numbers.
                _numeroActuel = Convert.ToByte(r["numero_actuel"]);
                _numeroFavori = Convert.ToByte(r["numero_favori"]);

                _disponibiliteTransfert =  Convert.ToByte(r["disponibilite_transfert"]);

                // Both sub-queries need the event database; with connev null the cursus and
                // language lists stay empty but the rest still loads.
                if (charger_cursus && connev != null)
                {
                    string requete = "SELECT * FROM DYN_joueur_cursus WHERE id_joueur=@id_joueur";

                    using (SQLiteCommand c = new SQLiteCommand(requete, connev))
                    {
                        // Uses the backing field set through IdJoueur above, so it must run after
                        // the joueur_id column is read.
                        c.Parameters.AddWithValue("@id_joueur", _joueur_id);
                        using (SQLiteDataReader r2 = c.ExecuteReader())
                        {
                            while (r2.Read())
                            {
                                _cursusDuJoueur.Add(new JoueurCursus(r2));
                            }
                            r2.Close();
                        }
                    }
                }

                if (charger_liste && connev != null)
                {
                    string requete = "SELECT * FROM DYN_joueur_langue WHERE id_joueur=@id_joueur";

                    using (SQLiteCommand c = new SQLiteCommand(requete, connev))
                    {
                        c.Parameters.AddWithValue("@id_joueur", IdJoueur);
                        using (SQLiteDataReader r2 = c.ExecuteReader())
                        {
                            while (r2.Read())
                            {
                                // Rows are stored as LangueDuJoueur but held under the base type
                                // LangueDeLHumain.
                                _languesParlees.Add(new LangueDuJoueur(r2));
                            }
                            r2.Close();
                        }
                    }
                }

                // Finalement, on a besoin de cela pour calculer l'age du joueur en fonction de la date_actuelle (qui n'est pas disponible ici !!)
                DateNaissance = new System.DateTime(Convert.ToInt32(r["annee_naissance"]), Convert.ToInt32(r["mois_naissance"]), Convert.ToInt32(r["jour_naissance"]));
            }
            catch(Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Appends rather than replaces, so calling it twice duplicates entries; null is ignored.
        /// </summary>
        public void SetCursus(List<JoueurCursus> cursus)
        {
            if (cursus != null) _cursusDuJoueur.AddRange(cursus);
        }

        /// <summary>
        /// Appends the given languages after upcasting them; null is ignored. The parameter holds
        /// languages despite its name.
        /// </summary>
        public void SetLangues(List<LangueDuJoueur> cursus)
        {
            if (cursus != null) _languesParlees.AddRange(cursus.Cast<LangueDeLHumain>());
        }
        #endregion

        /// <summary>
        /// Must be called after loading because the current game date is not known at construction;
        /// errors are logged and the age is left unchanged.
        /// </summary>
        public void CalculerAge(System.DateTime date_actuelle)
        {
            try
            {
                _age = Utils.CalculAge(_jour_naissance, _mois_naissance, _annee_naissance, date_actuelle);
            }

            catch(Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Returns the first cursus for the competition. When none exists and creation is allowed,
        /// a new one is returned but not added to the list; use AjouterUnCursus to keep it.
        /// </summary>
        public JoueurCursus RechercherLeCursusDuJoueurDansLaCompetition(int id_competition, bool creer_cursus_si_inexistant = true)
        {
            JoueurCursus cursus = _cursusDuJoueur.Find(u => u.IdCompetition == id_competition);
            if (cursus == null && creer_cursus_si_inexistant)
                cursus = new JoueurCursus(_joueur_id, id_competition);
            return cursus;
        }

        /// <summary>
        /// Returns true only when the cursus was added; for an existing competition it copies only
        /// AnneesEffectuees onto the stored entry and returns false.
        /// </summary>
        public bool AjouterUnCursus(JoueurCursus cursus, bool modifier_si_existant = true)
        {
            bool ajout_en_cours = true;

            // Creation is disabled here so a missing entry yields null instead of a detached new
            // object.
            if (RechercherLeCursusDuJoueurDansLaCompetition(cursus.IdCompetition, false) == null)
            {
                // On ajoute juste le cursus
                _cursusDuJoueur.Add(cursus);
            }
            // Cursus existant
            else
            {
                ajout_en_cours = false;

                if (modifier_si_existant)
                    RechercherLeCursusDuJoueurDansLaCompetition(cursus.IdCompetition).AnneesEffectuees = cursus.AnneesEffectuees;
            }

            return ajout_en_cours;
        }

        /// <summary>
        /// Va permettre de vérifier si le joueur maitrise la langue. Il sera renvoyé null si le joueur ne raite pas validation. En revanche, dans le cas où le joueur sait la langue, il renverra la langue.
        /// </summary>
        /// <param name="id_langue"></param>
        /// <returns></returns>
        public LibMETIER.Geographie.LangueDeLHumain RechercherLaLangueParleeParLeJoueur(int id_langue, bool creer_si_non_presente)
        {
            // Stays null when the lookup throws, so callers get null on error as well as on
            // absence.
            LibMETIER.Geographie.LangueDeLHumain langue_trouvee = null;

            try
            {
                langue_trouvee = LanguesParlees.Find(u => u.IdLangue == id_langue);

                if (langue_trouvee == null && creer_si_non_presente)
                    langue_trouvee = new LangueDuJoueur(IdJoueur, id_langue, 0);
            }

            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return langue_trouvee;
        }

        /// <summary>
        /// Va permettre de vérifier si le joueur maitrise la langue. Il sera renvoyé null si le joueur ne raite pas validation. En revanche, dans le cas où le joueur sait la langue, il renverra la langue.
        /// </summary>
        /// <param name="id_langue"></param>
        /// <returns></returns>
        public LibMETIER.Geographie.LangueDeLHumain RechercherLaLangueParleeParLeJoueur(int id_langue, int seuil_necessaire)
        {
            // Returns the language only when its Apprentissage reaches the threshold; a player who
            // knows the language below that level gets null, same as not knowing it.
            LibMETIER.Geographie.LangueDeLHumain langue_trouvee = null;

            try
            {
                langue_trouvee = LanguesParlees.Find(u => u.IdLangue == id_langue && u.Apprentissage >= seuil_necessaire);
                return langue_trouvee;
            }

            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return langue_trouvee;
        }

        /// <summary>
        /// Correspond au poids du joueur
        /// </summary>
        public System.Int16 Poids
        {
            get
            {
                return _poids;
            }

            set
            {
                _poids = value;
            }
        }

        public byte Couleur_peau
        {
            get
            {
                return _couleur_peau;
            }

            set
            {
                _couleur_peau = value;
            }
        }

        public byte TypeCoiffure
        {
            get
            {
                return _typeCoiffure;
            }

            set
            {
                _typeCoiffure = value;
            }
        }

        public byte CouleurCheveux
        {
            get
            {
                return _couleurCheveux;
            }

            set
            {
                _couleurCheveux = value;
            }
        }

        /// <summary>
        /// NomComplet comes from the base class; the id is prefixed so homonyms stay
        /// distinguishable.
        /// </summary>
        public override string ToString()
        {
            return IdJoueur + " - " + NomComplet;
        }

        /// <summary>
        /// Correspond au fait si oui ou non le joueur est sans club il a pris sa retraite du monde du jeu
        /// </summary>
        public byte Retraite
        {
            get
            {
                return retraite;
            }

            set
            {
                retraite = value;
            }
        }

        /// <summary>
        /// Renomée du joueur dans un pays
        /// </summary>
        public byte Renomee_nationale
        {
            get
            {
                return renomee_nationale;
            }

            set
            {
                renomee_nationale = value;
            }
        }

        /// <summary>
        /// Renomée du joueur au niveau du monde
        /// </summary>
        public byte Renomee_monde
        {
            get
            {
                return renomee_monde;
            }

            set
            {
                renomee_monde = value;
            }
        }

        public byte TypeBarbe
        {
            get
            {
                return _typeBarbe;
            }

            set
            {
                _typeBarbe = value;
            }
        }

        /// <summary>
        /// Correspond à EquipeNationaleChoisie: -1 si c'est un refus, -2 si c'est une non-considération d'équipe nationale par rapport au sport, ou 0 si rien
        /// </summary>
        public int EquipeNationaleChoisie
        {
            get
            {
                return _equipeNationaleChoisie;
            }

            set
            {
                _equipeNationaleChoisie = value;
            }
        }

        /// <summary>
        /// Correspond à l'id_pays de la sélection choisi. Ca peut désigner une sélection sportive ou un sport d'un pays.
        /// </summary>
        public int IdPaysSelectionChoisie
        {
            get
            {
                return _idSelectionChoisie;
            }

            set
            {
                _idSelectionChoisie = value;
            }
        }

        public int IdVilleNaissance
        {
            get
            {
                return _idVilleNaissance;
            }

            set
            {
                _idVilleNaissance = value;
            }
        }

        public byte RetraiteInternationale
        {
            get
            {
                return _retraiteInternationale;
            }

            set
            {
                _retraiteInternationale = value;
            }
        }

        /// <summary>
        /// The setter replaces the list without a null check; SetCursus and the Add methods then
        /// fail on null.
        /// </summary>
        public List<JoueurCursus> ListeCursus
        {
            get
            {
                return _cursusDuJoueur;
            }

            set
            {
                _cursusDuJoueur = value;
            }
        }

        /// <summary>
        /// 255 here means no number, as set by the parameterless constructor.
        /// </summary>
        public byte NumeroActuelEnClub
        {
            get
            {
                return _numeroActuel;
            }

            set
            {
                _numeroActuel = value;
            }
        }

        public byte NumeroFavori
        {
            get
            {
                return _numeroFavori;
            }

            set
            {
                _numeroFavori = value;
            }
        }

        /// <summary>
        /// Same as ListeCursus: assigning null makes the lookup methods log an exception and return
        /// null.
        /// </summary>
        public List<LangueDeLHumain> LanguesParlees
        {
            get
            {
                return _languesParlees;
            }

            set
            {
                _languesParlees = value;
            }
        }
    }
}
