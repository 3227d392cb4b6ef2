/*
 * Describes sentences whose text contains placeholder tokens, each tied by a LinkSentence to a
 * game entity through a type code and the entity's id. ReplaceIndexes renumbers the placeholders
 * across a batch of sentences, using a counter per kind that the caller supplies and gets back
 * decremented. It rewrites both the sentence text and each link's token.
 */
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace LibMETIER.IHM
{
    /// <summary>
    /// Représente un lien à l'intérieur d'une phrase.
    /// </summary>
    [Serializable]
    public class LinkSentence
    {
        /// <summary>
        /// Link kind codes set by the typed constructors: 1 player, 2 team, 4 competition, 5 match,
        /// 6 competition with phase. ReplaceIndexes also counts 3 as a coach, a code that only the
        /// generic constructor can set.
        /// </summary>
        private byte _type;
        private string _texteARemplacer;
        private string _texteDeRemplacement;
        /// <summary>
        /// Stores the entity's id, not the entity itself. Type 6 instead stores an object array
        /// holding the competition id and then the phase id, and the generic constructor stores
        /// whatever it is given.
        /// </summary>
        private object _objetAssocie;
        private bool _useAbbreviation;

        public LinkSentence(string texte_a_remplacer, string texte_de_remplacement, Competition competition, bool use_abbreviation = false)
        {
            _type = 4;
            _objetAssocie = competition.Id;
            _texteARemplacer = texte_a_remplacer;
            _texteDeRemplacement = texte_de_remplacement;
            _useAbbreviation = use_abbreviation;
        }

        public LinkSentence(string texte_a_remplacer, string texte_de_remplacement, Equipe equipe, bool use_abbreviation = false)
        {
            _type = 2;
            _objetAssocie = equipe.IdEquipe;
            _texteARemplacer = texte_a_remplacer;
            _texteDeRemplacement = texte_de_remplacement;
            _useAbbreviation = use_abbreviation;
        }

        public LinkSentence(string texte_a_remplacer, string texte_de_remplacement, Joueur player, bool use_abbreviation = false)
        {
            _type = 1;
            _objetAssocie = player.EtatCivil.IdJoueur;
            _texteARemplacer = texte_a_remplacer;
            _texteDeRemplacement = texte_de_remplacement;
            _useAbbreviation = use_abbreviation;
        }

        public LinkSentence(string texte_a_remplacer, string texte_de_remplacement, CalendrierMatch cm, bool use_abbreviation = false)
        {
            _type = 5;
            _objetAssocie = cm.IdMatch;            
            _texteARemplacer = texte_a_remplacer;
            _texteDeRemplacement = texte_de_remplacement;
            _useAbbreviation = use_abbreviation;
        }

        /// <summary>
        /// Accepts any type code, with no check that objectAssociated matches it.
        /// </summary>
        public LinkSentence(string texte_a_remplacer, string texte_de_remplacement, object objectAssociated, byte type, bool use_abbreviation = false)
        {
            _type = type;
            _objetAssocie = objectAssociated;
            _texteARemplacer = texte_a_remplacer;
            _texteDeRemplacement = texte_de_remplacement;
            _useAbbreviation = use_abbreviation;
        }

        public LinkSentence(string texte_a_remplacer, string texte_de_remplacement, Competition competition, PhaseCompetition phase, bool use_abbreviation = false)
        {
            // A null phase produces the same link as the competition-only constructor: type 4 with
            // the competition id.
            if(phase == null)
            {
                _type = 4;
                _objetAssocie = competition.Id;
                _texteARemplacer = texte_a_remplacer;
                _texteDeRemplacement = texte_de_remplacement;
            }
            else
            {
                _type = 6;
                _objetAssocie = new object[] { competition.Id, phase.Id };
                _texteARemplacer = texte_a_remplacer;
                _texteDeRemplacement = texte_de_remplacement;
            }
            _useAbbreviation = use_abbreviation;
        }

        public override string ToString()
        {
            return TexteARemplacer + " - " + TexteDeRemplacement;
        }

        /// <summary>
        /// Type de lien.
        /// </summary>
        public byte TypeLien { get { return _type; } }

        /// <summary>
        /// Texte à remplacer dans le texte pour ce lien.
        /// </summary>
        public string TexteARemplacer { get { return _texteARemplacer; } set { _texteARemplacer = value; } }

        /// <summary>
        /// Texte de remplacement pour ce lien.
        /// </summary>
        public string TexteDeRemplacement { get { return _texteDeRemplacement; } }

        /// <summary>
        /// ID de l'equipe, joueur, match ou competition impactée;
        /// tableau (id competition, id phase) pour une phase;
        /// </summary>
        public object ObjetAssocie { get { return _objetAssocie; } }

        public bool UseAbbreviation { get { return _useAbbreviation; } }
    }

    /// <summary>
    /// Sentence s'occupant du texte des IHM.
    /// Elle peut ainsi ensuite generer des liens hypertextes, avec des evenements.
    /// </summary>
    [Serializable]
    public class Sentence
    {
        private const string nomClasse = "Sentence";

        private string _key;
        private string _text;
        private List<LinkSentence> _links;
        private object _tag;

        public Sentence()
        {
            // An empty key makes Text return the stored text instead of a localized resource.
            _key = String.Empty;
            _text = String.Empty;
            _tag = 0;
            _links = new List<LinkSentence>();
        }

        public Sentence(string key, string text)
        {
            _key = key;
            _text = text;
            _tag = 0;
            _links = new List<LinkSentence>();
        }

        public List<LinkSentence> Links { get { return _links; } }

        /// <summary>
        /// Texte derniere phrase, avec liens en bleu soulignés.
        /// </summary>
        public string Text { get { if (_key.Length > 0) return LibLOCA.Localisation.GetStringFromResources(_key); else return _text; } set { _text = value; _key = String.Empty; } }

        /// <summary>
        /// Setting Key does not clear _text; a non-empty key takes precedence in Text. A null key
        /// makes the Text getter throw when it reads Length.
        /// </summary>
        public string Key { get { return _key; } set { _key = value; } }

        public object Tag { get { return _tag; } set { _tag = value; } }

        /// <summary>
        /// The counters are passed by ref and decremented once per link of the matching kind.
        /// Numbering therefore continues from one sentence to the next, and the caller sees the
        /// values left after the batch. An exception at any link is logged and stops the whole
        /// batch, keeping the rewrites made before it.
        /// </summary>
        public static void ReplaceIndexes(List<Sentence> _sentences, ref int index_equipes, ref int index_competitions, ref int index_scores, ref int index_coachs, ref int index_joueurs)
        {
            try
            {
                for (int h = 0; h < _sentences.Count; h++)
                {
                    for (int i = 0; i < _sentences[h].Links.Count; i++)
                    {
                        string texte = _sentences[h].Links[i].TexteARemplacer;
                        // The first two characters of the token become the prefix of the new
                        // token, and a token shorter than two characters makes Substring throw.
                        // Example: token "JPLAYER" of type 1 with index_joueurs 3 becomes "JP3",
                        // and the counter drops to 2.
                        string substringintexte = texte.Substring(0, 2);

                        string remplace = string.Empty;

                        // An unknown type code leaves remplace empty, so the token is deleted from
                        // the text and the link's token becomes empty.
                        switch (_sentences[h].Links[i].TypeLien)
                        {
                            case 3:
                                remplace = substringintexte + index_coachs;
                                index_coachs--;
                                break;
                            case 4:
                            case 6:
                                remplace = substringintexte + index_competitions;
                                index_competitions--;
                                break;
                            case 1:
                                remplace = substringintexte + index_joueurs;
                                index_joueurs--;
                                break;
                            case 2:
                                remplace = substringintexte + index_equipes;
                                index_equipes--;
                                break;
                            case 5:
                                remplace = substringintexte + index_scores;
                                index_scores--;
                                break;
                        }
                        // Matches the token, ignoring case, only when the start or a space or one
                        // of , ) ( ; - : . ' comes before it and one of those or the end comes
                        // after it. The token is inserted without escaping, so any regex
                        // metacharacters in it act as pattern syntax.
                        string regexPattern = @"(?:(?<=^|(\s|,|\)|\(|;|-|:|\.|'))(?=\S|$)|(?<=^|\S)(?=\s|$))" + texte + @"(?:(?<=^|(\s))(?=\S|$)|(?<=^|\S)(?=(\s|,|\)|\(|;|-|:|\.|')|$))";

                        // Reading Text resolves a key to its localized string, and writing Text
                        // clears the key, so a keyed sentence becomes a plain-text sentence here.
                        _sentences[h].Text = Regex.Replace(_sentences[h].Text, regexPattern, remplace, RegexOptions.IgnoreCase);
                        // Keeps the link's token equal to the token now present in the rewritten
                        // text.
                        _sentences[h].Links[i].TexteARemplacer = remplace;
                    }
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, "Sentence > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("ReplaceIndexes"));
            }
        }
    }
}
