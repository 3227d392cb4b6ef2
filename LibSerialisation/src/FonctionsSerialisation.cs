/*
 * Converts objects and SQLite commands to XML strings and back with XmlSerializer.
 * SerializeRequete copies a command's text and parameters into a SerialisationRequetes, and
 * SerializeObject writes that object as XML. DeserializeRequete reads the XML through
 * XmlDeserializeFromString and builds a new SQLiteCommand from it. Errors in these paths are
 * logged to Monitoring instead of thrown, so callers get an empty string or a command that may be
 * only partly filled.
 */
using System.IO;
using System.Xml.Serialization;
using LibTRANSVERSE.Helper;
using System.Data.SQLite;

namespace LibSerialisation
{
    public static class FonctionsSerialisation
    {
        public const string SeparateurRequetes = "||&&BPM&&||";
        public const string nomClasse = "FonctionsSerialisation";

        /// <summary>
        /// The serializer is built from the runtime type rather than T, so a value typed as a base
        /// class or object is written with its real members. A null argument fails on GetType and,
        /// like any serializer error, ends in the catch with an empty string.
        /// </summary>
        public static string SerializeObject<T>(this T toSerialize)
        {
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(toSerialize.GetType());

                string serialisation;

                using (StringWriter textWriter = new StringWriter())
                {
                    xmlSerializer.Serialize(textWriter, toSerialize);
                    serialisation = textWriter.ToString();
                }

                return serialisation;
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, "FonctionsSerialisation > " + MethodInfoHelper.GetCurrentMethod());
                return "";
            }
        }

        public static T XmlDeserializeFromString<T>(string objectData)
        {
            return (T)XmlDeserializeFromString(objectData, typeof(T));
        }

        /// <summary>
        /// Unlike SerializeObject, this has no catch: malformed XML or a type mismatch throws to
        /// the caller. DeserializeRequete relies on that to log the failure.
        /// </summary>
        public static object XmlDeserializeFromString(string objectData, System.Type type)
        {
            var serializer = new XmlSerializer(type);
            object result;

            using (TextReader reader = new StringReader(objectData))
            {
                result = serializer.Deserialize(reader);
            }

            return result;
        }

        public static string SerializeRequete(System.Data.SQLite.SQLiteCommand command)
        {
            string request = "";

            try
            {
                SerialisationRequetes serialisation = new SerialisationRequetes();

                serialisation.Requete = command.CommandText;

                // Each parameter keeps its name, its raw value and its DbType as a number string;
                // for example, a DbType.Int32 parameter is stored with Type "11".
                for (int i = 0; i < command.Parameters.Count; i++)
                {
                    serialisation.ListeParametres.Add(new ParametresRequetes() { Name = command.Parameters[i].ParameterName, Type = ParametresRequetes.GetStringFromDBType(command.Parameters[i].DbType), Valeur = command.Parameters[i].Value });
                }

                request = serialisation.SerializeObject();
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, "FonctionsSerialisation > " + MethodInfoHelper.GetCurrentMethod());
            }

            return request;
        }
        
        /// <summary>
        /// The command is created before the try so one is always returned. If the XML cannot be
        /// read, the command has no text. A failure inside the loop leaves only the parameters
        /// added so far.
        /// </summary>
        public static SQLiteCommand DeserializeRequete(string command)
        {
            SQLiteCommand request = new SQLiteCommand();

            try
            {
                SerialisationRequetes serialisation = XmlDeserializeFromString<SerialisationRequetes>(command);
                
                request.CommandText = serialisation.Requete;

                for (int i = 0; i < serialisation.ListeParametres.Count; i++)
                {
                    request.Parameters.Add(new SQLiteParameter(serialisation.ListeParametres[i].Name, ParametresRequetes.GetDBTypeFromString(serialisation.ListeParametres[i].Type)) { Value = serialisation.ListeParametres[i].Valeur });
                }
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, "FonctionsSerialisation > " + MethodInfoHelper.GetCurrentMethod());
            }

            return request;
        }
    }
}
