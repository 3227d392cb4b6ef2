/*
 * Builds a batch of randomly generated Joueur objects from settings given once to the constructor:
 * sex, status, count, country, position, average height, level and potential ranges, age, profile
 * choice, competition reputation and division, skin-colour distribution, and lists of cities,
 * first names and last names. GenererTousLesJoueurs calls GenererLeJoueur once per requested
 * player, passing the same Random, profile list and hairstyle list each time. GenererLeJoueur
 * draws the main position first, because height, secondary positions and weight depend on it. It
 * then fills attributes, skin and hair, mental traits, interests and languages, in that order.
 * Most steps catch and report their own exceptions to Monitoring, so a failing step leaves a
 * partly built player rather than stopping the batch. Two things outlive a single player: the
 * caller's hairstyle list can be shortened, and a missing selected profile switches _typeProfil to
 * random for every later player.
 */
using LibCONSTANTES.Joueurs;
using LibMETIER.Geographie;
using LibMETIER.Humains;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LibMETIER.Joueurs
{
    /// <summary>
    /// Mutable pair that stores a byte in Item1 and a double in Item2, exactly as passed to the
    /// constructor.
    /// </summary>
    public class TupleAverageAttribute
    {
        public TupleAverageAttribute(byte position, double valueAverage)
        {
            Item1 = position;
            Item2 = valueAverage;
        }

        public byte Item1 { get; set; }
        public double Item2 { get; set; }
    }

    //PAS SERIALISABLE
    public class GenerationJoueur
    {
        /// <summary>
        /// The height and weight code treats 0 as male and 1 as female. Any other value leaves
        /// height at _tailleMoyenne and weight at 80. A beard is only drawn for 0.
        /// </summary>
        private byte _sexe;
        private byte _statutJoueur;
        private byte _reputationCompetition;
        private byte _divisionCompetition;
        /// <summary>
        /// Number of players to generate; zero or a negative value makes GenererTousLesJoueurs
        /// return an empty list.
        /// </summary>
        private Int16 _nombreDeJoueursAGenerer;
        private Pays _paysDuJoueur;
        /// <summary>
        /// A value from 1 to 5 fixes the main position for every player; 255 draws a new main
        /// position for each player.
        /// </summary>
        private byte _poste;
        private byte _tailleMoyenne;
        /// <summary>
        /// Lower bound of the level range; 0 means "use _moyenneMax minus 2.5" when attributes are
        /// created.
        /// </summary>
        private float _moyenneMin;
        private float _moyenneMax;
        /// <summary>
        /// Target age. The birth year is the current year minus this value, and below 25 hairstyle
        /// types 15 and 16 are removed before generation.
        /// </summary>
        private byte _age;
        /// <summary>
        /// 254 means use the profile whose Id is _typeProfilId; 255 or any other value means pick a
        /// profile at random. It can be changed to 255 during generation.
        /// </summary>
        private byte _typeProfil;
        private int _typeProfilId;
        /// <summary>
        /// Potential range, stored as float but filled from byte constructor arguments. It is drawn
        /// in steps of 0.1 like the level.
        /// </summary>
        private float _potentielMin;
        private float _potentielMax;
        private RepartitionCouleurPeau _repartitionCouleursDePeau;
        /// <summary>
        /// City, first-name and last-name lists are kept by reference, not copied. An empty city
        /// list gives city id 0, but an empty name list makes the player fail before it is created.
        /// </summary>
        private List<Ville> _villes;
        private List<string> _prenoms;
        private List<string> _noms;

        /// <summary>
        /// Default settings: count 0, so GenererTousLesJoueurs returns an empty list, no country
        /// set, division 1, and empty name and city lists.
        /// </summary>
        public GenerationJoueur()
        {
            _sexe = 0;
            _statutJoueur = 0;
            _repartitionCouleursDePeau = new RepartitionCouleurPeau(0, null);
            _villes = new List<Ville>();
            _prenoms = new List<string>();
            _noms = new List<string>();
            _divisionCompetition = 1;
        }

        /// <summary>
        /// Constructeur de la classe
        /// Crée la liste des joueurs correspondant aux paramètres du constructeur
        /// </summary>
        /// <param name="nombre_joueurs_a_generer"></param>
        public GenerationJoueur(byte sexe, byte statut_joueur, Int16 nombre_joueurs_a_generer, Pays pays_du_joueur,
            byte poste, byte taille_moyenne, float moyenne_min, float moyenne_max, byte age, byte type_profil, int type_profil_id,
            byte potentiel_min, byte potentiel_max, byte reputation_competition, byte division_competition,
            RepartitionCouleurPeau _couleursPeau, List<Ville> villes, List<string> prenoms, List<string> noms
        )
        {
            // Only stores the arguments; nothing is generated until GenererTousLesJoueurs is
            // called.
            _sexe = sexe;
            _statutJoueur = statut_joueur;
            _nombreDeJoueursAGenerer = nombre_joueurs_a_generer;
            _paysDuJoueur = pays_du_joueur;
            _poste = poste;
            _tailleMoyenne = taille_moyenne;
            _moyenneMin = moyenne_min;
            _moyenneMax = moyenne_max;
            _age = age;
            _typeProfil = type_profil;
            _typeProfilId = type_profil_id;
            _potentielMin = potentiel_min;
            _potentielMax = potentiel_max;
            _repartitionCouleursDePeau = _couleursPeau;
            _villes = villes;
            _prenoms = prenoms;
            _noms = noms;
            _reputationCompetition = reputation_competition;
            _divisionCompetition = division_competition;
        }

        /// <summary>
        ///  Génère tous les joueurs demandés
        /// </summary>
        public List<Joueur> GenererTousLesJoueurs(DateTime date_actuelle, Random random, List<LibMETIER.Joueurs.ProfilJoueur> _listeDesProfils, List<Coiffure> _coiffures)
        {
            List<Joueur> result = new List<Joueur>();
            try
            {
                // Removes types 15 and 16 from the caller's own hairstyle list, not from a copy,
                // before any player is drawn. The removal therefore applies to the whole batch and
                // remains after the call.
                if (_age < 25)
                {
                    _coiffures.RemoveAll(u => u.TypeCoiffure == 15 || u.TypeCoiffure == 16);
                }

                // Players are drawn independently. A null player, which happens when generation
                // fails before the Joueur is created, is dropped, so the list can hold fewer than
                // _nombreDeJoueursAGenerer entries.
                for (int i = 0; i < _nombreDeJoueursAGenerer; i++)
                {
                    Joueur j = GenererLeJoueur(date_actuelle, random, _listeDesProfils, _coiffures);
                    if (j != null)
                        result.Add(j);
                }
            }catch (Exception e)
            {
                // On an unexpected exception the players generated so far are still returned.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return result;
        }

        /// <summary>
        /// Génére le joueur suivant les paramètres du constructeur
        /// </summary>
        private Joueur GenererLeJoueur(DateTime date_actuelle, Random random, 
            List<LibMETIER.Joueurs.ProfilJoueur> _listeDesProfils, List<Coiffure> _coiffures)
        {
            Joueur j = null;
            try
            {
                // Order matters: height uses the main position, and weight (inside the
                // initializer) uses both position and height.
                byte poste_principal = RechercherPostePrincipal(random);
                byte taille = RechercherTaille(poste_principal, random);
                byte[] postes_possibles = RechercherAptitudesPosteDepuisPostePrincipal(poste_principal, random);
                byte[] mains = RechercherAptitudesMains(random);
                DateTime date_de_naissance = RechercherDateDeNaissance(date_actuelle, random);
                // The stored age is computed from the drawn birth date against date_actuelle, not
                // copied from _age.
                byte age = Utils.CalculAge(date_de_naissance.Day, date_de_naissance.Month, date_de_naissance.Year, date_actuelle);

                // Secondary-position aptitudes come from indices 1 to 5 of the aptitude array;
                // index 0 is never read. Hand index 1 becomes the right hand and index 0 the left.
                j = new Joueur()
                {
                    EtatCivil = new JoueurEtatCivilComplet()
                    {
                        Joueur_nom = _noms[random.Next(0, _noms.Count)],
                        Joueur_prenom = _prenoms[random.Next(0, _prenoms.Count)],
                        JourNaissance = System.Convert.ToByte(date_de_naissance.Day),
                        MoisNaissance = System.Convert.ToByte(date_de_naissance.Month),
                        AnneeNaissance = System.Convert.ToInt16(date_de_naissance.Year),
                        Age = age,
                        Nationalite = _paysDuJoueur.Id,
                        Nationalite_bis = 0,
                        Taille = taille,
                        Sexe = _sexe,
                        Retraite = 0,
                        Poids = RechercherPoids(poste_principal, taille, random),
                        IdEquipe = 0,
                        Renomee_monde = RechercherRenommeeMondiale(random),
                        Renomee_nationale = RechercherRenommeeNationale(random),
                        IdPaysSelectionChoisie = _paysDuJoueur.Id,
                        IdVilleNaissance = RechercherIdVilleDeNaissance(random)
                    },
                    Statut = _statutJoueur,
                    Aptitudes = new JoueurAptitudes()
                    {
                        Aptitude_meneur = postes_possibles[1],
                        Aptitude_arriere = postes_possibles[2],
                        Aptitude_ailier = postes_possibles[3],
                        Aptitude_interieur = postes_possibles[4],
                        Aptitude_pivot = postes_possibles[5],
                        Main_droite = mains[1],
                        Main_gauche = mains[0],
                    },
                    Blesse = 0,
                };

                #region Définition du niveau et du potentiel
                // Sets the level, potential and attribute values from a profile, then brings the
                // average close to the drawn level.
                CreerLesAttributsDuJoueur(_listeDesProfils, random, j);
                #endregion

                #region Coiffure
                CreerLaCoiffureEtLaCouleurDuJoueur(random, j, _coiffures);
                #endregion

                #region Mental
                // Must run before the interests step, because it replaces j.Mental with a new
                // object and would erase any interests already set.
                CreerLesCaracteristiquesMentalesDuJoueur(random, j);
                #endregion

                #region Interets
                GenererLesInteretsDuJoueur(random, j);
                #endregion

                #region Langues
                CreerLesLanguesParleesDuJoueur(random, j);
                #endregion
            }catch (Exception e)
            {
                // If the failure happens after j is assigned, the partly filled player is
                // returned; if it happens before, null is returned and the caller skips it.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return j;
        }

        /// <summary>
        /// Détermine la taille
        /// </summary>
        /// <param name="poste_principal"></param>
        /// <param name="random"></param>
        /// <returns></returns>
        private byte RechercherTaille(byte poste_principal, Random random)
        {
            // Starting from the average means an unknown sex or position keeps _tailleMoyenne.
            // Random.Next excludes its upper bound, so for a man at position 1 with an average of
            // 195 the height falls between 180 and 190.
            byte taille = _tailleMoyenne;
            switch (_sexe) // homme
            {
                case 0:
                    switch (poste_principal)
                    {
                        case 1:
                            taille = (byte)random.Next(_tailleMoyenne - 15, _tailleMoyenne - 4);
                            break;
                        case 2:
                            taille = (byte)random.Next(_tailleMoyenne - 9, _tailleMoyenne + 2);
                            break;
                        case 3:
                            taille = (byte)random.Next(_tailleMoyenne - 6, _tailleMoyenne + 8);
                            break;
                        case 4:
                            taille = (byte)random.Next(_tailleMoyenne, _tailleMoyenne + 14);
                            break;
                        case 5:
                            taille = (byte)random.Next(_tailleMoyenne + 4, _tailleMoyenne + 20);
                            break;
                    }
                    break;
                case 1: // femme
                    switch (poste_principal)
                    {
                        case 1:
                            taille = (byte)random.Next(_tailleMoyenne - 10, _tailleMoyenne - 4);
                            break;
                        case 2:
                            taille = (byte)random.Next(_tailleMoyenne - 7, _tailleMoyenne + 2);
                            break;
                        case 3:
                            taille = (byte)random.Next(_tailleMoyenne - 5, _tailleMoyenne + 6);
                            break;
                        case 4:
                            taille = (byte)random.Next(_tailleMoyenne, _tailleMoyenne + 8);
                            break;
                        case 5:
                            taille = (byte)random.Next(_tailleMoyenne + 4, _tailleMoyenne + 13);
                            break;
                    }
                    break;

            }
            return taille;
        }

        /// <summary>
        /// Détermine le poste principal
        /// </summary>
        /// <param name="random"></param>
        /// <returns></returns>
        private byte RechercherPostePrincipal(Random random)
        {
            // With 255, Next(1, 6) yields a position from 1 to 5 inclusive.
            byte poste_principal = _poste;
            if (_poste == 255)
            {
                poste_principal = (byte)random.Next(1, 6);
            }

            return poste_principal;
        }

        /// <summary>
        /// Détermine l'ID de la ville d'où le joueur est originaire (au hasard parmis celles sélectionnées)
        /// </summary>
        /// <param name="random"></param>
        /// <returns></returns>
        private int RechercherIdVilleDeNaissance(Random random)
        {
            // Returns 0 when no city was supplied, otherwise the Id of a uniformly chosen city.
            return _villes.Count > 0 ? _villes[random.Next(0, _villes.Count)].Id : 0;
        }

        /// <summary>
        /// renvoi un tableau de byte correspondant aux postes pour un poste principal donnée
        /// (meneur, arrière, ailier, intérieur, pivot)
        /// </summary>
        /// <param name="poste_principal"></param>
        /// <param name="random"></param>
        /// <returns></returns>
        private byte[] RechercherAptitudesPosteDepuisPostePrincipal(byte poste_principal, Random random)
        {
            // Six slots so the position numbers 1 to 5 index directly. The main position gets 100,
            // at most one neighbouring position gets 80, and all others stay 0.
            byte[] postes_possibles = new byte[6];
            postes_possibles[poste_principal] = 100;
            switch (poste_principal)
            {
                case 1: // meneur
                    // Position 1 gains position 2 at 80 half of the time.
                    if (random.Next(0, 100) < 50)
                        postes_possibles[2] = 80; // arrière

                    break;
                case 2:// arrière
                    switch (random.Next(0, 100))
                    {
                        // Cases are tested in order, so draws 0 to 24 pick the first branch, 25 to
                        // 49 the second, and 50 to 99 add no secondary position.
                        case int i when i < 25:
                            postes_possibles[1] = 80; // meneur
                            break;
                        case int i when i < 50:
                            postes_possibles[3] = 80; // ailier
                            break;
                    }
                    break;
                case 3: // ailier
                    switch (random.Next(0, 100))
                    {
                        case int i when i < 25:
                            postes_possibles[2] = 80; // arrière
                            break;
                        case int i when i < 50:
                            postes_possibles[4] = 80; // intérieur
                            break;
                    }
                    break;
                case 4:// intérieur
                    switch (random.Next(0, 100))
                    {
                        // Here the split is uneven: draws 0 to 14 (15 %) give position 3, and
                        // draws 15 to 49 (35 %) give position 5.
                        case int i when i < 15:
                            postes_possibles[3] = 80; // ailier
                            break;
                        case int i when i < 50:
                            postes_possibles[5] = 80; // pivot
                            break;
                    }
                    break;
                case 5: // pivot
                    switch (random.Next(0, 100))
                    {
                        case int i when i < 50:
                            postes_possibles[4] = 80; // intérieur
                            break;
                    }
                    break;
            }

            return postes_possibles;
        }

        /// <summary>
        /// Détermine une date de naissance
        /// </summary>
        /// <param name="random"></param>
        /// <returns></returns>
        private DateTime RechercherDateDeNaissance(DateTime date_actuelle, Random random)
        {
            // The month is 1 to 12. The day runs from 1 up to the month's length inclusive,
            // because the exclusive upper bound is raised by one; this keeps the date valid.
            int annee = date_actuelle.Year - _age;
            int mois = random.Next(1, 13);
            int jour = random.Next(1, Date_Utils.RechercherLeNombreDeJoursDansLeMois(annee, mois) + 1);
            return new DateTime(annee, mois, jour);
        }

        /// <summary>
        /// Cette méthode crée tous les attributs du joueur
        /// </summary>
        /// <param name="_listeDesProfils"></param>
        /// <param name="random"></param>
        /// <param name="j"></param>
        private void CreerLesAttributsDuJoueur(List<LibMETIER.Joueurs.ProfilJoueur> _listeDesProfils, Random random, Joueur j)
        {
            try
            {
                ProfilJoueur profil_joueur = RechercherLeProfilDeJoueur(random, _listeDesProfils);

                // Example: if _moyenneMin is 0 and _moyenneMax is 12, the range becomes 9.5 to 12.
                double moyenne_min = (double)_moyenneMin;
                if (moyenne_min == 0)
                    moyenne_min = _moyenneMax - 2.5;

                // The level is drawn in tenths with an exclusive upper bound. With 9.5 and 12,
                // Next(95, 120) gives a level from 9.5 to 11.9; if min equals max, the level is
                // exactly that value.
                double niveau_du_joueur = (double)random.Next(Convert.ToInt32(Math.Round(moyenne_min * 10, 0)), Convert.ToInt32(Math.Round(_moyenneMax * 10f, 0))) / 10;
                double potentiel_du_joueur = (double)random.Next(Convert.ToInt32(Math.Round(_potentielMin * 10f, 0)), Convert.ToInt32(Math.Round(_potentielMax * 10f, 0))) / 10;
                j.Attributs.Attribut_potentiel = potentiel_du_joueur;
                List<byte> liste_attributs_principaux = profil_joueur.RechercherTousLesAttributsPrincipaux();
                List<byte> liste_attributs_secondaires = profil_joueur.RechercherTousLesAttributsSecondaires();
                List<byte> liste_attributs_tertiaires = profil_joueur.RechercherTousLesAttributsTertiaires();
                // Main profile attributes get floor(level) + 4, secondary ones + 2 and tertiary
                // ones + 1, each capped at 20. A level of 11.3 gives 15, 13 and 12.
                double valeur_a_donner = Math.Floor(niveau_du_joueur) + 4;
                if (valeur_a_donner > 20)
                    valeur_a_donner = 20;
                for (int i = 0; i < liste_attributs_principaux.Count; i++)
                {
                    j.Attributs.UpdateAttribut(liste_attributs_principaux[i], valeur_a_donner);
                }
                valeur_a_donner = Math.Floor(niveau_du_joueur) + 2;
                if (valeur_a_donner > 20)
                    valeur_a_donner = 20;
                for (int i = 0; i < liste_attributs_secondaires.Count; i++)
                {
                    j.Attributs.UpdateAttribut(liste_attributs_secondaires[i], valeur_a_donner);
                }
                valeur_a_donner = Math.Floor(niveau_du_joueur) + 1;
                if (valeur_a_donner > 20)
                    valeur_a_donner = 20;
                for (int i = 0; i < liste_attributs_tertiaires.Count; i++)
                {
                    j.Attributs.UpdateAttribut(liste_attributs_tertiaires[i], valeur_a_donner);
                }

                // Any attribute still at 0 after the profile pass is raised to 1, so every listed
                // attribute starts at 1 or more.
                for (int i = 0; i < Joueurs_CONSTANTES.ListeDesAttributs.Count; i++)
                {
                    double attribut_du_joueur = j.Attributs.GetAttribut(Joueurs_CONSTANTES.ListeDesAttributs[i]);
                    if (attribut_du_joueur == 0)
                        j.Attributs.UpdateAttribut(Joueurs_CONSTANTES.ListeDesAttributs[i], 1);
                }

                // Profile attributes are collected so the raising loop leaves them at the values
                // set above.
                List<byte> attributs_les_plus_recurrents = new List<byte>();
                attributs_les_plus_recurrents.AddRange(liste_attributs_principaux);
                attributs_les_plus_recurrents.AddRange(liste_attributs_secondaires);
                attributs_les_plus_recurrents.AddRange(liste_attributs_tertiaires);

                // Recomputes Moyenne from the attributes so both adjustment loops start from the
                // real average.
                j.CalculerMoyenneJoueur(true);
                int compteur = 0;
                // Raises random non-profile attributes by one, skipping index 24, until the
                // average reaches level + 0.2 or 10000 tries have passed. The drawn index itself
                // is passed as the attribute id.
                while (j.EtatCivil.Moyenne < niveau_du_joueur +0.2 && compteur < 10000)
                {
                    int choix_attribut = random.Next(0, Joueurs_CONSTANTES.ListeDesAttributs.Count);
                    if (attributs_les_plus_recurrents.Contains((byte)choix_attribut) == false && choix_attribut != 24)
                    {
                        double valeur_actuelle = j.Attributs.GetAttribut((byte)choix_attribut);
                        // Keeps Moyenne up to date incrementally as an average over 26 values. It
                        // first removes the old value, then adds the new one. Example: a Moyenne
                        // of 10 with a value of 8 becomes (260 - 8) / 25 = 10.08, and raising the
                        // value to 9 gives (252 + 9) / 26 ≈ 10.04.
                        j.EtatCivil.Moyenne = ((j.EtatCivil.Moyenne * 26) - valeur_actuelle) / 25;
                        valeur_actuelle++;

                        if (valeur_actuelle > 20)
                            valeur_actuelle = 20;

                        j.Attributs.UpdateAttribut((byte)choix_attribut, valeur_actuelle);
                        j.EtatCivil.Moyenne = ((j.EtatCivil.Moyenne * 25) + valeur_actuelle) / 26;

                    }
                    compteur++;
                }

                compteur = 0;
                // Lowers random attributes by one, with a floor of 1, until the average is at most
                // level + 0.2. Unlike the raising loop, it can also pick profile attributes and
                // index 24.
                while (j.EtatCivil.Moyenne > niveau_du_joueur + 0.2 && compteur < 10000)
                {
                    int choix_attribut = random.Next(0, Joueurs_CONSTANTES.ListeDesAttributs.Count);
                    double valeur_actuelle = j.Attributs.GetAttribut((byte)choix_attribut);
                    j.EtatCivil.Moyenne = ((j.EtatCivil.Moyenne * 26) - valeur_actuelle) / 25;
                    valeur_actuelle--;

                    if (valeur_actuelle < 1)
                        valeur_actuelle = 1;

                    j.Attributs.UpdateAttribut((byte)choix_attribut, valeur_actuelle);
                    j.EtatCivil.Moyenne = ((j.EtatCivil.Moyenne * 25) + valeur_actuelle) / 26;
                    compteur++;
                }

                // Recomputes the stored Moyenne from the final attributes, replacing the
                // incremental estimate.
                j.CalculerMoyenneJoueur(true);
            }catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Recherche le profil de joueur
        /// </summary>
        /// <param name="random"></param>
        /// <param name="_listeDesProfils"></param>
        /// <returns></returns>
        private ProfilJoueur RechercherLeProfilDeJoueur(Random random, List<LibMETIER.Joueurs.ProfilJoueur> _listeDesProfils)
        {
            ProfilJoueur profil_joueur = null;

            // With 254 and no profile matching _typeProfilId, the generator switches itself to 255
            // and picks at random; this stays in force for every later player. An empty profile
            // list yields null or throws, and the attribute step then stops with its exception
            // reported.
            switch(_typeProfil)
            {
                case 254: // Selectionné, on va chercher son profil
                    profil_joueur = _listeDesProfils.Where(u => u.Id == _typeProfilId).FirstOrDefault();
                    if (profil_joueur == null && _listeDesProfils.Count >0)
                    {
                        _typeProfil = 255;
                        profil_joueur = RechercherLeProfilDeJoueur(random, _listeDesProfils); // Si pas trouvé on cherche au hasard
                    }
                    break;
                case 255: // Au hasard
                default:
                    profil_joueur = _listeDesProfils[random.Next(0, _listeDesProfils.Count)];
                    break;
            }
            
            return profil_joueur;
        }

        /// <summary>
        /// Détermine les intérêts du joueur
        /// </summary>
        /// <param name="random"></param>
        /// <param name="j"></param>
        private void GenererLesInteretsDuJoueur(Random random, Joueur j)
        {
            try
            {
                // One of three interests (money, team renown, city) gets 5 with equal chance. One
                // of the other two, chosen at even odds, gets 2 and the last gets 0. This writes
                // into the Mental object created in the previous step.
                switch (random.Next(0, 3))
                {
                    case 0:
                        j.Mental.InteretPourArgent = 5;
                        switch (random.Next(0, 2))
                        {
                            case 0:
                                j.Mental.InteretPourRenommeeEquipe = 2;
                                j.Mental.InteretPourVille = 0;
                                break;
                            default:
                                j.Mental.InteretPourRenommeeEquipe = 0;
                                j.Mental.InteretPourVille = 2;
                                break;
                        }

                        break;
                    case 1:
                        j.Mental.InteretPourRenommeeEquipe = 5;
                        switch (random.Next(0, 2))
                        {
                            case 0:
                                j.Mental.InteretPourArgent = 2;
                                j.Mental.InteretPourVille = 0;
                                break;
                            default:
                                j.Mental.InteretPourArgent = 0;
                                j.Mental.InteretPourVille = 2;
                                break;
                        }

                        break;
                    case 2:
                    default:
                        j.Mental.InteretPourVille = 5;
                        switch (random.Next(0, 2))
                        {
                            case 0:
                                j.Mental.InteretPourArgent = 2;
                                j.Mental.InteretPourRenommeeEquipe = 0;
                                break;
                            default:
                                j.Mental.InteretPourArgent = 0;
                                j.Mental.InteretPourRenommeeEquipe = 2;
                                break;
                        }

                        break;
                }
            }catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Cette méthode crée la coiffure du joueur
        /// </summary>
        /// <param name="random"></param>
        /// <param name="j"></param>
        /// <param name="_coiffures"></param>
        private void CreerLaCoiffureEtLaCouleurDuJoueur(Random random, Joueur j, List<Coiffure> _coiffures)
        {
            try
            {
                #region Couleur de peau
                // Skin colour is drawn first because the hairstyle filter below only keeps styles
                // allowed for that colour.
                j.EtatCivil.Couleur_peau = _repartitionCouleursDePeau.RechercherCouleurDePeau(random);
                #endregion

                #region Coiffure
                // Recherche de la coiffure parmis les coiffures possibles
                List<Coiffure> coiffures_disponibles = _coiffures.Where(u => u.Sexe == _sexe && u.ListeCouleursPeauPossibles.Contains(j.EtatCivil.Couleur_peau)).ToList();
                // If no hairstyle matches the sex and skin colour, the index lookup throws.
                // Hairstyle, hair colour and beard are then left unset, and the exception is
                // reported.
                Coiffure c = coiffures_disponibles[random.Next(0, coiffures_disponibles.Count)];
                j.EtatCivil.TypeCoiffure = c.TypeCoiffure;

                // Couleur de cheveux (255 = aléatoire)
                byte couleur_de_cheveux = 255;
                // Draws up to five colours, rejecting 255, 6 and 5, which can occur when the
                // style's list contains them.
                int compteur = 0;
                if (c.ListeCouleursCheveuxPossibles.Count > 0)
                    while ((couleur_de_cheveux == 255 || couleur_de_cheveux == 6 || couleur_de_cheveux == 5) && compteur < 5)
                    {
                        couleur_de_cheveux = c.ListeCouleursCheveuxPossibles[random.Next(0, c.ListeCouleursCheveuxPossibles.Count)];

                        compteur++;
                    }

                // After five rejected draws, the first listed colour is used even if it is one of
                // those values; with no listed colours, 0 is used.
                if (couleur_de_cheveux == 255 || couleur_de_cheveux == 6 || couleur_de_cheveux == 5)
                    if (c.ListeCouleursCheveuxPossibles.Count > 0)
                        couleur_de_cheveux = c.ListeCouleursCheveuxPossibles[0];
                    else
                        couleur_de_cheveux = 0;

                j.EtatCivil.CouleurCheveux = couleur_de_cheveux;

                // Détermination de la présence ou non d'une barbe
                if (j.EtatCivil.Sexe == 0)
                {
                    // Next(0, 5) < 3 holds for 3 of 5 draws, so a male player gets a random beard
                    // 40 % of the time.
                    if (!(random.Next(0, 5) < 3))
                    {
                        j.EtatCivil.TypeBarbe = LibCONSTANTES.Humains.Coiffures_CONSTANTES.RechercherBarbeAuHasard(random);
                    }
                }
                #endregion
            }catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Cette méthode ajoute les langues parlées par le joueur
        /// </summary>
        /// <param name="random"></param>
        /// <param name="j"></param>
        private void CreerLesLanguesParleesDuJoueur(Random random, Joueur j)
        {
            try
            {
                // Every language of the country is added at level 100.
                for (int i = 0; i < _paysDuJoueur.LanguesParlees.Count; i++)
                    j.EtatCivil.LanguesParlees.Add(new LangueDuJoueur(0, _paysDuJoueur.LanguesParlees[i].IdLangue, 100));

                // When language id 2 is not already spoken, it is added 80 % of the time at a
                // level from 15 to 79.
                if (j.EtatCivil.LanguesParlees.Count(u => u.IdLangue == 2) == 0)
                {
                    if (random.Next(0, 100) < 80)
                    {
                        j.EtatCivil.LanguesParlees.Add(new LangueDuJoueur(0, 2, random.Next(15, 80)));
                    }
                }
            }catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Cette méthode crée les attributs mentaux du joueur
        /// </summary>
        /// <param name="random"></param>
        /// <param name="j"></param>
        private void CreerLesCaracteristiquesMentalesDuJoueur(Random random, Joueur j)
        {
            try
            {
                // Replaces j.Mental with a new object. Behaviour is drawn from 0 to 2, and every
                // other trait from 1 to 20 inclusive.
                j.Mental = new JoueurMental()
                {
                    Caractere_comportement = Convert.ToByte(random.Next(0, 3)),
                    Loyaute = Convert.ToByte(random.Next(1, 21)),
                    Travail = random.Next(1, 21),
                    Comprehension = random.Next(1, 21),
                    Confiance = random.Next(1, 21),
                    Sociabilite = random.Next(1, 21),
                    BesoinSociabilite = random.Next(1, 21),
                    Patience = random.Next(1, 21),
                    Diplomatie = random.Next(1, 21),
                };
            }catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Cette méthode crée les aptitudes main du joueur
        /// </summary>
        /// <param name="random"></param>
        /// <returns></returns>
        private byte[] RechercherAptitudesMains(Random random)
        {
            // Exactly one hand gets 100: index 1 (used as the right hand) 90 % of the time,
            // otherwise index 0 (the left).
            byte[] mains = new byte[2];
            if (random.Next(0, 100) < 90)
            {
                mains[1] = 100;
            }
            else
            {
                mains[0] = 100;
            }

            return mains;
        }

        /// <summary>
        /// Cette méthode recherche le poid du joueur suivant son poste et sa taille
        /// </summary>
        /// <param name="poste_principal"></param>
        /// <param name="taille"></param>
        /// <param name="random"></param>
        /// <returns></returns>
        private Int16 RechercherPoids(byte poste_principal, byte taille, Random random)
        {
            Int16 poids = 80;
            switch (_sexe)
            {
                case 0: // homme
                    // Base weight for a man: height - 100 - (height - 150) / 4, rounded to even. A
                    // height of 200 gives 87.5, which rounds to 88. Position 3 then adds 0 to 9,
                    // and positions 4 and 5 add 0 to 19.
                    poids = Convert.ToInt16(Math.Round(taille - 100 - ((taille - 150) / 4.0), 0));
                    if (poste_principal == 3)
                        poids += (Int16)random.Next(0, 10);
                    else if (poste_principal == 4 || poste_principal == 5)
                        poids += (Int16)random.Next(0, 20);
                    break;
                case 1: // femme
                    // For a woman the divisor is 2.5: a height of 180 gives 180 - 100 - 12 = 68.
                    // Position 3 then adds 0 to 6, and positions 4 and 5 add 0 to 14.
                    poids = Convert.ToInt16(Math.Round(taille - 100 - ((taille - 150) / 2.5), 0));
                    if (poste_principal == 3)
                        poids += (Int16)random.Next(0, 7);
                    else if (poste_principal == 4 || poste_principal == 5)
                        poids += (Int16)random.Next(0, 15);
                    break;
            }

            return poids;
        }

        /// <summary>
        /// Cette méthode crée la renommée nationale
        /// </summary>
        /// <param name="random"></param>
        /// <returns></returns>
        private byte RechercherRenommeeNationale(Random random)
        {
            // Each division below the first removes 5 points, clamped to 1 to 20. Division 1 gives
            // 20, division 2 gives 15, division 4 gives 5, and division 5 gives 0, which is raised
            // to 1.
            double renomme_nationale = Math.Round(20.0 - ((double)(_divisionCompetition - 1) * 5.0), 0);
            if (renomme_nationale < 1)
                renomme_nationale = 1;
            else if (renomme_nationale > 20)
                renomme_nationale = 20;

            return Convert.ToByte(renomme_nationale);
        }

        /// <summary>
        /// Cette méthode crée la renommée mondiale du joueur
        /// </summary>
        /// <param name="random"></param>
        /// <returns></returns>
        private byte RechercherRenommeeMondiale(Random random)
        {
            // Competition reputation divided by 5, rounded and clamped to 1 to 20. A reputation of
            // 100 gives 20, 3 gives 1, and 2 rounds to 0, which is raised to 1.
            byte renomme_monde = Convert.ToByte(Math.Round((double)_reputationCompetition / 5.0, 0));
            if (renomme_monde < 1)
                renomme_monde = 1;
            else if (renomme_monde > 20)
                renomme_monde = 20;

            return renomme_monde;
        }
    }
}
