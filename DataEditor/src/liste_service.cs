/*
 * Filters lists of players, club competitions, club teams, coaches and cities by a set of search
 * words, ignoring case and accents. Each overload keeps an item only when every word appears
 * inside at least one of its name fields, and keeps the list's order. The RemoveDiacritics helpers
 * normalise both the words and the names before the substring test. A Comparison delegate is also
 * exposed for sorting players by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LibMETIER.Joueurs;
using LibMETIER.Coachs;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Geographie;


namespace DataEditor
{
    public class liste_service
    {
        /// <summary>
        /// Decomposes to FormD so an accented letter becomes a base letter plus a NonSpacingMark,
        /// drops those marks, then recomposes; for example "Évian" becomes "Evian".
        /// </summary>
        private static string RemoveDiacritics(string text)
        {
            return string.Concat(
                from ch in text.Normalize(NormalizationForm.FormD)
                where System.Globalization.CharUnicodeInfo.GetUnicodeCategory(ch) !=
                      System.Globalization.UnicodeCategory.NonSpacingMark
                select ch
            ).Normalize(NormalizationForm.FormC);
        }

        /// <summary>
        /// Rewrites the caller's array in place and returns that same array, so the search words
        /// passed to TrierSelonNom come back accent-free.
        /// </summary>
        private static String[] RemoveDiacritics(String[] texts)
        {
            for (var i = 0; i < texts.Length; i++)
            {
                texts[i] = RemoveDiacritics(texts[i]);
            }

            return texts;
        }

        /// <summary>
        /// Suitable for List&lt;Joueur&gt;.Sort; orders ascending by EtatCivil.IdJoueur using its
        /// CompareTo.
        /// </summary>
        public static Comparison<Joueur> TrierJoueurParIdAsc = delegate(Joueur p1, Joueur p2)
        {
            return p1.EtatCivil.IdJoueur.CompareTo(p2.EtatCivil.IdJoueur);
        };

        /// <summary>
        /// A player matches when each word is found in either the last name or the first name. For
        /// example, words {"jean","dup"} keep a player with first name "Jean" and last name
        /// "Dupont". An empty word array keeps every player.
        /// </summary>
        public static List<Joueur> TrierSelonNom(string[] nom, List<Joueur> amj)
        {
            List<Joueur> aJoueursRetour = new List<Joueur>();
            nom = RemoveDiacritics(nom);

            for (int i = 0; i < amj.Count; i++)
            {
                int j = 0;
                Boolean bajouter = true;
                while (j < nom.Length)
                {
                    // The name is lowercased before accents are stripped, and the word is
                    // lowercased after. Both end up lowercase and accent-free, so "Éric" matches
                    // "eric".
                    if (!RemoveDiacritics(amj[i].EtatCivil.Joueur_nom.ToLower()).Contains(nom[j].ToLower()) &&
                        !RemoveDiacritics(amj[i].EtatCivil.Joueur_prenom.ToLower()).Contains(nom[j].ToLower()))
                    {
                        // One missing word is enough to reject the item, but the loop still checks
                        // the remaining words.
                        bajouter = false;
                    }
                    j++;
                }

                if (bajouter)
                {
                    aJoueursRetour.Add(amj[i]);
                }
            }

            return aJoueursRetour;
        }

        /// <summary>
        /// Competitions have a single searchable field, so every word must occur in NomCompetition
        /// itself.
        /// </summary>
        public static List<CompetitionClub> TrierSelonNom(string[] nom, List<CompetitionClub> amj)
        {
            List<CompetitionClub> aJoueursRetour = new List<CompetitionClub>();
            nom = RemoveDiacritics(nom);

            for (int i = 0; i < amj.Count; i++)
            {
                int j = 0;
                Boolean bajouter = true;
                while (j < nom.Length)
                {
                    if (!RemoveDiacritics(amj[i].NomCompetition.ToLower()).Contains(nom[j].ToLower()))
                    {
                        bajouter = false;
                    }
                    j++;
                }

                if (bajouter)
                {
                    aJoueursRetour.Add(amj[i]);
                }
            }

            return aJoueursRetour;
        }

        /// <summary>
        /// A team matches when each word occurs in either its short name or its full name.
        /// </summary>
        public static List<EquipeClub> TrierSelonNom(string[] nom, List<EquipeClub> amj)
        {
            int i = 0;
            try
            {
                List<EquipeClub> aJoueursRetour = new List<EquipeClub>();
                nom = RemoveDiacritics(nom);

                for ( i = 0 ; i < amj.Count; i++ )
                {
                    int j = 0;
                    Boolean bajouter = true;
                    while ( j < nom.Length )
                    {
                        if ( !RemoveDiacritics( amj[i].NomCourtEquipe.ToLower() ).Contains(nom[j].ToLower()) &&
                             !RemoveDiacritics( amj[i].NomEquipe.ToLower() ).Contains(nom[j].ToLower()))
                        {
                            bajouter = false;
                        }
                        j++;
                    }

                    if (bajouter)
                    {
                        aJoueursRetour.Add(amj[i]);
                    }
                }

                return aJoueursRetour;
            }

            catch (Exception e)
            {
                // Any exception raised while filtering is reported through calculs.Erreur with its
                // message, and null is returned instead of a list. Callers must check for null
                // before using the result.
                calculs.Erreur("Pb trier selon nom equipe" + e.Message);
                return null;
            }
            
        }

        /// <summary>
        /// Same rule applied to a coach's Nom and Prenom.
        /// </summary>
        public static List<Coach> TrierSelonNom(string[] nom, List<Coach> amj)
        {
            List<Coach> aJoueursRetour = new List<Coach>();
            nom = RemoveDiacritics(nom);

            for (int i = 0; i < amj.Count; i++)
            {
                int j = 0;
                Boolean bajouter = true;
                while (j < nom.Length)
                {
                    if( ! RemoveDiacritics( amj[i].Nom.ToLower() ).Contains(nom[j].ToLower()) &&
                        ! RemoveDiacritics( amj[i].Prenom.ToLower() ).Contains(nom[j].ToLower()))
                    {
                        bajouter = false;
                    }
                    j++;
                }

                if (bajouter)
                {
                    aJoueursRetour.Add(amj[i]);
                }
            }

            return aJoueursRetour;
        }

        /// <summary>
        /// A city matches when each word occurs in either its English or its French name. This lets
        /// a search for "londres" or "london" find the same city.
        /// </summary>
        public static List<Ville> TrierSelonNom(string[] nom, List<Ville> amj)
        {
            List<Ville> aJoueursRetour = new List<Ville>();
            nom = RemoveDiacritics(nom);

            for (int i = 0; i < amj.Count; i++)
            {
                int j = 0;
                Boolean bajouter = true;
                while (j < nom.Length)
                {
                    if (!RemoveDiacritics(amj[i].NomVilleEn.ToLower()).Contains(nom[j].ToLower()) &&
                        !RemoveDiacritics(amj[i].NomVilleFr.ToLower()).Contains(nom[j].ToLower()))
                    {
                        bajouter = false;
                    }
                    j++;
                }

                if (bajouter)
                {
                    aJoueursRetour.Add(amj[i]);
                }
            }

            return aJoueursRetour;
        }
    }
}
