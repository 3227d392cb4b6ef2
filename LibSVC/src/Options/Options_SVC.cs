/*
 * Stores and loads the game's settings as BinaryFormatter files in a Parameters folder under the
 * documents directory: parameters.pbm holds Options_Memoire.Params and options.pbm holds
 * Options_Memoire.OptionsDuJeu. When a file is missing, loading first writes one with defaults.
 * When reading fails, the file is deleted and rewritten with defaults. Other code reads the values
 * from Options_Memoire once the load methods have run, and errors are logged rather than thrown.
 */
using LibCONSTANTES.Options;
using LibMEMOIRE.IHM;
using LibMEMOIRE.Options;
using LibMETIER.Calendrier;
using LibMETIER.IHM;
using LibMETIER.Options;
using LibSVC.Matchs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace LibSVC.Options
{
    public class Options_SVC
    {
        private const string nomClasse = "Options_SVC";

        public static bool IsDEBUG = true;

        #region METHODES DE CLASSES
        /// <summary>
        /// Builds the path of the binary parameters file; the Parameters folder itself is not
        /// created here.
        /// </summary>
        public static string GetLienFichierParam()
        {
            return Path.Combine(LibCONSTANTES.Options.Options_CONSTANTES.dossierMesDocuments, "Parameters", "parameters.pbm");
        }

        public static string GetLienFichierOptions()
        {
            return Path.Combine(LibCONSTANTES.Options.Options_CONSTANTES.dossierMesDocuments, "Parameters", "options.pbm");
        }

        /// <summary>
        /// The language log has two locations: this one in the documents Parameters folder, and the
        /// next one beside the application.
        /// </summary>
        public static string GetLienFichierLangue()
        {
            return Path.Combine(LibCONSTANTES.Options.Options_CONSTANTES.dossierMesDocuments, "Parameters", "log_langue.txt");
        }

        public static string GetLienFichierLangueLocal()
        {
            return Path.Combine(LibTRANSVERSE.Helper.Utils.RechercherLePathDeLApplication(), "log_langue.txt");
        }

        /// <summary>
        /// Writes Options_Memoire.Params to the parameters file, replacing earlier content because
        /// FileMode.Create truncates. Serialization errors go to the Unity console. Errors opening
        /// the file, such as a missing folder, go to Monitoring.
        /// </summary>
        public static void CreerFichierParametre()
        {
            try
            {
                FileStream o = new FileStream(GetLienFichierParam(), FileMode.Create);
                BinaryFormatter p = new BinaryFormatter();
                try
                {
                    p.Serialize(o, Options_Memoire.Params);
                }
                catch (System.Runtime.Serialization.SerializationException e)
                {
                    Debug.Log("Failed to serialize Parameters. Reason: " + e.Message);
                }
                finally
                {
                    // Closed in finally so the file is released even when serialization fails.
                    o.Close();
                }
                p = null;
                o = null;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Options_SVC > " + MethodInfoHelper.GetCurrentMethod("CreerFichierParametre"));
            }
        }

        /// <summary>
        /// Returns true when defaults had to be made, either because the file was missing or
        /// because loading threw. A missing file is first written with defaults (Quality3D High)
        /// and then read back like an existing one.
        /// </summary>
        public static bool ChargerLesParametres()
        {
            bool first_time = false;
            try
            {
                string nomFichierParam = GetLienFichierParam();

                if (!File.Exists(nomFichierParam))
                {
                    Options_Memoire.Params = new Parameters();
                    Options_Memoire.Params.Quality3D = Quality3D.High;
                    CreerFichierParametre();
                    first_time = true;
                }

                FileStream f = new FileStream(nomFichierParam, FileMode.Open);
                try
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    // A SerializationException here is only logged, and Params keeps the value it
                    // had before; on a first run that is the fresh default.
                    Options_Memoire.Params = (Parameters)formatter.Deserialize(f);
                    formatter = null;
                }
                catch (System.Runtime.Serialization.SerializationException e)
                {
                    Debug.Log("Failed to deserialize. Reason: " + e.Message);
                }
                finally
                {
                    f.Close();
                }
                // The loaded settings are pushed to Unity and currency, and the shortcut list is
                // created when null so later code can add to it without a null check.
                Options_Memoire.Params.LoadParametersToUnity();
                Options_Memoire.Params.LoadCurrency();
                if (Options_Memoire.Params.CustomShorcuts == null)
                    Options_Memoire.Params.CustomShorcuts = new List<Tuple<ShortcutType, HashSet<KeyCode>>>();
                f = null;

            }
            catch (Exception e)
            {
                // Any other failure rebuilds Params from scratch and deletes and rewrites the
                // file. The resolution type and error-report flag are set after that write, so
                // they live only in memory until the parameters are saved again.
                Options_Memoire.Params = new Parameters();
                File.Delete(GetLienFichierParam());
                CreerFichierParametre();
                first_time = true;
                Options_Memoire.Params.TYPE_RESOLUTION_ACTUELLE = -1;
                Options_Memoire.Params.rapport_erreur = true;
                Options_Memoire.Params.LoadCurrency();
                Monitoring.Exception(e, "Options_SVC > " + MethodInfoHelper.GetCurrentMethod("ChargerLesParametres"));
            }

            return first_time;
        }

        public static void ChargerLesOptions()
        {
            try
            {
                // The second existence test matters because CreerFichierOptions swallows its own
                // errors, so the file can still be missing. In that case OptionsDuJeu stays as the
                // new default that method assigned.
                if (!File.Exists(GetLienFichierOptions()))
                    CreerFichierOptions();

                if (File.Exists(GetLienFichierOptions()))
                {
                    // Open the file containing the data that you want to deserialize.
                    using (Stream input = File.Open(GetLienFichierOptions(), FileMode.Open))
                    {
                        BinaryFormatter formatter = new BinaryFormatter();
                        Options_Memoire.OptionsDuJeu = (OptionsJeu)formatter.Deserialize(input);
                    }
                }


            }
            catch (Exception e)
            {
                // option.pbm is messed-up : recreate it
                File.Delete(GetLienFichierOptions());
                // CreerFichierOptions already assigns a new OptionsJeu; the assignment below keeps
                // defaults in memory even if recreating the file fails.
                CreerFichierOptions();
                Options_Memoire.OptionsDuJeu = new OptionsJeu();
                Monitoring.Exception(e, "Options_SVC > " + MethodInfoHelper.GetCurrentMethod("ChargerLesOptions"));
            }


        }

        /// <summary>
        /// Resets OptionsDuJeu to defaults and writes them out, discarding any options held in
        /// memory.
        /// </summary>
        private static void CreerFichierOptions()
        {
            try
            {
                Options_Memoire.OptionsDuJeu = new OptionsJeu();
                SauvegarderOptions();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Options_SVC > " + MethodInfoHelper.GetCurrentMethod("CreerFichierOptions"));
            }
        }

        /// <summary>
        /// Overwrites options.pbm with the current OptionsDuJeu. IOException is caught by the inner
        /// handler and anything else by the outer one, both logged the same way, so callers never
        /// receive an exception.
        /// </summary>
        public static void SauvegarderOptions()
        {
            try
            {
                try
                {
                    using (Stream output2 = File.Open(GetLienFichierOptions(), FileMode.Create))
                    {
                        BinaryFormatter formatter2 = new BinaryFormatter();
                        formatter2.Serialize(output2, Options_Memoire.OptionsDuJeu);
                    }
                }
                catch (IOException log)
                {
                    Monitoring.Exception(log, "Options_SVC > " + MethodInfoHelper.GetCurrentMethod("SauvegarderOptions"));
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Options_SVC > " + MethodInfoHelper.GetCurrentMethod("SauvegarderOptions"));
            }
        }
        #endregion METHODES DE CLASSES
    }
}
