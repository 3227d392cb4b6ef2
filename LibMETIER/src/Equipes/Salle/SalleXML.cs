/*
 * Holds one arena as three XML trees: properties (fittings, stands, prices), attendance and
 * takings. Typed getters and setters read and change attributes or text nodes inside those trees
 * in place. An instance is filled from a DYN_salle row whose three columns are decompressed and
 * parsed, from an already positioned reader row, from raw XML strings, or from the default
 * templates when the team id is 0. Static init methods build those templates, either per division
 * or from capacity, budget and championship standing. Stand data is addressed by ring id and one
 * of the eight direction names that the properties and attendance templates share; the updated
 * trees are read back through the *Str properties.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.IHM;
using LibCONSTANTES.Equipes;
using LibTRANSVERSE.Helper;
using UnityEngine;
using LibCONSTANTES.Competitions;

namespace LibMETIER.Equipes.Salle
{
    public class SalleXML
    {
        const string nomClasse = "SalleXML";
        /// <summary>
        /// Shared by every instance and every static init method, so numbers are written and parsed
        /// with '.' as decimal separator whatever the machine locale; for example 2.5 is stored as
        /// "2.5" and parsed back as 2.5. The field is public and not readonly, so assigning another
        /// culture changes how all later reads and writes format numbers, while values already
        /// stored keep the old format.
        /// </summary>
        public static CultureInfo cultureInfo = CultureInfo.InvariantCulture;
        /// <summary>
        /// Root of the properties tree, named salle by the templates, with children panneaux,
        /// ecrans, vestiaires, buvettes, boutiques, animations and tribunes. It stays null when the
        /// stored propriete text decompresses to an empty string or when the three-string
        /// constructor gets an empty argument; every getter and setter on it then throws
        /// NullReferenceException.
        /// </summary>
        private XElement proprietesXML;
        /// <summary>
        /// Root of the attendance tree: an nbMatch counter, a dernier section holding the opponent
        /// name and per-stand counts of the latest match, and a moyenne section with per-stand
        /// averages. Both sections use the same couronne id and direction layout as the tribunes
        /// element of the properties tree, which is what lets the stand loops index both trees with
        /// the same pair.
        /// </summary>
        private XElement affluenceXML;
        /// <summary>
        /// Root of the takings tree, with one child per income or cost group (boutiques, buvettes,
        /// tribunes, animations) and a total group with in, out and total. Values are stored as
        /// element text, not as attributes, which is why its getters read Element(...).Value rather
        /// than Attribute(...).Value.
        /// </summary>
        private XElement recettesXML;
        private string nom_salle;
        private int idEquipe;
        private int _id_salle;
        private int id_ville;
        /// <summary>
        /// Serializes the current in-memory properties tree, so any setter already applied is
        /// included. Returns an empty string rather than null when no tree was loaded, letting
        /// callers store or compare the result without a null check. AffluenceStr and RecettesStr
        /// below follow the same rule for the other two trees.
        /// </summary>
        public string ProprietesStr
        {
            get
            {
                if (proprietesXML != null)
                    return proprietesXML.ToString();
                return string.Empty;
            }
        }
        public string AffluenceStr
        {
            get
            {
                if (affluenceXML != null)
                    return affluenceXML.ToString();
                return string.Empty;
            }
        }
        public string RecettesStr
        {
            get
            {
                if (recettesXML != null)
                    return recettesXML.ToString();
                return string.Empty;
            }
        }

        public string NomSalle
        {
            get
            {
                return nom_salle;
            }
            set
            {
                nom_salle = value;
            }
        }

        public int IdEquipe
        {
            get
            {
                return idEquipe;
            }
            set
            {
                idEquipe = value;
            }
        }

        public int IdSalle
        {
            get
            {
                return _id_salle;
            }
            set
            {
                _id_salle = value;
            }
        }

        /// <summary>
        /// Read-only from outside: the value comes only from the id_ville column of a database row
        /// or from the constructor argument of the three-string constructor. The default path taken
        /// when the team id is 0 never assigns it, so it stays 0 there.
        /// </summary>
        public int IdVille
        {
            get
            {
                return id_ville;
            }

        }
        
		public bool AffluencesFaites
        {
            get;
            set;
        }
        
        /// <summary>
        /// Loads a stored arena by id_salle. A team id of 0 skips the database and copies name and
        /// trees from a freshly built default arena. Any exception, from the query, decompression
        /// or XML parsing, is logged and swallowed, so the object can come back with null trees;
        /// callers cannot rely on an exception to detect a failed load.
        /// </summary>
        public SalleXML(int idEquipe, int id_salle)
        {
            try
            {
                LibBDD.DatabaseInfos currentSQLiteConnexion;
                this.IdEquipe = idEquipe;
                this._id_salle = id_salle;
                // Team id 0 takes the template path: the default object is built by
                // initDefaultSalle and only its name and three element references are copied. The
                // element objects themselves are shared with that temporary instance, not cloned,
                // which is harmless because the temporary is discarded right away.
                if (idEquipe == 0)
                {
                    SalleXML defSalle = initDefaultSalle(0, id_salle);
                    nom_salle = defSalle.NomSalle;
                    proprietesXML = defSalle.proprietesXML;
                    affluenceXML = defSalle.affluenceXML;
                    recettesXML = defSalle.recettesXML;

                }
                else
                {
                    // Item1 of the returned value is used as the SQLite connection for the
                    // command; Item2 decides further down whether resetCurrentSQLiteConnection is
                    // called once reading is finished.
                    currentSQLiteConnexion = Connexion_Bdd.getCurrentSQLiteConnection();
                    // The id is passed as a bound parameter, not concatenated into the SQL text,
                    // so the value is sent to SQLite separately from the statement.
                    using (SQLiteCommand r1 = new SQLiteCommand("SELECT * FROM DYN_salle WHERE id_salle = @id_salle", currentSQLiteConnexion.Item1))
                    {
                        r1.Parameters.AddWithValue("@id_salle", _id_salle);
                        using (SQLiteDataReader r2 = r1.ExecuteReader())
                        {
                            // Each row read overwrites the fields, so if several rows share this
                            // id_salle the last one returned wins; with no row at all the trees
                            // stay null and id_ville stays 0.
                            while (r2.Read())
                            {
                                // The three XML columns are stored compressed;
                                // String_Utils.DecompressString turns each back into XML text
                                // before XElement.Parse. The propriete column alone decides
                                // whether anything is parsed: when it decompresses to an empty
                                // string, affluence, recettes and the stadium name are not read
                                // from that row either.
                                string tempProp = System.Convert.ToString(r2["propriete"]);
                                 string unCompress = LibTRANSVERSE.Helper.String_Utils.DecompressString(tempProp);
                                if(unCompress.Length > 0)
                                {
                                    proprietesXML = XElement.Parse(unCompress);
                                    affluenceXML = XElement.Parse(LibTRANSVERSE.Helper.String_Utils.DecompressString(System.Convert.ToString(r2["affluence"])));
                                    recettesXML = XElement.Parse(LibTRANSVERSE.Helper.String_Utils.DecompressString(System.Convert.ToString(r2["recettes"])));
                                    nom_salle = System.Convert.ToString(r2["nom_stade"]);
                                    
                                }
                                // Read outside the length test, so the city id is taken from the
                                // row even when the XML columns are empty and the trees are left
                                // unset.
                                id_ville = System.Convert.ToInt32(r2["id_ville"]);                              
                            }
                            r2.Close();
                        }
                    }
                    // When Item2 is true the shared connection is reset after use, so this
                    // constructor leaves the connection as it found it; when it is false the
                    // connection is left open for other callers.
                    if (currentSQLiteConnexion.Item2)
                        Connexion_Bdd.resetCurrentSQLiteConnection();
                }
  
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }
        
        /// <summary>
        /// Builds an arena from the row the reader is currently on, so the caller must already have
        /// called Read and got true. The reader is neither advanced nor closed here. IdEquipe is
        /// not taken from the row and stays 0 until set through its property. Exceptions are logged
        /// and swallowed like in the id-based constructor.
        /// </summary>
        public SalleXML(SQLiteDataReader r2)
        {
            try
            {
                nom_salle = System.Convert.ToString(r2["nom_stade"]);
                string tempProp = System.Convert.ToString(r2["propriete"]);
                string unCompress = LibTRANSVERSE.Helper.String_Utils.DecompressString(tempProp);

                // Same rule as the database constructor: an empty decompressed propriete leaves
                // all three trees null, while the name, id_salle and id_ville are still taken from
                // the row.
                if (unCompress.Length > 0)
                {
                    proprietesXML = XElement.Parse(unCompress);
                    affluenceXML=XElement.Parse(LibTRANSVERSE.Helper.String_Utils.DecompressString(System.Convert.ToString(r2["affluence"])));
                    recettesXML=XElement.Parse(LibTRANSVERSE.Helper.String_Utils.DecompressString(System.Convert.ToString(r2["recettes"])));
                    
                }
                _id_salle=System.Convert.ToInt32(r2["id_salle"]);
                id_ville = System.Convert.ToInt32(r2["id_ville"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Sets the identifiers and name directly and parses the three XML strings. Used by
        /// initDefaultSalle with template strings. No exception is caught here, so malformed XML
        /// throws XmlException to the caller, and a null string throws on the Length check.
        /// </summary>
        public SalleXML(int id_equipe, int id_salle, string nom, string proprieteXML, string affluenceXML1, string recettesXML1, int id_ville)
        {
            this.idEquipe = id_equipe;
            this._id_salle = id_salle;
            this.nom_salle = nom;
            this.id_ville = id_ville;
            // All three strings must be non-empty before any of them is parsed; if even one is
            // empty, none of the trees is set and every tree-based getter will then throw. For
            // example a valid properties string with an empty recettes string leaves proprietesXML
            // null as well.
            if (proprieteXML.Length > 0 && affluenceXML1.Length > 0 && recettesXML1.Length > 0)
            {
                this.proprietesXML = XElement.Parse(proprieteXML);
                this.affluenceXML = XElement.Parse(affluenceXML1);
                this.recettesXML = XElement.Parse(recettesXML1);
            }
        }

        #region Get


        /// <summary>
        /// Retourne le nom du stade.
        /// </summary>
        /// <returns></returns>
        public string getStadiumName()
        {
            // Returns the same field as NomSalle; setStadiumName below writes it through that
            // property, so both pairs stay in step.
            return nom_salle;
        }

        /// <summary>
        /// Recupere la gamme des panneaux publicitaires.
        /// </summary>
        /// <returns>
        /// 0 - aucun, 1 - moyen, 2 - top
        /// </returns>
        public int getPanneauGamme()
        {
            // Reads the gamme attribute of panneaux as an integer; the templates write it from a
            // Salles_CONSTANTES.Panneaux value, or 0 when a capacity-built arena is too small. A
            // missing panneaux element or a non-integer value throws.
            XElement panneaux = proprietesXML.Element("panneaux");
            return int.Parse(panneaux.Attribute("gamme").Value);
        }

        /// <summary>
        /// Recupere le nombre d'écrans.
        /// </summary>
        /// <returns>0 - aucun, 1 - moyen, 2 - top</returns>
        public decimal getNbEcran()
        {
            // Parsed as decimal to match setNbEcran, which accepts a decimal and writes it with
            // the invariant culture, so a value like "1.5" round-trips even though the templates
            // only write whole numbers.
            XElement nb = proprietesXML.Element("ecrans");
            return decimal.Parse(nb.Attribute("nbEcrans").Value, cultureInfo);
        }

        /// <summary>
        /// Recupere la présence de casiers.
        /// </summary>
        /// <param name="equipe">Doit contenir locaux ou visiteurs</param>
        /// <returns></returns>
        public bool getVestiairePresenceCasiers(string equipe)
        {
            // equipe selects the child of vestiaires and must be exactly "locaux" or "visiteurs",
            // the names the templates create; any other name makes Element return null and the
            // chained call throw NullReferenceException. The other locker-room getters and setters
            // follow the same rule.
            string val = proprietesXML.Element("vestiaires").Element(equipe).Element("casiers").Attribute("presence").Value;
            // The comparison is case-sensitive against bool.TrueString ("True"); the templates
            // write bool.TrueString or bool.FalseString and the setters write bool.ToString(),
            // which gives the same capitalised text, so values written by this class always
            // compare correctly.
            return val.Equals(bool.TrueString) ? true : false; 
        }

        /// <summary>
        /// Recupere la présence de jacuzzis.
        /// </summary>
        /// <param name="equipe">Doit contenir locaux ou visiteurs</param>
        /// <returns></returns>
        public bool getVestiairePresenceJacuzzis(string equipe)
        {
            string val = proprietesXML.Element("vestiaires").Element(equipe).Element("jacuzzis").Attribute("presence").Value;
            return val.Equals(bool.TrueString) ? true : false;
        }

        /// <summary>
        /// Recupere la présence de douches.
        /// </summary>
        /// <param name="equipe">Doit contenir locaux ou visiteurs</param>
        /// <returns></returns>
        public bool getVestiairePresenceDouches(string equipe)
        {
            string val = proprietesXML.Element("vestiaires").Element(equipe).Element("douches").Attribute("presence").Value;
            return val.Equals(bool.TrueString) ? true : false;
        }

        /// <summary>
        /// Recupere la présence de tableau tactique.
        /// </summary>
        /// <param name="equipe">Doit contenir locaux ou visiteurs</param>
        /// <returns></returns>
        public bool getVestiairePresenceTableau(string equipe)
        {
            string val = proprietesXML.Element("vestiaires").Element(equipe).Element("tableau").Attribute("presence").Value;
            return val.Equals(bool.TrueString) ? true : false;
        }

        /// <summary>
        /// Recupere la gamme du tableau tactique.
        /// </summary>
        /// <param name="equipe">Doit contenir locaux ou visiteurs</param>
        /// <returns></returns>
        public int getVestiaireGammeTableau(string equipe)
        {
            // Returns the numeric grade stored by the templates from Salles_CONSTANTES.Assortiment
            // values; int.Parse with the current culture is enough because the stored text is a
            // plain integer with no separators.
            string val = proprietesXML.Element("vestiaires").Element(equipe).Element("tableau").Attribute("gamme").Value;
            return int.Parse(val);
        }
        /// <summary>
        /// Recupere la gamme des douches.
        /// </summary>
        /// <param name="equipe">Doit contenir locaux ou visiteurs</param>
        /// <returns></returns>
        public int getVestiaireGammeDouches(string equipe)
        {
            string val = proprietesXML.Element("vestiaires").Element(equipe).Element("douches").Attribute("gamme").Value;
            return int.Parse(val);
        }

        /// <summary>
        /// Recupere la gamme des casiers.
        /// </summary>
        /// <param name="equipe">Doit contenir locaux ou visiteurs</param>
        /// <returns></returns>
        public int getVestiaireGammeCasiers(string equipe)
        {
            string val = proprietesXML.Element("vestiaires").Element(equipe).Element("casiers").Attribute("gamme").Value;
            return int.Parse(val);
        }

        /// <summary>
        /// Recupere la gamme des jacuzzis.
        /// </summary>
        /// <param name="equipe">Doit contenir locaux ou visiteurs</param>
        /// <returns></returns>
        public int getVestiaireGammeJacuzzis(string equipe)
        {
            string val = proprietesXML.Element("vestiaires").Element(equipe).Element("jacuzzis").Attribute("gamme").Value;
            return int.Parse(val);
        }

        /// <summary>
        /// Recupere le nombre de boutiques.
        /// </summary>
        /// <returns></returns>
        public int getNbBoutiques()
        {
            // The stored value is parsed as a double before converting because setNbBoutiques
            // writes a decimal that may carry a fractional part. Convert.ToInt32 rounds half to
            // even: "2.5" gives 2, "3.5" gives 4, "2.6" gives 3.
            string val = proprietesXML.Element("boutiques").Attribute("nbBoutiques").Value;
            return Convert.ToInt32(double.Parse(val,cultureInfo));
        }

        /// <summary>
        /// Recupere le prix des maillots.
        /// </summary>
        /// <returns></returns>
        public double getBoutiquesPrixMaillot()
        {
            // Prices are written by the templates and setters with the invariant culture, so
            // parsing with the same culture reads "50" as 50 and "2.5" as 2.5 regardless of the
            // machine locale; the other shop and refreshment price getters use the same pattern.
            string val = proprietesXML.Element("boutiques").Attribute("prixMaillot").Value;
            return double.Parse(val, cultureInfo);
            
        }

        /// <summary>
        /// Recupere le prix des écharpes.
        /// </summary>
        /// <returns></returns>
        public double getBoutiquesPrixEcharpe()
        {
            string val = proprietesXML.Element("boutiques").Attribute("prixEcharpe").Value;
            return double.Parse(val, cultureInfo);
        }

        /// <summary>
        /// Recupere le prix des casquettes.
        /// </summary>
        /// <returns></returns>
        public double getBoutiquesPrixCasquette()
        {
            string val = proprietesXML.Element("boutiques").Attribute("prixCasquette").Value;
            return double.Parse(val, cultureInfo);
        }

        /// <summary>
        /// Recupere le prix des ballons.
        /// </summary>
        /// <returns></returns>
        public double getBoutiquesPrixBallon()
        {
            string val = proprietesXML.Element("boutiques").Attribute("prixBallon").Value;
            return double.Parse(val, cultureInfo);
        }
        /// <summary>
        /// Recupere le nombre de buvette.
        /// </summary>
        /// <returns></returns>
        public int getNbBuvettes()
        {
            // Same double-then-round conversion as getNbBoutiques, because setNbBuvettes also
            // stores a decimal; for example a stored "4.5" comes back as 4.
            string val = proprietesXML.Element("buvettes").Attribute("nbBuvettes").Value;
            return Convert.ToInt32(double.Parse(val,cultureInfo));

        }
        /// <summary>
        /// Recupere le prix du soda
        /// </summary>
        /// <returns></returns>
        public double getBuvettePrixSoda()
        {
            string val = proprietesXML.Element("buvettes").Attribute("prixSoda").Value;
            return double.Parse(val, cultureInfo);
        }

        /// <summary>
        /// Recupere le prix de la biere.
        /// </summary>
        /// <returns></returns>
        public double getBuvettePrixBiere()
        {
            string val = proprietesXML.Element("buvettes").Attribute("prixBiere").Value;
            return double.Parse(val, cultureInfo);
        }

        /// <summary>
        /// Recupere le prix du sandwich.
        /// </summary>
        /// <returns></returns>
        public double getBuvettePrixSandwich()
        {
            string val = proprietesXML.Element("buvettes").Attribute("prixSandwich").Value;
            return double.Parse(val, cultureInfo);
        }

        /// <summary>
        /// Recupere le prix des frites.
        /// </summary>
        /// <returns></returns>
        public double getBuvettePrixFrites()
        {
            string val = proprietesXML.Element("buvettes").Attribute("prixFrites").Value;
            return double.Parse(val, cultureInfo);
        }

        /// <summary>
        /// Recupere la présence de mascotte
        /// </summary>
        /// <returns></returns>
        public bool getAnimationMascotte()
        {
            // Presence and grade of each entertainment are kept as two separate attributes, so a
            // mascot can be marked absent while still holding a non-zero grade;
            // setRecettesAnimations prices the grade only and does not read presence.
            string val = proprietesXML.Element("animations").Element("mascotte").Attribute("presence").Value;
            return val.Equals(bool.TrueString) ? true : false;
        }

        public int getAnimationGammeMascotte()
        {
            string val = proprietesXML.Element("animations").Element("mascotte").Attribute("gamme").Value;
            return int.Parse(val);
        }

        /// <summary>
        /// Recupere la présence de cheerleaders.
        /// </summary>
        /// <returns></returns>
        public bool getAnimationCheerleaders()
        {
            string val = proprietesXML.Element("animations").Element("cheerleaders").Attribute("presence").Value;
            return val.Equals(bool.TrueString) ? true : false;
        }
        public int getAnimationGammeCheerleaders()
        {
            string val = proprietesXML.Element("animations").Element("cheerleaders").Attribute("gamme").Value;
            return int.Parse(val);
        }

        /// <summary>
        /// Recupere la présence de speaker.
        /// </summary>
        /// <returns></returns>
        public bool getAnimationSpeaker()
        {
            string val = proprietesXML.Element("animations").Element("speaker").Attribute("presence").Value;
            return val.Equals(bool.TrueString) ? true : false;
        }

        public int getAnimationGammeSpeaker()
        {
            string val = proprietesXML.Element("animations").Element("speaker").Attribute("gamme").Value;
            return int.Parse(val);
        }

        /// <summary>
        /// Recupere le nombre de tribunes.
        /// </summary>
        /// <returns></returns>
        public int getTribuneNbCouronne()
        {
            // Number of rings in use. The templates always create two couronne elements even when
            // this says 1, so code that iterates a fixed two rings still finds every element;
            // updateMoyenne instead stops at this count.
            string val = proprietesXML.Element("tribunes").Attribute("nbCouronne").Value;
            return int.Parse(val);
        }

        /// <summary>
        /// Sums capacite over two rings and eight stands, sixteen lookups. For the championship
        /// template each ring holds 1000+1000+500+500+4×1000 = 7000 seats, giving 14000; the D2
        /// template gives 7000 + 0 = 7000 and the lowest template 1000. Every one of the sixteen
        /// elements must exist, since getTribuneCapacite throws when a stand is missing.
        /// </summary>
        public int getTribuneCapaciteTotale()
        {
            int total = 0;
            // The ring count is fixed at 2 here rather than read from nbCouronne; this works
            // because every template builds ring 2 even when it is not in use, with capacity 0 for
            // unused stands.
            for (int i = 1; i <= 2; i++)
            {
                total += getTribuneCapacite(i, "nord");
                total += getTribuneCapacite(i, "sud");
                total += getTribuneCapacite(i, "est");
                total += getTribuneCapacite(i, "ouest");
                total += getTribuneCapacite(i, "sudEst");
                total += getTribuneCapacite(i, "sudOuest");
                total += getTribuneCapacite(i, "nordEst");
                total += getTribuneCapacite(i, "nordOuest");
            }
            return total;
        }

        /// <summary>
        /// Adds the confort attribute of all sixteen stands. Unbuilt stands in the templates carry
        /// confort -1, so each of them lowers the sum by one: the D2 template gives 0 for ring 1
        /// and -8 for ring 2, a total of -8.
        /// </summary>
        public int getTribuneConfortTotal()
        {
            int val = 0;
            for (int i = 1; i <= 2; i++)
            {
                val += getTribuneConfort(i, "nord");
                val += getTribuneConfort(i, "sud");
                val += getTribuneConfort(i, "est");
                val += getTribuneConfort(i, "ouest");
                val += getTribuneConfort(i, "sudEst");
                val += getTribuneConfort(i, "sudOuest");
                val += getTribuneConfort(i, "nordEst");
                val += getTribuneConfort(i, "nordOuest");
            }
            return val;
        }

        /// <summary>
        /// Capacité d'une tribune.
        /// </summary>
        /// <param name="id">numéro de la tribune correspondant</param>
        /// <param name="direction">nord|sud|est|ouest</param>
        /// <returns></returns>
        public int getTribuneCapacite(int id, string direction)
        {
            // The query is built from id and direction: for id 2 and direction "sudEst" it asks
            // for the sudEst child of the couronne element whose id attribute is '2' inside
            // tribunes. direction is inserted as raw path text, so it must be a valid element
            // name.
            IEnumerable<XElement> r = proprietesXML.XPathSelectElements("/tribunes/couronne[@id='" + id + "']/" + direction);
            XAttribute att = null;
            // Only the last match is kept if several elements fit; with no match att stays null
            // and the int.Parse line below throws NullReferenceException, so callers must pass an
            // existing ring and stand.
            foreach (XElement el in r)
            {
                att = el.Attribute("capacite");
            }
            // capacite is stored as a plain integer by the templates and by setTribuneCapacite, so
            // no culture is needed to parse it.
            return int.Parse(att.Value);
        }

        /// <summary>
        /// Confort d'une tribune.
        /// </summary>
        /// <param name="id">numéro de la tribune correspondant</param>
        /// <param name="direction">nord|sud|est|ouest</param>
        /// <returns></returns>
        public int getTribuneConfort(int id, string direction)
        {
            // Same lookup and last-match rule as getTribuneCapacite; confort may hold -1, which
            // the templates use for stands that are not built.
            IEnumerable<XElement> r = proprietesXML.XPathSelectElements("/tribunes/couronne[@id='" + id + "']/" + direction);
            XAttribute att = null;
            foreach (XElement el in r)
            {
                att = el.Attribute("confort");
            }
            return int.Parse(att.Value);
        }

        /// <summary>
        /// Adds the seat price of all sixteen stands as doubles. With the championship template
        /// each ring gives 7.5+7.5+5+5+0+0+0+0 = 25, so the total is 50; it is a plain sum of
        /// prices, not weighted by capacity or attendance.
        /// </summary>
        public double getTribunePrixTotal()
        {
            double total = 0;
            for (int i = 1; i <= 2; i++)
            {
                total += getTribunePrix(i, "nord");
                total += getTribunePrix(i, "sud");
                total += getTribunePrix(i, "est");
                total += getTribunePrix(i, "ouest");
                total += getTribunePrix(i, "sudEst");
                total += getTribunePrix(i, "sudOuest");
                total += getTribunePrix(i, "nordEst");
                total += getTribunePrix(i, "nordOuest");
            }
            return total;
        }

        /// <summary>
        /// Prix de l'amélioration de la tribune
        /// </summary>
        /// <param name="id">numéro de la tribune correspondant</param>
        /// <param name="direction">nord|sud|est|ouest</param>
        /// <returns></returns>
        public double getTribunePrix(int id, string direction)
        {
            // Prices are written with the invariant culture, and integers are written without
            // separators, so double.Parse with the same culture reads both "7.5" and "30".
            IEnumerable<XElement> r = proprietesXML.XPathSelectElements("/tribunes/couronne[@id='" + id + "']/" + direction);
            XAttribute att = null;
            foreach (XElement el in r)
            {
                att = el.Attribute("prix");
            }
            return double.Parse(att.Value, cultureInfo);
        }

        /// <summary>
        /// Returns the stored colour of one stand, or black when anything fails. count records how
        /// many elements the query matched, so the logged message shows whether the stand was
        /// missing (0) or its colour text could not be parsed.
        /// </summary>
        public Color getTribuneColor(int id, string direction)
        {
            int count= 0;
            IEnumerable<XElement> r = proprietesXML.XPathSelectElements("/tribunes/couronne[@id='" + id + "']/" + direction);
            try
            {
                XAttribute att = null;
                foreach (XElement el in r)
                {
                    att = el.Attribute("color");
                    count++;
                }
                // The color attribute holds the text form of a SerializableColor, produced by its
                // ToString when XAttribute stores the object or by setTribuneColor;
                // SerializableColor.Parse turns it back and ToColor gives the engine colour.
                return SerializableColor.Parse(att.Value).ToColor();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "getTribuneColor + " + id + " " + direction + " , " + count);
            }
            // Reached only after an exception has been logged, including the case where no element
            // matched and att was null, so callers always get a usable colour.
            return Color.black;

        }

        /// <summary>
        /// Reads the latest-match attendance of one stand from the dernier section. Unlike the
        /// properties getters it tolerates a missing element and returns 0, which is what happens
        /// after supprimerAffluenceTribune has removed that stand's node.
        /// </summary>
        public int getAffluenceTribune(int idTribune, string direction)
        {
            IEnumerable<XElement> r = affluenceXML.XPathSelectElements("/dernier/couronne[@id='" + idTribune + "']/" + direction);
            string val = null;
            foreach (XElement el in r)
            {
                val = el.Value;
            }
            // null only when nothing matched; a matched element with empty text still reaches
            // int.Parse and throws FormatException.
            if (val == null)
                return 0;
            else return int.Parse(val);
        }

        /// <summary>
        /// Removes the stand's node from the latest-match section only; the moyenne section keeps
        /// its node. Later reads of that stand through getAffluenceTribune return 0,
        /// setAffluenceTribune finds nothing to update, and resetAffluenceMatch rebuilds the whole
        /// tree with the node present again.
        /// </summary>
        public void supprimerAffluenceTribune(int idTribune, string direction)
        {
            IEnumerable<XElement> r = affluenceXML.XPathSelectElements("/dernier/couronne[@id='" + idTribune + "']/" + direction);
            foreach (XElement el in r)
            {
                el.Remove();
            }
        }

        /// <summary>
        /// estConstruite is written by the capacity-based templates as "true"/"false" (XAttribute
        /// formatting of a bool) and by the setters as "True"/"False"; bool.Parse ignores case, so
        /// both forms read correctly.
        /// </summary>
        public bool getEtatConstructionTribune(int id, string direction)
        {
            IEnumerable<XElement> r = proprietesXML.XPathSelectElements("/tribunes/couronne[@id='" + id + "']/" + direction);
            XAttribute att = null;
            foreach (XElement el in r)
            {
                att = el.Attribute("estConstruite");
            }
            return bool.Parse(att.Value.ToString());
        }

        public bool getEtatTravauxTribune(int id, string direction)
        {
            IEnumerable<XElement> r = proprietesXML.XPathSelectElements("/tribunes/couronne[@id='" + id + "']/" + direction);
            XAttribute att = null;
            foreach (XElement el in r)
            {
                att = el.Attribute("enTravaux");
            }
            return bool.Parse(att.Value.ToString());
        }

        /// <summary>
        /// Duration of stand works as a whole number of days, consumed by getDateFinTravauxTribune;
        /// templates start it at 0.
        /// </summary>
        public int getTempsTravauxTribune(int id, string direction)
        {
            IEnumerable<XElement> r = proprietesXML.XPathSelectElements("/tribunes/couronne[@id='" + id + "']/" + direction);
            XAttribute att = null;
            foreach (XElement el in r)
            {
                att = el.Attribute("tempsTravaux");
            }
            return int.Parse(att.Value);
        }

        /// <summary>
        /// The attribute may hold the ISO text XAttribute writes for a DateTime, for example
        /// "0001-01-01T00:00:00", or the invariant-culture text written by
        /// setDateDebutTravauxTribune; DateTime.Parse with the invariant culture accepts both.
        /// Templates store DateTime.MinValue as the start when no works were planned.
        /// </summary>
        public DateTime getDateDebutTravauxTribune(int id, string direction)
        {
            IEnumerable<XElement> r = proprietesXML.XPathSelectElements("/tribunes/couronne[@id='" + id + "']/" + direction);
            XAttribute att = null;
            foreach (XElement el in r)
            {
                att = el.Attribute("dateDebutTravaux");
            }
            return DateTime.Parse(att.Value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// End of works is start plus tempsTravaux days; for example a start with tempsTravaux 30
        /// gives a result 30 days later at the same time of day. With the template values
        /// (DateTime.MinValue and 0) it returns DateTime.MinValue.
        /// </summary>
        public DateTime getDateFinTravauxTribune(int couronne, string direction)
        {
            DateTime debut = this.getDateDebutTravauxTribune(couronne, direction);
            int temps = this.getTempsTravauxTribune(couronne, direction);
            return debut.AddDays(temps);
        }

        /// <summary>
        /// Reads the running average from the moyenne section. Unlike getAffluenceTribune there is
        /// no fallback: a missing node leaves val null and int.Parse(null) throws
        /// ArgumentNullException, which updateAffluenceMoyenneTribune catches and logs.
        /// </summary>
        public int getAffluenceMoyenneTribune(int idTribune, string direction)
        {
            IEnumerable<XElement> r = affluenceXML.XPathSelectElements("/moyenne/couronne[@id='" + idTribune + "']/" + direction);
            string val = null;
            foreach (XElement el in r)
            {
                val = el.Value;
            }
            return int.Parse(val);
        }

        /// <summary>
        /// Counter of matches stored as text under the attendance root; starts at 0 in
        /// initAffluenceSalle and is raised by incrementAffluenceNbMatch.
        /// </summary>
        public int getAffluenceNbMatch()
        {
            string val = affluenceXML.Element("nbMatch").Value;
            return int.Parse(val);
        }

        /// <summary>
        /// Opponent name of the latest match, stored as element text; empty in a freshly reset
        /// attendance tree.
        /// </summary>
        public string getAffluenceAdversaire()
        {
            return affluenceXML.Element("dernier").Element("adversaire").Value;
        }

        /// <summary>
        /// Sums latest-match attendance over two rings and eight stands. Missing stands count as 0
        /// through getAffluenceTribune; a non-numeric value throws, is logged, and the sum gathered
        /// so far is returned, so a failure part-way gives a partial total rather than an
        /// exception.
        /// </summary>
        public int getAffluenceTotale()
        {
            int retour = 0;
            try
            {
                for (int i = 1; i <= 2; i++)
                {
                    retour += getAffluenceTribune(i, "nord");
                    retour += getAffluenceTribune(i, "sud");
                    retour += getAffluenceTribune(i, "est");
                    retour += getAffluenceTribune(i, "ouest");
                    retour += getAffluenceTribune(i, "sudEst");
                    retour += getAffluenceTribune(i, "sudOuest");
                    retour += getAffluenceTribune(i, "nordEst");
                    retour += getAffluenceTribune(i, "nordOuest");
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("getAffluenceTotale"));
            }
            return retour;
        }



        /// <summary>
        /// Takings are element text parsed with the invariant culture; the setRecettes* methods
        /// write decimals with that same culture, so "1250.5" round-trips as 1250.5.
        /// </summary>
        public double getRecettesBallons()
        {
            string val = recettesXML.Element("boutiques").Element("ballons").Value;
            return double.Parse(val, cultureInfo);
        }

        public double getRecettesMaillots()
        {
            string val = recettesXML.Element("boutiques").Element("maillots").Value;
            return double.Parse(val, cultureInfo);
        }

        public double getRecettesEcharpes()
        {
            string val = recettesXML.Element("boutiques").Element("echarpes").Value;
            return double.Parse(val, cultureInfo);
        }

        public double getRecettesCasquettes()
        {
            string val = recettesXML.Element("boutiques").Element("casquettes").Value;
            return double.Parse(val, cultureInfo);
        }

        public double getRecettesSodas()
        {
            string val = recettesXML.Element("buvettes").Element("sodas").Value;
            return double.Parse(val, cultureInfo);
        }

        public double getRecettesFrites()
        {
            string val = recettesXML.Element("buvettes").Element("frites").Value;
            return double.Parse(val, cultureInfo);
        }

        public double getRecettesSandwichs()
        {
            string val = recettesXML.Element("buvettes").Element("sandwichs").Value;
            return double.Parse(val, cultureInfo);
        }

        public double getRecettesBieres()
        {
            string val = recettesXML.Element("buvettes").Element("bieres").Value;
            return double.Parse(val, cultureInfo);
        }

        /// <summary>
        /// Maintenance amounts are stored as integers; their sign is kept as written by the caller,
        /// and setRecettesTotaux adds them into out as they are.
        /// </summary>
        public int getRecettesEntretienBuvettes()
        {
            string val = recettesXML.Element("buvettes").Element("entretien").Value;
            return int.Parse(val);
        }
        public int getRecettesEntretienBoutiques()
        {
            string val = recettesXML.Element("boutiques").Element("entretien").Value;
            return int.Parse(val);
        }
        public int getRecettesEntretienTribunes()
        {
            string val = recettesXML.Element("tribunes").Element("entretien").Value;
            return int.Parse(val);
        }

        public double getRecettesPlaces()
        {
            string val = recettesXML.Element("tribunes").Element("places").Value;
            return double.Parse(val, cultureInfo);
        }

        /// <summary>
        /// Reads the stored income total; it only reflects the other takings after
        /// setRecettesTotaux has run, since the individual setters do not refresh it.
        /// </summary>
        public int getRecettesIn()
        {
            string val = recettesXML.Element("total").Element("in").Value;
            return int.Parse(val);
        }

        public int getRecettesOut()
        {
            string val = recettesXML.Element("total").Element("out").Value;
            return int.Parse(val);
        }

        public int getRecettesTotal()
        {
            string val = recettesXML.Element("total").Element("total").Value;
            return int.Parse(val);
        }

        /// <summary>
        /// Adds the three stored entertainment amounts. setRecettesAnimations writes each as minus
        /// its price, so for prices 100, 50 and 30 this returns -180.
        /// </summary>
        public int getRecettesAnimations()
        {
            int retour = 0;
            retour += getRecettesAnimationsCheerleaders();
            retour += getRecettesAnimationsMascotte();
            retour += getRecettesAnimationsSpeaker();
            return retour;
        }

        public int getRecettesAnimationsCheerleaders()
        {
            string val = recettesXML.Element("animations").Element("cheerleaders").Value;
            return int.Parse(val);
        }

        public int getRecettesAnimationsMascotte()
        {
            string val = recettesXML.Element("animations").Element("mascotte").Value;
            return int.Parse(val);
        }

        public int getRecettesAnimationsSpeaker()
        {
            string val = recettesXML.Element("animations").Element("speaker").Value;
            return int.Parse(val);
        }
        #endregion


        #region Set


        /// <summary>
        /// Goes through the NomSalle property; the name is kept in a field of its own and is not
        /// part of the properties tree, so it is not included in ProprietesStr.
        /// </summary>
        public void setStadiumName(string value)
        {
            NomSalle = value;
        }

        /// <summary>
        /// Met à jour la gamme des panneaux.
        /// </summary>
        /// <param name="value">0 - aucun, 1 - moyen, 2 - top</param>
        public void setPanneauGamme(int value)
        {
            // Writes the grade through ToString with the current culture; for an int this gives a
            // plain number such as "2", which getPanneauGamme parses back.
            XElement panneaux = proprietesXML.Element("panneaux");
            panneaux.Attribute("gamme").Value = value.ToString();
        }

        /// <summary>
        /// Met à jour le nombre d'écran.
        /// 0-aucun, 1-moyen ou 2-top.
        /// </summary>
        /// <param name="value">0-aucun, 1-moyen, 2-top.</param>
        public void setNbEcran(decimal value)
        {
            // Written with the invariant culture so a fractional count like 1.5 is stored as "1.5"
            // and read back by getNbEcran without depending on locale.
            XElement nb = proprietesXML.Element("ecrans");
            nb.Attribute("nbEcrans").Value = value.ToString(cultureInfo);
        }

        /// <summary>
        /// Met à jour la présence de casiers.
        /// </summary>
        /// <param name="equipe">equipe : locaux | visiteurs</param>
        /// <param name="value"></param>
        public void setVestiairePresenceCasiers(string equipe, bool value)
        {
            // bool.ToString writes "True" or "False", the exact text the presence getters compare
            // against bool.TrueString.
            proprietesXML.Element("vestiaires").Element(equipe).Element("casiers").Attribute("presence").Value = value.ToString();
        }

        /// <summary>
        /// Met à jour la présence de jacuzzis.
        /// </summary>
        /// <param name="equipe">equipe : locaux | visiteurs</param>
        /// <param name="value"></param>
        public void setVestiairePresenceJacuzzis(string equipe, bool value)
        {
            proprietesXML.Element("vestiaires").Element(equipe).Element("jacuzzis").Attribute("presence").Value = value.ToString();
        }

        /// <summary>
        /// Met à jour la présence de douches.
        /// </summary>
        /// <param name="equipe">equipe : locaux | visiteurs</param>
        /// <param name="value"></param>
        public void setVestiairePresenceDouches(string equipe, bool value)
        {
            proprietesXML.Element("vestiaires").Element(equipe).Element("douches").Attribute("presence").Value = value.ToString();
        }

        /// <summary>
        /// Met à jour la présence de tableau tactique
        /// </summary>
        /// <param name="equipe">equipe : locaux | visiteurs</param>
        /// <param name="value"></param>
        public void setVestiairePresenceTableau(string equipe, bool value)
        {
            proprietesXML.Element("vestiaires").Element(equipe).Element("tableau").Attribute("presence").Value = value.ToString();
        }

        /// <summary>
        /// Met à jour la gamme du tableau tacique.
        /// 0-basique, 1-moyen, 2-top
        /// </summary>
        /// <param name="equipe"></param>
        /// <param name="value">0-basique, 1-moyen, 2-top</param>
        public void setVestiaireGammeTableau(string equipe, int value)
        {
            // Grade is stored as a plain integer; no range check is made, so any int is accepted
            // and read back as is by the matching getter.
            proprietesXML.Element("vestiaires").Element(equipe).Element("tableau").Attribute("gamme").Value = value.ToString();
        }

        /// <summary>
        /// Met à jour la gamme des douches.
        /// </summary>
        /// <param name="equipe">equipe : locaux | visiteurs</param>
        /// <param name="value">0-basique, 1-moyen, 2-top</param>
        public void setVestiaireGammeDouches(string equipe, int value)
        {
            proprietesXML.Element("vestiaires").Element(equipe).Element("douches").Attribute("gamme").Value = value.ToString();
        }

        /// <summary>
        /// Met à jour la gamme des jacuzzis
        /// </summary>
        /// <param name="equipe">equipe : locaux | visiteurs</param>
        /// <param name="value">0-basique, 1-moyen, 2-top</param>
        public void setVestiaireGammeJacuzzis(string equipe, int value)
        {
            proprietesXML.Element("vestiaires").Element(equipe).Element("jacuzzis").Attribute("gamme").Value = value.ToString();
        }

        /// <summary>
        /// Met à jour la gamme des casiers.
        /// </summary>
        /// <param name="equipe">equipe : locaux | visiteurs</param>
        /// <param name="value">0-basique, 1-moyen, 2-top</param>
        public void setVestiaireGammeCasiers(string equipe, int value)
        {
            proprietesXML.Element("vestiaires").Element(equipe).Element("casiers").Attribute("gamme").Value = value.ToString();
        }

        /// <summary>
        /// Accepts a decimal and writes it unchanged with the invariant culture, so fractional
        /// values are kept in the tree; getNbBoutiques rounds them half to even when reading,
        /// turning a stored 2.5 into 2.
        /// </summary>
        public void setNbBoutiques(decimal value)
        {
            proprietesXML.Element("boutiques").Attribute("nbBoutiques").Value = value.ToString(cultureInfo);
        }

        public void setBoutiquesPrixMaillot(double value)
        {
            proprietesXML.Element("boutiques").Attribute("prixMaillot").Value = value.ToString(cultureInfo);
        }

        public void setBoutiquesPrixEcharpe(double value)
        {
            proprietesXML.Element("boutiques").Attribute("prixEcharpe").Value = value.ToString(cultureInfo);
        }

        public void setBoutiquesPrixCasquette(double value)
        {
            proprietesXML.Element("boutiques").Attribute("prixCasquette").Value = value.ToString(cultureInfo);
        }

        public void setBoutiquesPrixBallon(double value)
        {
            proprietesXML.Element("boutiques").Attribute("prixBallon").Value = value.ToString(cultureInfo);
        }


        public void setNbBuvettes(decimal value)
        {
            // Same decimal storage as setNbBoutiques; getNbBuvettes applies the same rounding, so
            // 3.5 reads back as 4.
            proprietesXML.Element("buvettes").Attribute("nbBuvettes").Value = value.ToString(cultureInfo);
        }

        public void setBuvettePrixSoda(double value)
        {
            proprietesXML.Element("buvettes").Attribute("prixSoda").Value = value.ToString(cultureInfo);
        }

        public void setBuvettePrixBiere(double value)
        {
            proprietesXML.Element("buvettes").Attribute("prixBiere").Value = value.ToString(cultureInfo);
        }

        public void setBuvettePrixSandwich(double value)
        {
            proprietesXML.Element("buvettes").Attribute("prixSandwich").Value = value.ToString(cultureInfo);
        }

        public void setBuvettePrixFrites(double value)
        {
            proprietesXML.Element("buvettes").Attribute("prixFrites").Value = value.ToString(cultureInfo);
        }

        public void setAnimationMascotte(bool value)
        {
            // Writes presence only; the mascot grade is a separate attribute and stays unchanged,
            // so switching presence off does not reset the grade that setRecettesAnimations
            // prices.
            proprietesXML.Element("animations").Element("mascotte").Attribute("presence").Value = value.ToString();
        }

        public void setAnimationGammeMascotte(int value)
        {
            proprietesXML.Element("animations").Element("mascotte").Attribute("gamme").Value = value.ToString();
        }

        public void setAnimationCheerleaders(bool value)
        {
            proprietesXML.Element("animations").Element("cheerleaders").Attribute("presence").Value = value.ToString();
        }

        public void setAnimationGammeCheerleaders(int value)
        {
            proprietesXML.Element("animations").Element("cheerleaders").Attribute("gamme").Value = value.ToString();
        }

        public void setAnimationSpeaker(bool value)
        {
            proprietesXML.Element("animations").Element("speaker").Attribute("presence").Value = value.ToString();
        }

        /// <summary>
        /// Unlike the other animation setters, a missing speaker element or attribute is logged
        /// here instead of being thrown to the caller.
        /// </summary>
        public void setAnimationGammeSpeaker(int value)
        {
            try
            {
                proprietesXML.Element("animations").Element("speaker").Attribute("gamme").Value = value.ToString();
            }
            catch(Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("setAnimationGammeSpeaker"));
            }
        }

        /// <summary>
        /// Replaces the whole tribunes element with one parsed from text, in a single step, so
        /// every ring and stand attribute changes at once. The new element is used whatever its
        /// root name, yet later lookups still look for tribunes; malformed XML or a missing current
        /// tribunes element is logged and leaves the tree as it was.
        /// </summary>
        public void setTribunes(string tribunes)
        {
            try
            {
                XElement t = XElement.Parse(tribunes);
                proprietesXML.Element("tribunes").ReplaceWith(t);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("setTribunes"));

            }
        }

        /// <summary>
        /// Stored as given with no parse check; getTribuneNbCouronne and updateMoyenne later call
        /// int.Parse on it, so a non-numeric value makes those reads fail.
        /// </summary>
        public void setTribuneNbCouronne(string value)
        {
            try
            {
                proprietesXML.Element("tribunes").Attribute("nbCouronne").Value = value;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("setTribuneNbCouronne"));
            }
        }

        /// <summary>
        /// Writes the new capacity into every matching stand; when nothing matches, the loop body
        /// never runs and nothing changes, with no log entry. Exceptions, such as a matched stand
        /// without a capacite attribute, are logged.
        /// </summary>
        public void setTribuneCapacite(int id, string direction, int value)
        {
            try
            {
                IEnumerable<XElement> r = proprietesXML.XPathSelectElements("/tribunes/couronne[@id='" + id + "']/" + direction);
                foreach (XElement el in r)
                {
                    el.Attribute("capacite").Value = value.ToString();
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("setTribuneCapacite"));
            }
        }

        public void setTribuneColor(int id, string direction, Color color)
        {
            try
            {
                IEnumerable<XElement> r = proprietesXML.XPathSelectElements("/tribunes/couronne[@id='" + id + "']/" + direction);
                foreach (XElement el in r)
                {
                    // Stores the colour as SerializableColor text, the same form getTribuneColor
                    // parses back with SerializableColor.Parse.
                    el.Attribute("color").Value = new SerializableColor(color).ToString();
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("setTribuneColor"));
            }
        }


        /// <summary>
        /// No exception handling here: a matched stand without a confort attribute throws to the
        /// caller, while no match at all silently does nothing.
        /// </summary>
        public void setTribuneConfort(int id, string direction, int value)
        {
            IEnumerable<XElement> r = proprietesXML.XPathSelectElements("/tribunes/couronne[@id='" + id + "']/" + direction);
            foreach (XElement el in r)
            {
                el.Attribute("confort").Value = value.ToString();
            }
        }

        /// <summary>
        /// Takes a decimal and writes it with the invariant culture, so 12.5 is stored as "12.5"
        /// and read back as the double 12.5 by getTribunePrix.
        /// </summary>
        public void setTribunePrix(int id, string direction, decimal value)
        {
            IEnumerable<XElement> r = proprietesXML.XPathSelectElements("/tribunes/couronne[@id='" + id + "']/" + direction);
            foreach (XElement el in r)
            {
                el.Attribute("prix").Value = value.ToString(cultureInfo);
            }
        }

        /// <summary>
        /// Writes into the dernier section as element text. A stand removed earlier by
        /// supprimerAffluenceTribune is no longer matched, so its attendance is not written until
        /// the tree is rebuilt by resetAffluenceMatch.
        /// </summary>
        public void setAffluenceTribune(int id, string direction, int affluence)
        {
            try
            {
                IEnumerable<XElement> r = affluenceXML.XPathSelectElements("/dernier/couronne[@id='" + id + "']/" + direction);
                foreach (XElement el in r)
                {
                    el.Value = affluence.ToString();
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("setAffluenceTribune"));
            }
        }

        /// <summary>
        /// Same as setAffluenceTribune but targets the moyenne section; called by
        /// updateAffluenceMoyenneTribune with the newly computed average.
        /// </summary>
        public void setAffluenceMoyenneTribune(int couronne, string direction, int affluence)
        {
            try
            {
                IEnumerable<XElement> r = affluenceXML.XPathSelectElements("/moyenne/couronne[@id='" + couronne + "']/" + direction);
                foreach (XElement el in r)
                {
                    el.Value = affluence.ToString();
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("setAffluenceMoyenneTribune"));
            }
        }

        /// <summary>
        /// bool.ToString writes "True" or "False"; getEtatConstructionTribune reads both this and
        /// the lower-case form from the templates through bool.Parse.
        /// </summary>
        public void setEtatConstructionTribune(int id, string direction, bool etat)
        {
            IEnumerable<XElement> r = proprietesXML.XPathSelectElements("/tribunes/couronne[@id='" + id + "']/" + direction);
            foreach (XElement el in r)
            {
                el.Attribute("estConstruite").Value = etat.ToString();
            }
        }

        public void setEtatTravauxTribune(int id, string direction, bool etat)
        {
            IEnumerable<XElement> r = proprietesXML.XPathSelectElements("/tribunes/couronne[@id='" + id + "']/" + direction);
            foreach (XElement el in r)
            {
                el.Attribute("enTravaux").Value = etat.ToString();
            }
        }

        /// <summary>
        /// Duration in days, as used by getDateFinTravauxTribune; no range check, so a negative
        /// value moves the computed end before the start.
        /// </summary>
        public void setTempsTravauxTribune(int id, string direction, int temps)
        {
            IEnumerable<XElement> r = proprietesXML.XPathSelectElements("/tribunes/couronne[@id='" + id + "']/" + direction);
            foreach (XElement el in r)
            {
                el.Attribute("tempsTravaux").Value = temps.ToString();
            }
        }

        public void setDateDebutTravauxTribune(int id, string direction, DateTime date)
        {
            IEnumerable<XElement> r = proprietesXML.XPathSelectElements("/tribunes/couronne[@id='" + id + "']/" + direction);
            foreach (XElement el in r)
            {
                // Written with the invariant culture, which gives month/day/year text;
                // getDateDebutTravauxTribune parses with the same culture, so the date reads back
                // correctly on any locale.
                el.Attribute("dateDebutTravaux").Value = date.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Stored as element text; XElement escapes special characters on serialization, so names
        /// containing characters such as ampersands survive ProprietesStr-style round trips through
        /// AffluenceStr.
        /// </summary>
        public void setAffluenceNomAdversaire(string teamName)
        {
            affluenceXML.Element("dernier").Element("adversaire").Value = teamName;
        }

        public void setRecettesBallons(decimal p)
        {
            // Negative takings are clamped: an input of -12.5 is stored as "0". The same clamp
            // applies to every shop and refreshment revenue setter, but not to the maintenance
            // setters below, which store any integer.
            if (p < 0)
                p = 0;
            recettesXML.Element("boutiques").Element("ballons").Value = p.ToString(cultureInfo);
        }

        public void setRecettesMaillots(decimal p)
        {
            if (p < 0)
                p = 0;
            recettesXML.Element("boutiques").Element("maillots").Value = p.ToString(cultureInfo);
        }

        public void setRecettesEcharpes(decimal p)
        {
            if (p < 0)
                p = 0;
            recettesXML.Element("boutiques").Element("echarpes").Value = p.ToString(cultureInfo);
        }

        public void setRecettesCasquettes(decimal p)
        {
            if (p < 0)
                p = 0;
            recettesXML.Element("boutiques").Element("casquettes").Value = p.ToString(cultureInfo);
        }

        public void setRecettesSodas(decimal p)
        {
            if (p < 0)
                p = 0;
            recettesXML.Element("buvettes").Element("sodas").Value = p.ToString(cultureInfo);
        }

        public void setRecettesFrites(decimal p)
        {
            if (p < 0)
                p = 0;
            recettesXML.Element("buvettes").Element("frites").Value = p.ToString(cultureInfo);
        }

        public void setRecettesSandwichs(decimal p)
        {
            if (p < 0)
                p = 0;
            recettesXML.Element("buvettes").Element("sandwichs").Value = p.ToString(cultureInfo);
        }

        public void setRecettesBieres(decimal p)
        {
            if (p < 0)
                p = 0;
            recettesXML.Element("buvettes").Element("bieres").Value = p.ToString(cultureInfo);
        }

        /// <summary>
        /// No clamp here, so negative amounts are stored as given and then added into out by
        /// setRecettesTotaux.
        /// </summary>
        public void setRecettesEntretienBuvettes(int p)
        {
            recettesXML.Element("buvettes").Element("entretien").Value = p.ToString();
        }
        public void setRecettesEntretienBoutiques(int p)
        {
            recettesXML.Element("boutiques").Element("entretien").Value = p.ToString();
        }
        public void setRecettesEntretienTribunes(int p)
        {
            recettesXML.Element("tribunes").Element("entretien").Value = p.ToString();
        }

        /// <summary>
        /// Met a jour le montant des recettes sur les places vendues
        /// </summary>
        /// <param name="p">valeur</param>
        public void setRecettesPlaces(double p)
        {
            // Unlike the shop and refreshment setters there is no clamp and the value is a double;
            // resetAffluenceMatch calls this with 0 to clear ticket takings along with attendance.
            recettesXML.Element("tribunes").Element("places").Value = p.ToString(cultureInfo);
        }

        /// <summary>
        /// Recomputes the total group from the stored takings, so it must run after the individual
        /// setRecettes* calls to reflect them. Errors, such as a missing element or unparsable
        /// text, are logged and leave in, out and total unchanged because they are written only at
        /// the end.
        /// </summary>
        public void setRecettesTotaux()
        {
            try
            {
                int totalRecetteIN = 0;
                // Each revenue is converted separately with Convert.ToInt32, which rounds half to
                // even, so fractions are dropped per item before summing: 10.5 becomes 10 and 11.5
                // becomes 12, and the stored in value can differ from the exact sum.
                totalRecetteIN += System.Convert.ToInt32(this.getRecettesBallons());
                totalRecetteIN += System.Convert.ToInt32(this.getRecettesBieres());
                totalRecetteIN += System.Convert.ToInt32(this.getRecettesCasquettes());
                totalRecetteIN += System.Convert.ToInt32(this.getRecettesEcharpes());
                totalRecetteIN += System.Convert.ToInt32(this.getRecettesFrites());
                totalRecetteIN += System.Convert.ToInt32(this.getRecettesMaillots());
                totalRecetteIN += System.Convert.ToInt32(this.getRecettesPlaces());
                totalRecetteIN += System.Convert.ToInt32(this.getRecettesSandwichs());
                totalRecetteIN += System.Convert.ToInt32(this.getRecettesSodas());

                // Costs are gathered by plain addition, so their sign comes from how they were
                // stored; entertainment amounts are stored negative by setRecettesAnimations and
                // therefore lower out.
                int totalRecetteOUT = 0;
                totalRecetteOUT += getRecettesEntretienBoutiques();
                totalRecetteOUT += getRecettesEntretienBuvettes();
                totalRecetteOUT += getRecettesEntretienTribunes();
                totalRecetteOUT += getRecettesAnimations();



                // The total is in plus out, not in minus out. Worked example: takings 1000,
                // maintenance entries all 0, entertainment stored as -100, -50 and -30 gives out =
                // -180 and total = 820.
                int totalRecette = totalRecetteIN + totalRecetteOUT;

                // All three totals are written together after every read has succeeded, so a
                // failure earlier in the method never leaves in updated while out and total still
                // hold old values.
                recettesXML.Element("total").Element("in").Value = totalRecetteIN.ToString();
                recettesXML.Element("total").Element("out").Value = totalRecetteOUT.ToString();
                recettesXML.Element("total").Element("total").Value = totalRecette.ToString();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("setRecettesTotaux"));
            }
            
        }

        /// <summary>
        /// Prices each entertainment by its current grade through the Salles_CONSTANTES price
        /// functions and stores the negated price, so costs appear as negative takings. Presence is
        /// not consulted; only the grade counts.
        /// </summary>
        public void setRecettesAnimations()
        {
            int gamme = getAnimationGammeCheerleaders();
            try
            {
                // For example a cheerleader price of 200 for the current grade is stored as the
                // text "-200", which getRecettesAnimationsCheerleaders parses back as -200.
                recettesXML.Element("animations").Element("cheerleaders").Value = (LibCONSTANTES.Equipes.Salles_CONSTANTES.getPrixCheerleaders(getAnimationGammeCheerleaders()) * -1).ToString();
                recettesXML.Element("animations").Element("mascotte").Value = (LibCONSTANTES.Equipes.Salles_CONSTANTES.getPrixMascotte(getAnimationGammeMascotte()) * -1).ToString();
                recettesXML.Element("animations").Element("speaker").Value = (LibCONSTANTES.Equipes.Salles_CONSTANTES.getPrixSpeaker(getAnimationGammeSpeaker()) * -1).ToString();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("setRecettesAnimations"));
            }
        }



        #endregion
        #region Autres

        /// <summary>
        /// Reads the stored count and writes it back plus one, so the counter moves by exactly one
        /// per call; a missing nbMatch element throws to the caller.
        /// </summary>
        public void incrementAffluenceNbMatch()
        {
            int nbMatch = getAffluenceNbMatch() + 1;
            affluenceXML.Element("nbMatch").Value = nbMatch.ToString();
        }

        /// <summary>
        /// Replaces the whole attendance tree with a fresh template: nbMatch back to 0, opponent
        /// empty, all latest and average counts 0, and any stand nodes removed earlier restored.
        /// Ticket takings are zeroed too when a takings tree exists; other takings are left as they
        /// were.
        /// </summary>
        public void resetAffluenceMatch()
        {
            try
            {
                affluenceXML = XElement.Parse(initAffluenceSalle());
                // Guard needed because setRecettesPlaces dereferences the takings tree, which is
                // null when the arena was loaded without XML.
                if (recettesXML != null)
                    setRecettesPlaces(0);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("resetAffluenceMatch"));
            }
        }

        /// <summary>
        /// Private: counters are changed from outside only through incrementAffluenceNbMatch and
        /// resetAffluenceMatch.
        /// </summary>
        private void setAffluenceNbMatch(int p)
        {
            affluenceXML.Element("nbMatch").Value = p.ToString();
        }

        /// <summary>
        /// Updates the average of every stand in the rings in use from the latest-match counts. It
        /// relies on nbMatch already counting the latest match, so the expected order per match is
        /// to store the counts, call incrementAffluenceNbMatch, then call this method.
        /// </summary>
        public void updateMoyenne()
        {
            try
            {
                int nbMatch = getAffluenceNbMatch();
                // Upper bound comes from nbCouronne and is re-read at each iteration; with 1 only
                // ring 1 averages change and ring 2 keeps its previous values.
                for (int i = 1; i <= this.getTribuneNbCouronne(); i++)
                {
                    updateAffluenceMoyenneTribune(i, "nord");
                    updateAffluenceMoyenneTribune(i, "sud");
                    updateAffluenceMoyenneTribune(i, "est");
                    updateAffluenceMoyenneTribune(i, "ouest");
                    updateAffluenceMoyenneTribune(i, "sudEst");
                    updateAffluenceMoyenneTribune(i, "sudOuest");
                    updateAffluenceMoyenneTribune(i, "nordEst");
                    updateAffluenceMoyenneTribune(i, "nordOuest");
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("updateMoyenne"));
            }
        }

        /// <summary>
        /// Running mean update: new = (latest - average) / count + average. With count already
        /// including the latest match, the first match gives (x - 0) / 1 + 0 = x, and later matches
        /// move the average by a share of the difference. Each failure is logged and that stand is
        /// skipped.
        /// </summary>
        private void updateAffluenceMoyenneTribune(int idTribune, string direction)
        {
            try
            {
                int affluenceTribune = getAffluenceTribune(idTribune, direction);
                int nombreMatch = getAffluenceNbMatch();
                int affluenceMoyenne = getAffluenceMoyenneTribune(idTribune, direction);
                int newMoyenne = 0;
                // Integer division truncates toward zero: average 100, latest 130, count 3 gives
                // 30 / 3 = 10 and a new average of 110, while latest 101 gives 1 / 3 = 0 and the
                // average stays 100. When count is 0 the stand's average is set to 0.
                if (nombreMatch > 0)
                    newMoyenne = ((affluenceTribune - affluenceMoyenne) / nombreMatch) + affluenceMoyenne;

                this.setAffluenceMoyenneTribune(idTribune, direction, newMoyenne);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("updateAffluenceMoyenneTribune"));
            }
        }

        /// <summary>
        /// Builds a complete in-memory arena from the templates without touching the database;
        /// id_ville is passed as 0. Returns null after logging if building fails, so callers must
        /// check the result.
        /// </summary>
        public static SalleXML initDefaultSalle(int id_equipe, int id_salle)
        {
            try
            {
                string prop;
                string affluence;
                string recettesXML;
                // Default display name used whenever an arena is created from templates; the
                // properties come from the championship division template.
                string nom = "Arena";
                prop = initProprieteSalle(DivisionConstante.CHAMPIONNAT);
                affluence = initAffluenceSalle();
                recettesXML = initRecettesSalle();
                // Goes through the seven-argument constructor, which parses the three strings back
                // into elements.
                return new SalleXML(id_equipe, id_salle, nom, prop, affluence, recettesXML, 0);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "SalleXML > " + MethodInfoHelper.GetCurrentMethod("initDefaultSalle"));
                return null;
            }
        }

        /// <summary>
        /// Template of the takings tree with every value 0, shared by default arenas. Its layout is
        /// what every getRecettes* and setRecettes* method expects, so a new takings item must be
        /// added both here and in those methods.
        /// </summary>
        public static string initRecettesSalle()
        {

            XElement root = new XElement("recettes",
                                    new XElement("boutiques",
                                        new XElement("ballons", 0),
                                        new XElement("maillots", 0),
                                        new XElement("casquettes", 0),
                                        new XElement("echarpes", 0),
                                        new XElement("entretien", 0)),
                                    new XElement("buvettes",
                                        new XElement("sodas", 0),
                                        new XElement("bieres", 0),
                                        new XElement("sandwichs", 0),
                                        new XElement("frites", 0),
                                        new XElement("entretien", 0)),
                                    new XElement("tribunes",
                                        new XElement("places", 0),
                                        new XElement("entretien", 0)),
                                    new XElement("animations",
                                        new XElement("cheerleaders", 0),
                                        new XElement("mascotte", 0),
                                        new XElement("speaker", 0)),
                                     new XElement("total",
                                        new XElement("in", 0),
                                        new XElement("out", 0),
                                        new XElement("total", 0))
                                    );
            return root.ToString();
        }

        /// <summary>
        /// Assembles the properties tree for a division from the per-section init methods, in the
        /// order panneaux, ecrans, vestiaires, buvettes, boutiques, animations, tribunes.
        /// Serialized to a string so it can be passed to the string constructor or stored.
        /// </summary>
        public static string initProprieteSalle(int division)
        {
            XElement root = new XElement("salle",
                                    initPanneaux(division),
                                    initEcrans(division),
                                    initVestiaires(division),
                                    initBuvettes(division),
                                    initBoutiques(division),
                                    initAnimations(division),
                                    initTribunes(division));
            return root.ToString();
        }
        /// <summary>
        /// Variant of initProprieteSalle that sizes each section from seat capacity, budget and
        /// championship standing, with tribunes also using the championship id and the team's
        /// colours. On an exception it logs the inputs and falls back to the championship division
        /// template, so a string is returned.
        /// </summary>
        public static string initProprieteSalleFromCapacite(int capacite, long budget, double renomee_champ, int id_championnat, LibMETIER.Equipes.Clubs.EquipeClub equipe)
        {
            try
            { 
            XElement root = new XElement("salle",
                                    initPanneauxFromCapacite(capacite, renomee_champ),
                                    initEcransFromCapacite(capacite, renomee_champ),
                                    initVestiairesFromCapacite(capacite, budget, renomee_champ),
                                    initBuvettesFromCapacite(capacite, renomee_champ),
                                    initBoutiquesFromCapacite(capacite, renomee_champ),
                                    initAnimationsFromCapacite(capacite, budget, renomee_champ),
                                    initTribunesFromCapacite(capacite, renomee_champ, id_championnat, equipe));
            return root.ToString();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "initProprieteSalleFromCapacite > " + MethodInfoHelper.GetCurrentMethod("initProprieteSalleFromCapacite") + ", capacite : " + capacite + ", budget:" + budget + ", renomee_champ:" + renomee_champ + ", id_championnat:" + id_championnat + ", equipe :" + equipe.IdEquipe);
                // The fallback ignores capacity, budget and team, so the arena gets the fixed
                // championship layout instead of one matching the requested capacity.
                return initProprieteSalle(DivisionConstante.CHAMPIONNAT);
            }
        }

        /// <summary>
        /// Chooses the advertising grade by division: championship gets TOP, D2 MOYEN, anything
        /// else AUCUN. GetHashCode on an int-backed enum member yields its numeric value, which is
        /// what is written into the attribute.
        /// </summary>
        public static XElement initPanneaux(int division)
        {
            int valeur;
            switch (division)
            {
                case DivisionConstante.CHAMPIONNAT:
                    valeur = Salles_CONSTANTES.Panneaux.TOP.GetHashCode();
                    break;
                case DivisionConstante.D2:
                    valeur = Salles_CONSTANTES.Panneaux.MOYEN.GetHashCode();
                    break;
                default:
                    valeur = Salles_CONSTANTES.Panneaux.AUCUN.GetHashCode();
                    break;
            }
            return new XElement("panneaux", new XAttribute("gamme", valeur));
        }
        /// <summary>
        /// TOP when capacity reaches 3500 or standing reaches 90; MOYEN from 2000 up to 3499;
        /// otherwise the literal 0. For example capacity 2500 with standing 95 gives TOP, while
        /// 2500 with standing 40 gives MOYEN and 1500 with standing 40 gives 0.
        /// </summary>
        public static XElement initPanneauxFromCapacite(int capacite, double renomee_champ)
        {
            int valeur = 0;
            if (capacite >= 3500 || renomee_champ >= 90)
                valeur = Salles_CONSTANTES.Panneaux.TOP.GetHashCode();
            else if (capacite >= 2000 && capacite < 3500)
                valeur = Salles_CONSTANTES.Panneaux.MOYEN.GetHashCode();

            return new XElement("panneaux", new XAttribute("gamme", valeur));
        }

        public static XElement initEcrans(int division)
        {
            int valeur;
            switch (division)
            {
                case DivisionConstante.CHAMPIONNAT:
                    valeur = Salles_CONSTANTES.Ecran.TOP.GetHashCode();
                    break;
                case DivisionConstante.D2:
                    valeur = Salles_CONSTANTES.Ecran.MOYEN.GetHashCode();
                    break;
                default:
                    valeur = Salles_CONSTANTES.Ecran.AUCUN.GetHashCode();
                    break;
            }
            return new XElement("ecrans",
                new XAttribute("nbEcrans", valeur));
        }
        /// <summary>
        /// Same scheme as panneaux with a higher top threshold: capacity 4500 or more, or standing
        /// 90 or more, gives TOP; capacity 2000 to 4499 gives MOYEN; smaller arenas get 0.
        /// </summary>
        public static XElement initEcransFromCapacite(int capacite, double renomee_champ)
        {
            int valeur = 0;
            if (capacite >= 4500 || renomee_champ >= 90)
                valeur = Salles_CONSTANTES.Ecran.TOP.GetHashCode();
            else if (capacite >= 2000 && capacite < 4500)
                valeur = Salles_CONSTANTES.Ecran.MOYEN.GetHashCode();
            return new XElement("ecrans",
                new XAttribute("nbEcrans", valeur));
        }

        /// <summary>
        /// Builds both locker rooms for one division, locaux first then visiteurs; those two names
        /// are the only ones the locker-room getters will find.
        /// </summary>
        public static XElement initVestiaires(int division)
        {
            return new XElement("vestiaires",
                                    initVestiaire("locaux", division),
                                    initVestiaire("visiteurs", division));
        }
        /// <summary>
        /// Fills the four fittings of one locker room by division. Only the championship case
        /// treats the home side differently: locaux gets a basic jacuzzi and medium showers,
        /// visiteurs no jacuzzi and basic showers. In D2 and lower divisions both sides receive
        /// identical fittings.
        /// </summary>
        public static XElement initVestiaire(string equipe, int division)
        {
            XElement casiers = null;
            XElement tableau = null;
            XElement douches = null;
            XElement jacuzzis = null;

            // Exact, case-sensitive comparison with "locaux"; any other name, including
            // "visiteurs", gets the visitors' championship fittings.
            bool estLocal = equipe.Equals("locaux");
            switch (division)
            {
                case DivisionConstante.CHAMPIONNAT:
                    casiers = new XElement("casiers", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Assortiment.MOYEN.GetHashCode()));
                    tableau = new XElement("tableau", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Assortiment.MOYEN.GetHashCode()));
                    if (estLocal)
                    {
                        jacuzzis = new XElement("jacuzzis", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Assortiment.BASIQUE.GetHashCode()));
                        douches = new XElement("douches", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Assortiment.MOYEN.GetHashCode()));
                    }
                    else
                    {
                        jacuzzis = new XElement("jacuzzis", new XAttribute("presence", bool.FalseString), new XAttribute("gamme", Salles_CONSTANTES.Assortiment.AUCUN.GetHashCode()));
                        douches = new XElement("douches", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Assortiment.BASIQUE.GetHashCode()));
                    }
                    break;
                case DivisionConstante.D2:
                    casiers = new XElement("casiers", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Assortiment.BASIQUE.GetHashCode()));
                    tableau = new XElement("tableau", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Assortiment.MOYEN.GetHashCode()));
                    douches = new XElement("douches", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Assortiment.BASIQUE.GetHashCode()));
                    jacuzzis = new XElement("jacuzzis", new XAttribute("presence", bool.FalseString), new XAttribute("gamme", Salles_CONSTANTES.Assortiment.AUCUN.GetHashCode()));
                    break;
                default:
                    casiers = new XElement("casiers", new XAttribute("presence", bool.FalseString), new XAttribute("gamme", Salles_CONSTANTES.Assortiment.AUCUN.GetHashCode()));
                    tableau = new XElement("tableau", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Assortiment.BASIQUE.GetHashCode()));
                    douches = new XElement("douches", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Assortiment.BASIQUE.GetHashCode()));
                    jacuzzis = new XElement("jacuzzis", new XAttribute("presence", bool.FalseString), new XAttribute("gamme", Salles_CONSTANTES.Assortiment.AUCUN.GetHashCode()));
                    break;
            }

            // Children are placed in the order casiers, tableau, douches, jacuzzis; lookups are by
            // name, so the order only affects the serialized text.
            return new XElement(equipe,
                new XElement[] { casiers, tableau, douches, jacuzzis });
        }
        /// <summary>
        /// Both locker rooms are built from budget alone through initVestiaireFromCapacite;
        /// renomee_champ is accepted but not passed on.
        /// </summary>
        public static XElement initVestiairesFromCapacite(int capacite, long budget, double renomee_champ)
        {
            return new XElement("vestiaires",
                                    initVestiaireFromCapacite("locaux", capacite, budget),
                                    initVestiaireFromCapacite("visiteurs", capacite, budget));
        }
        /// <summary>
        /// Picks fittings from the budget tier only, so locaux and visiteurs come out identical.
        /// Tiers: below 1,300,000 basic with no lockers and no jacuzzi; below 2,000,000 adds basic
        /// lockers; below 4,000,000 medium board and showers plus a basic jacuzzi; below 7,000,000
        /// mostly top; from 7,000,000 all top.
        /// </summary>
        public static XElement initVestiaireFromCapacite(string equipe, int capacite, long budget)
        {
            XElement casiers = null;
            XElement tableau = null;
            XElement douches = null;
            XElement jacuzzis = null;

            bool estLocal = equipe.Equals("locaux");
            // Tiers are checked from the lowest upward, so the first matching upper bound wins: a
            // budget of 3,000,000 fails the first two tests and lands in the below-4,000,000 tier;
            // exactly 2,000,000 also lands there.
            if (budget < 1300000)
            {
                casiers = new XElement("casiers", new XAttribute("presence", bool.FalseString), new XAttribute("gamme", Salles_CONSTANTES.Assortiment.AUCUN.GetHashCode()));
                tableau = new XElement("tableau", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Assortiment.BASIQUE.GetHashCode()));
                douches = new XElement("douches", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Assortiment.BASIQUE.GetHashCode()));
                jacuzzis = new XElement("jacuzzis", new XAttribute("presence", bool.FalseString), new XAttribute("gamme", Salles_CONSTANTES.Assortiment.AUCUN.GetHashCode()));
            }
            else if (budget < 2000000)
            { casiers = new XElement("casiers", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Assortiment.BASIQUE.GetHashCode()));
                tableau = new XElement("tableau", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Assortiment.BASIQUE.GetHashCode()));
                douches = new XElement("douches", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Assortiment.BASIQUE.GetHashCode()));
                jacuzzis = new XElement("jacuzzis", new XAttribute("presence", bool.FalseString), new XAttribute("gamme", Salles_CONSTANTES.Assortiment.AUCUN.GetHashCode()));
            }
            else if (budget < 4000000)
            {
                casiers = new XElement("casiers", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Assortiment.BASIQUE.GetHashCode()));
                tableau = new XElement("tableau", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Assortiment.MOYEN.GetHashCode()));
                douches = new XElement("douches", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Assortiment.MOYEN.GetHashCode()));
                jacuzzis = new XElement("jacuzzis", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Assortiment.BASIQUE.GetHashCode()));
            }
            else if (budget < 7000000)
            {
                casiers = new XElement("casiers", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Assortiment.MOYEN.GetHashCode()));
                tableau = new XElement("tableau", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Assortiment.TOP.GetHashCode()));
                douches = new XElement("douches", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Assortiment.TOP.GetHashCode()));
                jacuzzis = new XElement("jacuzzis", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Assortiment.TOP.GetHashCode()));
            }
            else
            {
                casiers = new XElement("casiers", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Assortiment.TOP.GetHashCode()));
                tableau = new XElement("tableau", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Assortiment.TOP.GetHashCode()));
                douches = new XElement("douches", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Assortiment.TOP.GetHashCode()));
                jacuzzis = new XElement("jacuzzis", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Assortiment.TOP.GetHashCode()));
            }

            return new XElement(equipe,
                new XElement[] { casiers, tableau, douches, jacuzzis });
        }

        /// <summary>
        /// Refreshment count per division with fixed starting prices; the default branch uses the
        /// NBBUVETTES member of Salles_CONSTANTES.NbBuvette.
        /// </summary>
        public static XElement initBuvettes(int division)
        {
            int nbBuvettes;
            switch (division)
            {
                case DivisionConstante.CHAMPIONNAT:
                    nbBuvettes = Salles_CONSTANTES.NbBuvette.TOP.GetHashCode();
                    break;
                case DivisionConstante.D2:
                    nbBuvettes = Salles_CONSTANTES.NbBuvette.MOYEN.GetHashCode();
                    break;
                default:
                    nbBuvettes = Salles_CONSTANTES.NbBuvette.NBBUVETTES.GetHashCode();
                    break;
            }
            // Prices are formatted with the invariant culture, so 2.50 is stored as "2.5" and
            // integer prices as "2" or "3"; the price getters parse them back with the same
            // culture.
            return new XElement("buvettes",
                new XAttribute("nbBuvettes", nbBuvettes),
                new XAttribute("prixSoda", (2).ToString(cultureInfo)),
                new XAttribute("prixBiere", (2.50).ToString(cultureInfo)),
                new XAttribute("prixSandwich", (3).ToString(cultureInfo)),
                new XAttribute("prixFrites", (2).ToString(cultureInfo)));
        }

        /// <summary>
        /// Count by capacity: below 2000, including negative values, keeps NBBUVETTES; 2000 to 4499
        /// gives MOYEN; 4500 and above gives TOP. Prices are the same fixed values as the division
        /// template.
        /// </summary>
        public static XElement initBuvettesFromCapacite(int capacite, double renomee_champ)
        {
            int valeur = Salles_CONSTANTES.NbBuvette.NBBUVETTES.GetHashCode();
            if (capacite >= 2000 && capacite < 4500)
                valeur = Salles_CONSTANTES.NbBuvette.MOYEN.GetHashCode();
            else if (capacite >= 4500)
                valeur = Salles_CONSTANTES.NbBuvette.TOP.GetHashCode();
            return new XElement("buvettes",
                    new XAttribute("nbBuvettes", valeur),
                    new XAttribute("prixSoda", (2).ToString(cultureInfo)),
                    new XAttribute("prixBiere", (2.50).ToString(cultureInfo)),
                    new XAttribute("prixSandwich", (3).ToString(cultureInfo)),
                    new XAttribute("prixFrites", (2).ToString(cultureInfo)));
        }

        /// <summary>
        /// Shop count per division with fixed starting prices of 50, 15, 10 and 15 for shirt,
        /// scarf, cap and ball.
        /// </summary>
        public static XElement initBoutiques(int division)
        {
            int boutiques;
            switch (division)
            {
                case DivisionConstante.CHAMPIONNAT:
                    boutiques = Salles_CONSTANTES.NbBoutique.TOP.GetHashCode();
                    break;
                case DivisionConstante.D2:
                    boutiques = Salles_CONSTANTES.NbBoutique.MOYEN.GetHashCode();
                    break;
                default:
                    boutiques = Salles_CONSTANTES.NbBoutique.NBBOUTIQUES.GetHashCode();
                    break;
            }
            return new XElement("boutiques",
                new XAttribute("nbBoutiques", boutiques),
                new XAttribute("prixMaillot", (50).ToString(cultureInfo)),
                new XAttribute("prixEcharpe", (15).ToString(cultureInfo)),
                new XAttribute("prixCasquette", (10).ToString(cultureInfo)),
                new XAttribute("prixBallon", (15).ToString(cultureInfo)));
        }
        /// <summary>
        /// Same capacity bands as refreshments: below 2000 keeps NBBOUTIQUES, 2000 to 4499 MOYEN,
        /// 4500 and above TOP; prices are fixed and identical to the division template.
        /// </summary>
        public static XElement initBoutiquesFromCapacite(int capacite, double renomee_champ)
        {
            int valeur = Salles_CONSTANTES.NbBoutique.NBBOUTIQUES.GetHashCode();
            if (capacite >= 2000 && capacite < 4500)
                valeur = Salles_CONSTANTES.NbBoutique.MOYEN.GetHashCode();
            else if (capacite >= 4500)
                valeur = Salles_CONSTANTES.NbBoutique.TOP.GetHashCode();

            return new XElement("boutiques",
                new XAttribute("nbBoutiques", valeur),
                new XAttribute("prixMaillot", (50).ToString(cultureInfo)),
                new XAttribute("prixEcharpe", (15).ToString(cultureInfo)),
                new XAttribute("prixCasquette", (10).ToString(cultureInfo)),
                new XAttribute("prixBallon", (15).ToString(cultureInfo)));
        }

        /// <summary>
        /// Championship arenas get all three entertainments with a medium speaker, D2 a mascot and
        /// a basic speaker but no cheerleaders, and lower divisions none. Absent entries still
        /// carry a grade attribute (the AUCUN value) so the grade getters and setRecettesAnimations
        /// always find one.
        /// </summary>
        public static XElement initAnimations(int division)
        {
            XElement mascotte = null;
            XElement cheerleaders = null;
            XElement speaker = null;

            switch (division)
            {
                case DivisionConstante.CHAMPIONNAT:
                    mascotte = new XElement("mascotte", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Mascotte.BASIQUE.GetHashCode()));
                    cheerleaders = new XElement("cheerleaders", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Cheerleaders.BASIQUE.GetHashCode()));
                    speaker = new XElement("speaker", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Speaker.MOYEN.GetHashCode()));
                    break;
                case DivisionConstante.D2:
                    mascotte = new XElement("mascotte", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Mascotte.BASIQUE.GetHashCode()));
                    cheerleaders = new XElement("cheerleaders", new XAttribute("presence", bool.FalseString), new XAttribute("gamme", Salles_CONSTANTES.Cheerleaders.AUCUN.GetHashCode()));
                    speaker = new XElement("speaker", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Speaker.BASIQUE.GetHashCode()));
                    break;
                default:
                    mascotte = new XElement("mascotte", new XAttribute("presence", bool.FalseString), new XAttribute("gamme", Salles_CONSTANTES.Mascotte.AUCUN.GetHashCode()));
                    cheerleaders = new XElement("cheerleaders", new XAttribute("presence", bool.FalseString), new XAttribute("gamme", Salles_CONSTANTES.Cheerleaders.AUCUN.GetHashCode()));
                    speaker = new XElement("speaker", new XAttribute("presence", bool.FalseString), new XAttribute("gamme", Salles_CONSTANTES.Speaker.AUCUN.GetHashCode()));
                    break;
            }


            return new XElement("animations",
                mascotte,
                cheerleaders,
                speaker);
        }
        /// <summary>
        /// Capacity bands mirror initAnimations: 2000 to 4499 matches the D2 set, 4500 and above
        /// the championship set, and anything smaller gets none; budget and standing are accepted
        /// but not consulted.
        /// </summary>
        public static XElement initAnimationsFromCapacite(int capacite, long budget, double renomee_champ)
        {
            XElement mascotte = null;
            XElement cheerleaders = null;
            XElement speaker = null;

            if (capacite >= 2000 && capacite < 4500)
            {
                mascotte = new XElement("mascotte", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Mascotte.BASIQUE.GetHashCode()));
                cheerleaders = new XElement("cheerleaders", new XAttribute("presence", bool.FalseString), new XAttribute("gamme", Salles_CONSTANTES.Cheerleaders.AUCUN.GetHashCode()));
                speaker = new XElement("speaker", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Speaker.BASIQUE.GetHashCode()));
            }
            else if (capacite >= 4500)
            {
                mascotte = new XElement("mascotte", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Mascotte.BASIQUE.GetHashCode()));
                cheerleaders = new XElement("cheerleaders", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Cheerleaders.BASIQUE.GetHashCode()));
                speaker = new XElement("speaker", new XAttribute("presence", bool.TrueString), new XAttribute("gamme", Salles_CONSTANTES.Speaker.MOYEN.GetHashCode()));
            }
            else
            {
                mascotte = new XElement("mascotte", new XAttribute("presence", bool.FalseString), new XAttribute("gamme", Salles_CONSTANTES.Mascotte.AUCUN.GetHashCode()));
                cheerleaders = new XElement("cheerleaders", new XAttribute("presence", bool.FalseString), new XAttribute("gamme", Salles_CONSTANTES.Cheerleaders.AUCUN.GetHashCode()));
                speaker = new XElement("speaker", new XAttribute("presence", bool.FalseString), new XAttribute("gamme", Salles_CONSTANTES.Speaker.AUCUN.GetHashCode()));
            }

            return new XElement("animations",
                mascotte,
                cheerleaders,
                speaker);
        }

        /// <summary>
        /// Builds the tribunes element for a division. Both rings are always present so ring-2
        /// lookups never miss; nbCouronne says how many are in use. All stands are black and priced
        /// per initCouronne.
        /// </summary>
        public static XElement initTribunes(int division)
        {
            XElement root = null;
            switch (division)
            {
                case DivisionConstante.CHAMPIONNAT:
                    // Championship: both rings with all eight stands built, 7000 seats each, 14000
                    // in total.
                    root = new XElement("tribunes",
                                        new XAttribute("nbCouronne", 2),
                                        initCouronne(1, 4),
                                        initCouronne(2, 4)
                                        );
                    break;
                case DivisionConstante.D2:
                    // D2: ring 1 fully built with 7000 seats; ring 2 present but every stand
                    // unbuilt with capacity 0 and confort -1.
                    root = new XElement("tribunes",
                                        new XAttribute("nbCouronne", 1),
                                        initCouronne(1, 4),
                                        initCouronne(2, 0)
                                        );
                    break;
                default:
                    // Lower divisions: ring 1 with only the north stand of 1000 seats, every other
                    // stand and all of ring 2 unbuilt.
                    root = new XElement("tribunes",
                                        new XAttribute("nbCouronne", 1),
                                        initCouronne(1, 1),
                                        initCouronne(2, 0)
                                        );
                    break;
            }
            return root;
        }

        /// <summary>
        /// Spreads the requested capacity over stands in a fixed order, each stand taking up to its
        /// size before the next gets anything: ring 1 north 1000, south 1000, east 500, west 500,
        /// then four corners of 1000 (7000 in all), ring 2 north 1200, south 1200, east 600, west
        /// 600 (3600), then the rest split equally over the four ring-2 corners. Prices depend on
        /// the championship and standing; on an exception the error is logged and null is returned.
        /// </summary>
        public static XElement initTribunesFromCapacite(int capacite, double renomee_champ, int id_championnat, LibMETIER.Equipes.Clubs.EquipeClub equipe)
        {
            XElement root = null;
            int tribuneCapacite = capacite;
            XElement premiereCouronneNord = null;
            XElement premiereCouronneSud = null;
            XElement premiereCouronneEst = null;
            XElement premiereCouronneOuest = null;
            XElement premiereCouronneSudEst = null;
            XElement premiereCouronneSudOuest = null;
            XElement premiereCouronneNordEst = null;
            XElement premiereCouronneNordOuest = null;

            XElement deuxiemeCouronneNord = null;
            XElement deuxiemeCouronneSud = null;
            XElement deuxiemeCouronneEst = null;
            XElement deuxiemeCouronneOuest = null;
            XElement deuxiemeCouronneSudEst = null;
            XElement deuxiemeCouronneSudOuest = null;
            XElement deuxiemeCouronneNordEst = null;
            XElement deuxiemeCouronneNordOuest = null;

            try
            {
                // Straight stands take the team's home colour and corner stands its away colour,
                // both converted from ARGB32 integers; equipe must not be null, otherwise the
                // exception is caught below and the method returns null.
                SerializableColor homeColor = new SerializableColor(ColorExtensions.GetColorFromARGB32(equipe.CouleurHome));
                SerializableColor awayColor = new SerializableColor(ColorExtensions.GetColorFromARGB32(equipe.CouleurAway));

                // Four price levels: ring-1 seated sides, ring-2 seated sides, standing areas
                // (ring-1 east, west and corners) and covered areas (ring-2 east, west and
                // corners). These opening values are kept only if none of the branches below
                // assigns them, which never happens.
                int prixPremiereCouronnePlaceAssisEst = 30;
                int prixDeuxiemeCouronnePlaceAssisEst = 20;
                int prixPlaceDebout = 20;
                int prixPlaceCouvert = 10;

                // The NBA and NCAA championship ids get fixed prices regardless of standing; other
                // championships are priced by standing bands.
                if (id_championnat == Competitions_CONSTANTES.ID_NBA)
                {
                    prixPremiereCouronnePlaceAssisEst = 90;
                    prixDeuxiemeCouronnePlaceAssisEst = 40;
                    prixPlaceDebout = 60;
                    prixPlaceCouvert = 25;
                }
                else if (id_championnat == Competitions_CONSTANTES.ID_NCAA)
                {
                    prixPremiereCouronnePlaceAssisEst = 30;
                    prixDeuxiemeCouronnePlaceAssisEst = 20;
                    prixPlaceDebout = 20;
                    prixPlaceCouvert = 15;
                }
                else
                {

                    // Standing bands: above 70 gives 30/20/20/15, 50 to 70 gives 25/20/10/15, 30
                    // to below 50 gives 15/12/7/10, below 30 gives 15/12/5/7, in the order ring-1
                    // seated, ring-2 seated, standing, covered. For example standing 70 exactly
                    // falls into the 50 band, since the first test is strictly greater than 70.
                    if (renomee_champ > 70)
                    {
                        prixPremiereCouronnePlaceAssisEst = 30;
                        prixDeuxiemeCouronnePlaceAssisEst = 20;
                        prixPlaceDebout = 20;
                        prixPlaceCouvert = 15;
                    }
                    else if (renomee_champ >= 50)
                    {
                        prixPremiereCouronnePlaceAssisEst = 25;
                        prixDeuxiemeCouronnePlaceAssisEst = 20;
                        prixPlaceDebout = 10;
                        prixPlaceCouvert = 15;
                    }
                    else if (renomee_champ >= 30)
                    {
                        prixPremiereCouronnePlaceAssisEst = 15;
                        prixDeuxiemeCouronnePlaceAssisEst = 12;
                        prixPlaceDebout = 7;
                        prixPlaceCouvert = 10;
                    }
                    else
                    {
                        prixPremiereCouronnePlaceAssisEst = 15;
                        prixDeuxiemeCouronnePlaceAssisEst = 12;
                        prixPlaceDebout = 5;
                        prixPlaceCouvert = 7;
                    }
                }

                // Comfort applied to the north and south stands of both rings: standing 80 or more
                // gives 2, 60 to below 80 gives 1, lower gives 0. Ring-1 east, west and corner
                // stands always get 0.
                int confort = 0;
                if (renomee_champ >= 80)
                    confort = 2;
                else if (renomee_champ >= 60)
                    confort = 1;

                //couronneNord
                if (tribuneCapacite >= 1000)
                {
                    // A full stand keeps its nominal size and 1000 seats are taken from what
                    // remains; works attributes start idle with DateTime.MinValue as start date.
                    premiereCouronneNord = new XElement("nord", new XAttribute("capacite", 1000),
                                                                new XAttribute("confort", confort),
                                                                new XAttribute("color", homeColor),
                                                                new XAttribute("prix", prixPremiereCouronnePlaceAssisEst.ToString(cultureInfo)),
                                                                new XAttribute("estConstruite", true),
                                                                new XAttribute("enTravaux", false),
                                                                new XAttribute("tempsTravaux", 0),
                                                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));

                    tribuneCapacite -= 1000;
                }
                else
                {
                    // A partial stand takes all remaining seats and is marked built only if that
                    // remainder is non-zero; the remainder is then set to 0, so every later stand
                    // also gets capacity 0 and is marked not built. Worked: capacity 2500 gives
                    // north 1000, south 1000, east 500, and west onward 0.
                    premiereCouronneNord = new XElement("nord", new XAttribute("capacite", tribuneCapacite),
                                                                new XAttribute("confort", confort),
                                                                new XAttribute("color", homeColor),
                                                                new XAttribute("prix", prixPremiereCouronnePlaceAssisEst.ToString(cultureInfo)),
                                                                new XAttribute("estConstruite", tribuneCapacite != 0),
                                                                new XAttribute("enTravaux", false),
                                                                new XAttribute("tempsTravaux", 0),
                                                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    // Zeroing here is what makes every following stand fall into its own partial
                    // branch with capacity 0.
                    tribuneCapacite = 0;
                }
                //couronneSud
                if (tribuneCapacite >= 1000)
                {
                    premiereCouronneSud = new XElement("sud", new XAttribute("capacite", 1000),
                                                              new XAttribute("confort", confort),
                                                              new XAttribute("color", homeColor),
                                                              new XAttribute("prix", prixPremiereCouronnePlaceAssisEst.ToString(cultureInfo)),
                                                              new XAttribute("estConstruite", true),
                                                              new XAttribute("enTravaux", false),
                                                              new XAttribute("tempsTravaux", 0),
                                                              new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    tribuneCapacite -= 1000;
                }
                else
                {
                    premiereCouronneSud = new XElement("sud", new XAttribute("capacite", tribuneCapacite),
                                                              new XAttribute("confort", confort),
                                                              new XAttribute("color", homeColor),
                                                              new XAttribute("prix", prixPremiereCouronnePlaceAssisEst.ToString(cultureInfo)),
                                                              new XAttribute("estConstruite", tribuneCapacite != 0),
                                                              new XAttribute("enTravaux", false),
                                                              new XAttribute("tempsTravaux", 0),
                                                              new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    tribuneCapacite = 0;
                }

                //couronneEst
                if (tribuneCapacite >= 500)
                {
                    // Standing side stands are half the size of the seated ones, 500 seats, and
                    // always priced at the standing level with comfort 0.
                    premiereCouronneEst = new XElement("est", new XAttribute("capacite", 500),
                                                              new XAttribute("confort", 0),
                                                              new XAttribute("color", homeColor),
                                                              new XAttribute("prix", prixPlaceDebout.ToString(cultureInfo)),
                                                              new XAttribute("estConstruite", true),
                                                              new XAttribute("enTravaux", false),
                                                              new XAttribute("tempsTravaux", 0),
                                                              new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    tribuneCapacite -= 500;
                }
                else
                {
                    premiereCouronneEst = new XElement("est", new XAttribute("capacite", tribuneCapacite),
                                                              new XAttribute("confort", 0),
                                                              new XAttribute("color", homeColor),
                                                              new XAttribute("prix", prixPlaceDebout.ToString(cultureInfo)),
                                                              new XAttribute("estConstruite", tribuneCapacite != 0),
                                                              new XAttribute("enTravaux", false),
                                                              new XAttribute("tempsTravaux", 0),
                                                              new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    tribuneCapacite = 0;
                }

                //couronneOuest
                if (tribuneCapacite >= 500)
                {
                    premiereCouronneOuest = new XElement("ouest", new XAttribute("capacite", 500),
                                                                  new XAttribute("confort", 0),
                                                                  new XAttribute("color", homeColor),
                                                                  new XAttribute("prix", prixPlaceDebout.ToString(cultureInfo)),
                                                                  new XAttribute("estConstruite", true),
                                                                  new XAttribute("enTravaux", false),
                                                                  new XAttribute("tempsTravaux", 0),
                                                                  new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    tribuneCapacite -= 500;
                }
                else
                {
                    premiereCouronneOuest = new XElement("ouest", new XAttribute("capacite", tribuneCapacite),
                                                                  new XAttribute("confort", 0),
                                                                  new XAttribute("color", homeColor),
                                                                  new XAttribute("prix", prixPlaceDebout.ToString(cultureInfo)),
                                                                  new XAttribute("estConstruite", tribuneCapacite != 0),
                                                                  new XAttribute("enTravaux", false),
                                                                  new XAttribute("tempsTravaux", 0),
                                                                  new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    tribuneCapacite = 0;
                }

                //couronneSudEst
                if (tribuneCapacite >= 1000)
                {
                    // Ring-1 corners take up to 1000 seats each, coloured with the away colour and
                    // priced at the standing level. After all eight ring-1 stands 7000 seats have
                    // been placed; only what remains goes to ring 2.
                    premiereCouronneSudEst = new XElement("sudEst", new XAttribute("capacite", 1000),
                                                                    new XAttribute("confort", 0),
                                                                    new XAttribute("color", awayColor),
                                                                    new XAttribute("prix", prixPlaceDebout.ToString(cultureInfo)),
                                                                    new XAttribute("estConstruite", true),
                                                                    new XAttribute("enTravaux", false),
                                                                    new XAttribute("tempsTravaux", 0),
                                                                    new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    tribuneCapacite -= 1000;
                }
                else
                {
                    premiereCouronneSudEst = new XElement("sudEst", new XAttribute("capacite", tribuneCapacite),
                                                                    new XAttribute("confort", 0),
                                                                    new XAttribute("color", awayColor),
                                                                    new XAttribute("prix", prixPlaceDebout.ToString(cultureInfo)),
                                                                    new XAttribute("estConstruite", tribuneCapacite != 0),
                                                                    new XAttribute("enTravaux", false),
                                                                    new XAttribute("tempsTravaux", 0),
                                                                    new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    tribuneCapacite = 0;
                }
                //couronneSudOuest
                if (tribuneCapacite >= 1000)
                {
                    premiereCouronneSudOuest = new XElement("sudOuest", new XAttribute("capacite", 1000),
                                                                        new XAttribute("confort", 0),
                                                                        new XAttribute("color", awayColor),
                                                                        new XAttribute("prix", prixPlaceDebout.ToString(cultureInfo)),
                                                                        new XAttribute("estConstruite", true),
                                                                        new XAttribute("enTravaux", false),
                                                                        new XAttribute("tempsTravaux", 0),
                                                                        new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));

                    tribuneCapacite -= 1000;
                }
                else
                {
                    premiereCouronneSudOuest = new XElement("sudOuest", new XAttribute("capacite", tribuneCapacite),
                                                                        new XAttribute("color", awayColor),
                                                                        new XAttribute("confort", 0),
                                                                        new XAttribute("prix", prixPlaceDebout),
                                                                        new XAttribute("estConstruite", tribuneCapacite != 0),
                                                                        new XAttribute("enTravaux", false),
                                                                        new XAttribute("tempsTravaux", 0),
                                                                        new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    tribuneCapacite = 0;
                }

                //couronneNordEst
                if (tribuneCapacite >= 1000)
                {
                    premiereCouronneNordEst = new XElement("nordEst", new XAttribute("capacite", 1000),
                                                                      new XAttribute("color", awayColor),
                                                                      new XAttribute("confort", 0),
                                                                      new XAttribute("prix", prixPlaceDebout.ToString(cultureInfo)),
                                                                      new XAttribute("estConstruite", true),
                                                                      new XAttribute("enTravaux", false),
                                                                      new XAttribute("tempsTravaux", 0),
                                                                      new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    tribuneCapacite -= 1000;
                }
                else
                {
                    premiereCouronneNordEst = new XElement("nordEst", new XAttribute("capacite", tribuneCapacite),
                                                                      new XAttribute("color", awayColor),
                                                                      new XAttribute("confort", 0),
                                                                      new XAttribute("prix", prixPlaceDebout.ToString(cultureInfo)),
                                                                      new XAttribute("estConstruite", tribuneCapacite != 0),
                                                                      new XAttribute("enTravaux", false),
                                                                      new XAttribute("tempsTravaux", 0),
                                                                      new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    tribuneCapacite = 0;
                }
                //couronneNordOuest
                if (tribuneCapacite >= 1000)
                {
                    premiereCouronneNordOuest = new XElement("nordOuest", new XAttribute("capacite", 1000),
                                                                          new XAttribute("confort", 0),
                                                                          new XAttribute("color", awayColor),
                                                                          new XAttribute("prix", prixPlaceDebout.ToString(cultureInfo)),
                                                                          new XAttribute("estConstruite", true),
                                                                          new XAttribute("enTravaux", false),
                                                                          new XAttribute("tempsTravaux", 0),
                                                                          new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));

                    tribuneCapacite -= 1000;
                }
                else
                {
                    premiereCouronneNordOuest = new XElement("nordOuest", new XAttribute("capacite", tribuneCapacite),
                                                                          new XAttribute("color", awayColor),
                                                                          new XAttribute("confort", 0),
                                                                          new XAttribute("prix", prixPlaceDebout.ToString(cultureInfo)),
                                                                          new XAttribute("estConstruite", tribuneCapacite != 0),
                                                                          new XAttribute("enTravaux", false),
                                                                          new XAttribute("tempsTravaux", 0),
                                                                          new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    tribuneCapacite = 0;
                }

                // Ring 1 is assembled with id 1 and its eight stands in fixed order; the order
                // matches the direction lists used by the totals and loops, though lookups go by
                // name.
                XElement couronne1 = new XElement("couronne", new XAttribute("id", 1),
                                                              premiereCouronneNord,
                                                              premiereCouronneSud,
                                                              premiereCouronneEst,
                                                              premiereCouronneOuest,
                                                              premiereCouronneSudEst,
                                                              premiereCouronneSudOuest,
                                                              premiereCouronneNordEst,
                                                              premiereCouronneNordOuest);



                XElement couronne2 = null;
                XElement xNord = null;
                XElement xSud = null;
                XElement xEst = null;
                XElement xOuest = null;
                XElement xSudEst = null;
                XElement xSudOuest = null;
                XElement xNordEst = null;
                XElement xNordOuest = null;
                //2eme couronne
                if (tribuneCapacite >= 1200)
                {
                    // Ring-2 seated stands hold up to 1200 seats each and use the lower ring-2
                    // seated price with the same standing-based comfort as ring 1. Worked:
                    // capacity 12000 leaves 5000 after ring 1, north takes 1200 and leaves 3800.
                    xNord = new XElement("nord", new XAttribute("capacite", 1200),
                                                 new XAttribute("confort", confort),
                                                 new XAttribute("color", homeColor),
                                                 new XAttribute("prix", (prixDeuxiemeCouronnePlaceAssisEst).ToString(cultureInfo)),
                                                 new XAttribute("estConstruite", true),
                                                 new XAttribute("enTravaux", false),
                                                 new XAttribute("tempsTravaux", 0),
                                                 new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    tribuneCapacite -= 1200;
                }
                else
                {
                    xNord = new XElement("nord", new XAttribute("capacite", tribuneCapacite),
                                                 new XAttribute("confort", confort),
                                                 new XAttribute("color", homeColor),
                                                 new XAttribute("prix", (prixDeuxiemeCouronnePlaceAssisEst).ToString(cultureInfo)),
                                                 new XAttribute("estConstruite", tribuneCapacite != 0),
                                                 new XAttribute("enTravaux", false),
                                                 new XAttribute("tempsTravaux", 0),
                                                 new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    tribuneCapacite = 0;
                }
                //deuxiemeCouronneSud
                if (tribuneCapacite >= 1200)
                {
                    xSud = new XElement("sud", new XAttribute("capacite", 1200),
                                               new XAttribute("confort", confort),
                                               new XAttribute("color", homeColor),
                                               new XAttribute("prix", (prixDeuxiemeCouronnePlaceAssisEst).ToString(cultureInfo)),
                                               new XAttribute("estConstruite", true),
                                               new XAttribute("enTravaux", false),
                                               new XAttribute("tempsTravaux", 0),
                                               new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    tribuneCapacite -= 1200;
                }
                else
                {
                    xSud = new XElement("sud", new XAttribute("capacite", tribuneCapacite),
                                               new XAttribute("confort", confort),
                                               new XAttribute("color", homeColor),
                                               new XAttribute("prix", (prixDeuxiemeCouronnePlaceAssisEst).ToString(cultureInfo)),
                                               new XAttribute("estConstruite", tribuneCapacite != 0),
                                               new XAttribute("enTravaux", false),
                                               new XAttribute("tempsTravaux", 0),
                                               new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    tribuneCapacite = 0;
                }

                //deuxiemeCouronneEst
                if (tribuneCapacite >= 600)
                {
                    // Ring-2 east and west take up to 600 seats each at the covered price.
                    // Continuing the 12000 example: after south (2600 left), east takes 600 and
                    // west 600, leaving 1400 for the corners.
                    xEst = new XElement("est", new XAttribute("capacite", 600),
                                               new XAttribute("confort", 0),
                                               new XAttribute("color", homeColor),
                                               new XAttribute("prix", prixPlaceCouvert.ToString(cultureInfo)),
                                               new XAttribute("estConstruite", true),
                                               new XAttribute("enTravaux", false),
                                               new XAttribute("tempsTravaux", 0),
                                               new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    tribuneCapacite -= 600;
                }
                else
                {
                    xEst = new XElement("est", new XAttribute("capacite", tribuneCapacite),
                                               new XAttribute("confort", confort),
                                               new XAttribute("color", homeColor),
                                               new XAttribute("prix", prixPlaceCouvert.ToString(cultureInfo)),
                                               new XAttribute("estConstruite", tribuneCapacite != 0),
                                               new XAttribute("enTravaux", false),
                                               new XAttribute("tempsTravaux", 0),
                                               new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    tribuneCapacite = 0;
                }
                //deuxiemeCouronneOuest
                if (tribuneCapacite >= 600)
                {
                    xOuest = new XElement("ouest", new XAttribute("capacite", 600),
                                                   new XAttribute("confort", confort),
                                                   new XAttribute("color", homeColor),
                                                   new XAttribute("prix", prixPlaceCouvert.ToString(cultureInfo)),
                                                   new XAttribute("estConstruite", true),
                                                   new XAttribute("enTravaux", false),
                                                   new XAttribute("tempsTravaux", 0),
                                                   new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    tribuneCapacite -= 600;
                }
                else
                {
                    xOuest = new XElement("ouest", new XAttribute("capacite", tribuneCapacite),
                                                   new XAttribute("confort", confort),
                                                   new XAttribute("color", homeColor),
                                                   new XAttribute("prix", prixPlaceCouvert.ToString(cultureInfo)),
                                                   new XAttribute("estConstruite", tribuneCapacite != 0),
                                                   new XAttribute("enTravaux", false),
                                                   new XAttribute("tempsTravaux", 0),
                                                   new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    tribuneCapacite = 0;
                }
                // The rest is shared equally with floor division: 1400 gives 350 per corner and
                // uses all seats, while 402 gives 100 per corner and places 400 of them.
                int reste = Convert.ToInt32(Math.Floor((decimal)tribuneCapacite / 4));
                //deuxiemeCouronneSudEst
                if (tribuneCapacite > 0)
                {
                    // While seats remain each corner takes the same share reste, marked built with
                    // comfort 0 at the covered price.
                    xSudEst = new XElement("sudEst", new XAttribute("capacite", reste),
                                                     new XAttribute("confort", 0),
                                                     new XAttribute("color", awayColor),
                                                     new XAttribute("prix", prixPlaceCouvert.ToString(cultureInfo)),
                                                     new XAttribute("estConstruite", true),
                                                     new XAttribute("enTravaux", false),
                                                     new XAttribute("tempsTravaux", 0),
                                                     new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    tribuneCapacite -= reste;
                }
                else
                {
                    // With no seats left the corner is created unbuilt with capacity 0 and comfort
                    // -1, the same marking initCouronne uses for empty stands.
                    xSudEst = new XElement("sudEst", new XAttribute("capacite", 0),
                                                     new XAttribute("confort", -1),
                                                     new XAttribute("color", awayColor),
                                                     new XAttribute("prix", prixPlaceCouvert.ToString(cultureInfo)),
                                                     new XAttribute("estConstruite", false),
                                                     new XAttribute("enTravaux", false),
                                                     new XAttribute("tempsTravaux", 0),
                                                     new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    tribuneCapacite = 0;
                }
                //deuxiemeCouronneSudOuest
                if (tribuneCapacite > 0)
                {
                    xSudOuest = new XElement("sudOuest", new XAttribute("capacite", reste),
                                                         new XAttribute("confort", 0),
                                                         new XAttribute("color", awayColor),
                                                         new XAttribute("prix", prixPlaceCouvert.ToString(cultureInfo)),
                                                         new XAttribute("estConstruite", true),
                                                         new XAttribute("enTravaux", false),
                                                         new XAttribute("tempsTravaux", 0),
                                                         new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    tribuneCapacite -= reste;
                }
                else
                {
                    xSudOuest = new XElement("sudOuest", new XAttribute("capacite", 0),
                                                         new XAttribute("confort", -1),
                                                         new XAttribute("color", awayColor),
                                                         new XAttribute("prix", prixPlaceCouvert.ToString(cultureInfo)),
                                                         new XAttribute("estConstruite", false),
                                                         new XAttribute("enTravaux", false),
                                                         new XAttribute("tempsTravaux", 0),
                                                         new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    tribuneCapacite = 0;
                }
                //deuxiemeCouronneNordEst
                if (tribuneCapacite > 0)
                {
                    xNordEst = new XElement("nordEst", new XAttribute("capacite", reste),
                                                       new XAttribute("confort", 0),
                                                       new XAttribute("color", awayColor),
                                                       new XAttribute("prix", prixPlaceCouvert.ToString(cultureInfo)),
                                                       new XAttribute("estConstruite", true),
                                                       new XAttribute("enTravaux", false),
                                                       new XAttribute("tempsTravaux", 0),
                                                       new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    tribuneCapacite -= reste;
                }
                else
                {
                    xNordEst = new XElement("nordEst", new XAttribute("capacite", 0),
                                                       new XAttribute("confort", -1),
                                                       new XAttribute("color", awayColor),
                                                       new XAttribute("prix", prixPlaceCouvert.ToString(cultureInfo)),
                                                       new XAttribute("estConstruite", false),
                                                       new XAttribute("enTravaux", false),
                                                       new XAttribute("tempsTravaux", 0),
                                                       new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    tribuneCapacite = 0;
                }
                //deuxiemeCouronneNordOuest
                if (tribuneCapacite > 0)
                {
                    xNordOuest = new XElement("nordOuest", new XAttribute("capacite", reste),
                                                           new XAttribute("confort", 0),
                                                           new XAttribute("color", awayColor),
                                                           new XAttribute("prix", prixPlaceCouvert.ToString(cultureInfo)),
                                                           new XAttribute("estConstruite", true),
                                                           new XAttribute("enTravaux", false),
                                                           new XAttribute("tempsTravaux", 0),
                                                           new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    tribuneCapacite -= reste;
                }
                else
                {
                    xNordOuest = new XElement("nordOuest", new XAttribute("capacite", 0),
                                                           new XAttribute("confort", -1),
                                                           new XAttribute("color", awayColor),
                                                           new XAttribute("prix", prixPlaceCouvert.ToString(cultureInfo)),
                                                           new XAttribute("estConstruite", false),
                                                           new XAttribute("enTravaux", false),
                                                           new XAttribute("tempsTravaux", 0),
                                                           new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    tribuneCapacite = 0;
                }
                // Ring 2 is always built, even when no seats reached it, so every ring and
                // direction lookup finds an element.
                couronne2 = new XElement("couronne", new XAttribute("id", 2),
                                                     xNord,
                                                     xSud,
                                                     xEst,
                                                     xOuest,
                                                     xSudEst,
                                                     xSudOuest,
                                                     xNordEst,
                                                     xNordOuest);


                // nbCouronne is 2 whatever the capacity, so updateMoyenne always walks both rings
                // for capacity-built arenas, including ones whose ring 2 holds no seats.
                root = new XElement("tribunes",
                                    new XAttribute("nbCouronne", 2),
                                    couronne1,
                                    couronne2
                                    );
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "SalleXML > " + MethodInfoHelper.GetCurrentMethod("initTribunesFromCapacite"));
            }
            // Null when the try block failed before assigning root; XElement ignores null content,
            // so an arena properties tree built from this result then has no tribunes element.
            return root;
        }


        /// <summary>
        /// Builds one ring for the division templates. nbTribune 4 builds all eight stands, 1
        /// builds only the north stand, and 0 or any other value (2, 3 or above 4 included) leaves
        /// all eight unbuilt with capacity 0, confort -1 and price 0.
        /// </summary>
        public static XElement initCouronne(int rang, int nbTribune)
        {
            XElement nord = null;
            XElement sud = null;
            XElement est = null;
            XElement ouest = null;
            XElement sudEst = null;
            XElement sudOuest = null;
            XElement nordEst = null;
            XElement nordOuest = null;

            // All template stands share black as their colour; capacity-built arenas use team
            // colours instead.
            SerializableColor basicColor = new SerializableColor(Color.black);

            switch (nbTribune)
            {
                // Case 0 gives the same result as the default branch; both produce a ring with
                // every stand present but unbuilt.
                case 0:
                    nord = new XElement("nord", new XAttribute("capacite", 0),
                                                new XAttribute("confort", -1),
                                                new XAttribute("color", basicColor),
                                                new XAttribute("prix", (0).ToString(cultureInfo)),
                                                new XAttribute("estConstruite", false),
                                                new XAttribute("enTravaux", false),
                                                new XAttribute("tempsTravaux", 0),
                                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    sud = new XElement("sud", new XAttribute("capacite", 0),
                                                new XAttribute("confort", -1),
                                                new XAttribute("color", basicColor),
                                                new XAttribute("prix", (0).ToString(cultureInfo)),
                                                new XAttribute("estConstruite", false),
                                                new XAttribute("enTravaux", false),
                                                new XAttribute("tempsTravaux", 0),
                                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    est = new XElement("est", new XAttribute("capacite", 0),
                                                new XAttribute("confort", -1),
                                                new XAttribute("color", basicColor),
                                                new XAttribute("prix", (0).ToString(cultureInfo)),
                                                new XAttribute("estConstruite", false),
                                                new XAttribute("enTravaux", false),
                                                new XAttribute("tempsTravaux", 0),
                                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    ouest = new XElement("ouest", new XAttribute("capacite", 0),
                                                new XAttribute("confort", -1),
                                                new XAttribute("color", basicColor),
                                                new XAttribute("prix", (0).ToString(cultureInfo)),
                                                new XAttribute("estConstruite", false),
                                                new XAttribute("enTravaux", false),
                                                new XAttribute("tempsTravaux", 0),
                                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    sudEst = new XElement("sudEst", new XAttribute("capacite", 0),
                                                new XAttribute("confort", -1),
                                                new XAttribute("color", basicColor),
                                                new XAttribute("prix", (0).ToString(cultureInfo)),
                                                new XAttribute("estConstruite", false),
                                                new XAttribute("enTravaux", false),
                                                new XAttribute("tempsTravaux", 0),
                                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    sudOuest = new XElement("sudOuest", new XAttribute("capacite", 0),
                                                new XAttribute("confort", -1),
                                                new XAttribute("color", basicColor),
                                                new XAttribute("prix", (0).ToString(cultureInfo)),
                                                new XAttribute("estConstruite", false),
                                                new XAttribute("enTravaux", false),
                                                new XAttribute("tempsTravaux", 0),
                                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    nordEst = new XElement("nordEst", new XAttribute("capacite", 0),
                                                new XAttribute("confort", -1),
                                                new XAttribute("color", basicColor),
                                                new XAttribute("prix", (0).ToString(cultureInfo)),
                                                new XAttribute("estConstruite", false),
                                                new XAttribute("enTravaux", false),
                                                new XAttribute("tempsTravaux", 0),
                                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    nordOuest = new XElement("nordOuest", new XAttribute("capacite", 0),
                                                new XAttribute("confort", -1),
                                                new XAttribute("color", basicColor),
                                                new XAttribute("prix", (0).ToString(cultureInfo)),
                                                new XAttribute("estConstruite", false),
                                                new XAttribute("enTravaux", false),
                                                new XAttribute("tempsTravaux", 0),
                                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    break;
                // One-stand ring: north 1000 seats at 7.5; the other seven stands stay present but
                // unbuilt.
                case 1:
                    nord = new XElement("nord", new XAttribute("capacite", 1000),
                                                new XAttribute("confort", 0),
                                                new XAttribute("color", basicColor),
                                                new XAttribute("prix", (7.5).ToString(cultureInfo)),
                                                new XAttribute("estConstruite", true),
                                                new XAttribute("enTravaux", false),
                                                new XAttribute("tempsTravaux", 0),
                                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    sud = new XElement("sud", new XAttribute("capacite", 0),
                                                new XAttribute("confort", -1),
                                                new XAttribute("color", basicColor),
                                                new XAttribute("prix", (0).ToString(cultureInfo)),
                                                new XAttribute("estConstruite", false),
                                                new XAttribute("enTravaux", false),
                                                new XAttribute("tempsTravaux", 0),
                                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    est = new XElement("est", new XAttribute("capacite", 0),
                                                new XAttribute("confort", -1),
                                                new XAttribute("color", basicColor),
                                                new XAttribute("prix", (0).ToString(cultureInfo)),
                                                new XAttribute("estConstruite", false),
                                                new XAttribute("enTravaux", false),
                                                new XAttribute("tempsTravaux", 0),
                                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    ouest = new XElement("ouest", new XAttribute("capacite", 0),
                                                new XAttribute("confort", -1),
                                                new XAttribute("color", basicColor),
                                                new XAttribute("prix", (0).ToString(cultureInfo)),
                                                new XAttribute("estConstruite", false),
                                                new XAttribute("enTravaux", false),
                                                new XAttribute("tempsTravaux", 0),
                                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    sudEst = new XElement("sudEst", new XAttribute("capacite", 0),
                                                new XAttribute("confort", -1),
                                                new XAttribute("color", basicColor),
                                                new XAttribute("prix", (0).ToString(cultureInfo)),
                                                new XAttribute("estConstruite", false),
                                                new XAttribute("enTravaux", false),
                                                new XAttribute("tempsTravaux", 0),
                                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    sudOuest = new XElement("sudOuest", new XAttribute("capacite", 0),
                                                new XAttribute("confort", -1),
                                                new XAttribute("color", basicColor),
                                                new XAttribute("prix", (0).ToString(cultureInfo)),
                                                new XAttribute("estConstruite", false),
                                                new XAttribute("enTravaux", false),
                                                new XAttribute("tempsTravaux", 0),
                                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    nordEst = new XElement("nordEst", new XAttribute("capacite", 0),
                                                new XAttribute("confort", -1),
                                                new XAttribute("color", basicColor),
                                                new XAttribute("prix", (0).ToString(cultureInfo)),
                                                new XAttribute("estConstruite", false),
                                                new XAttribute("enTravaux", false),
                                                new XAttribute("tempsTravaux", 0),
                                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    nordOuest = new XElement("nordOuest", new XAttribute("capacite", 0),
                                                new XAttribute("confort", -1),
                                                new XAttribute("color", basicColor),
                                                new XAttribute("prix", (0).ToString(cultureInfo)),
                                                new XAttribute("estConstruite", false),
                                                new XAttribute("enTravaux", false),
                                                new XAttribute("tempsTravaux", 0),
                                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    break;

                // Full ring: north and south 1000 seats at 7.5, east and west 500 at 5, four
                // corners 1000 each at price 0, for 7000 seats; summed prices per ring are 25.
                case 4:
                    nord = new XElement("nord", new XAttribute("capacite", 1000),
                                                new XAttribute("confort", 0),
                                                new XAttribute("color", basicColor),
                                                new XAttribute("prix", (7.5).ToString(cultureInfo)),
                                                new XAttribute("estConstruite", true),
                                                new XAttribute("enTravaux", false),
                                                new XAttribute("tempsTravaux", 0),
                                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    sud = new XElement("sud", new XAttribute("capacite", 1000),
                                                new XAttribute("confort", 0),
                                                new XAttribute("color", basicColor),
                                                new XAttribute("prix", (7.5).ToString(cultureInfo)),
                                                new XAttribute("estConstruite", true),
                                                new XAttribute("enTravaux", false),
                                                new XAttribute("tempsTravaux", 0),
                                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    est = new XElement("est", new XAttribute("capacite", 500),
                                                new XAttribute("confort", 0),
                                                new XAttribute("color", basicColor),
                                                new XAttribute("prix", (5).ToString(cultureInfo)),
                                                new XAttribute("estConstruite", true),
                                                new XAttribute("enTravaux", false),
                                                new XAttribute("tempsTravaux", 0),
                                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    ouest = new XElement("ouest", new XAttribute("capacite", 500),
                                                new XAttribute("confort", 0),
                                                new XAttribute("color", basicColor),
                                                new XAttribute("prix", (5).ToString(cultureInfo)),
                                                new XAttribute("estConstruite", true),
                                                new XAttribute("enTravaux", false),
                                                new XAttribute("tempsTravaux", 0),
                                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    // Corners are built and seated but carry price 0, so they add capacity without
                    // adding to getTribunePrixTotal.
                    sudEst = new XElement("sudEst", new XAttribute("capacite", 1000),
                                                new XAttribute("confort", 0),
                                                new XAttribute("color", basicColor),
                                                new XAttribute("prix", (0).ToString(cultureInfo)),
                                                new XAttribute("estConstruite", true),
                                                new XAttribute("enTravaux", false),
                                                new XAttribute("tempsTravaux", 0),
                                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    sudOuest = new XElement("sudOuest", new XAttribute("capacite", 1000),
                                                new XAttribute("confort", 0),
                                                new XAttribute("color", basicColor),
                                                new XAttribute("prix", (0).ToString(cultureInfo)),
                                                new XAttribute("estConstruite", true),
                                                new XAttribute("enTravaux", false),
                                                new XAttribute("tempsTravaux", 0),
                                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    nordEst = new XElement("nordEst", new XAttribute("capacite", 1000),
                                                new XAttribute("confort", 0),
                                                new XAttribute("color", basicColor),
                                                new XAttribute("prix", (0).ToString(cultureInfo)),
                                                new XAttribute("estConstruite", true),
                                                new XAttribute("enTravaux", false),
                                                new XAttribute("tempsTravaux", 0),
                                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    nordOuest = new XElement("nordOuest", new XAttribute("capacite", 1000),
                                                new XAttribute("confort", 0),
                                                new XAttribute("color", basicColor),
                                                new XAttribute("prix", (0).ToString(cultureInfo)),
                                                new XAttribute("estConstruite", true),
                                                new XAttribute("enTravaux", false),
                                                new XAttribute("tempsTravaux", 0),
                                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    break;

                default:
                    nord = new XElement("nord", new XAttribute("capacite", 0),
                                                new XAttribute("confort", -1),
                                                new XAttribute("color", basicColor),
                                                new XAttribute("prix", (0).ToString(cultureInfo)),
                                                new XAttribute("estConstruite", false),
                                                new XAttribute("enTravaux", false),
                                                new XAttribute("tempsTravaux", 0),
                                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    sud = new XElement("sud", new XAttribute("capacite", 0),
                                                new XAttribute("confort", -1),
                                                new XAttribute("color", basicColor),
                                                new XAttribute("prix", (0).ToString(cultureInfo)),
                                                new XAttribute("estConstruite", false),
                                                new XAttribute("enTravaux", false),
                                                new XAttribute("tempsTravaux", 0),
                                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    est = new XElement("est", new XAttribute("capacite", 0),
                                                new XAttribute("confort", -1),
                                                new XAttribute("color", basicColor),
                                                new XAttribute("prix", (0).ToString(cultureInfo)),
                                                new XAttribute("estConstruite", false),
                                                new XAttribute("enTravaux", false),
                                                new XAttribute("tempsTravaux", 0),
                                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    ouest = new XElement("ouest", new XAttribute("capacite", 0),
                                                new XAttribute("confort", -1),
                                                new XAttribute("color", basicColor),
                                                new XAttribute("prix", (0).ToString(cultureInfo)),
                                                new XAttribute("estConstruite", false),
                                                new XAttribute("enTravaux", false),
                                                new XAttribute("tempsTravaux", 0),
                                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    sudEst = new XElement("sudEst", new XAttribute("capacite", 0),
                                                new XAttribute("confort", -1),
                                                new XAttribute("color", basicColor),
                                                new XAttribute("prix", (0).ToString(cultureInfo)),
                                                new XAttribute("estConstruite", false),
                                                new XAttribute("enTravaux", false),
                                                new XAttribute("tempsTravaux", 0),
                                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    sudOuest = new XElement("sudOuest", new XAttribute("capacite", 0),
                                                new XAttribute("confort", -1),
                                                new XAttribute("color", basicColor),
                                                new XAttribute("prix", (0).ToString(cultureInfo)),
                                                new XAttribute("estConstruite", false),
                                                new XAttribute("enTravaux", false),
                                                new XAttribute("tempsTravaux", 0),
                                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    nordEst = new XElement("nordEst", new XAttribute("capacite", 0),
                                                new XAttribute("confort", -1),
                                                new XAttribute("color", basicColor),
                                                new XAttribute("prix", (0).ToString(cultureInfo)),
                                                new XAttribute("estConstruite", false),
                                                new XAttribute("enTravaux", false),
                                                new XAttribute("tempsTravaux", 0),
                                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    nordOuest = new XElement("nordOuest", new XAttribute("capacite", 0),
                                                new XAttribute("confort", -1),
                                                new XAttribute("color", basicColor),
                                                new XAttribute("prix", (0).ToString(cultureInfo)),
                                                new XAttribute("estConstruite", false),
                                                new XAttribute("enTravaux", false),
                                                new XAttribute("tempsTravaux", 0),
                                                new XAttribute("dateDebutTravaux", new DateTime(1, 1, 1)));
                    break;
            }

            // The rang value becomes the id attribute that every XPath lookup filters on, so rings
            // must be numbered 1 and 2 to match the totals loops.
            return new XElement("couronne", new XAttribute("id", rang),
                                                        nord,
                                                        sud,
                                                        est,
                                                        ouest,
                                                        sudEst,
                                                        sudOuest,
                                                        nordEst,
                                                        nordOuest);
        }



        /// <summary>
        /// Fresh attendance tree used by default arenas and by resetAffluenceMatch: count 0, empty
        /// opponent, and two zeroed rings in both the latest and average sections.
        /// </summary>
        public static string initAffluenceSalle()
        {
            // dernier and moyenne must share the same ring ids and stand names as the tribunes
            // element, because the same (ring, direction) pair is used to look up all three.
            XElement affluence = new XElement("affluence",
                                                new XElement("nbMatch", 0),
                                                new XElement("dernier", new XElement("adversaire", ""),
                                                                        initAffluenceCouronne(1),
                                                                        initAffluenceCouronne(2)),
                                                new XElement("moyenne", initAffluenceCouronne(1),
                                                                        initAffluenceCouronne(2))
                                                 );
            return affluence.ToString();

        }

        /// <summary>
        /// One zeroed attendance ring whose child names must match the stand names of the tribunes
        /// element; values are element text, read with int.Parse by the attendance getters.
        /// </summary>
        public static XElement initAffluenceCouronne(int idCouronne)
        {
            XElement nord = new XElement("nord", 0);
            XElement sud = new XElement("sud", 0);
            XElement est = new XElement("est", 0);
            XElement ouest = new XElement("ouest", 0);
            XElement sudEst = new XElement("sudEst", 0);
            XElement sudOuest = new XElement("sudOuest", 0);
            XElement nordEst = new XElement("nordEst", 0);
            XElement nordOuest = new XElement("nordOuest", 0);


            // The ring id goes into the id attribute that the attendance XPath lookups filter on.
            return new XElement("couronne", new XAttribute("id", idCouronne),
                                                        nord,
                                                        sud,
                                                        est,
                                                        ouest,
                                                        sudEst,
                                                        sudOuest,
                                                        nordEst,
                                                        nordOuest);
        }
        #endregion
    }
}
